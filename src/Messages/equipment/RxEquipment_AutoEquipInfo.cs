/*
 * Holds one proposed slot assignment: a slot, an equipment key and a list of jewel keys. It is a
 * variable-size element that overrides no Id, and RxEquipment_AutoEquipSetupResponse carries a
 * list of these elements. On the wire the jewel list comes first, then the equipment key, then the
 * slot as one byte, which is not the field declaration order; FromBinary mirrors that exact
 * sequence.
 */
using System;
using System.IO;
using System.Collections.Generic;

using Engine.Network;
using Messages.reward;

namespace Messages.equipment
{

public class RxEquipment_AutoEquipInfo : RxNetMessageBase, IEquatable<RxEquipment_AutoEquipInfo>
{
	public RxEquipment_SlotType slot;
	public RxGukey equipmentID;
	public List<RxGukey> jewelIDs = new List<RxGukey>();

	public const bool fixedSize = false;

	public RxEquipment_AutoEquipInfo() : base() {}

	public override bool IsFixedSize { get { return false; } }
	public override int GetBinarySize(DateTime __referenceDate)
	{
		// The 17 covers the fixed part: 16 bytes for equipmentID, the size an RxGukey takes in the
		// 16-byte setup requests, plus 1 byte for slot. The jewel list adds its own size, so a
		// list encoding to 20 bytes gives 37.
		return GetSize_RxGukey_array(jewelIDs) +
			17 +
			0;
	}

	public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
	{
		Write_RxGukey_array(__data, this.jewelIDs);
		Write_RxGukey(__data, this.equipmentID);
		// The cast keeps only one byte, so slot values must fit in a byte to survive a round trip.
		Write_uint8(__data, (byte)this.slot);
	}

	public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
	{
		this.jewelIDs = Read_RxGukey_array(__data);
		this.equipmentID = Read_RxGukey(__data);
		this.slot = (RxEquipment_SlotType)Read_uint8(__data);
	}

	public override string ToString()
	{
		return "{ " +
			"slot = " + NullableToString(this.slot) + "; " +
			"equipmentID = " + NullableToString(this.equipmentID) + "; " +
			"jewelIDs = " + NullableToString(this.jewelIDs) + "; " +
		"}";
	}

    public override bool Equals(object obj)
    {
        if (obj is RxEquipment_AutoEquipInfo)
            return Equals((RxEquipment_AutoEquipInfo)obj);
        else
            return false;
    }

    public bool Equals(RxEquipment_AutoEquipInfo other)
    {
        if (!object.Equals(this.slot, other.slot))
            return false;
        if (!object.Equals(this.equipmentID, other.equipmentID))
            return false;
        if (!RxNetMessageBase.Equals(this.jewelIDs, other.jewelIDs))
            return false;
        return true;
    }

    public override int GetHashCode()
    {
        int __result = 17;
		__result = __result * 23 + NullableGetHashCode(this.slot);
		__result = __result * 23 + NullableGetHashCode(this.equipmentID);
		__result = __result * 23 + NullableGetHashCode(this.jewelIDs);
		return __result;
    }
}
}
