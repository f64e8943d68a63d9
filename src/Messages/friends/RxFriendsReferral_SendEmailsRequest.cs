/*
 * Carries a client request made of two strings, emails and locale, identified on the wire by
 * messageId 1424 through the Id property. Its size is the sum of the two encoded string sizes.
 * ToBinary and FromBinary both handle emails before locale, and both sides must keep that order or
 * the two values swap on decode. Equality and hashing cover both strings by value.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.friends {
public class RxFriendsReferral_SendEmailsRequest: RxNetMessageBase, IEquatable<RxFriendsReferral_SendEmailsRequest> {

	public		const		ushort		messageId = 1424;


	public string	emails;
	public string	locale;

	// Constants

	public	const		bool		fixedSize = false;

	public RxFriendsReferral_SendEmailsRequest():base() {
	}

	public override bool IsFixedSize { get { return false; }}

	public override int GetBinarySize(DateTime __referenceDate) {
		// Starts at 0 because the message has no fixed-width fields; the whole size comes from the
		// two strings.
		int binarySize = 0;
		binarySize += RxNetMessageBase.GetSize_String(emails);
		binarySize += RxNetMessageBase.GetSize_String(locale);
		return binarySize;
	}

	public override ushort Id { get { return RxFriendsReferral_SendEmailsRequest.messageId; }}

	public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
		// emails is written first. A reader that expected locale first would decode each string
		// into the wrong field.
		RxNetMessageBase.Write_String(__data, emails);
		RxNetMessageBase.Write_String(__data, locale);
	}

	public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
		emails = RxNetMessageBase.Read_String(__data);
		locale = RxNetMessageBase.Read_String(__data);
	}

	public override string ToString() {
		string ret = "{";
		ret += " emails = " + RxNetMessageBase.NullableToString(emails) + ";";
		ret += " locale = " + RxNetMessageBase.NullableToString(locale) + ";";
		ret += " }";
		return ret;
	}

	public override bool Equals(object obj) {
		if(obj is RxFriendsReferral_SendEmailsRequest)
			return this.Equals((RxFriendsReferral_SendEmailsRequest)obj);
		return false;
	}

	public bool Equals(RxFriendsReferral_SendEmailsRequest other) {
		// object.Equals compares the strings by value and treats two null fields as equal.
		if(!object.Equals(this.emails, other.emails))
			return false;
		if(!object.Equals(this.locale, other.locale))
			return false;
		return true;
	}

	public override int GetHashCode() {
		int hash = 17;
		hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(emails);
		hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(locale);
		return hash;
	}
}
}
