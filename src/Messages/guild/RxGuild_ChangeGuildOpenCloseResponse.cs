/*
 * Response to the open/close request, identified by messageId 7401 and carrying only the fields of
 * RxServerResponse. Every override forwards to the base class, so its size, wire form, text,
 * equality and hash come entirely from the base response.
 */
using System;
using System.IO;
using Engine.Network;
using Messages.message;

namespace Messages.guild {
public class RxGuild_ChangeGuildOpenCloseResponse: RxServerResponse, IEquatable<RxGuild_ChangeGuildOpenCloseResponse> {

	public		const		ushort		messageId = 7401;


	// Constants

	public	const		bool		fixedSize = false;

	public RxGuild_ChangeGuildOpenCloseResponse():base() {
	}

	public override bool IsFixedSize { get { return false; }}

	public override int GetBinarySize(DateTime __referenceDate) {
		int binarySize = 0;
		// With no fields here, the size equals the base response's size.
		binarySize += base.GetBinarySize(__referenceDate);
		return binarySize;
	}

	public override ushort Id { get { return RxGuild_ChangeGuildOpenCloseResponse.messageId; }}

	public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
		base.ToBinary(__data, __referenceDate);
	}

	public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
		base.FromBinary(__data, __referenceDate);
	}

	public override string ToString() {
		string ret = "{";
		// Wraps the base response's text in braces and adds nothing else.
		ret += " " + base.ToString();
		ret += "}";
		return ret;
	}

	public override bool Equals(object obj) {
		if(obj is RxGuild_ChangeGuildOpenCloseResponse)
			return this.Equals((RxGuild_ChangeGuildOpenCloseResponse)obj);
		return false;
	}

	public bool Equals(RxGuild_ChangeGuildOpenCloseResponse other) {
		// Equality rests only on the base fields.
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
