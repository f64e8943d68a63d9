/*
 * Holds one perk modifier: a float value, a source string and two 64-bit values, begins and
 * expires. It is written as an element of RxAccount_Perk's mods list. Its encoded size is 4 + 8 +
 * 8 = 20 fixed bytes plus whatever GetSize_String reports for source. ToBinary and FromBinary both
 * use the order source, begins, expires, data, which is not the declaration order. Equality and
 * hashing cover all four fields.
 */
using System;
using System.IO;


using Messages;
using Messages.account;

namespace Messages.account {
    public class RxAccount_PerkMod : Engine.Network.RxNetMessageBase, System.IEquatable<RxAccount_PerkMod> {
        public float data;
        public string source;
        public long begins;
        public long expires;
        /// <summary>
        /// False because source is a variable-length string, even though the other three fields
        /// have fixed widths.
        /// </summary>
        public const bool fixedSize = false;

        public override bool IsFixedSize { get { return fixedSize; } }

        public override int GetBinarySize(DateTime __referenceDate) {
            var size = 0;
            // Four bytes, to match the single-precision float that ToBinary writes last.
            size += 4; // data
            size += Engine.Network.RxNetMessageBase.GetSize_String( source );
            size += 8; // begins
            size += 8; // expires
            return size;
        }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
            Engine.Network.RxNetMessageBase.Write_String(__data, source);
            Engine.Network.RxNetMessageBase.Write_int64(__data, begins);
            Engine.Network.RxNetMessageBase.Write_int64(__data, expires);
            // data goes last. Moving this call without changing FromBinary would make the reader
            // take bytes of source or the longs as the float.
            Engine.Network.RxNetMessageBase.Write_float(__data, data);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
            source = Engine.Network.RxNetMessageBase.Read_String(__data);
            begins = Engine.Network.RxNetMessageBase.Read_int64(__data);
            expires = Engine.Network.RxNetMessageBase.Read_int64(__data);
            data = Engine.Network.RxNetMessageBase.Read_float(__data);
        }

        public override string ToString() {
            return  "{ data = " + Engine.Network.RxNetMessageBase.NullableToString( data ) + ";" +
                    " source = " + Engine.Network.RxNetMessageBase.NullableToString( source ) + ";" +
                    " begins = " + Engine.Network.RxNetMessageBase.NullableToString( begins ) + ";" +
                    " expires = " + Engine.Network.RxNetMessageBase.NullableToString( expires ) + ";" +
                    " }";
        }

        public override bool Equals(System.Object obj) {
            if (obj is RxAccount_PerkMod) {
                return Equals((RxAccount_PerkMod) obj);
            }
            return false;
        }

        public bool Equals(RxAccount_PerkMod other) {
            // object.Equals on a boxed float treats two NaN values as equal, and also 0.0 and -0.0
            // as equal.
            if (!object.Equals( data, other.data )) return false;
            if (!object.Equals( source, other.source )) return false;
            if (!object.Equals( begins, other.begins )) return false;
            if (!object.Equals( expires, other.expires )) return false;
            return true;
        }

        public override int GetHashCode() {
            unchecked {
                int h = 17;
                h = h * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode( data );
                h = h * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode( source );
                h = h * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode( begins );
                h = h * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode( expires );
                return h;
            }
        }
    }
}
