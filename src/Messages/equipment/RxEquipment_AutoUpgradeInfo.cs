/*
 * Holds one proposed upgrade: a slot, an equipment key and a level. Unlike
 * RxEquipment_AutoEquipInfo it is fixed-size and overrides no Id. Its wire order matches
 * declaration order: the slot byte, then the key, then the int32 level.
 */
using System;
using System.IO;

using Engine.Network;
using Messages.reward;

namespace Messages.equipment
{
public class RxEquipment_AutoUpgradeInfo : RxNetMessageBase, IEquatable<RxEquipment_AutoUpgradeInfo>
{
	public RxEquipment_SlotType slot;
	public RxGukey equipmentID;
	public int level;

	/// <summary>
	/// 21 bytes = 1 for the slot byte + 16 for the RxGukey + 4 for the int32 level; the constant
	/// must change with any field change.
	/// </summary>
	public const int binarySize = 21;

	public const bool fixedSize = true;

	public RxEquipment_AutoUpgradeInfo() : base() {}

	public override bool IsFixedSize { get { return true; } }
	public override int GetBinarySize(DateTime __referenceDate)
	{
		return binarySize;
	}

	public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
	{
		Write_uint8(__data, (byte)this.slot);
		Write_RxGukey(__data, this.equipmentID);
		Write_int32(__data, this.level);
	}

	public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
	{
		this.slot = (RxEquipment_SlotType)Read_uint8(__data);
		this.equipmentID = Read_RxGukey(__data);
		this.level = Read_int32(__data);
	}

	public override string ToString()
	{
		return "{ " +
			"slot = " + NullableToString(this.slot) + "; " +
			"equipmentID = " + NullableToString(this.equipmentID) + "; " +
			"level = " + NullableToString(this.level) + "; " +
		"}";
	}

    public override bool Equals(object obj)
    {
        if (obj is RxEquipment_AutoUpgradeInfo)
            return Equals((RxEquipment_AutoUpgradeInfo)obj);
        else
            return false;
    }

    public bool Equals(RxEquipment_AutoUpgradeInfo other)
    {
        if (!object.Equals(this.slot, other.slot))
            return false;
        if (!object.Equals(this.equipmentID, other.equipmentID))
            return false;
        if (!object.Equals(this.level, other.level))
            return false;
        return true;
    }

    public override int GetHashCode()
    {
        int __result = 17;
		// Fields are folded in declaration order, giving ((17 * 23 + slot) * 23 + key) * 23 +
		// level, where each term is that field's hash.
		__result = __result * 23 + NullableGetHashCode(this.slot);
		__result = __result * 23 + NullableGetHashCode(this.equipmentID);
		__result = __result * 23 + NullableGetHashCode(this.level);
		return __result;
    }
}
}
