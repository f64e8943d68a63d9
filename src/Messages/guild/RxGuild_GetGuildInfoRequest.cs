/*
 * Sends a list of guild key strings as its whole body. Size, writing and reading go through the
 * RxNetMessageBase string-array helpers in matching form, so what GetBinarySize counts is what
 * Write_String_array writes and Read_String_array reads back. The reference date plays no part.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Engine.Network;

namespace Messages.guild {
/// <summary>
/// Asks for the full data of the guilds whose IDs are listed.
/// </summary>
public class RxGuild_GetGuildInfoRequest: RxNetMessageBase, IEquatable<RxGuild_GetGuildInfoRequest> {

	public		const		ushort		messageId = 8476;


	/// <summary>
	/// Starts empty. FromBinary swaps in the list that Read_String_array gives back rather than
	/// filling this one.
	/// </summary>
	public List<string>	guildGukeys = new List<string>();

	// Constants

	public	const		bool		fixedSize = false;

	public RxGuild_GetGuildInfoRequest():base() {
	}

	public override bool IsFixedSize { get { return false; }}

	public override int GetBinarySize(DateTime __referenceDate) {
		int binarySize = 0;
		binarySize += RxNetMessageBase.GetSize_String_array(guildGukeys);
		return binarySize;
	}

	public override ushort Id { get { return RxGuild_GetGuildInfoRequest.messageId; }}

	public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
		RxNetMessageBase.Write_String_array(__data, guildGukeys);
	}

	public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
		guildGukeys = RxNetMessageBase.Read_String_array(__data);
	}

	public override string ToString() {
		string ret = "{";
		ret += " guildGukeys = " + RxNetMessageBase.NullableToString(guildGukeys) + ";";
		ret += " }";
		return ret;
	}

	public override bool Equals(object obj) {
		if(obj is RxGuild_GetGuildInfoRequest)
			return this.Equals((RxGuild_GetGuildInfoRequest)obj);
		return false;
	}

	public bool Equals(RxGuild_GetGuildInfoRequest other) {
		// The lists go through RxNetMessageBase.Equals, not object.Equals as the single-string
		// messages do.
		if(!RxNetMessageBase.Equals(this.guildGukeys, other.guildGukeys))
			return false;
		return true;
	}

	public override int GetHashCode() {
		int hash = 17;
		// Seed 17 times 23 gives 391, plus the list hash from NullableGetHashCode.
		hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(guildGukeys);
		return hash;
	}
}
}
