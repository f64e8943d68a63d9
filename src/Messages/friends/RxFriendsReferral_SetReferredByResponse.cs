/*
 * Extends the base server response with one string, referredByGukey, and is identified by
 * messageId 16910. The base response's fields always come first. GetBinarySize adds the string
 * after the base size, ToBinary writes the base fields and then the string, and FromBinary reads
 * in the same order. Equality and hashing go through the base implementation first and then
 * include the string.
 */
using System;
using System.IO;
using Engine.Network;
using Messages.message;

namespace Messages.friends {
public class RxFriendsReferral_SetReferredByResponse: RxServerResponse, IEquatable<RxFriendsReferral_SetReferredByResponse> {

	public		const		ushort		messageId = 16910;


	public string	referredByGukey;

	// Constants

	public	const		bool		fixedSize = false;

	public RxFriendsReferral_SetReferredByResponse():base() {
	}

	public override bool IsFixedSize { get { return false; }}

	public override int GetBinarySize(DateTime __referenceDate) {
		int binarySize = 0;
		// The base size comes first, so the string's size is added on top of it.
		binarySize += base.GetBinarySize(__referenceDate);
		binarySize += RxNetMessageBase.GetSize_String(referredByGukey);
		return binarySize;
	}

	public override ushort Id { get { return RxFriendsReferral_SetReferredByResponse.messageId; }}

	public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
		// The base fields must come before referredByGukey on the wire, because FromBinary relies
		// on that order.
		base.ToBinary(__data, __referenceDate);
		RxNetMessageBase.Write_String(__data, referredByGukey);
	}

	public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
		// Reading the base fields first leaves the stream positioned at referredByGukey.
		base.FromBinary(__data, __referenceDate);
		referredByGukey = RxNetMessageBase.Read_String(__data);
	}

	public override string ToString() {
		string ret = "{";
		ret += " " + base.ToString();
		ret += "referredByGukey = " + RxNetMessageBase.NullableToString(referredByGukey) + ";";
		ret += " }";
		return ret;
	}

	public override bool Equals(object obj) {
		if(obj is RxFriendsReferral_SetReferredByResponse)
			return this.Equals((RxFriendsReferral_SetReferredByResponse)obj);
		return false;
	}

	public bool Equals(RxFriendsReferral_SetReferredByResponse other) {
		if(!base.Equals(other))
			return false;
		if(!object.Equals(this.referredByGukey, other.referredByGukey))
			return false;
		return true;
	}

	public override int GetHashCode() {
		// Starts from the base hash instead of 17, then folds in referredByGukey with a multiplier
		// of 23.
		int hash = base.GetHashCode();
		hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(referredByGukey);
		return hash;
	}
}
}
