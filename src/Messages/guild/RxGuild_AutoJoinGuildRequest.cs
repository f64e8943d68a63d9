/*
 * Requests an automatic join of the guild named by one string, guildID, under messageId 6789.
 * Size, encoding and decoding all deal with that single string. Equality and hashing compare it by
 * value, so two requests for the same guildID are equal and have the same hash.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.guild {
public class RxGuild_AutoJoinGuildRequest: RxNetMessageBase, IEquatable<RxGuild_AutoJoinGuildRequest> {

	public		const		ushort		messageId = 6789;


	public string	guildID;

	// Constants

	public	const		bool		fixedSize = false;

	public RxGuild_AutoJoinGuildRequest():base() {
	}

	public override bool IsFixedSize { get { return false; }}

	public override int GetBinarySize(DateTime __referenceDate) {
		int binarySize = 0;
		// There are no fixed-width fields, so the size is only the encoded guildID.
		binarySize += RxNetMessageBase.GetSize_String(guildID);
		return binarySize;
	}

	public override ushort Id { get { return RxGuild_AutoJoinGuildRequest.messageId; }}

	public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
		RxNetMessageBase.Write_String(__data, guildID);
	}

	public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
		// The one string is the whole payload, read in the same position where ToBinary writes it.
		guildID = RxNetMessageBase.Read_String(__data);
	}

	public override string ToString() {
		string ret = "{";
		ret += " guildID = " + RxNetMessageBase.NullableToString(guildID) + ";";
		ret += " }";
		return ret;
	}

	public override bool Equals(object obj) {
		if(obj is RxGuild_AutoJoinGuildRequest)
			return this.Equals((RxGuild_AutoJoinGuildRequest)obj);
		return false;
	}

	public bool Equals(RxGuild_AutoJoinGuildRequest other) {
		if(!object.Equals(this.guildID, other.guildID))
			return false;
		return true;
	}

	public override int GetHashCode() {
		int hash = 17;
		// Yields 391 plus NullableGetHashCode(guildID), since 17 * 23 is 391.
		hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(guildID);
		return hash;
	}
}
}
