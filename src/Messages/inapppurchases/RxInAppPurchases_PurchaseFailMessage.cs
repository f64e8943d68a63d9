using UnityEngine;
using System;
using System.IO;
using Engine.Network;

namespace Messages.inapppurchases
{
    public class RxInAppPurchases_PurchaseFailMessage : Engine.Network.RxNetMessageBase, IEquatable<RxInAppPurchases_PurchaseFailMessage>
    {
        public const UInt16 messageId = 51911;
        public const bool fixedSize = false;
        public override bool IsFixedSize
        {
            get { return RxInAppPurchases_PurchaseFailMessage.fixedSize; }
        }
        public override int GetBinarySize(DateTime __referenceDate)
        { return Engine.Network.RxNetMessageBase.GetSize_String(purchaseAttemptID) + Engine.Network.RxNetMessageBase.GetSize_String(storeOfferID) + Engine.Network.RxNetMessageBase.GetSize_String(currencyCode) + Engine.Network.RxNetMessageBase.GetSize_String(status) + 4; }

        public override UInt16 Id { get { return messageId; } }

        /// <summary>
        /// Any change to this sequence must be repeated in FromBinary, because the reader finds
        /// each field only by its position.
        /// </summary>
        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        { 
            Engine.Network.RxNetMessageBase.Write_String(__data, currencyCode);
            Engine.Network.RxNetMessageBase.Write_String(__data, status);
            Engine.Network.RxNetMessageBase.Write_String(__data, storeOfferID);
            // The only fixed-width field, and the source of the constant 4 in GetBinarySize.
            Engine.Network.RxNetMessageBase.Write_float(__data, price);
            Engine.Network.RxNetMessageBase.Write_String(__data, purchaseAttemptID);
        }
        
        /// <summary>
        /// Reads the fields back by position, in the order ToBinary wrote them.
        /// </summary>
        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        { 
            currencyCode = Engine.Network.RxNetMessageBase.Read_String(__data);
            status = Engine.Network.RxNetMessageBase.Read_String(__data);
            storeOfferID = Engine.Network.RxNetMessageBase.Read_String(__data);
            price = Engine.Network.RxNetMessageBase.Read_float(__data);
            purchaseAttemptID = Engine.Network.RxNetMessageBase.Read_String(__data);
        }
        
        public override string ToString()
        {
            return "{ purchaseAttemptID = " + Engine.Network.RxNetMessageBase.NullableToString(purchaseAttemptID) 
                 + "; storeOfferID = " + Engine.Network.RxNetMessageBase.NullableToString(storeOfferID) 
                 + "; currencyCode = " + Engine.Network.RxNetMessageBase.NullableToString(currencyCode) 
                 + "; price = " + Engine.Network.RxNetMessageBase.NullableToString(price) 
                 + "; status = " + Engine.Network.RxNetMessageBase.NullableToString(status) 
                 + "; }";
        }

       /// <summary>
       /// Returns false for null or any other type, since the is test fails for both, and otherwise
       /// defers to the typed overload.
       /// </summary>
       public override bool Equals(object obj)
       {
           if (obj is RxInAppPurchases_PurchaseFailMessage)
               return Equals((RxInAppPurchases_PurchaseFailMessage)obj);

           return false;
       }
       /// <summary>
       /// Compares field by field with object.Equals. Strings compare by content with null equal to
       /// null, and the float price compares through float.Equals.
       /// </summary>
       public bool Equals(RxInAppPurchases_PurchaseFailMessage other)
       {
           if (!object.Equals(purchaseAttemptID, other.purchaseAttemptID)) return false;
           if (!object.Equals(storeOfferID, other.storeOfferID)) return false;
           if (!object.Equals(currencyCode, other.currencyCode)) return false;
           if (!object.Equals(price, other.price)) return false;
           if (!object.Equals(status, other.status)) return false;
           return true;
       }
       public override int GetHashCode()
       {
           // Hashes the same five fields that Equals checks, so messages that compare equal also
           // produce the same hash.
           int hash = 17;
           hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(purchaseAttemptID);
           hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(storeOfferID);
           hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(currencyCode);
           hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(price);
           hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(status);
           return hash;
       }

        public string purchaseAttemptID;
        public string storeOfferID;
        public string currencyCode;
        public float price;
        public string status;
    }
}
