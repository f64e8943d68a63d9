/*
 * Sends one hero key under id 28466 as a fixed-size request. The message is exactly 16 bytes, the
 * size of that one RxGukey, so GetBinarySize returns binarySize and ToBinary and FromBinary handle
 * only the key.
 */
using System;
using System.IO;

using Engine.Network;
using Messages.reward;

namespace Messages.equipment
{
public class RxEquipment_AutoEquipSetupRequest : RxNetMessageBase, IEquatable<RxEquipment_AutoEquipSetupRequest>
{
	public RxGukey heroID;

	public const ushort messageId = 28466;

	/// <summary>
	/// 16 bytes is exactly one RxGukey; adding a field means updating this constant, since
	/// GetBinarySize never measures anything.
	/// </summary>
	public const int binarySize = 16;

	public const bool fixedSize = true;

	public RxEquipment_AutoEquipSetupRequest() : base() {}

	public override bool IsFixedSize { get { return true; } }
	public override int GetBinarySize(DateTime __referenceDate)
	{
		return binarySize;
	}

	public override ushort Id { get { return messageId; } }

	public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
	{
		Write_RxGukey(__data, this.heroID);
	}

	public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
	{
		this.heroID = Read_RxGukey(__data);
	}

	public override string ToString()
	{
		return "{ " +
			"heroID = " + NullableToString(this.heroID) + "; " +
		"}";
	}

    public override bool Equals(object obj)
    {
        if (obj is RxEquipment_AutoEquipSetupRequest)
            return Equals((RxEquipment_AutoEquipSetupRequest)obj);
        else
            return false;
    }

    public bool Equals(RxEquipment_AutoEquipSetupRequest other)
    {
        // The RxGukey values are compared with object.Equals, so equality follows that type's own
        // Equals.
        if (!object.Equals(this.heroID, other.heroID))
            return false;
        return true;
    }

    public override int GetHashCode()
    {
        int __result = 17;
		__result = __result * 23 + NullableGetHashCode(this.heroID);
		return __result;
    }
}
}
