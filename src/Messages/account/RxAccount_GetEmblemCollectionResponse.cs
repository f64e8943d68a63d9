/*
 * Returns the emblem collection as a single string on top of the common RxServerResponse. The base
 * part always comes first: it is written, read, sized and compared before the string, and it seeds
 * the hash.
 */
using System;
using System.IO;
using Engine.Network;
using Messages.message;

namespace Messages.account {
    public class RxAccount_GetEmblemCollectionResponse : RxServerResponse, IEquatable<RxAccount_GetEmblemCollectionResponse> {
        /// <summary>
        /// Carried as one opaque string; this class neither parses nor checks its contents.
        /// </summary>
        public string emblemCollectionString;
        public const ushort messageId = 7044;
        public const bool fixedSize = false;

        public RxAccount_GetEmblemCollectionResponse() {
        }

        public override bool IsFixedSize {
            get { return fixedSize; }
        }

        /// <summary>
        /// There is no constant part of its own: the size is the base size plus GetSize_String for
        /// the collection string.
        /// </summary>
        public override int GetBinarySize(DateTime __referenceDate) {
            return (base.GetBinarySize(__referenceDate) + GetSize_String(emblemCollectionString));
        }

        public override ushort Id {
            get { return messageId; }
        }

        /// <summary>
        /// The base goes first and the string second; FromBinary reads them in the same order.
        /// </summary>
        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
            base.ToBinary(__data, __referenceDate);
            Write_String(__data, emblemCollectionString);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
            base.FromBinary(__data, __referenceDate);
            emblemCollectionString = Read_String(__data);
        }

        public override string ToString() {
            String result = "{ " + base.ToString() + "emblemCollectionString = " + NullableToString(emblemCollectionString) + "; }";
            return result;
        }

        public override bool Equals(object obj) {
            if (obj is RxAccount_GetEmblemCollectionResponse) {
                return Equals((RxAccount_GetEmblemCollectionResponse)obj);
            }
            return false;
        }

        /// <summary>
        /// Requires the base comparison to pass before the strings are compared by value.
        /// </summary>
        public bool Equals(RxAccount_GetEmblemCollectionResponse other) {
            if (!base.Equals(other))
                return false;
            if (!object.Equals(this.emblemCollectionString, other.emblemCollectionString))
                return false;
            return true;
        }

        /// <summary>
        /// Seeds from the base hash so the shared response fields count too.
        /// </summary>
        public override int GetHashCode() {
            unchecked {
                int result = base.GetHashCode();
                result = result * 23 + NullableGetHashCode(this.emblemCollectionString);
                return result;
            }
        }
    }
}
