/*
 * Asks to buy a store offer and is sent as the variable-size message with id 35454. Its four
 * fields go on the wire in a different order from the one they are declared in. The order is
 * custom telemetry string, telemetry enum, offer ID, then transaction enum. ToBinary and
 * FromBinary must keep exactly that sequence. RxStore_TutorialPurchaseOfferRequest inherits this
 * whole layout, so any change here changes that message's bytes too.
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
    public class RxStore_PurchaseOfferRequest : RxNetMessageBase, IEquatable<RxStore_PurchaseOfferRequest>
    {
        public const ushort messageId = 35454;
        public const bool fixedSize = false;
        public string offerID;
        public RxItem_TransactionType transactionType;
        public RxTelemetry_TelemetryPurchaseContext telemetryContext;
        public string customTelemetryContext;
        public RxStore_PurchaseOfferRequest()
        {
        }
        public override bool IsFixedSize { get { return fixedSize; } }
        public override int GetBinarySize(DateTime __referenceDate)
        {
            // The two strings take their encoded size, plus 2 bytes for the two enums, because
            // ToBinary writes each enum as a single uint8.
            return GetSize_String(offerID) + GetSize_String(customTelemetryContext) + 2;
        }
        public override UInt16 Id { get { return messageId; } }

        public override void ToBinary(BinaryWriter __data,DateTime __referenceDate)
        {
            // This field order is the wire contract. FromBinary reads in the same sequence, so
            // swapping two lines on only one side would misread every field after the swap.
            Write_String(__data, customTelemetryContext);
            // The enum is narrowed to one byte, so only underlying values from 0 to 255 come back
            // unchanged. The same holds for transactionType below.
            Write_uint8(__data, (byte)telemetryContext);
            Write_String(__data, offerID);
            Write_uint8(__data, (byte)transactionType);
        }
        public override void FromBinary(BinaryReader __data,DateTime __referenceDate)
        {
            customTelemetryContext = Read_String(__data);
            telemetryContext = (RxTelemetry_TelemetryPurchaseContext)Read_uint8(__data);
            offerID = Read_String(__data);
            transactionType = (RxItem_TransactionType)Read_uint8(__data);
        }
        public override String ToString()
        {
            return
                "{ " +
                "offerID = " + NullableToString(offerID) + "; " +
                "transactionType = " + NullableToString(transactionType) + "; " +
                "telemetryContext = " + NullableToString(telemetryContext) + "; " +
                "customTelemetryContext = " + NullableToString(customTelemetryContext) + "; " +
                "}";
        }

        public override bool Equals(object obj)
        {
            if (obj is RxStore_PurchaseOfferRequest) return Equals((RxStore_PurchaseOfferRequest)obj);
            return false;
        }

        public bool Equals(RxStore_PurchaseOfferRequest other)
        {
            if (!Equals(this.offerID, other.offerID)) return false;
            if (!Equals(this.transactionType, other.transactionType)) return false;
            if (!Equals(this.telemetryContext, other.telemetryContext)) return false;
            if (!Equals(this.customTelemetryContext, other.customTelemetryContext)) return false;
            return true;
        }

        public override Int32 GetHashCode()
        {
            unchecked
            {
                var result = 17;

                // Fields are folded in declaration order, not wire order. With field hashes a and
                // b the running value goes 17, then 391 + a, then (391 + a) * 23 + b. Reordering
                // these lines therefore changes the hash.
                result = result * 23 + NullableGetHashCode(this.offerID);
                result = result * 23 + NullableGetHashCode(this.transactionType);
                result = result * 23 + NullableGetHashCode(this.telemetryContext);
                result = result * 23 + NullableGetHashCode(this.customTelemetryContext);

                return result;
            }
        }
    }
}
