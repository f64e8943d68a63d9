/*
 * Encodes one referral code string as the request identified by messageId 58160. Size, encoding,
 * decoding, text form, equality and hash all derive from that one field.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.friends {
public class RxFriendsReferral_SetReferredByRequest: RxNetMessageBase, IEquatable<RxFriendsReferral_SetReferredByRequest> {

	public		const		ushort		messageId = 58160;


	public string	referralCode;

	// Constants

	public	const		bool		fixedSize = false;

	public RxFriendsReferral_SetReferredByRequest():base() {
	}

	public override bool IsFixedSize { get { return false; }}

	public override int GetBinarySize(DateTime __referenceDate) {
		// The size is only the encoded size of referralCode, because the message has no other
		// fields.
		int binarySize = 0;
		binarySize += RxNetMessageBase.GetSize_String(referralCode);
		return binarySize;
	}

	public override ushort Id { get { return RxFriendsReferral_SetReferredByRequest.messageId; }}

	public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
		// This is the message's entire payload, so FromBinary has exactly one string to read back.
		RxNetMessageBase.Write_String(__data, referralCode);
	}

	public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
		referralCode = RxNetMessageBase.Read_String(__data);
	}

	public override string ToString() {
		string ret = "{";
		ret += " referralCode = " + RxNetMessageBase.NullableToString(referralCode) + ";";
		ret += " }";
		return ret;
	}

	public override bool Equals(object obj) {
		if(obj is RxFriendsReferral_SetReferredByRequest)
			return this.Equals((RxFriendsReferral_SetReferredByRequest)obj);
		return false;
	}

	public bool Equals(RxFriendsReferral_SetReferredByRequest other) {
		if(!object.Equals(this.referralCode, other.referralCode))
			return false;
		return true;
	}

	public override int GetHashCode() {
		int hash = 17;
		// With one field, the hash is 17 * 23 plus the code's hash, which is 391 plus
		// NullableGetHashCode(referralCode).
		hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(referralCode);
		return hash;
	}
}
}
