/*
 * Answers a recovery code request by extending RxServerResponse with an email and an error code,
 * under message id 53301. Each operation runs the base class first and then adds its own two
 * strings. The size adds both string sizes to the base size, and ToBinary and FromBinary handle
 * the base fields before errorCode and then email. ToString wraps the base text, Equals requires
 * base equality, and GetHashCode starts from the base hash instead of 17.
 */
using System;
using System.IO;


using Messages;
using Messages.account;

namespace Messages.account {
    public class RxAccount_RecoverAccountCodeRequestResponse : Messages.message.RxServerResponse, System.IEquatable<RxAccount_RecoverAccountCodeRequestResponse> {
        public string email;
        public string errorCode;
        public const ushort messageId = 53301;
        public const bool fixedSize = false;

        public override bool IsFixedSize { get { return fixedSize; } }

        public override int GetBinarySize(DateTime __referenceDate) {
            var size = base.GetBinarySize(__referenceDate);
            size += Engine.Network.RxNetMessageBase.GetSize_String( email );
            size += Engine.Network.RxNetMessageBase.GetSize_String( errorCode );
            return size;
        }

        public override ushort Id { get { return messageId; } }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
            // Base fields must come first, because FromBinary also calls the base first. Otherwise
            // errorCode and email would be read from the wrong offsets.
            base.ToBinary(__data, __referenceDate);
            Engine.Network.RxNetMessageBase.Write_String(__data, errorCode);
            Engine.Network.RxNetMessageBase.Write_String(__data, email);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
            base.FromBinary(__data, __referenceDate);
            errorCode = Engine.Network.RxNetMessageBase.Read_String(__data);
            email = Engine.Network.RxNetMessageBase.Read_String(__data);
        }

        public override string ToString() {
            return  "{ " + base.ToString() +
                    "email = " + Engine.Network.RxNetMessageBase.NullableToString( email ) + ";" +
                    " errorCode = " + Engine.Network.RxNetMessageBase.NullableToString( errorCode ) + ";" +
                    " }";
        }

        public override bool Equals(System.Object obj) {
            if (obj is RxAccount_RecoverAccountCodeRequestResponse) {
                return Equals((RxAccount_RecoverAccountCodeRequestResponse) obj);
            }
            return false;
        }

        public bool Equals(RxAccount_RecoverAccountCodeRequestResponse other) {
            // Base fields are compared before email and errorCode, so two responses that differ
            // only in inherited fields are unequal.
            if (!base.Equals(other)) return false;
            if (!object.Equals( email, other.email )) return false;
            if (!object.Equals( errorCode, other.errorCode )) return false;
            return true;
        }

        public override int GetHashCode() {
            unchecked {
                // Starting from base.GetHashCode mixes the inherited fields in. Each field of this
                // class is then folded in with the multiply-by-23 step, wrapping on overflow.
                int h = base.GetHashCode();
                h = h * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode( email );
                h = h * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode( errorCode );
                return h;
            }
        }
    }
}
