using UnityEngine;
using System;
using System.IO;
using Engine.Network;

namespace Messages.inapppurchases
{
    public class RxInAppPurchases_TransactionHistory : Engine.Network.RxNetMessageBase, IEquatable<RxInAppPurchases_TransactionHistory>
    {
        public const bool fixedSize = false;
        public override bool IsFixedSize
        {
            get { return RxInAppPurchases_TransactionHistory.fixedSize; }
        }
        /// <summary>
        /// The constant 12 is price (float, 4 bytes) plus dateCreatedMsTs (int64, 8 bytes). Every
        /// other field is a string whose size GetSize_String computes from its value.
        /// </summary>
        public override int GetBinarySize(DateTime __referenceDate)
        { return Engine.Network.RxNetMessageBase.GetSize_String(channel) + Engine.Network.RxNetMessageBase.GetSize_String(offerId) + Engine.Network.RxNetMessageBase.GetSize_String(currencyCode) + Engine.Network.RxNetMessageBase.GetSize_String(itemType) + Engine.Network.RxNetMessageBase.GetSize_String(itemGukey) + Engine.Network.RxNetMessageBase.GetSize_String(transactionId) + 12; }

        /// <summary>
        /// Fields are written purely by position, and FromBinary must mirror this sequence exactly;
        /// writing in a different order would misalign every following field.
        /// </summary>
        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        { 
            Engine.Network.RxNetMessageBase.Write_String(__data, itemGukey);
            Engine.Network.RxNetMessageBase.Write_String(__data, transactionId);
            Engine.Network.RxNetMessageBase.Write_String(__data, channel);
            Engine.Network.RxNetMessageBase.Write_String(__data, offerId);
            Engine.Network.RxNetMessageBase.Write_float(__data, price);
            Engine.Network.RxNetMessageBase.Write_String(__data, itemType);
            Engine.Network.RxNetMessageBase.Write_String(__data, currencyCode);
            // The timestamp goes last as a raw int64. This class never uses __referenceDate, so
            // the value is stored as given, not relative to that date.
            Engine.Network.RxNetMessageBase.Write_int64(__data, dateCreatedMsTs);
        }
        
        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        { 
            itemGukey = Engine.Network.RxNetMessageBase.Read_String(__data);
            transactionId = Engine.Network.RxNetMessageBase.Read_String(__data);
            channel = Engine.Network.RxNetMessageBase.Read_String(__data);
            offerId = Engine.Network.RxNetMessageBase.Read_String(__data);
            price = Engine.Network.RxNetMessageBase.Read_float(__data);
            itemType = Engine.Network.RxNetMessageBase.Read_String(__data);
            currencyCode = Engine.Network.RxNetMessageBase.Read_String(__data);
            dateCreatedMsTs = Engine.Network.RxNetMessageBase.Read_int64(__data);
        }
        
        public override string ToString()
        {
            return "{ dateCreatedMsTs = " + Engine.Network.RxNetMessageBase.NullableToString(dateCreatedMsTs) 
                 + "; channel = " + Engine.Network.RxNetMessageBase.NullableToString(channel) 
                 + "; offerId = " + Engine.Network.RxNetMessageBase.NullableToString(offerId) 
                 + "; currencyCode = " + Engine.Network.RxNetMessageBase.NullableToString(currencyCode) 
                 + "; price = " + Engine.Network.RxNetMessageBase.NullableToString(price) 
                 + "; itemType = " + Engine.Network.RxNetMessageBase.NullableToString(itemType) 
                 + "; itemGukey = " + Engine.Network.RxNetMessageBase.NullableToString(itemGukey) 
                 + "; transactionId = " + Engine.Network.RxNetMessageBase.NullableToString(transactionId) 
                 + "; }";
        }

       /// <summary>
       /// Null or a different type yields false.
       /// </summary>
       public override bool Equals(object obj)
       {
           if (obj is RxInAppPurchases_TransactionHistory)
               return Equals((RxInAppPurchases_TransactionHistory)obj);

           return false;
       }
       public bool Equals(RxInAppPurchases_TransactionHistory other)
       {
           // Returns false at the first field that differs. Strings compare by content with two
           // nulls equal, and price uses float.Equals, so NaN matches NaN.
           if (!object.Equals(dateCreatedMsTs, other.dateCreatedMsTs)) return false;
           if (!object.Equals(channel, other.channel)) return false;
           if (!object.Equals(offerId, other.offerId)) return false;
           if (!object.Equals(currencyCode, other.currencyCode)) return false;
           if (!object.Equals(price, other.price)) return false;
           if (!object.Equals(itemType, other.itemType)) return false;
           if (!object.Equals(itemGukey, other.itemGukey)) return false;
           if (!object.Equals(transactionId, other.transactionId)) return false;
           return true;
       }
       public override int GetHashCode()
       {
           // Seed 17 and multiplier 23, one step per field in the order Equals checks them;
           // overflow wraps in the default unchecked context.
           int hash = 17;
           hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(dateCreatedMsTs);
           hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(channel);
           hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(offerId);
           hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(currencyCode);
           hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(price);
           hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(itemType);
           hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(itemGukey);
           hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(transactionId);
           return hash;
       }

        /// <summary>
        /// Stored as a plain long and written with Write_int64; this class never converts it to a
        /// date.
        /// </summary>
        public long dateCreatedMsTs;
        public string channel;
        public string offerId;
        public string currencyCode;
        public float price;
        public string itemType;
        public string itemGukey;
        public string transactionId;
    }
}
