/*
 * Only its type and message id set this server response apart. It declares no fields, and size,
 * serialization, text, equality and hashing all defer to RxServerResponse. IsFixedSize is false to
 * match a size that the base defines.
 */
using System;
using System.IO;
using Engine.Network;
using Messages.message;

namespace Messages.guildwar
{
public class RxGuildWar_SetDefenseResponse : RxServerResponse, IEquatable<RxGuildWar_SetDefenseResponse>
{
	public const ushort messageId = 52774;

	public const bool fixedSize = false;

	public RxGuildWar_SetDefenseResponse()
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
		if (obj is RxGuildWar_SetDefenseResponse)
		{
			return Equals((RxGuildWar_SetDefenseResponse)obj);
		}
		else
		{
			return false;
		}
	}

	public bool Equals(RxGuildWar_SetDefenseResponse other)
	{
		// Equality is purely the base comparison, and the hash is the base hash unchanged, which
		// keeps equal instances hashing alike.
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
