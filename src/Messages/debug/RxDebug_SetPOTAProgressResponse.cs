/*
 * Answers the SetPOTAProgress request under id 42639 and adds no fields of its own. Size,
 * serialization, text form, equality and hash all pass straight through to RxServerResponse, so
 * whatever the base carries is the whole payload.
 */
using System;
using System.IO;

using Engine.Network;
using Messages.reward;
using Messages.message;

namespace Messages.debug
{
public class RxDebug_SetPOTAProgressResponse : RxServerResponse, IEquatable<RxDebug_SetPOTAProgressResponse>
{
	public const ushort messageId = 42639;

	public const bool fixedSize = false;

	public RxDebug_SetPOTAProgressResponse() : base() {}

	public override bool IsFixedSize { get { return false; } }
	public override int GetBinarySize(DateTime __referenceDate)
	{
		return base.GetBinarySize(__referenceDate) +
			0;
	}

	/// <summary>
	/// Returns the literal rather than messageId; both hold 42639 and must be changed together.
	/// </summary>
	public override ushort Id { get { return 42639; } }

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
        if (obj is RxDebug_SetPOTAProgressResponse)
            return Equals((RxDebug_SetPOTAProgressResponse)obj);
        else
            return false;
    }

    public bool Equals(RxDebug_SetPOTAProgressResponse other)
    {
        // Equality rests only on the base comparison, since this type has nothing else to compare.
        if (!base.Equals(other))
            return false;
        return true;
    }

    public override int GetHashCode()
    {
        int __result = base.GetHashCode();
		return __result;
    }
}
}
