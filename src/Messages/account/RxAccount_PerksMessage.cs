/*
 * Sends the perk list as one message with id 24052. ToBinary writes the list as an object array,
 * and each RxAccount_Perk writes its own type byte and modifier list inside it. FromBinary
 * replaces the list with a newly read one. GetBinarySize reports the array size using the same
 * helper family, so it has to stay in step with ToBinary.
 */
using System;
using System.Collections.Generic;
using System.IO;


using Messages;
using Messages.account;

namespace Messages.account {
    /// <summary>
    /// Top-level message holding the full perk list; the whole payload is one object array.
    /// </summary>
    public class RxAccount_PerksMessage : Engine.Network.RxNetMessageBase, System.IEquatable<RxAccount_PerksMessage> {
        /// <summary>
        /// Id returns this constant, so the sending and receiving code must agree on it for this
        /// message type.
        /// </summary>
        public const ushort messageId = 24052;
        public const bool fixedSize = false;
        public List<RxAccount_Perk> perks = new List<RxAccount_Perk>();

        public override bool IsFixedSize { get { return fixedSize; } }

        public override int GetBinarySize(DateTime __referenceDate) {
            var size = 0;
            size += Engine.Network.RxNetMessageBase.GetSize_object_array<RxAccount_Perk>( perks, __referenceDate );
            return size;
        }

        public override ushort Id { get { return messageId; } }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
            // The list encoding is the only content, so the reader and writer must agree on the
            // element type RxAccount_Perk.
            Engine.Network.RxNetMessageBase.Write_object_array(__data, perks, __referenceDate);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
            // The field is reassigned, not appended to, so the empty list from the field
            // initializer is discarded.
            perks = Engine.Network.RxNetMessageBase.Read_object_array<RxAccount_Perk>(__data, __referenceDate);
        }

        public override string ToString() {
            return  "{ perks = " + Engine.Network.RxNetMessageBase.NullableToString( perks ) + ";" +
                    " }";
        }

        public override bool Equals(System.Object obj) {
            if (obj is RxAccount_PerksMessage) {
                return Equals((RxAccount_PerksMessage) obj);
            }
            return false;
        }

        public bool Equals(RxAccount_PerksMessage other) {
            // The list is compared item by item.
            if (!Engine.Network.RxNetMessageBase.Equals( perks, other.perks )) return false;
            return true;
        }

        public override int GetHashCode() {
            unchecked {
                int h = 17;
                // Only perks feeds the hash, matching Equals, which also checks only perks.
                h = h * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode( perks );
                return h;
            }
        }
    }
}
