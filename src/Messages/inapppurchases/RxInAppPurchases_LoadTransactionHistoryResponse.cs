/*
 * Server reply carrying a list of purchase transaction records after the fields of the
 * RxServerResponse base. GetBinarySize, ToBinary and FromBinary each handle the base part first
 * and then the histories list as an object array of RxInAppPurchases_TransactionHistory elements,
 * so on the wire the base's layout always comes before the list. Equality and hashing also chain
 * to the base first and then compare the list through RxNetMessageBase.Equals.
 */
using UnityEngine;
using System;
using System.IO;
using Engine.Network;
using System.Collections.Generic;

namespace Messages.inapppurchases
{
    public class RxInAppPurchases_LoadTransactionHistoryResponse : Messages.message.RxServerResponse, IEquatable<RxInAppPurchases_LoadTransactionHistoryResponse>
    {
        public const UInt16 messageId = 26331;
        public const bool fixedSize = false;
        public override bool IsFixedSize
        {
            get { return RxInAppPurchases_LoadTransactionHistoryResponse.fixedSize; }
        }
        public override int GetBinarySize(DateTime __referenceDate)
        { return base.GetBinarySize(__referenceDate) + Engine.Network.RxNetMessageBase.GetSize_object_array(histories, __referenceDate); }

        /// <summary>
        /// Returns the literal 26331 rather than messageId, and the two must stay equal so that the
        /// constant and the instance id agree.
        /// </summary>
        public override UInt16 Id { get { return 26331; } }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        { 
            base.ToBinary(__data, __referenceDate);
            Engine.Network.RxNetMessageBase.Write_object_array(__data, histories, __referenceDate);
        }
        
        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        { 
            base.FromBinary(__data, __referenceDate);
            // Assigns whatever list the reader produces, replacing the empty list created by the
            // field initializer.
            histories = Engine.Network.RxNetMessageBase.Read_object_array<RxInAppPurchases_TransactionHistory>(__data, __referenceDate);
        }
        
        public override string ToString()
        {
            return "{ " + base.ToString()
                 + "histories = " + Engine.Network.RxNetMessageBase.NullableToString(histories) 
                 + "; }";
        }

       public override bool Equals(object obj)
       {
           if (obj is RxInAppPurchases_LoadTransactionHistoryResponse)
               return Equals((RxInAppPurchases_LoadTransactionHistoryResponse)obj);

           return false;
       }
       public bool Equals(RxInAppPurchases_LoadTransactionHistoryResponse other)
       {
           if (!base.Equals(other)) return false;
           if (!RxNetMessageBase.Equals(histories, other.histories)) return false;
           return true;
       }
       public override int GetHashCode()
       {
           int hash = base.GetHashCode();
           // Folds the list's hash into the base hash with the same multiply-by-23 step, so
           // messages that compare equal hash alike.
           hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(histories);
           return hash;
       }

        public List<RxInAppPurchases_TransactionHistory> histories = new List<RxInAppPurchases_TransactionHistory>();
    }
}
