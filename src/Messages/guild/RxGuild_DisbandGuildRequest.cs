/*
 * Disband request with messageId 47415 and an empty payload. Only the id reaches the wire:
 * binarySize is 0, and ToBinary and FromBinary write and read nothing. Every instance equals every
 * other and has the constant hash 17.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.guild {
public class RxGuild_DisbandGuildRequest: RxNetMessageBase, IEquatable<RxGuild_DisbandGuildRequest> {

	public		const		ushort		messageId = 47415;


	// Constants

	public	const		int		binarySize = 0;
	public	const		bool		fixedSize = true;

	public RxGuild_DisbandGuildRequest():base() {
	}

	public override bool IsFixedSize { get { return true; }}

	public override int GetBinarySize(DateTime __referenceDate) {
		return binarySize;
	}

	public override ushort Id { get { return RxGuild_DisbandGuildRequest.messageId; }}

	/// <summary>
	/// Writes nothing, matching binarySize 0. The message is told apart from others only by its Id.
	/// </summary>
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
		if(obj is RxGuild_DisbandGuildRequest)
			return this.Equals((RxGuild_DisbandGuildRequest)obj);
		return false;
	}

	public bool Equals(RxGuild_DisbandGuildRequest other) {
		// With no fields, any two disband requests are equal.
		return true;
	}

	public override int GetHashCode() {
		int hash = 17;
		return hash;
	}
}
}
