/*
 * Pushes a batch of RxItem_JewelItem entries under id 7879 with no base response content, so the
 * payload is just the one list. Size, write and read all handle that list alone. Two messages are
 * equal when their lists compare equal through RxNetMessageBase.Equals.
 */
using System;
using System.IO;
using System.Collections.Generic;

using Engine.Network;
using Messages.reward;

namespace Messages.equipment
{

public class RxEquipment_BatchJewelUpdateMessage : RxNetMessageBase, IEquatable<RxEquipment_BatchJewelUpdateMessage>
{
	public const ushort messageId = 7879;

	public const bool fixedSize = false;

	/// <summary>
	/// Initialized empty so a new message serializes an empty batch; FromBinary replaces this list
	/// with the one it reads.
	/// </summary>
	public List<RxItem_JewelItem> updatedJewelBatch = new List<RxItem_JewelItem>();

	public RxEquipment_BatchJewelUpdateMessage() : base() {}

	public override bool IsFixedSize { get { return false; } }
	public override int GetBinarySize(DateTime __referenceDate)
	{
		return GetSize_object_array(updatedJewelBatch, __referenceDate) +
			0;
	}

	public override ushort Id { get { return messageId; } }

	public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
	{
		Write_object_array(__data, this.updatedJewelBatch, __referenceDate);
	}

	public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
	{
		this.updatedJewelBatch = Read_object_array<RxItem_JewelItem>(__data, __referenceDate);
	}

	public override string ToString()
	{
		return "{ " +
			"updatedJewelBatch = " + NullableToString(this.updatedJewelBatch) + "; " +
		"}";
	}

    public override bool Equals(object obj)
    {
        if (obj is RxEquipment_BatchJewelUpdateMessage)
            return Equals((RxEquipment_BatchJewelUpdateMessage)obj);
        else
            return false;
    }

    public bool Equals(RxEquipment_BatchJewelUpdateMessage other)
    {
        if (!RxNetMessageBase.Equals(this.updatedJewelBatch, other.updatedJewelBatch))
            return false;
        return true;
    }

    public override int GetHashCode()
    {
        int __result = 17;
		// The hash is 17 * 23 plus the list's hash, that is 391 plus it.
		__result = __result * 23 + NullableGetHashCode(this.updatedJewelBatch);
		return __result;
    }
}
}
