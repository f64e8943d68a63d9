/*
 * Response to the create-guild request, identified by messageId 11895 and carrying only the fields
 * of RxServerResponse. Every override forwards to the base class, so size, encoding, text,
 * equality and hash all come from the base response.
 */
using System;
using System.IO;
using Engine.Network;
using Messages.message;

namespace Messages.guild {
public class RxGuild_CreateGuildResponse: RxServerResponse, IEquatable<RxGuild_CreateGuildResponse> {

	public		const		ushort		messageId = 11895;


	// Constants

	public	const		bool		fixedSize = false;

	public RxGuild_CreateGuildResponse():base() {
	}

	public override bool IsFixedSize { get { return false; }}

	public override int GetBinarySize(DateTime __referenceDate) {
		int binarySize = 0;
		// With no fields here, the size equals the base response's size.
		binarySize += base.GetBinarySize(__referenceDate);
		return binarySize;
	}

	public override ushort Id { get { return RxGuild_CreateGuildResponse.messageId; }}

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
		if(obj is RxGuild_CreateGuildResponse)
			return this.Equals((RxGuild_CreateGuildResponse)obj);
		return false;
	}

	public bool Equals(RxGuild_CreateGuildResponse other) {
		// Equality depends only on the base fields.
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
