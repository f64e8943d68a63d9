/*
 * A reply carrying nothing beyond RxServerResponse. Every member passes its work to the base, and
 * only the ID that Id gives differs.
 */
using System;
using System.IO;
using Engine.Network;
using Messages.message;

namespace Messages.guild {
public class RxGuild_GetGuildMembershipResponse: RxServerResponse, IEquatable<RxGuild_GetGuildMembershipResponse> {

	public		const		ushort		messageId = 34034;


	// Constants

	public	const		bool		fixedSize = false;

	public RxGuild_GetGuildMembershipResponse():base() {
	}

	/// <summary>
	/// False even though no fields are added here, because the size is asked of the base on each
	/// call.
	/// </summary>
	public override bool IsFixedSize { get { return false; }}

	public override int GetBinarySize(DateTime __referenceDate) {
		int binarySize = 0;
		binarySize += base.GetBinarySize(__referenceDate);
		return binarySize;
	}

	public override ushort Id { get { return RxGuild_GetGuildMembershipResponse.messageId; }}

	public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
		base.ToBinary(__data, __referenceDate);
	}

	public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
		base.FromBinary(__data, __referenceDate);
	}

	public override string ToString() {
		string ret = "{";
		ret += " " + base.ToString();
		ret += "}";
		return ret;
	}

	/// <summary>
	/// Gives false for null and for any object that is not this type, because the is check fails
	/// for both.
	/// </summary>
	public override bool Equals(object obj) {
		if(obj is RxGuild_GetGuildMembershipResponse)
			return this.Equals((RxGuild_GetGuildMembershipResponse)obj);
		return false;
	}

	public bool Equals(RxGuild_GetGuildMembershipResponse other) {
		if(!base.Equals(other))
			return false;
		return true;
	}

	public override int GetHashCode() {
		// Kept equal to the base hash, so two objects that Equals calls equal also hash alike.
		int hash = base.GetHashCode();
		return hash;
	}
}
}
