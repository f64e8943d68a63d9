/*
 * A server response with no fields of its own: size, writing, reading, text form, equality and
 * hashing all pass straight to RxServerResponse. Only its type and message id set it apart from
 * other such responses. It reports a variable size because its size is whatever the base reports.
 */
using System;
using System.IO;
using Engine.Network;
using Messages.message;

namespace Messages.guildwar
{
public class RxGuildWar_ScheduleResponse : RxServerResponse, IEquatable<RxGuildWar_ScheduleResponse>
{
	public const ushort messageId = 13110;

	public const bool fixedSize = false;

	public RxGuildWar_ScheduleResponse()
	{
	}

	public override bool IsFixedSize
	{
		get { return false; }
	}

	public override int GetBinarySize(DateTime __referenceDate)
	{
		// The size is exactly the base size. Any field added to this class needs its own term here
		// and matching writes and reads.
		return base.GetBinarySize(__referenceDate);
	}

	public override UInt16 Id { get {  return messageId; } }

	public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
	{
		base.ToBinary(__data, __referenceDate);
	}

	public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
	{
		base.FromBinary(__data, __referenceDate);
	}

	public override string ToString()
	{
		return "{ " + base.ToString() +
			"}";
	}

	public override bool Equals(object obj)
	{
		if (obj is RxGuildWar_ScheduleResponse)
		{
			return Equals((RxGuildWar_ScheduleResponse)obj);
		}
		else
		{
			return false;
		}
	}

	public bool Equals(RxGuildWar_ScheduleResponse other)
	{
		if (!base.Equals(other))
		{
			return false;
		}

		return true;
	}

	public override int GetHashCode()
	{
		int __result = base.GetHashCode();

		return __result;
	}
}
} // namespace Messages.guildwar
