/*
 * A notification with no payload. It sizes to zero, writes and reads nothing, and is recognised
 * only by its Id. Every instance equals every other and hashes to 17, so the instances are
 * interchangeable.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.guild {
/// <summary>
/// Has no fields. It tells the player that their grade in the guild changed.
/// </summary>
public class RxGuild_GuildGradeChangedMessage: RxNetMessageBase, IEquatable<RxGuild_GuildGradeChangedMessage> {

	public		const		ushort		messageId = 65146;


	// Constants

	public	const		int		binarySize = 0;
	/// <summary>
	/// GetBinarySize returns the binarySize constant of 0. IsFixedSize repeats this true as a
	/// literal, so a change here must be made in both places.
	/// </summary>
	public	const		bool		fixedSize = true;

	public RxGuild_GuildGradeChangedMessage():base() {
	}

	public override bool IsFixedSize { get { return true; }}

	public override int GetBinarySize(DateTime __referenceDate) {
		return binarySize;
	}

	public override ushort Id { get { return RxGuild_GuildGradeChangedMessage.messageId; }}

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
		if(obj is RxGuild_GuildGradeChangedMessage)
			return this.Equals((RxGuild_GuildGradeChangedMessage)obj);
		return false;
	}

	public bool Equals(RxGuild_GuildGradeChangedMessage other) {
		return true;
	}

	public override int GetHashCode() {
		int hash = 17;
		return hash;
	}
}
}
