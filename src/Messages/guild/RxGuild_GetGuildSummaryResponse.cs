/*
 * Carries a server reply with one RxGuild_Summary per requested guild, placed after the
 * RxServerResponse fields. ToBinary writes the base part and then the summary array. FromBinary
 * reads in the same order, and GetBinarySize sums the same two parts. Equals and GetHashCode both
 * check the base first and then the list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Engine.Network;
using Messages.message;

namespace Messages.guild {
/// <summary>
/// The summaries of the requested guilds.
/// </summary>
public class RxGuild_GetGuildSummaryResponse: RxServerResponse, IEquatable<RxGuild_GetGuildSummaryResponse> {

	public		const		ushort		messageId = 21994;


	/// <summary>
	/// FromBinary assigns a freshly read list here, so the initial empty list is only what a newly
	/// built reply sends.
	/// </summary>
	public List<RxGuild_Summary>	guilds = new List<RxGuild_Summary>();

	// Constants

	public	const		bool		fixedSize = false;

	public RxGuild_GetGuildSummaryResponse():base() {
	}

	public override bool IsFixedSize { get { return false; }}

	public override int GetBinarySize(DateTime __referenceDate) {
		int binarySize = 0;
		// The base comes first to mirror ToBinary. If the object array were sized differently from
		// how it is written, readers would misplace every later byte.
		binarySize += base.GetBinarySize(__referenceDate);
		binarySize += RxNetMessageBase.GetSize_object_array<RxGuild_Summary>(guilds, __referenceDate);
		return binarySize;
	}

	public override ushort Id { get { return RxGuild_GetGuildSummaryResponse.messageId; }}

	public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
		base.ToBinary(__data, __referenceDate);
		RxNetMessageBase.Write_object_array<RxGuild_Summary>(__data, guilds, __referenceDate);
	}

	public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
		base.FromBinary(__data, __referenceDate);
		// The __referenceDate is passed through so that each summary is read with the same date it
		// was written with.
		guilds = RxNetMessageBase.Read_object_array<RxGuild_Summary>(__data, __referenceDate);
	}

	public override string ToString() {
		string ret = "{";
		ret += " " + base.ToString();
		ret += "guilds = " + RxNetMessageBase.NullableToString(guilds) + ";";
		ret += " }";
		return ret;
	}

	public override bool Equals(object obj) {
		if(obj is RxGuild_GetGuildSummaryResponse)
			return this.Equals((RxGuild_GetGuildSummaryResponse)obj);
		return false;
	}

	public bool Equals(RxGuild_GetGuildSummaryResponse other) {
		if(!base.Equals(other))
			return false;
		if(!RxNetMessageBase.Equals(this.guilds, other.guilds))
			return false;
		return true;
	}

	public override int GetHashCode() {
		// Seeding with the base hash keeps two replies that differ only in their base fields
		// apart.
		int hash = base.GetHashCode();
		hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(guilds);
		return hash;
	}
}
}
