/*
 * Server reply to a store purchase, sent as message 57568 and built on RxServerResponse. The base
 * response fields are serialized first, then a reward definition, then an offers-updated message,
 * and each nested object writes its own body into the same stream. Size, write, read, text,
 * equality and hashing all call the base class first and then the two nested objects in that same
 * order.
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
    public class RxStore_PurchaseOfferResponse : RxServerResponse, IEquatable<RxStore_PurchaseOfferResponse>
    {
        public const ushort messageId = 57568;
        public const bool fixedSize = false;
        /// <summary>
        /// Both nested objects are created up front so GetBinarySize and ToBinary can call into
        /// them without null checks. FromBinary fills these existing instances rather than
        /// allocating new ones.
        /// </summary>
        public RxReward_RewardDefinition rewards = new RxReward_RewardDefinition();
        public RxStore_OffersUpdatedMessage updatedOffersMessage = new RxStore_OffersUpdatedMessage();
        public RxStore_PurchaseOfferResponse()
        {
        }
        public override bool IsFixedSize { get { return fixedSize; } }
        public override int GetBinarySize(DateTime __referenceDate)
        {
            return base.GetBinarySize(__referenceDate) + rewards.GetBinarySize(__referenceDate) + updatedOffersMessage.GetBinarySize(__referenceDate);
        }
        public override UInt16 Id { get { return messageId; } }

        public override void ToBinary(BinaryWriter __data,DateTime __referenceDate)
        {
            // The base fields must come first because FromBinary reads them first. The two nested
            // objects then follow in the same order on both sides.
            base.ToBinary(__data, __referenceDate);
            rewards.ToBinary(__data, __referenceDate);
            updatedOffersMessage.ToBinary(__data, __referenceDate);
        }
        public override void FromBinary(BinaryReader __data,DateTime __referenceDate)
        {
            base.FromBinary(__data, __referenceDate);
            rewards.FromBinary(__data, __referenceDate);
            updatedOffersMessage.FromBinary(__data, __referenceDate);
        }
        public override String ToString()
        {
            return
                "{ " +
                    base.ToString() +
                "rewards = " + NullableToString(rewards) + "; " +
                "updatedOffersMessage = " + NullableToString(updatedOffersMessage) + "; " +
                "}";
        }

        public override bool Equals(object obj)
        {
            if (obj is RxStore_PurchaseOfferResponse) return Equals((RxStore_PurchaseOfferResponse)obj);
            return false;
        }

        public bool Equals(RxStore_PurchaseOfferResponse other)
        {
            // Base equality is checked first, so a difference in the base fields returns false
            // before the nested objects are compared.
            if (!base.Equals(other)) return false;
            if (!Equals(this.rewards, other.rewards)) return false;
            if (!Equals(this.updatedOffersMessage, other.updatedOffersMessage)) return false;
            return true;
        }

        public override Int32 GetHashCode()
        {
            unchecked
            {
                // The seed is the base hash instead of 17 so that the base fields take part. Each
                // nested object then folds in as result * 23 + its hash.
                var result = base.GetHashCode();

                result = result * 23 + NullableGetHashCode(this.rewards);
                result = result * 23 + NullableGetHashCode(this.updatedOffersMessage);

                return result;
            }
        }
    }
}
