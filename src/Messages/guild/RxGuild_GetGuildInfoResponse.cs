/*
 * Adds a list of RxGuild to the content of RxServerResponse. Each binary method handles the base
 * before the list, and all three must agree on those parts, because FromBinary reads back in the
 * order ToBinary wrote. The reference date goes to the base and to the array helpers alike.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Engine.Network;
using Messages.message;

namespace Messages.guild {
/// <summary>
/// The full data, members included, of the requested guilds.
/// </summary>
public class RxGuild_GetGuildInfoResponse: RxServerResponse, IEquatable<RxGuild_GetGuildInfoResponse> {

	public		const		ushort		messageId = 33886;


	/// <summary>
	/// Starts empty. After FromBinary it holds the list built by Read_object_array, not this first
	/// instance.
	/// </summary>
	public List<RxGuild>	guilds = new List<RxGuild>();

	// Constants

	public	const		bool		fixedSize = false;

	public RxGuild_GetGuildInfoResponse():base() {
	}

	public override bool IsFixedSize { get { return false; }}

	public override int GetBinarySize(DateTime __referenceDate) {
		int binarySize = 0;
		binarySize += base.GetBinarySize(__referenceDate);
		binarySize += RxNetMessageBase.GetSize_object_array<RxGuild>(guilds, __referenceDate);
		return binarySize;
	}

	public override ushort Id { get { return RxGuild_GetGuildInfoResponse.messageId; }}

	public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
		base.ToBinary(__data, __referenceDate);
		RxNetMessageBase.Write_object_array<RxGuild>(__data, guilds, __referenceDate);
	}

	public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
		base.FromBinary(__data, __referenceDate);
		guilds = RxNetMessageBase.Read_object_array<RxGuild>(__data, __referenceDate);
	}

	public override string ToString() {
		string ret = "{";
		ret += " " + base.ToString();
		ret += "guilds = " + RxNetMessageBase.NullableToString(guilds) + ";";
		ret += " }";
		return ret;
	}

	public override bool Equals(object obj) {
		if(obj is RxGuild_GetGuildInfoResponse)
			return this.Equals((RxGuild_GetGuildInfoResponse)obj);
		return false;
	}

	public bool Equals(RxGuild_GetGuildInfoResponse other) {
		if(!base.Equals(other))
			return false;
		// Reached only when the base parts match, so a base mismatch returns false without
		// comparing the lists.
		if(!RxNetMessageBase.Equals(this.guilds, other.guilds))
			return false;
		return true;
	}

	public override int GetHashCode() {
		int hash = base.GetHashCode();
		// The base hash times 23, plus the list's hash. This follows Equals, which also checks the
		// base and then the list.
		hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(guilds);
		return hash;
	}
}
}
