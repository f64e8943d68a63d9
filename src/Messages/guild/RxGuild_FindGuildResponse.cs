/*
 * A reply that adds a list of RxGuild to what RxServerResponse holds. Every binary method does the
 * base part first and the list second. GetBinarySize, ToBinary and FromBinary must keep that order
 * and the same parts, or the sizes and bytes stop matching. The reference date is handed to both
 * the base and the object-array helpers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Engine.Network;
using Messages.message;

namespace Messages.guild {
/// <summary>
/// The guilds found for the searched name.
/// </summary>
public class RxGuild_FindGuildResponse: RxServerResponse, IEquatable<RxGuild_FindGuildResponse> {

	public		const		ushort		messageId = 22622;


	/// <summary>
	/// Starts empty, but FromBinary replaces it with whatever Read_object_array returns.
	/// </summary>
	public List<RxGuild>	guilds = new List<RxGuild>();

	// Constants

	public	const		bool		fixedSize = false;

	public RxGuild_FindGuildResponse():base() {
	}

	public override bool IsFixedSize { get { return false; }}

	public override int GetBinarySize(DateTime __referenceDate) {
		int binarySize = 0;
		binarySize += base.GetBinarySize(__referenceDate);
		binarySize += RxNetMessageBase.GetSize_object_array<RxGuild>(guilds, __referenceDate);
		return binarySize;
	}

	public override ushort Id { get { return RxGuild_FindGuildResponse.messageId; }}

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
		if(obj is RxGuild_FindGuildResponse)
			return this.Equals((RxGuild_FindGuildResponse)obj);
		return false;
	}

	public bool Equals(RxGuild_FindGuildResponse other) {
		if(!base.Equals(other))
			return false;
		// Runs only once the base parts match; the lists are then compared through
		// RxNetMessageBase.Equals.
		if(!RxNetMessageBase.Equals(this.guilds, other.guilds))
			return false;
		return true;
	}

	public override int GetHashCode() {
		int hash = base.GetHashCode();
		// The base hash times 23, plus the list's hash.
		hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(guilds);
		return hash;
	}
}
}
