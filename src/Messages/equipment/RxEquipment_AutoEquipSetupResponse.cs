/*
 * Returns a list of RxEquipment_AutoEquipInfo elements under id 17453, appended after the
 * RxServerResponse content. Each element is itself variable-size, so the total is the base size
 * plus the size of the whole list as GetSize_object_array reckons it. Writes and reads run the
 * base first, then the list, and equality and hashing cover both parts.
 */
using System;
using System.IO;
using System.Collections.Generic;

using Engine.Network;
using Messages.reward;
using Messages.message;

namespace Messages.equipment
{

public class RxEquipment_AutoEquipSetupResponse : RxServerResponse, IEquatable<RxEquipment_AutoEquipSetupResponse>
{
	/// <summary>
	/// Empty by default so an unfilled response still serializes; FromBinary swaps in a freshly
	/// read list.
	/// </summary>
	public List<RxEquipment_AutoEquipInfo> proposedEquipment = new List<RxEquipment_AutoEquipInfo>();

	public const ushort messageId = 17453;

	public const bool fixedSize = false;

	public RxEquipment_AutoEquipSetupResponse() : base() {}

	public override bool IsFixedSize { get { return false; } }
	public override int GetBinarySize(DateTime __referenceDate)
	{
		return base.GetBinarySize(__referenceDate) +
			GetSize_object_array(proposedEquipment, __referenceDate) +
			0;
	}

	public override ushort Id { get { return messageId; } }

	public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
	{
		base.ToBinary(__data, __referenceDate);
		Write_object_array(__data, this.proposedEquipment, __referenceDate);
	}

	public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
	{
		base.FromBinary(__data, __referenceDate);
		this.proposedEquipment = Read_object_array<RxEquipment_AutoEquipInfo>(__data, __referenceDate);
	}

	public override string ToString()
	{
		return "{ " +
			base.ToString() +
			"proposedEquipment = " + NullableToString(this.proposedEquipment) + "; " +
		"}";
	}

    public override bool Equals(object obj)
    {
        if (obj is RxEquipment_AutoEquipSetupResponse)
            return Equals((RxEquipment_AutoEquipSetupResponse)obj);
        else
            return false;
    }

    public bool Equals(RxEquipment_AutoEquipSetupResponse other)
    {
        if (!base.Equals(other))
            return false;
        // The lists are compared through the static RxNetMessageBase.Equals helper, the same one
        // every list field in these messages uses.
        if (!RxNetMessageBase.Equals(this.proposedEquipment, other.proposedEquipment))
            return false;
        return true;
    }

    public override int GetHashCode()
    {
        int __result = base.GetHashCode();
		__result = __result * 23 + NullableGetHashCode(this.proposedEquipment);
		return __result;
    }
}
}
