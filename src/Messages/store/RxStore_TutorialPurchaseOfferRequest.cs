/*
 * Tutorial variant of the purchase request that adds no fields. It passes size, encoding, text,
 * equality and hashing through to RxStore_PurchaseOfferRequest, so its body bytes are identical to
 * the base message. Only the id differs, 5115 instead of 35454, and that id is the only thing that
 * tells the two messages apart on the wire.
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
    public class RxStore_TutorialPurchaseOfferRequest : RxStore_PurchaseOfferRequest, IEquatable<RxStore_TutorialPurchaseOfferRequest>
    {
        public const ushort messageId = 5115;
        public const bool fixedSize = false;
        public RxStore_TutorialPurchaseOfferRequest()
        {
        }
        public override bool IsFixedSize { get { return fixedSize; } }
        public override int GetBinarySize(DateTime __referenceDate)
        {
            // The byte count is the same as the base class's because no fields are added.
            return base.GetBinarySize(__referenceDate);
        }
        public override UInt16 Id { get { return messageId; } }

        public override void ToBinary(BinaryWriter __data,DateTime __referenceDate)
        {
            base.ToBinary(__data, __referenceDate);
        }
        public override void FromBinary(BinaryReader __data,DateTime __referenceDate)
        {
            base.FromBinary(__data, __referenceDate);
        }
        public override String ToString()
        {
            return
                "{ " +
                    base.ToString() +
                 "}";
        }

        public override bool Equals(object obj)
        {
            // Only another tutorial request can match here. A plain purchase request with the same
            // fields is not an instance of this type, so the result is false.
            if (obj is RxStore_TutorialPurchaseOfferRequest) return Equals((RxStore_TutorialPurchaseOfferRequest)obj);
            return false;
        }

        public bool Equals(RxStore_TutorialPurchaseOfferRequest other)
        {
            if (!base.Equals(other)) return false;
            return true;
        }

        public override Int32 GetHashCode()
        {
            unchecked
            {
                // The base hash is reused unchanged, so a tutorial request and a plain request
                // with equal fields get the same hash.
                var result = base.GetHashCode();

                return result;
            }
        }
    }
}
