/*
 * Empty request sent as message 13521 with no body. Its size is the constant 0 and it is marked
 * fixed-size, so ToBinary and FromBinary neither write nor read any bytes. Any two instances
 * compare equal and share the hash 17, because there is no state to tell them apart.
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
namespace Messages.systemmessage
{
    public class RxSystemMessage_Request : RxNetMessageBase, IEquatable<RxSystemMessage_Request>
    {
        public const ushort messageId = 13521;
        /// <summary>
        /// The body has zero bytes. Because fixedSize is true, this reported size never changes.
        /// </summary>
        public const int binarySize = 0;
        public const bool fixedSize = true;
        public RxSystemMessage_Request()
        {
        }
        public override bool IsFixedSize { get { return fixedSize; } }
        public override int GetBinarySize(DateTime __referenceDate)
        {
            return binarySize;
        }
        public override UInt16 Id { get { return messageId; } }
        public override void ToBinary(BinaryWriter __data,DateTime __referenceDate)
        {
        }
        public override void FromBinary(BinaryReader __data,DateTime __referenceDate)
        {
        }
        public override String ToString()
        {
            return
                "{ " +
                 "}";
        }

        public override bool Equals(object obj)
        {
            if (obj is RxSystemMessage_Request) return Equals((RxSystemMessage_Request)obj);
            return false;
        }

        public bool Equals(RxSystemMessage_Request other)
        {
            // The method returns true without reading other, since there are no fields to compare.
            return true;
        }

        public override Int32 GetHashCode()
        {
            unchecked
            {
                var result = 17;

                return result;
            }
        }
    }
}
