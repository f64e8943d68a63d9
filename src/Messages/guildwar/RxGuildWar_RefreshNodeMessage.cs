/*
 * A server response carrying one guild war node. The RxServerResponse fields are written first,
 * then the node's own bytes, and reading follows the same order. The node is created with the
 * message and filled in place by FromBinary, so code already holding a reference to it sees the
 * new values. Size, equality and hashing also combine the base part with the node.
 */
using System;
using System.IO;
using Engine.Network;
using Messages.message;

namespace Messages.guildwar
{
public class RxGuildWar_RefreshNodeMessage : RxServerResponse, IEquatable<RxGuildWar_RefreshNodeMessage>
{
	public const ushort messageId = 7324;

	/// <summary>
	/// Created up front because GetBinarySize, ToBinary and FromBinary all call into it directly;
	/// if it were set to null, each of them would throw.
	/// </summary>
	public RxGuildWar_Node node = new RxGuildWar_Node();

	public const bool fixedSize = false;

	public RxGuildWar_RefreshNodeMessage()
	{
	}

	public override bool IsFixedSize
	{
		get { return false; }
	}

	public override int GetBinarySize(DateTime __referenceDate)
	{
		return base.GetBinarySize(__referenceDate) +
			node.GetBinarySize(__referenceDate);
	}

	public override UInt16 Id { get {  return messageId; } }

	public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
	{
		base.ToBinary(__data, __referenceDate);

		node.ToBinary(__data, __referenceDate);
	}

	public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
	{
		base.FromBinary(__data, __referenceDate);

		node.FromBinary(__data, __referenceDate);
	}

	public override string ToString()
	{
		return "{ " + base.ToString() +
			"node = " + RxNetMessageBase.NullableToString(node) + "; " +
			"}";
	}

	public override bool Equals(object obj)
	{
		if (obj is RxGuildWar_RefreshNodeMessage)
		{
			return Equals((RxGuildWar_RefreshNodeMessage)obj);
		}
		else
		{
			return false;
		}
	}

	public bool Equals(RxGuildWar_RefreshNodeMessage other)
	{
		if (!base.Equals(other))
		{
			return false;
		}

		if (!object.Equals(node, other.node))
		{
			return false;
		}

		return true;
	}

	public override int GetHashCode()
	{
		int __result = base.GetHashCode();

		__result = __result * 23 + RxNetMessageBase.NullableGetHashCode(node);

		return __result;
	}
}
} // namespace Messages.guildwar
