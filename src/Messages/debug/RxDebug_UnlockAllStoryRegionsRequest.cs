/*
 * Signals a request with id 15586 that carries no payload at all. Its binary size is zero and
 * ToBinary and FromBinary do nothing. Every instance compares equal to every other and hashes to
 * 17, so only the message id distinguishes it.
 */
using System;
using System.IO;

using Engine.Network;
using Messages.reward;

namespace Messages.debug
{
public class RxDebug_UnlockAllStoryRegionsRequest : RxNetMessageBase, IEquatable<RxDebug_UnlockAllStoryRegionsRequest>
{
	public const ushort messageId = 15586;

	public const int binarySize = 0;

	public const bool fixedSize = true;

	public RxDebug_UnlockAllStoryRegionsRequest() : base() {}

	public override bool IsFixedSize { get { return true; } }
	public override int GetBinarySize(DateTime __referenceDate)
	{
		return binarySize;
	}

	public override ushort Id { get { return messageId; } }

	/// <summary>
	/// Writes nothing, matching binarySize 0.
	/// </summary>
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
        if (obj is RxDebug_UnlockAllStoryRegionsRequest)
            return Equals((RxDebug_UnlockAllStoryRegionsRequest)obj);
        else
            return false;
    }

    public bool Equals(RxDebug_UnlockAllStoryRegionsRequest other)
    {
        // With no fields, any two instances are equal.
        return true;
    }

    public override int GetHashCode()
    {
        int __result = 17;
		return __result;
    }
}
}
