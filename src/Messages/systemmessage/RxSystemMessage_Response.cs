/*
 * Response sent as message 6003 that carries a list of localized system message texts as
 * RxTextProperty entries. The list is the whole body. Size, write and read all go through the base
 * object-array helpers with the reference date, and equality and hashing look only at the list.
 */
using System;
using System.IO;
using System.Collections.Generic;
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
    public class RxSystemMessage_Response : RxNetMessageBase, IEquatable<RxSystemMessage_Response>
    {
        public const ushort messageId = 6003;
        public const bool fixedSize = false;
        /// <summary>
        /// The list starts empty so a new response encodes as an empty array.
        /// </summary>
        public List<RxTextProperty> localizedSystemMessages = new List<RxTextProperty>();
        public RxSystemMessage_Response()
        {
        }
        public override bool IsFixedSize { get { return fixedSize; } }
        public override int GetBinarySize(DateTime __referenceDate)
        {
            return GetSize_object_array(localizedSystemMessages, __referenceDate);
        }
        public override UInt16 Id { get { return messageId; } }
        public override void ToBinary(BinaryWriter __data,DateTime __referenceDate)
        {
            Write_object_array(__data, localizedSystemMessages, __referenceDate);
        }
        public override void FromBinary(BinaryReader __data,DateTime __referenceDate)
        {
            // FromBinary replaces the field with the list Read_object_array returns. Earlier
            // entries are dropped, and any reference held to the old list no longer follows the
            // message.
            localizedSystemMessages = Read_object_array<RxTextProperty>(__data, __referenceDate);
        }
        public override String ToString()
        {
            return
                "{ " +
                "localizedSystemMessages = " + NullableToString(localizedSystemMessages) + "; " +
                "}";
        }

        public override bool Equals(object obj)
        {
            if (obj is RxSystemMessage_Response) return Equals((RxSystemMessage_Response)obj);
            return false;
        }

        /// <summary>
        /// The lists are compared item by item, through the list Equals of RxNetMessageBase.
        /// </summary>
        public bool Equals(RxSystemMessage_Response other)
        {
            if (!Equals(this.localizedSystemMessages, other.localizedSystemMessages)) return false;
            return true;
        }

        public override Int32 GetHashCode()
        {
            unchecked
            {
                var result = 17;

                // There is one fold over the list hash l, giving 17 * 23 + l, which is 391 + l.
                result = result * 23 + NullableGetHashCode(this.localizedSystemMessages);

                return result;
            }
        }
    }
}
