/*
 * Carries a server reply with the player's guild, a level-change flag and a membership status,
 * after the RxServerResponse fields. ToBinary writes the base, the guild, the flag and then the
 * status as one byte. FromBinary reads in that exact order, and GetBinarySize must count the same
 * bytes. FromBinary fills the guild object in place and assigns the two scalars.
 */
using System;
using System.IO;
using Engine.Network;
using Messages.message;

namespace Messages.guild {
/// <summary>
/// The player's guild (a default guildID when the player has none), whether its level changed, and
/// how the player's membership changed since the last time it was asked.
/// </summary>
public class RxGuild_GetMyGuildInfoResponse: RxServerResponse, IEquatable<RxGuild_GetMyGuildInfoResponse> {

	public		const		ushort		messageId = 19846;


	/// <summary>
	/// Created up front so that FromBinary can call guild.FromBinary on it. The existing object is
	/// filled in place, not replaced.
	/// </summary>
	public RxGuild	guild = new RxGuild();
	public bool	isLevelChanged;
	/// <summary>
	/// Sent as a single byte, so a value outside 0 to 255 would not survive the cast. The cast back
	/// in FromBinary accepts any byte, including one that matches no named member.
	/// </summary>
	public RxGuild_MembershipChangedStatus	membershipChangedStatus;

	// Constants

	public	const		bool		fixedSize = false;

	public RxGuild_GetMyGuildInfoResponse():base() {
	}

	public override bool IsFixedSize { get { return false; }}

	public override int GetBinarySize(DateTime __referenceDate) {
		// Starts at 2 for the flag and the status byte written after the guild. For example, a
		// base of b bytes and a guild of g bytes give b + g + 2.
		int binarySize = 2;
		binarySize += base.GetBinarySize(__referenceDate);
		binarySize += guild.GetBinarySize(__referenceDate);
		return binarySize;
	}

	public override ushort Id { get { return RxGuild_GetMyGuildInfoResponse.messageId; }}

	public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
		base.ToBinary(__data, __referenceDate);
		guild.ToBinary(__data, __referenceDate);
		RxNetMessageBase.Write_boolean(__data, isLevelChanged);
		RxNetMessageBase.Write_uint8(__data, (byte)membershipChangedStatus);
	}

	public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
		base.FromBinary(__data, __referenceDate);
		// The guild is read before the flag and the status to match the write order in ToBinary.
		guild.FromBinary(__data, __referenceDate);
		isLevelChanged = RxNetMessageBase.Read_boolean(__data);
		membershipChangedStatus = (RxGuild_MembershipChangedStatus)RxNetMessageBase.Read_uint8(__data);
	}

	public override string ToString() {
		string ret = "{";
		ret += " " + base.ToString();
		ret += "guild = " + RxNetMessageBase.NullableToString(guild) + ";";
		ret += " isLevelChanged = " + RxNetMessageBase.NullableToString(isLevelChanged) + ";";
		ret += " membershipChangedStatus = " + RxNetMessageBase.NullableToString(membershipChangedStatus) + ";";
		ret += " }";
		return ret;
	}

	public override bool Equals(object obj) {
		if(obj is RxGuild_GetMyGuildInfoResponse)
			return this.Equals((RxGuild_GetMyGuildInfoResponse)obj);
		return false;
	}

	public bool Equals(RxGuild_GetMyGuildInfoResponse other) {
		if(!base.Equals(other))
			return false;
		// object.Equals returns true for the same reference, false if exactly one side is null,
		// and otherwise defers to the guild's own Equals. For the bool and the enum it compares
		// the boxed values.
		if(!object.Equals(this.guild, other.guild))
			return false;
		if(!object.Equals(this.isLevelChanged, other.isLevelChanged))
			return false;
		if(!object.Equals(this.membershipChangedStatus, other.membershipChangedStatus))
			return false;
		return true;
	}

	public override int GetHashCode() {
		int hash = base.GetHashCode();
		hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(guild);
		hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(isLevelChanged);
		hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(membershipChangedStatus);
		return hash;
	}
}
}
