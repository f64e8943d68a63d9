/*
 * Describes a full guild by extending RxGuild_Summary with text fields, an open flag, a member
 * cap, an XP total, a member list and a queued schedule ID. Serialization always handles the
 * summary fields first through the base calls. It then handles this class's fields in a fixed wire
 * order that differs from their declaration order, so GetBinarySize, ToBinary and FromBinary must
 * stay in step. Members are encoded as an object array of RxGuildMembership, so each member's own
 * size and encoding feed into the guild's. Equality and hashing cover the base fields plus every
 * field here.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Engine.Network;

namespace Messages.guild {

public class RxGuild: RxGuild_Summary, IEquatable<RxGuild> {


	public string	motto;
	public string	announcement;
	public bool	open;
	public int	maxMembers;
	public int	guildXP;
	/// <summary>
	/// Starts as an empty list, so a newly constructed guild has a list to size, write and print.
	/// FromBinary replaces it with whatever list Read_object_array returns.
	/// </summary>
	public List<RxGuildMembership>	members = new List<RxGuildMembership>();
	public string	queuedGuildWarScheduleID;

	// Constants

	public	const		bool		fixedSize = false;

	public RxGuild():base() {
	}

	public override bool IsFixedSize { get { return false; }}

	public override int GetBinarySize(DateTime __referenceDate) {
		// The 9 is the fixed-width part: guildXP and maxMembers as int32 (4 + 4) plus the open
		// flag as one byte. The base fields, the strings and the member array are added on top.
		int binarySize = 9;
		binarySize += base.GetBinarySize(__referenceDate);
		binarySize += RxNetMessageBase.GetSize_String(motto);
		binarySize += RxNetMessageBase.GetSize_String(announcement);
		// The array's size depends on each member's own encoded size, and each member gets the
		// same reference date as the guild.
		binarySize += RxNetMessageBase.GetSize_object_array<RxGuildMembership>(members, __referenceDate);
		binarySize += RxNetMessageBase.GetSize_String(queuedGuildWarScheduleID);
		return binarySize;
	}

	public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
		base.ToBinary(__data, __referenceDate);
		// After the base fields, the wire order is guildXP, members, queuedGuildWarScheduleID,
		// motto, announcement, open, maxMembers. FromBinary reads exactly this sequence, so moving
		// any write without changing the matching read shifts every later field.
		RxNetMessageBase.Write_int32(__data, guildXP);
		RxNetMessageBase.Write_object_array<RxGuildMembership>(__data, members, __referenceDate);
		RxNetMessageBase.Write_String(__data, queuedGuildWarScheduleID);
		RxNetMessageBase.Write_String(__data, motto);
		RxNetMessageBase.Write_String(__data, announcement);
		RxNetMessageBase.Write_boolean(__data, open);
		RxNetMessageBase.Write_int32(__data, maxMembers);
	}

	public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
		// The base fields are read first, matching ToBinary, so the stream is positioned at
		// guildXP when this class's fields begin.
		base.FromBinary(__data, __referenceDate);
		guildXP = RxNetMessageBase.Read_int32(__data);
		members = RxNetMessageBase.Read_object_array<RxGuildMembership>(__data, __referenceDate);
		queuedGuildWarScheduleID = RxNetMessageBase.Read_String(__data);
		motto = RxNetMessageBase.Read_String(__data);
		announcement = RxNetMessageBase.Read_String(__data);
		open = RxNetMessageBase.Read_boolean(__data);
		maxMembers = RxNetMessageBase.Read_int32(__data);
	}

	public override string ToString() {
		string ret = "{";
		ret += " " + base.ToString();
		ret += "motto = " + RxNetMessageBase.NullableToString(motto) + ";";
		ret += " announcement = " + RxNetMessageBase.NullableToString(announcement) + ";";
		ret += " open = " + RxNetMessageBase.NullableToString(open) + ";";
		ret += " maxMembers = " + RxNetMessageBase.NullableToString(maxMembers) + ";";
		ret += " guildXP = " + RxNetMessageBase.NullableToString(guildXP) + ";";
		ret += " members = " + RxNetMessageBase.NullableToString<RxGuildMembership>(members) + ";";
		ret += " queuedGuildWarScheduleID = " + RxNetMessageBase.NullableToString(queuedGuildWarScheduleID) + ";";
		ret += " }";
		return ret;
	}

	public override bool Equals(object obj) {
		if(obj is RxGuild)
			return this.Equals((RxGuild)obj);
		return false;
	}

	public bool Equals(RxGuild other) {
		if(!base.Equals(other))
			return false;
		if(!object.Equals(this.motto, other.motto))
			return false;
		if(!object.Equals(this.announcement, other.announcement))
			return false;
		if(!object.Equals(this.open, other.open))
			return false;
		if(!object.Equals(this.maxMembers, other.maxMembers))
			return false;
		if(!object.Equals(this.guildXP, other.guildXP))
			return false;
		// The list is compared through RxNetMessageBase.Equals rather than object.Equals.
		// object.Equals would return false for two separate List instances even when their
		// contents match.
		if(!RxNetMessageBase.Equals(this.members, other.members))
			return false;
		if(!object.Equals(this.queuedGuildWarScheduleID, other.queuedGuildWarScheduleID))
			return false;
		return true;
	}

	public override int GetHashCode() {
		// Starts from the summary's hash, then folds in each field here in the same order that
		// Equals checks them.
		int hash = base.GetHashCode();
		hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(motto);
		hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(announcement);
		hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(open);
		hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(maxMembers);
		hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(guildXP);
		hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(members);
		hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(queuedGuildWarScheduleID);
		return hash;
	}
}
}
