/*
 * Carries an account's name and its two experience totals as a variable-size network message.
 * ToBinary and FromBinary walk the fields in the same order, name first and then the two 64-bit
 * values, and GetBinarySize counts the bytes that walk produces. Equals and GetHashCode compare
 * and hash the same three fields.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.account {
    public class RxAccount_AccountUpdateMessage : RxNetMessageBase, IEquatable<RxAccount_AccountUpdateMessage> {
        public string accountName;
        public long accountXp;
        public long accountVIPXp;
        public const ushort messageId = 16803;
        public const bool fixedSize = false;

        public RxAccount_AccountUpdateMessage() {
        }

        public override bool IsFixedSize {
            get { return fixedSize; }
        }

        /// <summary>
        /// The two longs take eight bytes each, hence the constant 16. The string's share comes
        /// from GetSize_String, so the total grows and shrinks with the name.
        /// </summary>
        public override int GetBinarySize(DateTime __referenceDate) {
            return (GetSize_String(accountName) + 16);
        }

        public override ushort Id {
            get { return messageId; }
        }

        /// <summary>
        /// This order is the wire layout and must stay identical to FromBinary; reordering either
        /// side would make the reader assign bytes to the wrong fields.
        /// </summary>
        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
            Write_String(__data, accountName);
            Write_int64(__data, accountXp);
            Write_int64(__data, accountVIPXp);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
            accountName = Read_String(__data);
            accountXp = Read_int64(__data);
            accountVIPXp = Read_int64(__data);
        }

        public override string ToString() {
            String result = "{ accountName = " + NullableToString(accountName) + "; accountXp = " + NullableToString(accountXp) + "; accountVIPXp = " + NullableToString(accountVIPXp) + "; }";
            return result;
        }

        public override bool Equals(object obj) {
            if (obj is RxAccount_AccountUpdateMessage) {
                return Equals((RxAccount_AccountUpdateMessage)obj);
            }
            return false;
        }

        /// <summary>
        /// Fields are compared with object.Equals, so the name is compared by string value and the
        /// longs are boxed and compared by value.
        /// </summary>
        public bool Equals(RxAccount_AccountUpdateMessage other) {
            if (!object.Equals(this.accountName, other.accountName))
                return false;
            if (!object.Equals(this.accountXp, other.accountXp))
                return false;
            if (!object.Equals(this.accountVIPXp, other.accountVIPXp))
                return false;
            return true;
        }

        /// <summary>
        /// Starts at 17 and folds in each field by multiplying by 23; unchecked lets the product
        /// wrap on overflow instead of throwing. It hashes the same fields Equals compares, so
        /// equal messages hash alike.
        /// </summary>
        public override int GetHashCode() {
            unchecked {
                int result = 17;
                result = result * 23 + NullableGetHashCode(this.accountName);
                result = result * 23 + NullableGetHashCode(this.accountXp);
                result = result * 23 + NullableGetHashCode(this.accountVIPXp);
                return result;
            }
        }
    }
}
