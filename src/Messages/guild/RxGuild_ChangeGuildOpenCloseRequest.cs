/*
 * Encodes one boolean, open, as a fixed-size request with messageId 51061. Because the payload is
 * a single boolean, binarySize is the constant 1. GetBinarySize returns that constant without
 * looking at the field, and ToBinary and FromBinary write and read exactly that one byte.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.guild {
public class RxGuild_ChangeGuildOpenCloseRequest: RxNetMessageBase, IEquatable<RxGuild_ChangeGuildOpenCloseRequest> {

	public		const		ushort		messageId = 51061;


	public bool	open;

	// Constants

	public	const		int		binarySize = 1;
	/// <summary>
	/// Matches IsFixedSize. Both must change together if a variable-width field is ever added.
	/// </summary>
	public	const		bool		fixedSize = true;

	public RxGuild_ChangeGuildOpenCloseRequest():base() {
	}

	public override bool IsFixedSize { get { return true; }}

	public override int GetBinarySize(DateTime __referenceDate) {
		// Returns the constant whatever the value of open, since a boolean always takes one byte.
		return binarySize;
	}

	public override ushort Id { get { return RxGuild_ChangeGuildOpenCloseRequest.messageId; }}

	public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
		// Writes the single byte that binarySize counts. Writing more would break the size that
		// the fixed constant promises.
		RxNetMessageBase.Write_boolean(__data, open);
	}

	public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
		open = RxNetMessageBase.Read_boolean(__data);
	}

	public override string ToString() {
		string ret = "{";
		ret += " open = " + RxNetMessageBase.NullableToString(open) + ";";
		ret += " }";
		return ret;
	}

	public override bool Equals(object obj) {
		if(obj is RxGuild_ChangeGuildOpenCloseRequest)
			return this.Equals((RxGuild_ChangeGuildOpenCloseRequest)obj);
		return false;
	}

	public bool Equals(RxGuild_ChangeGuildOpenCloseRequest other) {
		if(!object.Equals(this.open, other.open))
			return false;
		return true;
	}

	public override int GetHashCode() {
		int hash = 17;
		hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(open);
		return hash;
	}
}
}
