/*
 * Defines the response paired with the send-emails request, and it carries nothing beyond what
 * RxServerResponse holds. Every override forwards to the base class, so size, encoding, decoding,
 * equality and hash all come from the base fields alone. Only messageId 21233 and the type set it
 * apart.
 */
using System;
using System.IO;
using Engine.Network;
using Messages.message;

namespace Messages.friends {
public class RxFriendsReferral_SendEmailsResponse: RxServerResponse, IEquatable<RxFriendsReferral_SendEmailsResponse> {

	public		const		ushort		messageId = 21233;


	// Constants

	public	const		bool		fixedSize = false;

	public RxFriendsReferral_SendEmailsResponse():base() {
	}

	public override bool IsFixedSize { get { return false; }}

	public override int GetBinarySize(DateTime __referenceDate) {
		int binarySize = 0;
		// With no fields of its own, the size is exactly the base response's size.
		binarySize += base.GetBinarySize(__referenceDate);
		return binarySize;
	}

	public override ushort Id { get { return RxFriendsReferral_SendEmailsResponse.messageId; }}

	public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
		base.ToBinary(__data, __referenceDate);
	}

	public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
		base.FromBinary(__data, __referenceDate);
	}

	public override string ToString() {
		string ret = "{";
		ret += " " + base.ToString();
		ret += "}";
		return ret;
	}

	public override bool Equals(object obj) {
		if(obj is RxFriendsReferral_SendEmailsResponse)
			return this.Equals((RxFriendsReferral_SendEmailsResponse)obj);
		return false;
	}

	public bool Equals(RxFriendsReferral_SendEmailsResponse other) {
		// Equality depends only on the base fields, so two responses of this type with matching
		// base data compare equal.
		if(!base.Equals(other))
			return false;
		return true;
	}

	public override int GetHashCode() {
		int hash = base.GetHashCode();
		return hash;
	}
}
}
