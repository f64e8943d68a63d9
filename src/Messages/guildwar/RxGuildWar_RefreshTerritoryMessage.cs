/*
 * A server response carrying one guild war territory, laid out as the RxServerResponse fields
 * followed by the territory's own bytes, and read back in that order. FromBinary fills the
 * existing territory object rather than creating a new one, so it must be non-null before a read,
 * and references taken earlier see the new data. Sizing adds the territory's size to the base
 * size, and equality and hashing combine the two as well.
 */
using System;
using System.IO;
using Engine.Network;
using Messages.message;

namespace Messages.guildwar
{
public class RxGuildWar_RefreshTerritoryMessage : RxServerResponse, IEquatable<RxGuildWar_RefreshTerritoryMessage>
{
	public const ushort messageId = 32308;

	public RxGuildWar_Territory territory = new RxGuildWar_Territory();

	public const bool fixedSize = false;

	public RxGuildWar_RefreshTerritoryMessage()
	{
	}

	public override bool IsFixedSize
	{
		get { return false; }
	}

	public override int GetBinarySize(DateTime __referenceDate)
	{
		return base.GetBinarySize(__referenceDate) +
			territory.GetBinarySize(__referenceDate);
	}

	public override UInt16 Id { get {  return messageId; } }

	public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
	{
		base.ToBinary(__data, __referenceDate);

		territory.ToBinary(__data, __referenceDate);
	}

	public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
	{
		base.FromBinary(__data, __referenceDate);

		territory.FromBinary(__data, __referenceDate);
	}

	public override string ToString()
	{
		return "{ " + base.ToString() +
			"territory = " + RxNetMessageBase.NullableToString(territory) + "; " +
			"}";
	}

	public override bool Equals(object obj)
	{
		if (obj is RxGuildWar_RefreshTerritoryMessage)
		{
			return Equals((RxGuildWar_RefreshTerritoryMessage)obj);
		}
		else
		{
			return false;
		}
	}

	public bool Equals(RxGuildWar_RefreshTerritoryMessage other)
	{
		if (!base.Equals(other))
		{
			return false;
		}

		// object.Equals returns true when both territories are null and false when only one is;
		// otherwise it defers to the territory's own Equals.
		if (!object.Equals(territory, other.territory))
		{
			return false;
		}

		return true;
	}

	public override int GetHashCode()
	{
		int __result = base.GetHashCode();

		__result = __result * 23 + RxNetMessageBase.NullableGetHashCode(territory);

		return __result;
	}
}
} // namespace Messages.guildwar
