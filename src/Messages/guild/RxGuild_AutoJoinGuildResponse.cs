/*
 * Response to the auto-join request, identified by messageId 13273 and carrying only the fields of
 * RxServerResponse. Each override forwards to the base class, so its wire form, size, text,
 * equality and hash are those of the base response.
 */
using System;
using System.IO;
using Engine.Network;
using Messages.message;

namespace Messages.guild {
public class RxGuild_AutoJoinGuildResponse: RxServerResponse, IEquatable<RxGuild_AutoJoinGuildResponse> {

	public		const		ushort		messageId = 13273;


	// Constants

	public	const		bool		fixedSize = false;

	public RxGuild_AutoJoinGuildResponse():base() {
	}

	public override bool IsFixedSize { get { return false; }}

	public override int GetBinarySize(DateTime __referenceDate) {
		int binarySize = 0;
		// There are no fields of its own, so the total size is just the base size.
		binarySize += base.GetBinarySize(__referenceDate);
		return binarySize;
	}

	public override ushort Id { get { return RxGuild_AutoJoinGuildResponse.messageId; }}

	public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
		base.ToBinary(__data, __referenceDate);
	}

	public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
		base.FromBinary(__data, __referenceDate);
	}

	public override string ToString() {
		string ret = "{";
		// The text form wraps the base response's text in braces and adds no fields of its own.
		ret += " " + base.ToString();
		ret += "}";
		return ret;
	}

	public override bool Equals(object obj) {
		if(obj is RxGuild_AutoJoinGuildResponse)
			return this.Equals((RxGuild_AutoJoinGuildResponse)obj);
		return false;
	}

	public bool Equals(RxGuild_AutoJoinGuildResponse other) {
		// Any two instances of this type with equal base fields are equal.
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
