/*
 * Carries the result of a player summary lookup under message id 57104: a success flag, a failure
 * reason string and a list of RxAccount_PlayerSummary entries. GetBinarySize, ToBinary and
 * FromBinary must agree. The size adds one byte for the flag, the string size and the array size.
 * The writer and the reader both handle the fields in the order summaries, success, failReasonStr,
 * which is not the declaration order. Equals and GetHashCode cover the same three fields.
 */
using System;
using System.Collections.Generic;
using System.IO;


using Messages;
using Messages.account;

namespace Messages.account {
    public class RxAccount_GetPlayerSummaryResponse : Engine.Network.RxNetMessageBase, System.IEquatable<RxAccount_GetPlayerSummaryResponse> {
        public bool success;
        public string failReasonStr;
        public const ushort messageId = 57104;
        public const bool fixedSize = false;
        /// <summary>
        /// Starts as an empty list, so a freshly built response sizes and writes with no entries.
        /// FromBinary replaces the whole list with the one read from the stream.
        /// </summary>
        public List<RxAccount_PlayerSummary> summaries = new List<RxAccount_PlayerSummary>();

        /// <summary>
        /// False because the string and the list change the encoded length from one message to the
        /// next.
        /// </summary>
        public override bool IsFixedSize { get { return fixedSize; } }

        public override int GetBinarySize(DateTime __referenceDate) {
            var size = 0;
            size += 1; // success
            size += Engine.Network.RxNetMessageBase.GetSize_String( failReasonStr );
            // The reference date is passed on so that each summary can compute its own size.
            size += Engine.Network.RxNetMessageBase.GetSize_object_array<RxAccount_PlayerSummary>( summaries, __referenceDate );
            return size;
        }

        public override ushort Id { get { return messageId; } }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
            // This order must match FromBinary exactly: summaries, then success, then
            // failReasonStr. Swapping any pair would make the reader take bytes meant for another
            // field.
            Engine.Network.RxNetMessageBase.Write_object_array(__data, summaries, __referenceDate);
            Engine.Network.RxNetMessageBase.Write_boolean(__data, success);
            Engine.Network.RxNetMessageBase.Write_String(__data, failReasonStr);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
            summaries = Engine.Network.RxNetMessageBase.Read_object_array<RxAccount_PlayerSummary>(__data, __referenceDate);
            success = Engine.Network.RxNetMessageBase.Read_boolean(__data);
            failReasonStr = Engine.Network.RxNetMessageBase.Read_String(__data);
        }

        public override string ToString() {
            return  "{ success = " + Engine.Network.RxNetMessageBase.NullableToString( success ) + ";" +
                    " failReasonStr = " + Engine.Network.RxNetMessageBase.NullableToString( failReasonStr ) + ";" +
                    " summaries = " + Engine.Network.RxNetMessageBase.NullableToString( summaries ) + ";" +
                    " }";
        }

        /// <summary>
        /// Null and objects of other types fail the is test, so they yield false.
        /// </summary>
        public override bool Equals(System.Object obj) {
            if (obj is RxAccount_GetPlayerSummaryResponse) {
                return Equals((RxAccount_GetPlayerSummaryResponse) obj);
            }
            return false;
        }

        public bool Equals(RxAccount_GetPlayerSummaryResponse other) {
            // Compares the summary lists item by item.
            if (!object.Equals( success, other.success )) return false;
            if (!object.Equals( failReasonStr, other.failReasonStr )) return false;
            if (!Engine.Network.RxNetMessageBase.Equals( summaries, other.summaries )) return false;
            return true;
        }

        public override int GetHashCode() {
            // unchecked lets the 17-seed, multiply-by-23 mix wrap on overflow instead of throwing.
            // Hashing the same fields Equals checks keeps equal responses hashing alike.
            unchecked {
                int h = 17;
                h = h * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode( success );
                h = h * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode( failReasonStr );
                h = h * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode( summaries );
                return h;
            }
        }
    }
}
