/*
 * A request naming a territory by its string id. The string is the whole payload, with no base
 * fields, so the size is just the encoded string's size. FromBinary overwrites territoryID with
 * the string it reads. Equality compares the ids as strings by value, with two null ids counting
 * as equal, and the hash starts from 17 and folds in the id's hash.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.guildwar
{
public class RxGuildWar_SetBountyRequest : RxNetMessageBase, IEquatable<RxGuildWar_SetBountyRequest>
{
	public const ushort messageId = 18762;

	/// <summary>
	/// Null until the caller sets it, and passed as is to GetSize_String and Write_String.
	/// </summary>
	public string territoryID;

	public const bool fixedSize = false;

	public RxGuildWar_SetBountyRequest()
	{
	}

	public override bool IsFixedSize
	{
		get { return false; }
	}

	public override int GetBinarySize(DateTime __referenceDate)
	{
		return RxNetMessageBase.GetSize_String(territoryID);
	}

	public override UInt16 Id { get {  return messageId; } }

	public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
	{
		RxNetMessageBase.Write_String(__data, territoryID);
	}

	public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
	{
		territoryID = RxNetMessageBase.Read_String(__data);
	}

	public override string ToString()
	{
		return "{ " +
			"territoryID = " + RxNetMessageBase.NullableToString(territoryID) + "; " +
			"}";
	}

	public override bool Equals(object obj)
	{
		if (obj is RxGuildWar_SetBountyRequest)
		{
			return Equals((RxGuildWar_SetBountyRequest)obj);
		}
		else
		{
			return false;
		}
	}

	public bool Equals(RxGuildWar_SetBountyRequest other)
	{
		if (!object.Equals(territoryID, other.territoryID))
		{
			return false;
		}

		return true;
	}

	public override int GetHashCode()
	{
		int __result = 17;

		__result = __result * 23 + RxNetMessageBase.NullableGetHashCode(territoryID);

		return __result;
	}
}
} // namespace Messages.guildwar
