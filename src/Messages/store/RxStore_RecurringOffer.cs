/*
 * Describes a recurring store offer as an offer ID, a start date and a delivery count, encoded as
 * a variable-size body. It declares no messageId and does not override Id. It only adds body
 * encoding, text, equality and hashing on top of RxNetMessageBase. The start date is encoded
 * against the reference date the caller passes in.
 */
using System;
using System.IO;
using Engine.Network;
using Messages.@base;
using Messages.inventory;
using Messages.item;
using Messages.login;
using Messages.message;
using Messages.mission;
using Messages.reward;
using Messages.social;
using Messages.task;
using Messages.telemetry;
using UnityEngine;
namespace Messages.store
{
    public class RxStore_RecurringOffer : RxNetMessageBase, IEquatable<RxStore_RecurringOffer>
    {

        public const bool fixedSize = false;

        public string offerID;
        public DateTime startDate;
        public int numDeliveries;
        public RxStore_RecurringOffer()
        {
        }
        public override bool IsFixedSize { get { return fixedSize; } }
        public override int GetBinarySize(DateTime __referenceDate)
        {
            // The total is the string size, plus the date's size, which is computed with the
            // reference date, plus 4 bytes for the int32 delivery count.
            return GetSize_String(offerID) + GetSize_RxDate(startDate, __referenceDate) + 4;
        }
        public override void ToBinary(BinaryWriter __data,DateTime __referenceDate)
        {
            Write_String(__data, offerID);
            // The date is written relative to __referenceDate, and Read_RxDate takes a reference
            // date too. Writer and reader must pass the same reference date to get the same
            // startDate back.
            Write_RxDate(__data, startDate, __referenceDate);
            Write_int32(__data, numDeliveries);
        }
        public override void FromBinary(BinaryReader __data,DateTime __referenceDate)
        {
            offerID = Read_String(__data);
            startDate = Read_RxDate(__data, __referenceDate);
            // numDeliveries is read as a raw int32 with no range check, so zero or negative counts
            // come through exactly as they were sent.
            numDeliveries = Read_int32(__data);
        }
        public override String ToString()
        {
            return
                "{ " +
                "offerID = " + NullableToString(offerID) + "; " +
                "startDate = " + NullableToString(startDate) + "; " +
                "numDeliveries = " + NullableToString(numDeliveries) + "; " +
                "}";
        }

        public override bool Equals(object obj)
        {
            if (obj is RxStore_RecurringOffer) return Equals((RxStore_RecurringOffer)obj);
            return false;
        }

        public bool Equals(RxStore_RecurringOffer other)
        {
            if (!Equals(this.offerID, other.offerID)) return false;
            if (!Equals(this.startDate, other.startDate)) return false;
            if (!Equals(this.numDeliveries, other.numDeliveries)) return false;
            return true;
        }

        public override Int32 GetHashCode()
        {
            unchecked
            {
                var result = 17;

                result = result * 23 + NullableGetHashCode(this.offerID);
                result = result * 23 + NullableGetHashCode(this.startDate);
                // The value-type fields also go through NullableGetHashCode, so every field is
                // folded the same way: result * 23 + its hash.
                result = result * 23 + NullableGetHashCode(this.numDeliveries);

                return result;
            }
        }
    }
}
