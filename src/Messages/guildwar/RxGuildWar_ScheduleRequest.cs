/*
 * A request with no payload, identified only by its message id. Its size is the constant 0,
 * ToBinary writes nothing and FromBinary reads nothing. It derives from RxNetMessageBase, not
 * RxServerResponse, so no base fields go on the wire. Every instance equals every other, and all
 * instances hash to 17.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.guildwar
{
public class RxGuildWar_ScheduleRequest : RxNetMessageBase, IEquatable<RxGuildWar_ScheduleRequest>
{
	public const ushort messageId = 55284;

	public const int binarySize = 0;
	public const bool fixedSize = true;

	public RxGuildWar_ScheduleRequest()
	{
	}

	public override bool IsFixedSize
	{
		get { return true; }
	}

	public override int GetBinarySize(DateTime __referenceDate)
	{
		return RxGuildWar_ScheduleRequest.binarySize;
	}

	public override UInt16 Id { get {  return messageId; } }

	public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
	{
	}

	public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
	{
	}

	public override string ToString()
	{
		return "{ " +
			"}";
	}

	public override bool Equals(object obj)
	{
		if (obj is RxGuildWar_ScheduleRequest)
		{
			return Equals((RxGuildWar_ScheduleRequest)obj);
		}
		else
		{
			return false;
		}
	}

	public bool Equals(RxGuildWar_ScheduleRequest other)
	{
		return true;
	}

	public override int GetHashCode()
	{
		int __result = 17;

		return __result;
	}
}
} // namespace Messages.guildwar
