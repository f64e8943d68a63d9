/*
 * A request to set a node's defense. It carries the node id, a node version number, a list of
 * character keys and an airship key, with no base fields. The wire order is node id, airship key,
 * character array, then version number, which differs from the declaration order. FromBinary reads
 * in that same order, so the two methods must be changed together. On read the list is replaced,
 * not filled, and equality and hashing go through all four fields in declaration order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Engine.Network;

namespace Messages.guildwar
{
public class RxGuildWar_SetDefenseRequest : RxNetMessageBase, IEquatable<RxGuildWar_SetDefenseRequest>
{
	public const ushort messageId = 8053;

	public string nodeID;
	public int nodeVersionNumber;
	/// <summary>
	/// Starts empty, so a new request writes an empty array until characters are added. FromBinary
	/// swaps in a new list instead of adding to this one.
	/// </summary>
	public List<RxGukey> characterIDs = new List<RxGukey>();
	public RxGukey airshipID;

	public const bool fixedSize = false;

	public RxGuildWar_SetDefenseRequest()
	{
	}

	public override bool IsFixedSize
	{
		get { return false; }
	}

	public override int GetBinarySize(DateTime __referenceDate)
	{
		// The fixed 20 is the airship key, counted as 16 as in RxGuildWar_Team, plus the four-byte
		// version number. The string and the array are sized from their content.
		return RxNetMessageBase.GetSize_String(nodeID) +
			RxNetMessageBase.GetSize_RxGukey_array(characterIDs) +
			20;
	}

	public override UInt16 Id { get {  return messageId; } }

	public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
	{
		RxNetMessageBase.Write_String(__data, nodeID);
		RxNetMessageBase.Write_RxGukey(__data, airshipID);
		RxNetMessageBase.Write_RxGukey_array(__data, characterIDs);
		RxNetMessageBase.Write_int32(__data, nodeVersionNumber);
	}

	public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
	{
		nodeID = RxNetMessageBase.Read_String(__data);
		airshipID = RxNetMessageBase.Read_RxGukey(__data);
		characterIDs = RxNetMessageBase.Read_RxGukey_array(__data);
		nodeVersionNumber = RxNetMessageBase.Read_int32(__data);
	}

	public override string ToString()
	{
		return "{ " +
			"nodeID = " + RxNetMessageBase.NullableToString(nodeID) + "; " +
			"nodeVersionNumber = " + RxNetMessageBase.NullableToString(nodeVersionNumber) + "; " +
			"characterIDs = " + RxNetMessageBase.NullableToString(characterIDs) + "; " +
			"airshipID = " + RxNetMessageBase.NullableToString(airshipID) + "; " +
			"}";
	}

	public override bool Equals(object obj)
	{
		if (obj is RxGuildWar_SetDefenseRequest)
		{
			return Equals((RxGuildWar_SetDefenseRequest)obj);
		}
		else
		{
			return false;
		}
	}

	public bool Equals(RxGuildWar_SetDefenseRequest other)
	{
		if (!object.Equals(nodeID, other.nodeID))
		{
			return false;
		}

		if (!object.Equals(nodeVersionNumber, other.nodeVersionNumber))
		{
			return false;
		}

		// The list is compared item by item.
		if (!RxNetMessageBase.Equals(characterIDs, other.characterIDs))
		{
			return false;
		}

		if (!object.Equals(airshipID, other.airshipID))
		{
			return false;
		}

		return true;
	}

	public override int GetHashCode()
	{
		int __result = 17;

		__result = __result * 23 + RxNetMessageBase.NullableGetHashCode(nodeID);
		__result = __result * 23 + RxNetMessageBase.NullableGetHashCode(nodeVersionNumber);
		__result = __result * 23 + RxNetMessageBase.NullableGetHashCode(characterIDs);
		__result = __result * 23 + RxNetMessageBase.NullableGetHashCode(airshipID);

		return __result;
	}
}
} // namespace Messages.guildwar
