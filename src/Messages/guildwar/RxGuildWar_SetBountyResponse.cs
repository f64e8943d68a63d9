/*
 * A server response that adds nothing beyond RxServerResponse. Every member defers to the base, so
 * its wire form, size and equality are the base's, and only its type and message id set it apart.
 * IsFixedSize stays false because the size comes from the base rather than from a constant here.
 */
using System;
using System.IO;
using Engine.Network;
using Messages.message;

namespace Messages.guildwar
{
public class RxGuildWar_SetBountyResponse : RxServerResponse, IEquatable<RxGuildWar_SetBountyResponse>
{
	public const ushort messageId = 16755;

	public const bool fixedSize = false;

	public RxGuildWar_SetBountyResponse()
	{
	}

	public override bool IsFixedSize
	{
		get { return false; }
	}

	public override int GetBinarySize(DateTime __referenceDate)
	{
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
		if (obj is RxGuildWar_SetBountyResponse)
		{
			return Equals((RxGuildWar_SetBountyResponse)obj);
		}
		else
		{
			return false;
		}
	}

	public bool Equals(RxGuildWar_SetBountyResponse other)
	{
		// Equality rests only on the base comparison, and GetHashCode returns the base hash
		// unchanged, so the two stay consistent.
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
