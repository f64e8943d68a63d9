/*
 * Carries a server reply that lists the pending join requests as RxGuildRequest objects, placed
 * after the fields that RxServerResponse contributes. ToBinary writes the base part and then the
 * request array, and FromBinary reads them back in that same order. GetBinarySize adds the two
 * sizes, so all three methods must change together or the stream gets out of step. Equality and
 * hashing combine the base result with the list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Engine.Network;
using Messages.message;

namespace Messages.guild {
/// <summary>
/// The pending requests to join the player's guild.
/// </summary>
public class RxGuild_GetGuildRequestsResponse: RxServerResponse, IEquatable<RxGuild_GetGuildRequestsResponse> {

	/// <summary>
	/// Id returns this constant for every instance of the class.
	/// </summary>
	public		const		ushort		messageId = 50967;


	/// <summary>
	/// Starts empty rather than null. FromBinary replaces the whole list with the one it reads, so
	/// a reference held to the earlier list does not see the new contents.
	/// </summary>
	public List<RxGuildRequest>	requests = new List<RxGuildRequest>();

	// Constants

	public	const		bool		fixedSize = false;

	public RxGuild_GetGuildRequestsResponse():base() {
	}

	public override bool IsFixedSize { get { return false; }}

	public override int GetBinarySize(DateTime __referenceDate) {
		int binarySize = 0;
		// The base size is counted first because ToBinary writes the base fields first. The total
		// must equal the bytes that ToBinary actually writes.
		binarySize += base.GetBinarySize(__referenceDate);
		binarySize += RxNetMessageBase.GetSize_object_array<RxGuildRequest>(requests, __referenceDate);
		return binarySize;
	}

	public override ushort Id { get { return RxGuild_GetGuildRequestsResponse.messageId; }}

	public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
		base.ToBinary(__data, __referenceDate);
		RxNetMessageBase.Write_object_array<RxGuildRequest>(__data, requests, __referenceDate);
	}

	public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
		base.FromBinary(__data, __referenceDate);
		requests = RxNetMessageBase.Read_object_array<RxGuildRequest>(__data, __referenceDate);
	}

	public override string ToString() {
		string ret = "{";
		ret += " " + base.ToString();
		ret += "requests = " + RxNetMessageBase.NullableToString(requests) + ";";
		ret += " }";
		return ret;
	}

	public override bool Equals(object obj) {
		if(obj is RxGuild_GetGuildRequestsResponse)
			return this.Equals((RxGuild_GetGuildRequestsResponse)obj);
		return false;
	}

	public bool Equals(RxGuild_GetGuildRequestsResponse other) {
		if(!base.Equals(other))
			return false;
		if(!RxNetMessageBase.Equals(this.requests, other.requests))
			return false;
		return true;
	}

	public override int GetHashCode() {
		int hash = base.GetHashCode();
		// The base hash is multiplied by 23 before the list's hash is added, so both the base
		// fields and the list feed the result.
		hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(requests);
		return hash;
	}
}
}
