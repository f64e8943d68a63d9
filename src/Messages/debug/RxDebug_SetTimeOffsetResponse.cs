/*
 * Acknowledges the time-offset request under id 38993 and holds no fields of its own. Every
 * override simply delegates to RxServerResponse, so the wire form is exactly the base's.
 */
using System;
using System.IO;

using Engine.Network;
using Messages.reward;
using Messages.message;

namespace Messages.debug
{
public class RxDebug_SetTimeOffsetResponse : RxServerResponse, IEquatable<RxDebug_SetTimeOffsetResponse>
{
	public const ushort messageId = 38993;

	public const bool fixedSize = false;

	public RxDebug_SetTimeOffsetResponse() : base() {}

	public override bool IsFixedSize { get { return false; } }
	public override int GetBinarySize(DateTime __referenceDate)
	{
		// The size is the base's size alone; the trailing 0 only closes the expression.
		return base.GetBinarySize(__referenceDate) +
			0;
	}

	/// <summary>
	/// Duplicates the value of messageId as a literal; keep the two equal.
	/// </summary>
	public override ushort Id { get { return 38993; } }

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
        if (obj is RxDebug_SetTimeOffsetResponse)
            return Equals((RxDebug_SetTimeOffsetResponse)obj);
        else
            return false;
    }

    public bool Equals(RxDebug_SetTimeOffsetResponse other)
    {
        if (!base.Equals(other))
            return false;
        return true;
    }

    public override int GetHashCode()
    {
        // The hash is the base hash unchanged, consistent with Equals comparing only the base.
        int __result = base.GetHashCode();
		return __result;
    }
}
}
