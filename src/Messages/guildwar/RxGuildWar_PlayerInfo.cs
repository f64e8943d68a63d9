/*
 * Holds one player's key and a count of free artifact points, and converts them to and from a
 * fixed 20-byte binary form. It declares no message id, so it is a record carried inside other
 * data rather than a message of its own. ToBinary and FromBinary handle the two fields in the same
 * order, key first, and that order is the wire layout. Equality and hashing cover both fields.
 */
using System;
using System.IO;
using Engine.Network;
using Messages;

namespace Messages.guildwar
{
public class RxGuildWar_PlayerInfo : RxNetMessageBase, IEquatable<RxGuildWar_PlayerInfo>
{
	public RxGukey playerID;
	public int freeArtifactPoints;

	/// <summary>
	/// Twenty bytes are the key plus the four-byte int32. GetBinarySize returns this constant
	/// directly, so it must change along with any change to ToBinary.
	/// </summary>
	public const int binarySize = 20;
	public const bool fixedSize = true;

	public RxGuildWar_PlayerInfo()
	{
	}

	public override bool IsFixedSize
	{
		get { return true; }
	}

	public override int GetBinarySize(DateTime __referenceDate)
	{
		return RxGuildWar_PlayerInfo.binarySize;
	}

	public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
	{
		RxNetMessageBase.Write_RxGukey(__data, playerID);
		RxNetMessageBase.Write_int32(__data, freeArtifactPoints);
	}

	public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
	{
		playerID = RxNetMessageBase.Read_RxGukey(__data);
		freeArtifactPoints = RxNetMessageBase.Read_int32(__data);
	}

	public override string ToString()
	{
		return "{ " +
			"playerID = " + RxNetMessageBase.NullableToString(playerID) + "; " +
			"freeArtifactPoints = " + RxNetMessageBase.NullableToString(freeArtifactPoints) + "; " +
			"}";
	}

	public override bool Equals(object obj)
	{
		if (obj is RxGuildWar_PlayerInfo)
		{
			return Equals((RxGuildWar_PlayerInfo)obj);
		}
		else
		{
			return false;
		}
	}

	public bool Equals(RxGuildWar_PlayerInfo other)
	{
		if (!object.Equals(playerID, other.playerID))
		{
			return false;
		}

		if (!object.Equals(freeArtifactPoints, other.freeArtifactPoints))
		{
			return false;
		}

		return true;
	}

	public override int GetHashCode()
	{
		// The hash starts at 17 and folds in each field as result * 23 + field hash. With both
		// field hashes 0 the result is 17 * 23 * 23 = 8993.
		int __result = 17;

		__result = __result * 23 + RxNetMessageBase.NullableGetHashCode(playerID);
		__result = __result * 23 + RxNetMessageBase.NullableGetHashCode(freeArtifactPoints);

		return __result;
	}
}
} // namespace Messages.guildwar
