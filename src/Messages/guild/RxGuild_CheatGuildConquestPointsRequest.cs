/*
 * Carries one 32-bit amount as a fixed-size request with messageId 55354. binarySize is 4, the
 * width of the single int32, so GetBinarySize returns the constant and never looks at the value.
 * ToBinary and FromBinary move exactly those four bytes, and equality and hashing compare amount
 * alone.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.guild {
public class RxGuild_CheatGuildConquestPointsRequest: RxNetMessageBase, IEquatable<RxGuild_CheatGuildConquestPointsRequest> {

	public		const		ushort		messageId = 55354;


	public int	amount;

	// Constants

	public	const		int		binarySize = 4;
	/// <summary>
	/// Must agree with the constant 4 in binarySize and with IsFixedSize.
	/// </summary>
	public	const		bool		fixedSize = true;

	public RxGuild_CheatGuildConquestPointsRequest():base() {
	}

	public override bool IsFixedSize { get { return true; }}

	public override int GetBinarySize(DateTime __referenceDate) {
		return binarySize;
	}

	public override ushort Id { get { return RxGuild_CheatGuildConquestPointsRequest.messageId; }}

	public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
		// Any int value, including zero or a negative number, is written as it is. The message
		// applies no range check.
		RxNetMessageBase.Write_int32(__data, amount);
	}

	public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
		amount = RxNetMessageBase.Read_int32(__data);
	}

	public override string ToString() {
		string ret = "{";
		ret += " amount = " + RxNetMessageBase.NullableToString(amount) + ";";
		ret += " }";
		return ret;
	}

	public override bool Equals(object obj) {
		if(obj is RxGuild_CheatGuildConquestPointsRequest)
			return this.Equals((RxGuild_CheatGuildConquestPointsRequest)obj);
		return false;
	}

	public bool Equals(RxGuild_CheatGuildConquestPointsRequest other) {
		if(!object.Equals(this.amount, other.amount))
			return false;
		return true;
	}

	public override int GetHashCode() {
		int hash = 17;
		// The hash is 391 plus NullableGetHashCode(amount).
		hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(amount);
		return hash;
	}
}
}
