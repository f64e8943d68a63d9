/*
 * A server response listing keys. After the RxServerResponse fields it writes the ids as one key
 * array, and reading restores them in that order. FromBinary does not fill the list in place: it
 * swaps in the list returned by Read_RxGukey_array, so a reference to the old list keeps its old
 * items. Equality compares the base part first and then the keys.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Engine.Network;
using Messages.message;

namespace Messages.guildwar
{
public class RxGuildWar_RefreshOccupiedIDsMessage : RxServerResponse, IEquatable<RxGuildWar_RefreshOccupiedIDsMessage>
{
	public const ushort messageId = 4833;

	public const bool fixedSize = false;
	/// <summary>
	/// Starts empty rather than null, so a newly built message sizes and writes as an empty array
	/// until ids are added.
	/// </summary>
	public List<RxGukey> ids = new List<RxGukey>();

	public RxGuildWar_RefreshOccupiedIDsMessage()
	{
	}

	public override bool IsFixedSize
	{
		get { return false; }
	}

	public override int GetBinarySize(DateTime __referenceDate)
	{
		return base.GetBinarySize(__referenceDate) +
			RxNetMessageBase.GetSize_RxGukey_array(ids);
	}

	public override UInt16 Id { get {  return messageId; } }

	public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
	{
		base.ToBinary(__data, __referenceDate);

		RxNetMessageBase.Write_RxGukey_array(__data, ids);
	}

	public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
	{
		base.FromBinary(__data, __referenceDate);

		ids = RxNetMessageBase.Read_RxGukey_array(__data);
	}

	public override string ToString()
	{
		return "{ " + base.ToString() +
			"ids = " + RxNetMessageBase.NullableToString(ids) + "; " +
			"}";
	}

	public override bool Equals(object obj)
	{
		if (obj is RxGuildWar_RefreshOccupiedIDsMessage)
		{
			return Equals((RxGuildWar_RefreshOccupiedIDsMessage)obj);
		}
		else
		{
			return false;
		}
	}

	public bool Equals(RxGuildWar_RefreshOccupiedIDsMessage other)
	{
		if (!base.Equals(other))
		{
			return false;
		}

		// The list is compared item by item.
		if (!RxNetMessageBase.Equals(ids, other.ids))
		{
			return false;
		}

		return true;
	}

	public override int GetHashCode()
	{
		int __result = base.GetHashCode();

		__result = __result * 23 + RxNetMessageBase.NullableGetHashCode(ids);

		return __result;
	}
}
} // namespace Messages.guildwar
