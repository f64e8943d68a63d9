/*
 * Sends one signed 32-bit offsetSeconds value as a fixed-size request with id 55076. The payload
 * is exactly the four bytes of that integer, so GetBinarySize returns the constant without
 * inspecting the value. ToBinary and FromBinary each touch only that one field.
 */
using System;
using System.IO;

using Engine.Network;
using Messages.reward;

namespace Messages.debug
{
public class RxDebug_SetTimeOffsetRequest : RxNetMessageBase, IEquatable<RxDebug_SetTimeOffsetRequest>
{
	public int offsetSeconds;

	public const ushort messageId = 55076;

	/// <summary>
	/// Four bytes for the single int32 field; if a field is added, this constant and IsFixedSize
	/// must be revisited.
	/// </summary>
	public const int binarySize = 4;

	public const bool fixedSize = true;

	public RxDebug_SetTimeOffsetRequest() : base() {}

	public override bool IsFixedSize { get { return true; } }
	public override int GetBinarySize(DateTime __referenceDate)
	{
		return binarySize;
	}

	public override ushort Id { get { return messageId; } }

	public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
	{
		Write_int32(__data, this.offsetSeconds);
	}

	public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
	{
		this.offsetSeconds = Read_int32(__data);
	}

	public override string ToString()
	{
		return "{ " +
			"offsetSeconds = " + NullableToString(this.offsetSeconds) + "; " +
		"}";
	}

    public override bool Equals(object obj)
    {
        if (obj is RxDebug_SetTimeOffsetRequest)
            return Equals((RxDebug_SetTimeOffsetRequest)obj);
        else
            return false;
    }

    public bool Equals(RxDebug_SetTimeOffsetRequest other)
    {
        if (!object.Equals(this.offsetSeconds, other.offsetSeconds))
            return false;
        return true;
    }

    public override int GetHashCode()
    {
        int __result = 17;
		// With one field the hash is 17 * 23 plus the field's hash, that is 391 plus it.
		__result = __result * 23 + NullableGetHashCode(this.offsetSeconds);
		return __result;
    }
}
}
