/*
 * Sends one string, name, to the server as its whole body. The three binary methods handle that
 * one field through the RxNetMessageBase string helpers and ignore the reference date.
 * GetBinarySize must stay equal to what Write_String emits.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.guild {
/// <summary>
/// Search for guilds by name.
/// </summary>
public class RxGuild_FindGuildRequest: RxNetMessageBase, IEquatable<RxGuild_FindGuildRequest> {

	public		const		ushort		messageId = 49839;


	public string	name;

	// Constants

	public	const		bool		fixedSize = false;

	public RxGuild_FindGuildRequest():base() {
	}

	public override bool IsFixedSize { get { return false; }}

	public override int GetBinarySize(DateTime __referenceDate) {
		int binarySize = 0;
		binarySize += RxNetMessageBase.GetSize_String(name);
		return binarySize;
	}

	public override ushort Id { get { return RxGuild_FindGuildRequest.messageId; }}

	public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
		RxNetMessageBase.Write_String(__data, name);
	}

	public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
		name = RxNetMessageBase.Read_String(__data);
	}

	public override string ToString() {
		string ret = "{";
		// Builds text such as { name = X; }, where X is whatever NullableToString makes of the
		// name.
		ret += " name = " + RxNetMessageBase.NullableToString(name) + ";";
		ret += " }";
		return ret;
	}

	public override bool Equals(object obj) {
		if(obj is RxGuild_FindGuildRequest)
			return this.Equals((RxGuild_FindGuildRequest)obj);
		return false;
	}

	public bool Equals(RxGuild_FindGuildRequest other) {
		// Two null names count as equal; any other names match only by exact string value.
		if(!object.Equals(this.name, other.name))
			return false;
		return true;
	}

	public override int GetHashCode() {
		int hash = 17;
		hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(name);
		return hash;
	}
}
}
