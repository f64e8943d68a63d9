/*
 * A request with an empty body. It writes and reads no bytes and reports a fixed size of zero.
 * Every instance equals every other and hashes to 17.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.guild {
/// <summary>
/// Has no fields. It asks for the pending requests to join the player's guild.
/// </summary>
public class RxGuild_GetGuildRequestsRequest: RxNetMessageBase, IEquatable<RxGuild_GetGuildRequestsRequest> {

	public		const		ushort		messageId = 54360;


	// Constants

	public	const		int		binarySize = 0;
	public	const		bool		fixedSize = true;

	public RxGuild_GetGuildRequestsRequest():base() {
	}

	public override bool IsFixedSize { get { return true; }}

	/// <summary>
	/// Returns the constant 0 whatever the date, matching ToBinary, which writes nothing.
	/// </summary>
	public override int GetBinarySize(DateTime __referenceDate) {
		return binarySize;
	}

	public override ushort Id { get { return RxGuild_GetGuildRequestsRequest.messageId; }}

	public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
	}

	public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
	}

	public override string ToString() {
		string ret = "{";
		ret += " }";
		return ret;
	}

	public override bool Equals(object obj) {
		if(obj is RxGuild_GetGuildRequestsRequest)
			return this.Equals((RxGuild_GetGuildRequestsRequest)obj);
		return false;
	}

	/// <summary>
	/// Any two instances are equal because there are no fields to compare, which keeps the constant
	/// hash below consistent with this.
	/// </summary>
	public bool Equals(RxGuild_GetGuildRequestsRequest other) {
		return true;
	}

	public override int GetHashCode() {
		int hash = 17;
		return hash;
	}
}
}
