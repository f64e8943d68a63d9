/*
 * Responds to the region spawn request under id 4607 with no fields beyond those of
 * RxServerResponse. Size, read, write, text and equality all delegate to the base, so its wire
 * bytes are the base's bytes.
 */
using System;
using System.IO;

using Engine.Network;
using Messages.reward;
using Messages.message;

namespace Messages.debug
{
public class RxDebug_SpawnRegionResponse : RxServerResponse, IEquatable<RxDebug_SpawnRegionResponse>
{
	public const ushort messageId = 4607;

	public const bool fixedSize = false;

	public RxDebug_SpawnRegionResponse() : base() {}

	public override bool IsFixedSize { get { return false; } }
	public override int GetBinarySize(DateTime __referenceDate)
	{
		return base.GetBinarySize(__referenceDate) +
			0;
	}

	/// <summary>
	/// Returns the literal 4607, the same value as messageId; change both together.
	/// </summary>
	public override ushort Id { get { return 4607; } }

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
		return "{ " +
			base.ToString() +
		"}";
	}

    public override bool Equals(object obj)
    {
        if (obj is RxDebug_SpawnRegionResponse)
            return Equals((RxDebug_SpawnRegionResponse)obj);
        else
            return false;
    }

    public bool Equals(RxDebug_SpawnRegionResponse other)
    {
        if (!base.Equals(other))
            return false;
        return true;
    }

    public override int GetHashCode()
    {
        // Objects that are equal by the base comparison get equal hashes, because nothing else is
        // mixed in.
        int __result = base.GetHashCode();
		return __result;
    }
}
}
