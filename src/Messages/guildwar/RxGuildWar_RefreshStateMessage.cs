/*
 * A server response giving the state of a guild war: the war object, a list of defense events,
 * start and end times, and three durations in minutes. After the RxServerResponse fields, ToBinary
 * writes the banner and prep minutes, both dates, the event array, the war, and finally the post
 * minutes. This is not the order the fields are declared in, and FromBinary must read in exactly
 * the written order. The reference date passed in goes to every date helper and to the nested
 * objects, so the caller supplies it alike to sizing, writing and reading.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Engine.Network;
using Messages.message;

namespace Messages.guildwar
{
public class RxGuildWar_RefreshStateMessage : RxServerResponse, IEquatable<RxGuildWar_RefreshStateMessage>
{
	public const ushort messageId = 50424;

	public RxGuildWar_War war = new RxGuildWar_War();
	public List<RxGuildWar_DefenseEvent> events = new List<RxGuildWar_DefenseEvent>();
	public DateTime startTime;
	public DateTime endTime;
	public int doubleBannerTimeInMins;
	public int postTimeInMins;
	public int prepTimeInMins;

	public const bool fixedSize = false;

	public RxGuildWar_RefreshStateMessage()
	{
	}

	public override bool IsFixedSize
	{
		get { return false; }
	}

	public override int GetBinarySize(DateTime __referenceDate)
	{
		// The trailing 12 covers the three int32 minute fields at four bytes each. The war, the
		// events and the dates are sized by their own helpers because their sizes depend on
		// content or on the reference date.
		return base.GetBinarySize(__referenceDate) +
			war.GetBinarySize(__referenceDate) +
			RxNetMessageBase.GetSize_object_array<RxGuildWar_DefenseEvent>(events, __referenceDate) +
			RxNetMessageBase.GetSize_RxDate(startTime, __referenceDate) +
			RxNetMessageBase.GetSize_RxDate(endTime, __referenceDate) +
			12;
	}

	public override UInt16 Id { get {  return messageId; } }

	public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
	{
		base.ToBinary(__data, __referenceDate);

		// Wire order is banner minutes, prep minutes, start, end, events, war, post minutes.
		// Reordering these lines without the same change in FromBinary would misread every field
		// after the first moved one.
		RxNetMessageBase.Write_int32(__data, doubleBannerTimeInMins);
		RxNetMessageBase.Write_int32(__data, prepTimeInMins);
		RxNetMessageBase.Write_RxDate(__data, startTime, __referenceDate);
		RxNetMessageBase.Write_RxDate(__data, endTime, __referenceDate);
		RxNetMessageBase.Write_object_array<RxGuildWar_DefenseEvent>(__data, events, __referenceDate);

		war.ToBinary(__data, __referenceDate);
		// The post minutes come last, after the variable-length events and war, so a reader gets
		// to them only after consuming both.
		RxNetMessageBase.Write_int32(__data, postTimeInMins);
	}

	public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
	{
		base.FromBinary(__data, __referenceDate);

		doubleBannerTimeInMins = RxNetMessageBase.Read_int32(__data);
		prepTimeInMins = RxNetMessageBase.Read_int32(__data);
		startTime = RxNetMessageBase.Read_RxDate(__data, __referenceDate);
		endTime = RxNetMessageBase.Read_RxDate(__data, __referenceDate);
		// A new list replaces events here, while war on the next line is filled through its
		// existing instance; references to the old war therefore see the new data.
		events = RxNetMessageBase.Read_object_array<RxGuildWar_DefenseEvent>(__data, __referenceDate);

		war.FromBinary(__data, __referenceDate);
		postTimeInMins = RxNetMessageBase.Read_int32(__data);
	}

	public override string ToString()
	{
		return "{ " + base.ToString() +
			"war = " + RxNetMessageBase.NullableToString(war) + "; " +
			"events = " + RxNetMessageBase.NullableToString(events) + "; " +
			"startTime = " + RxNetMessageBase.NullableToString(startTime) + "; " +
			"endTime = " + RxNetMessageBase.NullableToString(endTime) + "; " +
			"doubleBannerTimeInMins = " + RxNetMessageBase.NullableToString(doubleBannerTimeInMins) + "; " +
			"postTimeInMins = " + RxNetMessageBase.NullableToString(postTimeInMins) + "; " +
			"prepTimeInMins = " + RxNetMessageBase.NullableToString(prepTimeInMins) + "; " +
			"}";
	}

	public override bool Equals(object obj)
	{
		if (obj is RxGuildWar_RefreshStateMessage)
		{
			return Equals((RxGuildWar_RefreshStateMessage)obj);
		}
		else
		{
			return false;
		}
	}

	public bool Equals(RxGuildWar_RefreshStateMessage other)
	{
		if (!base.Equals(other))
		{
			return false;
		}

		if (!object.Equals(war, other.war))
		{
			return false;
		}

		if (!RxNetMessageBase.Equals(events, other.events))
		{
			return false;
		}

		if (!object.Equals(startTime, other.startTime))
		{
			return false;
		}

		if (!object.Equals(endTime, other.endTime))
		{
			return false;
		}

		if (!object.Equals(doubleBannerTimeInMins, other.doubleBannerTimeInMins))
		{
			return false;
		}

		if (!object.Equals(postTimeInMins, other.postTimeInMins))
		{
			return false;
		}

		if (!object.Equals(prepTimeInMins, other.prepTimeInMins))
		{
			return false;
		}

		return true;
	}

	public override int GetHashCode()
	{
		// Fields fold into the hash in declaration order, the same order Equals checks them, not
		// the wire order.
		int __result = base.GetHashCode();

		__result = __result * 23 + RxNetMessageBase.NullableGetHashCode(war);
		__result = __result * 23 + RxNetMessageBase.NullableGetHashCode(events);
		__result = __result * 23 + RxNetMessageBase.NullableGetHashCode(startTime);
		__result = __result * 23 + RxNetMessageBase.NullableGetHashCode(endTime);
		__result = __result * 23 + RxNetMessageBase.NullableGetHashCode(doubleBannerTimeInMins);
		__result = __result * 23 + RxNetMessageBase.NullableGetHashCode(postTimeInMins);
		__result = __result * 23 + RxNetMessageBase.NullableGetHashCode(prepTimeInMins);

		return __result;
	}
}
} // namespace Messages.guildwar
