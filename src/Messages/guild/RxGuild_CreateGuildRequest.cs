/*
 * Gathers the four strings needed to create a guild (name, emblemID, motto and announcement) into
 * a request with messageId 24435. The size is the sum of the four encoded strings, with no
 * fixed-width part. The wire order puts motto first, then name, emblemID and announcement, which
 * differs from the declaration order, and FromBinary mirrors it exactly. ToString, Equals and
 * GetHashCode use the declaration order instead, which has no effect on the wire.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.guild {
public class RxGuild_CreateGuildRequest: RxNetMessageBase, IEquatable<RxGuild_CreateGuildRequest> {

	public		const		ushort		messageId = 24435;


	public string	name;
	public string	emblemID;
	public string	motto;
	public string	announcement;

	// Constants

	public	const		bool		fixedSize = false;

	public RxGuild_CreateGuildRequest():base() {
	}

	public override bool IsFixedSize { get { return false; }}

	public override int GetBinarySize(DateTime __referenceDate) {
		// Starts at 0 because every field is a variable-length string.
		int binarySize = 0;
		binarySize += RxNetMessageBase.GetSize_String(name);
		binarySize += RxNetMessageBase.GetSize_String(emblemID);
		binarySize += RxNetMessageBase.GetSize_String(motto);
		binarySize += RxNetMessageBase.GetSize_String(announcement);
		return binarySize;
	}

	public override ushort Id { get { return RxGuild_CreateGuildRequest.messageId; }}

	public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
		// motto comes first on the wire. Since all four fields are strings, a reader using a
		// different order would still read four strings but put them in the wrong fields.
		RxNetMessageBase.Write_String(__data, motto);
		RxNetMessageBase.Write_String(__data, name);
		RxNetMessageBase.Write_String(__data, emblemID);
		RxNetMessageBase.Write_String(__data, announcement);
	}

	public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
		// Reads in the same motto, name, emblemID, announcement sequence that ToBinary writes.
		motto = RxNetMessageBase.Read_String(__data);
		name = RxNetMessageBase.Read_String(__data);
		emblemID = RxNetMessageBase.Read_String(__data);
		announcement = RxNetMessageBase.Read_String(__data);
	}

	public override string ToString() {
		string ret = "{";
		ret += " name = " + RxNetMessageBase.NullableToString(name) + ";";
		ret += " emblemID = " + RxNetMessageBase.NullableToString(emblemID) + ";";
		ret += " motto = " + RxNetMessageBase.NullableToString(motto) + ";";
		ret += " announcement = " + RxNetMessageBase.NullableToString(announcement) + ";";
		ret += " }";
		return ret;
	}

	public override bool Equals(object obj) {
		if(obj is RxGuild_CreateGuildRequest)
			return this.Equals((RxGuild_CreateGuildRequest)obj);
		return false;
	}

	public bool Equals(RxGuild_CreateGuildRequest other) {
		// Each string is compared by value, and two null fields count as equal.
		if(!object.Equals(this.name, other.name))
			return false;
		if(!object.Equals(this.emblemID, other.emblemID))
			return false;
		if(!object.Equals(this.motto, other.motto))
			return false;
		if(!object.Equals(this.announcement, other.announcement))
			return false;
		return true;
	}

	public override int GetHashCode() {
		// The hash follows the declaration order, not the wire order. Changing this order changes
		// the hash values but not the encoding.
		int hash = 17;
		hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(name);
		hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(emblemID);
		hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(motto);
		hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(announcement);
		return hash;
	}
}
}
