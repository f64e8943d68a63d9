/*
 * Sends one hero key under id 10850 as a fixed 16-byte request, the same layout as the auto-equip
 * setup request but with a different id. Size, write and read each involve only heroID.
 */
using System;
using System.IO;

using Engine.Network;
using Messages.reward;

namespace Messages.equipment
{
public class RxEquipment_AutoUpgradeSetupRequest : RxNetMessageBase, IEquatable<RxEquipment_AutoUpgradeSetupRequest>
{
	public RxGukey heroID;

	public const ushort messageId = 10850;

	/// <summary>
	/// Matches the only field, one 16-byte RxGukey.
	/// </summary>
	public const int binarySize = 16;

	public const bool fixedSize = true;

	public RxEquipment_AutoUpgradeSetupRequest() : base() {}

	public override bool IsFixedSize { get { return true; } }
	public override int GetBinarySize(DateTime __referenceDate)
	{
		return binarySize;
	}

	/// <summary>
	/// Returns the literal 10850 rather than messageId; the two must stay equal.
	/// </summary>
	public override ushort Id { get { return 10850; } }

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
        if (obj is RxEquipment_AutoUpgradeSetupRequest)
            return Equals((RxEquipment_AutoUpgradeSetupRequest)obj);
        else
            return false;
    }

    public bool Equals(RxEquipment_AutoUpgradeSetupRequest other)
    {
        if (!object.Equals(this.heroID, other.heroID))
            return false;
        return true;
    }

    public override int GetHashCode()
    {
        int __result = 17;
		// A single field gives a hash of 391 plus heroID's hash.
		__result = __result * 23 + NullableGetHashCode(this.heroID);
		return __result;
    }
}
}
