/*
 * Carries a variable-length batch of equipment items as one network message. Size, write and read
 * each hand the list and the same reference date to the base class's object-array helpers, while
 * ToString, Equals and GetHashCode rely on its nullable helpers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Messages.equipment
{
    public class RxEquipment_BatchUpdateMessage : Engine.Network.RxNetMessageBase, IEquatable<RxEquipment_BatchUpdateMessage>
    {
        public const ushort messageId = 0xB008;
        /// <summary>
        /// The payload is a list whose length changes per message, so the size is computed per
        /// instance in GetBinarySize.
        /// </summary>
        public const bool fixedSize = false;
        public List<RxItem_EquipmentItem> updatedEquipmentBatch = new List<RxItem_EquipmentItem>();
        public RxEquipment_BatchUpdateMessage()
        {
        }
        public override bool IsFixedSize { get { return fixedSize; } }
        public override int GetBinarySize(System.DateTime __referenceDate)
        {
            // The size must match what ToBinary writes, so both use the matching object-array
            // helper.
            return GetSize_object_array(updatedEquipmentBatch, __referenceDate);
        }
        public override ushort Id { get { return messageId; } }
        public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate)
        {
            Write_object_array(__data, updatedEquipmentBatch, __referenceDate);
        }

		public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate)
		{
            // Assigning replaces the existing list with the one read, rather than appending to it.
            updatedEquipmentBatch = Read_object_array<RxItem_EquipmentItem>(__data, __referenceDate);
        }

		public override string ToString()
		{
			return "{ updatedEquipmentBatch = " + NullableToString(updatedEquipmentBatch) + "; }";
		}

		#region equality operators

		public override bool Equals(object obj)
		{
			return obj is RxEquipment_BatchUpdateMessage ? Equals((RxEquipment_BatchUpdateMessage)obj) : false;
		}

		public bool Equals(RxEquipment_BatchUpdateMessage other)
		{
			// List equality here is item by item.
			if (!Engine.Network.RxNetMessageBase.Equals(updatedEquipmentBatch, other.updatedEquipmentBatch)) return false;
			return true;
		}

		public override int GetHashCode()
		{
			int result = 17;
			// Unchecked lets the multiply-and-add wrap on overflow instead of throwing.
			unchecked
			{
                result = result * 23 + NullableGetHashCode(updatedEquipmentBatch);

            }
			return result;
		}

		#endregion
	}
}
