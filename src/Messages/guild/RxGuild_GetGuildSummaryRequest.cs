/*
 * A request that holds a list of guild key strings, sent as a single string array with nothing
 * before it, because the class derives directly from RxNetMessageBase. GetBinarySize, ToBinary and
 * FromBinary each touch only guildGukeys, and Equals and GetHashCode compare and hash that same
 * list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Engine.Network;

namespace Messages.guild {
/// <summary>
/// Asks for the summaries of the guilds whose IDs are listed.
/// </summary>
public class RxGuild_GetGuildSummaryRequest: RxNetMessageBase, IEquatable<RxGuild_GetGuildSummaryRequest> {

	public		const		ushort		messageId = 10914;


	/// <summary>
	/// Starts empty rather than null. FromBinary swaps in the list it reads instead of filling this
	/// one.
	/// </summary>
	public List<string>	guildGukeys = new List<string>();

	// Constants

	public	const		bool		fixedSize = false;

	public RxGuild_GetGuildSummaryRequest():base() {
	}

	public override bool IsFixedSize { get { return false; }}

	public override int GetBinarySize(DateTime __referenceDate) {
		int binarySize = 0;
		// String arrays are sized, written and read without the reference date, so __referenceDate
		// goes unused everywhere in this class.
		binarySize += RxNetMessageBase.GetSize_String_array(guildGukeys);
		return binarySize;
	}

	public override ushort Id { get { return RxGuild_GetGuildSummaryRequest.messageId; }}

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
		if(obj is RxGuild_GetGuildSummaryRequest)
			return this.Equals((RxGuild_GetGuildSummaryRequest)obj);
		return false;
	}

	public bool Equals(RxGuild_GetGuildSummaryRequest other) {
		if(!RxNetMessageBase.Equals(this.guildGukeys, other.guildGukeys))
			return false;
		return true;
	}

	public override int GetHashCode() {
		// Starts from 17 because there is no base hash to build on.
		int hash = 17;
		hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(guildGukeys);
		return hash;
	}
}
}
