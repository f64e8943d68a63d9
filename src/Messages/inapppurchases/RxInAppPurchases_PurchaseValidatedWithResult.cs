using UnityEngine;
using System;
using System.IO;
using Engine.Network;

namespace Messages.inapppurchases
{
    public class RxInAppPurchases_PurchaseValidatedWithResult : Messages.message.RxServerResponse, IEquatable<RxInAppPurchases_PurchaseValidatedWithResult>
    {
        public const UInt16 messageId = 25785;
        public const bool fixedSize = false;
        public override bool IsFixedSize
        {
            get { return RxInAppPurchases_PurchaseValidatedWithResult.fixedSize; }
        }
        /// <summary>
        /// The 16 bytes are iapPurchaseCount (int32, 4) plus dateCreatedMsTs (int64, 8) plus
        /// adSDKRevenue (float, 4). The nested message's size comes from its own GetBinarySize, so
        /// it must be non-null here.
        /// </summary>
        public override int GetBinarySize(DateTime __referenceDate)
        { return base.GetBinarySize(__referenceDate) + Engine.Network.RxNetMessageBase.GetSize_String(transactionId) + offersUpdatedMsg.GetBinarySize(__referenceDate) + Engine.Network.RxNetMessageBase.GetSize_String(adSDKCurrencyCode) + 16; }

        public override UInt16 Id { get { return messageId; } }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        { 
            base.ToBinary(__data, __referenceDate);
            // Calls straight into the nested message, so offersUpdatedMsg must not be null at
            // write time; the field initializer supplies an empty instance.
            offersUpdatedMsg.ToBinary(__data, __referenceDate);
            Engine.Network.RxNetMessageBase.Write_String(__data, adSDKCurrencyCode);
            Engine.Network.RxNetMessageBase.Write_int32(__data, iapPurchaseCount);
            Engine.Network.RxNetMessageBase.Write_String(__data, transactionId);
            Engine.Network.RxNetMessageBase.Write_int64(__data, dateCreatedMsTs);
            Engine.Network.RxNetMessageBase.Write_float(__data, adSDKRevenue);
        }
        
        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        { 
            base.FromBinary(__data, __referenceDate);
            // Fills the existing nested instance in place instead of allocating a new one, which
            // relies on the field still being non-null before the read.
            offersUpdatedMsg.FromBinary(__data, __referenceDate);
            adSDKCurrencyCode = Engine.Network.RxNetMessageBase.Read_String(__data);
            iapPurchaseCount = Engine.Network.RxNetMessageBase.Read_int32(__data);
            transactionId = Engine.Network.RxNetMessageBase.Read_String(__data);
            dateCreatedMsTs = Engine.Network.RxNetMessageBase.Read_int64(__data);
            adSDKRevenue = Engine.Network.RxNetMessageBase.Read_float(__data);
        }
        
        public override string ToString()
        {
            return "{ " + base.ToString()
                 + "dateCreatedMsTs = " + Engine.Network.RxNetMessageBase.NullableToString(dateCreatedMsTs) 
                 + "; transactionId = " + Engine.Network.RxNetMessageBase.NullableToString(transactionId) 
                 + "; offersUpdatedMsg = " + Engine.Network.RxNetMessageBase.NullableToString(offersUpdatedMsg) 
                 + "; adSDKCurrencyCode = " + Engine.Network.RxNetMessageBase.NullableToString(adSDKCurrencyCode) 
                 + "; adSDKRevenue = " + Engine.Network.RxNetMessageBase.NullableToString(adSDKRevenue) 
                 + "; iapPurchaseCount = " + Engine.Network.RxNetMessageBase.NullableToString(iapPurchaseCount) 
                 + "; }";
        }

       public override bool Equals(object obj)
       {
           if (obj is RxInAppPurchases_PurchaseValidatedWithResult)
               return Equals((RxInAppPurchases_PurchaseValidatedWithResult)obj);

           return false;
       }
       public bool Equals(RxInAppPurchases_PurchaseValidatedWithResult other)
       {
           if (!base.Equals(other)) return false;
           if (!object.Equals(dateCreatedMsTs, other.dateCreatedMsTs)) return false;
           if (!object.Equals(transactionId, other.transactionId)) return false;
           // Compares the nested message with object.Equals, which calls that message's virtual
           // Equals after the reference and null checks.
           if (!object.Equals(offersUpdatedMsg, other.offersUpdatedMsg)) return false;
           if (!object.Equals(adSDKCurrencyCode, other.adSDKCurrencyCode)) return false;
           if (!object.Equals(adSDKRevenue, other.adSDKRevenue)) return false;
           if (!object.Equals(iapPurchaseCount, other.iapPurchaseCount)) return false;
           return true;
       }
       public override int GetHashCode()
       {
           // Starts from the base response hash so the inherited fields count, then folds in the
           // six own fields with the multiply-by-23 step.
           int hash = base.GetHashCode();
           hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(dateCreatedMsTs);
           hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(transactionId);
           hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(offersUpdatedMsg);
           hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(adSDKCurrencyCode);
           hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(adSDKRevenue);
           hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(iapPurchaseCount);
           return hash;
       }

        public long dateCreatedMsTs;
        public string transactionId;
        /// <summary>
        /// Created eagerly, so a freshly constructed response can be sized and written without
        /// setting this field first.
        /// </summary>
        public Messages.store.RxStore_OffersUpdatedMessage offersUpdatedMsg = new Messages.store.RxStore_OffersUpdatedMessage();
        public string adSDKCurrencyCode;
        public float adSDKRevenue;
        public int iapPurchaseCount;
    }
}
