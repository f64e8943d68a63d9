/*
 * A request with an empty payload. It always reports a size of zero, writes and reads no bytes,
 * and only its Id distinguishes it. Because there are no fields, any two instances compare equal
 * and share the hash 17, which keeps Equals and GetHashCode consistent.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.guild {
/// <summary>
/// Has no fields. It asks for the guild of the local player.
/// </summary>
public class RxGuild_GetMyGuildInfoRequest: RxNetMessageBase, IEquatable<RxGuild_GetMyGuildInfoRequest> {

	public		const		ushort		messageId = 13631;


	// Constants

	public	const		int		binarySize = 0;
	/// <summary>
	/// IsFixedSize returns its own literal true rather than this constant, so the two have to be
	/// kept in step by hand.
	/// </summary>
	public	const		bool		fixedSize = true;

	public RxGuild_GetMyGuildInfoRequest():base() {
	}

	public override bool IsFixedSize { get { return true; }}

	public override int GetBinarySize(DateTime __referenceDate) {
		return binarySize;
	}

	public override ushort Id { get { return RxGuild_GetMyGuildInfoRequest.messageId; }}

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
		if(obj is RxGuild_GetMyGuildInfoRequest)
			return this.Equals((RxGuild_GetMyGuildInfoRequest)obj);
		return false;
	}

	public bool Equals(RxGuild_GetMyGuildInfoRequest other) {
		return true;
	}

	public override int GetHashCode() {
		int hash = 17;
		return hash;
	}
}
}
