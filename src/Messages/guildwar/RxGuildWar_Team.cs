/*
 * Describes a team by the node it is on, an airship key and a list of hero keys, and converts it
 * to and from binary with no base fields and no message id of its own. Fields go on the wire in
 * declaration order: node id string, airship key, then the hero key array. FromBinary reads them
 * back the same way and replaces the heroes list with a new one. Equality compares all three
 * fields in that order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Engine.Network;

namespace Messages.guildwar
{
public class RxGuildWar_Team : RxNetMessageBase, IEquatable<RxGuildWar_Team>
{
	public string currentNodeID;
	public RxGukey airshipID;
	public List<RxGukey> heroes = new List<RxGukey>();

	public const bool fixedSize = false;

	public RxGuildWar_Team()
	{
	}

	public override bool IsFixedSize
	{
		get { return false; }
	}

	public override int GetBinarySize(DateTime __referenceDate)
	{
		// The constant 16 is the airship key, the only fixed-size field. The string and array
		// sizes come from their content.
		return RxNetMessageBase.GetSize_String(currentNodeID) +
			RxNetMessageBase.GetSize_RxGukey_array(heroes) +
			16;
	}

	public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
	{
		RxNetMessageBase.Write_String(__data, currentNodeID);
		RxNetMessageBase.Write_RxGukey(__data, airshipID);
		RxNetMessageBase.Write_RxGukey_array(__data, heroes);
	}

	public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
	{
		currentNodeID = RxNetMessageBase.Read_String(__data);
		airshipID = RxNetMessageBase.Read_RxGukey(__data);
		heroes = RxNetMessageBase.Read_RxGukey_array(__data);
	}

	public override string ToString()
	{
		return "{ " +
			"currentNodeID = " + RxNetMessageBase.NullableToString(currentNodeID) + "; " +
			"airshipID = " + RxNetMessageBase.NullableToString(airshipID) + "; " +
			"heroes = " + RxNetMessageBase.NullableToString(heroes) + "; " +
			"}";
	}

	public override bool Equals(object obj)
	{
		if (obj is RxGuildWar_Team)
		{
			return Equals((RxGuildWar_Team)obj);
		}
		else
		{
			return false;
		}
	}

	public bool Equals(RxGuildWar_Team other)
	{
		if (!object.Equals(currentNodeID, other.currentNodeID))
		{
			return false;
		}

		if (!object.Equals(airshipID, other.airshipID))
		{
			return false;
		}

		if (!RxNetMessageBase.Equals(heroes, other.heroes))
		{
			return false;
		}

		return true;
	}

	public override int GetHashCode()
	{
		// Starting at 17 and multiplying by 23 before each field makes the hash depend on the
		// field order as well as the values.
		int __result = 17;

		__result = __result * 23 + RxNetMessageBase.NullableGetHashCode(currentNodeID);
		__result = __result * 23 + RxNetMessageBase.NullableGetHashCode(airshipID);
		__result = __result * 23 + RxNetMessageBase.NullableGetHashCode(heroes);

		return __result;
	}
}
} // namespace Messages.guildwar
