/*
 * Returns two lists of RxEquipment_AutoUpgradeInfo, one for equipment and one for jewels, under id
 * 46718 after the RxServerResponse content. The wire order is the base, then the jewel list, then
 * the equipment list, the reverse of the field declarations. ToBinary and FromBinary agree on that
 * order, and any reader of these bytes must follow it too. GetBinarySize lists the two lists in
 * the other order, which does not matter because it only sums their sizes.
 */
using System;
using System.IO;
using System.Collections.Generic;

using Engine.Network;
using Messages.reward;
using Messages.message;

namespace Messages.equipment
{

public class RxEquipment_AutoUpgradeSetupResponse : RxServerResponse, IEquatable<RxEquipment_AutoUpgradeSetupResponse>
{
	/// <summary>
	/// Both lists start empty and are replaced, not filled, by FromBinary.
	/// </summary>
	public List<RxEquipment_AutoUpgradeInfo> proposedEquipmentUpgrades = new List<RxEquipment_AutoUpgradeInfo>();
	public List<RxEquipment_AutoUpgradeInfo> proposedJewelUpgrades = new List<RxEquipment_AutoUpgradeInfo>();

	public const ushort messageId = 46718;

	public const bool fixedSize = false;

	public RxEquipment_AutoUpgradeSetupResponse() : base() {}

	public override bool IsFixedSize { get { return false; } }
	public override int GetBinarySize(DateTime __referenceDate)
	{
		return base.GetBinarySize(__referenceDate) +
			GetSize_object_array(proposedEquipmentUpgrades, __referenceDate) +
			GetSize_object_array(proposedJewelUpgrades, __referenceDate) +
			0;
	}

	public override ushort Id { get { return messageId; } }

	public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
	{
		base.ToBinary(__data, __referenceDate);
		// Jewels are written before equipment. Swapping these two lines without swapping the reads
		// in FromBinary would make each list decode as the other, since both hold the same element
		// type.
		Write_object_array(__data, this.proposedJewelUpgrades, __referenceDate);
		Write_object_array(__data, this.proposedEquipmentUpgrades, __referenceDate);
	}

	public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
	{
		base.FromBinary(__data, __referenceDate);
		this.proposedJewelUpgrades = Read_object_array<RxEquipment_AutoUpgradeInfo>(__data, __referenceDate);
		this.proposedEquipmentUpgrades = Read_object_array<RxEquipment_AutoUpgradeInfo>(__data, __referenceDate);
	}

	public override string ToString()
	{
		return "{ " +
			base.ToString() +
			"proposedEquipmentUpgrades = " + NullableToString(this.proposedEquipmentUpgrades) + "; " +
			"proposedJewelUpgrades = " + NullableToString(this.proposedJewelUpgrades) + "; " +
		"}";
	}

    public override bool Equals(object obj)
    {
        if (obj is RxEquipment_AutoUpgradeSetupResponse)
            return Equals((RxEquipment_AutoUpgradeSetupResponse)obj);
        else
            return false;
    }

    public bool Equals(RxEquipment_AutoUpgradeSetupResponse other)
    {
        if (!base.Equals(other))
            return false;
        if (!RxNetMessageBase.Equals(this.proposedEquipmentUpgrades, other.proposedEquipmentUpgrades))
            return false;
        if (!RxNetMessageBase.Equals(this.proposedJewelUpgrades, other.proposedJewelUpgrades))
            return false;
        return true;
    }

    public override int GetHashCode()
    {
        int __result = base.GetHashCode();
		// The hash adds the equipment list before the jewel list, matching the order in Equals, so
		// the same content placed in swapped lists generally hashes differently.
		__result = __result * 23 + NullableGetHashCode(this.proposedEquipmentUpgrades);
		__result = __result * 23 + NullableGetHashCode(this.proposedJewelUpgrades);
		return __result;
    }
}
}
