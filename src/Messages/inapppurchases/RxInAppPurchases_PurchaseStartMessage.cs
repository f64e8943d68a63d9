using UnityEngine;
using System;
using System.IO;
using Engine.Network;

namespace Messages.inapppurchases
{
    public class RxInAppPurchases_PurchaseStartMessage : Engine.Network.RxNetMessageBase, IEquatable<RxInAppPurchases_PurchaseStartMessage>
    {
        public const UInt16 messageId = 60766;
        public const bool fixedSize = false;
        public override bool IsFixedSize
        {
            get { return RxInAppPurchases_PurchaseStartMessage.fixedSize; }
        }
        public override int GetBinarySize(DateTime __referenceDate)
        { return Engine.Network.RxNetMessageBase.GetSize_String(purchaseAttemptID) + Engine.Network.RxNetMessageBase.GetSize_String(storeOfferID) + Engine.Network.RxNetMessageBase.GetSize_String(currencyCode) + 4; }

        public override UInt16 Id { get { return messageId; } }

        /// <summary>
        /// Writing price second, between two strings, is part of the layout. FromBinary must read
        /// in the identical sequence, or the price bytes would be taken as string data.
        /// </summary>
        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        { 
            Engine.Network.RxNetMessageBase.Write_String(__data, currencyCode);
            Engine.Network.RxNetMessageBase.Write_float(__data, price);
            Engine.Network.RxNetMessageBase.Write_String(__data, storeOfferID);
            Engine.Network.RxNetMessageBase.Write_String(__data, purchaseAttemptID);
        }
        
        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        { 
            currencyCode = Engine.Network.RxNetMessageBase.Read_String(__data);
            price = Engine.Network.RxNetMessageBase.Read_float(__data);
            storeOfferID = Engine.Network.RxNetMessageBase.Read_String(__data);
            purchaseAttemptID = Engine.Network.RxNetMessageBase.Read_String(__data);
        }
        
        public override string ToString()
        {
            return "{ purchaseAttemptID = " + Engine.Network.RxNetMessageBase.NullableToString(purchaseAttemptID) 
                 + "; storeOfferID = " + Engine.Network.RxNetMessageBase.NullableToString(storeOfferID) 
                 + "; currencyCode = " + Engine.Network.RxNetMessageBase.NullableToString(currencyCode) 
                 + "; price = " + Engine.Network.RxNetMessageBase.NullableToString(price) 
                 + "; }";
        }

       /// <summary>
       /// Null or a different type yields false through the is check.
       /// </summary>
       public override bool Equals(object obj)
       {
           if (obj is RxInAppPurchases_PurchaseStartMessage)
               return Equals((RxInAppPurchases_PurchaseStartMessage)obj);

           return false;
       }
       /// <summary>
       /// Checks all four fields with object.Equals; a NaN price equals a NaN price because the
       /// boxed comparison uses float.Equals.
       /// </summary>
       public bool Equals(RxInAppPurchases_PurchaseStartMessage other)
       {
           if (!object.Equals(purchaseAttemptID, other.purchaseAttemptID)) return false;
           if (!object.Equals(storeOfferID, other.storeOfferID)) return false;
           if (!object.Equals(currencyCode, other.currencyCode)) return false;
           if (!object.Equals(price, other.price)) return false;
           return true;
       }
       public override int GetHashCode()
       {
           // Combines the four field hashes with seed 17 and multiplier 23, in the same order
           // Equals compares them.
           int hash = 17;
           hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(purchaseAttemptID);
           hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(storeOfferID);
           hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(currencyCode);
           hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(price);
           return hash;
       }

        public string purchaseAttemptID;
        public string storeOfferID;
        public string currencyCode;
        /// <summary>
        /// Serialized as a 4-byte float. This class carries currency and amount as given, with no
        /// rounding or validation.
        /// </summary>
        public float price;
    }
}
