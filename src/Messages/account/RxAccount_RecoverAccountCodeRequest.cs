/*
 * Builds the request for an account recovery code under message id 35683, carrying email,
 * networkId, channel and locale as four strings. Its size is the sum of the four GetSize_String
 * results, so it is variable-size. ToBinary writes the strings in reverse declaration order
 * (locale, channel, networkId, email), and FromBinary reads them in that same reversed order.
 * Because all four are strings, a mismatch in order would not stop parsing; it would quietly put
 * values in the wrong fields. Equality compares the four strings ordinally through object.Equals,
 * and hashing mixes the same four.
 */
using System;
using System.IO;


using Messages;
using Messages.account;

namespace Messages.account {
    public class RxAccount_RecoverAccountCodeRequest : Engine.Network.RxNetMessageBase, System.IEquatable<RxAccount_RecoverAccountCodeRequest> {
        public string email;
        public string networkId;
        public string channel;
        public string locale;
        /// <summary>
        /// Id returns this constant, which lets callers tell this message type apart from the
        /// others.
        /// </summary>
        public const ushort messageId = 35683;
        public const bool fixedSize = false;

        public override bool IsFixedSize { get { return fixedSize; } }

        public override int GetBinarySize(DateTime __referenceDate) {
            var size = 0;
            size += Engine.Network.RxNetMessageBase.GetSize_String( email );
            size += Engine.Network.RxNetMessageBase.GetSize_String( networkId );
            size += Engine.Network.RxNetMessageBase.GetSize_String( channel );
            size += Engine.Network.RxNetMessageBase.GetSize_String( locale );
            return size;
        }

        public override ushort Id { get { return messageId; } }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
            // The reversed order is required here because FromBinary reads locale first and email
            // last.
            Engine.Network.RxNetMessageBase.Write_String(__data, locale);
            Engine.Network.RxNetMessageBase.Write_String(__data, channel);
            Engine.Network.RxNetMessageBase.Write_String(__data, networkId);
            Engine.Network.RxNetMessageBase.Write_String(__data, email);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
            locale = Engine.Network.RxNetMessageBase.Read_String(__data);
            channel = Engine.Network.RxNetMessageBase.Read_String(__data);
            networkId = Engine.Network.RxNetMessageBase.Read_String(__data);
            email = Engine.Network.RxNetMessageBase.Read_String(__data);
        }

        public override string ToString() {
            return  "{ email = " + Engine.Network.RxNetMessageBase.NullableToString( email ) + ";" +
                    " networkId = " + Engine.Network.RxNetMessageBase.NullableToString( networkId ) + ";" +
                    " channel = " + Engine.Network.RxNetMessageBase.NullableToString( channel ) + ";" +
                    " locale = " + Engine.Network.RxNetMessageBase.NullableToString( locale ) + ";" +
                    " }";
        }

        public override bool Equals(System.Object obj) {
            if (obj is RxAccount_RecoverAccountCodeRequest) {
                return Equals((RxAccount_RecoverAccountCodeRequest) obj);
            }
            return false;
        }

        /// <summary>
        /// Two null fields count as equal through object.Equals, so a request with unset fields can
        /// still equal another one.
        /// </summary>
        public bool Equals(RxAccount_RecoverAccountCodeRequest other) {
            if (!object.Equals( email, other.email )) return false;
            if (!object.Equals( networkId, other.networkId )) return false;
            if (!object.Equals( channel, other.channel )) return false;
            if (!object.Equals( locale, other.locale )) return false;
            return true;
        }

        public override int GetHashCode() {
            unchecked {
                int h = 17;
                // Folds in each field in turn with the same multiply-by-23 step as Equals's field
                // list. The overflow wraps because the block is unchecked.
                h = h * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode( email );
                h = h * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode( networkId );
                h = h * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode( channel );
                h = h * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode( locale );
                return h;
            }
        }
    }
}
