/*
 * Describes one perk as a type enum plus a list of RxAccount_PerkMod entries, with sizing,
 * writing, reading, text, equality and hashing built on the RxNetMessageBase helpers. The enum
 * travels as one byte, counted as 1 in GetBinarySize, and it comes before the mod array in both
 * ToBinary and FromBinary. Unlike the request and response classes here, it defines no message id.
 */
using System;
using System.Collections.Generic;
using System.IO;


using Messages;
using Messages.account;

namespace Messages.account {
    public class RxAccount_Perk : Engine.Network.RxNetMessageBase, System.IEquatable<RxAccount_Perk> {
        public RxAccount_PerkType perkType;
        public const bool fixedSize = false;
        /// <summary>
        /// Initialized empty, so an unread perk writes an empty array. FromBinary swaps in the list
        /// read from the stream.
        /// </summary>
        public List<RxAccount_PerkMod> mods = new List<RxAccount_PerkMod>();

        public override bool IsFixedSize { get { return fixedSize; } }

        public override int GetBinarySize(DateTime __referenceDate) {
            var size = 0;
            size += 1; // perkType
            size += Engine.Network.RxNetMessageBase.GetSize_object_array<RxAccount_PerkMod>( mods, __referenceDate );
            return size;
        }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
            // The enum is narrowed to a single byte, and FromBinary casts that byte back. Both
            // sides must keep this one-byte layout, and it must match the 1 counted in
            // GetBinarySize.
            Engine.Network.RxNetMessageBase.Write_uint8(__data, (byte)perkType);
            Engine.Network.RxNetMessageBase.Write_object_array(__data, mods, __referenceDate);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
            perkType = (RxAccount_PerkType)Engine.Network.RxNetMessageBase.Read_uint8(__data);
            mods = Engine.Network.RxNetMessageBase.Read_object_array<RxAccount_PerkMod>(__data, __referenceDate);
        }

        public override string ToString() {
            return  "{ perkType = " + Engine.Network.RxNetMessageBase.NullableToString( perkType ) + ";" +
                    " mods = " + Engine.Network.RxNetMessageBase.NullableToString( mods ) + ";" +
                    " }";
        }

        public override bool Equals(System.Object obj) {
            if (obj is RxAccount_Perk) {
                return Equals((RxAccount_Perk) obj);
            }
            return false;
        }

        public bool Equals(RxAccount_Perk other) {
            if (!object.Equals( perkType, other.perkType )) return false;
            // mods is compared item by item.
            if (!Engine.Network.RxNetMessageBase.Equals( mods, other.mods )) return false;
            return true;
        }

        public override int GetHashCode() {
            unchecked {
                int h = 17;
                // Mixes the same two fields Equals compares, so equal perks get equal hashes.
                h = h * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode( perkType );
                h = h * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode( mods );
                return h;
            }
        }
    }
}
