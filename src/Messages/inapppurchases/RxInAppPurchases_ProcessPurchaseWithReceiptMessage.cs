using UnityEngine;
using System;
using System.IO;
using Engine.Network;

namespace Messages.inapppurchases
{
    public class RxInAppPurchases_ProcessPurchaseWithReceiptMessage : Engine.Network.RxNetMessageBase, IEquatable<RxInAppPurchases_ProcessPurchaseWithReceiptMessage>
    {
        public const UInt16 messageId = 7580;
        public const bool fixedSize = false;
        public override bool IsFixedSize
        {
            get { return RxInAppPurchases_ProcessPurchaseWithReceiptMessage.fixedSize; }
        }
        /// <summary>
        /// The constant 5 is the fixed-width part: 4 bytes for price written by Write_float plus 1
        /// byte for context written by Write_uint8. A new fixed-width field means raising this
        /// constant, and a new string means adding another GetSize_String term.
        /// </summary>
        public override int GetBinarySize(DateTime __referenceDate)
        { return Engine.Network.RxNetMessageBase.GetSize_String(purchaseAttemptID) + Engine.Network.RxNetMessageBase.GetSize_String(receipt) + Engine.Network.RxNetMessageBase.GetSize_String(transactionID) + Engine.Network.RxNetMessageBase.GetSize_String(productID) + Engine.Network.RxNetMessageBase.GetSize_String(storeOfferID) + Engine.Network.RxNetMessageBase.GetSize_String(currencyCode) + Engine.Network.RxNetMessageBase.GetSize_String(platform) + 5; }

        public override UInt16 Id { get { return messageId; } }

        /// <summary>
        /// Writes currencyCode first and platform last. FromBinary reads in exactly this order, so
        /// any reordering or insertion must be made in both methods at once, or every later field
        /// is misread.
        /// </summary>
        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        { 
            Engine.Network.RxNetMessageBase.Write_String(__data, currencyCode);
            Engine.Network.RxNetMessageBase.Write_float(__data, price);
            Engine.Network.RxNetMessageBase.Write_String(__data, storeOfferID);
            // Narrows the enum to a single byte. In the default unchecked context an underlying
            // value above 255 would keep only its low 8 bits, so context values must stay within
            // byte range to round-trip.
            Engine.Network.RxNetMessageBase.Write_uint8(__data, (System.Byte)context);
            Engine.Network.RxNetMessageBase.Write_String(__data, receipt);
            Engine.Network.RxNetMessageBase.Write_String(__data, purchaseAttemptID);
            Engine.Network.RxNetMessageBase.Write_String(__data, transactionID);
            Engine.Network.RxNetMessageBase.Write_String(__data, productID);
            Engine.Network.RxNetMessageBase.Write_String(__data, platform);
        }
        
        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        { 
            currencyCode = Engine.Network.RxNetMessageBase.Read_String(__data);
            price = Engine.Network.RxNetMessageBase.Read_float(__data);
            storeOfferID = Engine.Network.RxNetMessageBase.Read_String(__data);
            // Casts the byte straight back to the enum with no range check, so a byte that matches
            // no named member still yields an enum value.
            context = (Messages.store.RxStore_PurchaseContext)Engine.Network.RxNetMessageBase.Read_uint8(__data);
            receipt = Engine.Network.RxNetMessageBase.Read_String(__data);
            purchaseAttemptID = Engine.Network.RxNetMessageBase.Read_String(__data);
            transactionID = Engine.Network.RxNetMessageBase.Read_String(__data);
            productID = Engine.Network.RxNetMessageBase.Read_String(__data);
            platform = Engine.Network.RxNetMessageBase.Read_String(__data);
        }
        
        public override string ToString()
        {
            return "{ purchaseAttemptID = " + Engine.Network.RxNetMessageBase.NullableToString(purchaseAttemptID) 
                 + "; receipt = " + Engine.Network.RxNetMessageBase.NullableToString(receipt) 
                 + "; transactionID = " + Engine.Network.RxNetMessageBase.NullableToString(transactionID) 
                 + "; productID = " + Engine.Network.RxNetMessageBase.NullableToString(productID) 
                 + "; storeOfferID = " + Engine.Network.RxNetMessageBase.NullableToString(storeOfferID) 
                 + "; currencyCode = " + Engine.Network.RxNetMessageBase.NullableToString(currencyCode) 
                 + "; price = " + Engine.Network.RxNetMessageBase.NullableToString(price) 
                 + "; platform = " + Engine.Network.RxNetMessageBase.NullableToString(platform) 
                 + "; context = " + Engine.Network.RxNetMessageBase.NullableToString(context) 
                 + "; }";
        }

       public override bool Equals(object obj)
       {
           if (obj is RxInAppPurchases_ProcessPurchaseWithReceiptMessage)
               return Equals((RxInAppPurchases_ProcessPurchaseWithReceiptMessage)obj);

           return false;
       }
       /// <summary>
       /// Compares the fields through object.Equals. Strings compare by content and two nulls count
       /// as equal, while the boxed float uses float.Equals, so two NaN prices count as equal here.
       /// </summary>
       public bool Equals(RxInAppPurchases_ProcessPurchaseWithReceiptMessage other)
       {
           if (!object.Equals(purchaseAttemptID, other.purchaseAttemptID)) return false;
           if (!object.Equals(receipt, other.receipt)) return false;
           if (!object.Equals(transactionID, other.transactionID)) return false;
           if (!object.Equals(productID, other.productID)) return false;
           if (!object.Equals(storeOfferID, other.storeOfferID)) return false;
           if (!object.Equals(currencyCode, other.currencyCode)) return false;
           if (!object.Equals(price, other.price)) return false;
           if (!object.Equals(platform, other.platform)) return false;
           if (!object.Equals(context, other.context)) return false;
           return true;
       }
       public override int GetHashCode()
       {
           // Seed 17 and multiplier 23 combine the nine field hashes in the same order Equals
           // uses, and the arithmetic wraps on overflow in the default unchecked context. For
           // example, if the first field hashes to 5, the running value after it is 17*23+5 = 396.
           int hash = 17;
           hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(purchaseAttemptID);
           hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(receipt);
           hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(transactionID);
           hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(productID);
           hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(storeOfferID);
           hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(currencyCode);
           hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(price);
           hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(platform);
           hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(context);
           return hash;
       }

        public string purchaseAttemptID;
        public string receipt;
        public string transactionID;
        public string productID;
        public string storeOfferID;
        public string currencyCode;
        public float price;
        public string platform;
        public Messages.store.RxStore_PurchaseContext context;
    }
}
