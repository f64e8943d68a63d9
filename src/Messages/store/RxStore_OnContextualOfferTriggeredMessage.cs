/*
 * Carries one contextual offer identifier as a variable-size network message with id 52683. The
 * body is only that string, so GetBinarySize, ToBinary and FromBinary all handle just
 * contextualOfferID. The size this reports therefore matches what ToBinary writes, and FromBinary
 * reads the string back from the same position.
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
    public class RxStore_OnContextualOfferTriggeredMessage : RxNetMessageBase, IEquatable<RxStore_OnContextualOfferTriggeredMessage>
    {
        public const ushort messageId = 52683;
        public const bool fixedSize = false;
        public string contextualOfferID;
        public RxStore_OnContextualOfferTriggeredMessage()
        {
        }
        public override bool IsFixedSize { get { return fixedSize; } }
        public override int GetBinarySize(DateTime __referenceDate)
        {
            // The size is whatever the base string encoding needs for this one value. No fixed
            // bytes are added because the message has no other fields.
            return GetSize_String(contextualOfferID);
        }
        public override UInt16 Id { get { return messageId; } }

        public override void ToBinary(BinaryWriter __data,DateTime __referenceDate)
        {
            Write_String(__data, contextualOfferID);
        }
        public override void FromBinary(BinaryReader __data,DateTime __referenceDate)
        {
            contextualOfferID = Read_String(__data);
        }
        public override String ToString()
        {
            return
                "{ " +
                "contextualOfferID = " + NullableToString(contextualOfferID) + "; " +
                "}";
        }

        public override bool Equals(object obj)
        {
            if (obj is RxStore_OnContextualOfferTriggeredMessage) return Equals((RxStore_OnContextualOfferTriggeredMessage)obj);
            return false;
        }

        public bool Equals(RxStore_OnContextualOfferTriggeredMessage other)
        {
            if (!Equals(this.contextualOfferID, other.contextualOfferID)) return false;
            return true;
        }

        public override Int32 GetHashCode()
        {
            unchecked
            {
                // With a single field the hash is 17 * 23 + h, which is 391 + h, where h is the
                // field's hash.
                var result = 17;

                // The unchecked block lets 391 + h wrap around instead of throwing when h is close
                // to Int32.MaxValue.
                result = result * 23 + NullableGetHashCode(this.contextualOfferID);

                return result;
            }
        }
    }
}
