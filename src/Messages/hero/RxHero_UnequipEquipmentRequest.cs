/*
 * A request carrying two keys, heroId and equipmentId, for a fixed 32-byte payload. ToBinary
 * writes heroId and then equipmentId, and FromBinary reads them back into the same fields in that
 * order.
 */
using System;
using System.IO;
using UnityEngine;
using Engine.Network;

namespace Messages.hero
{
	public class RxHero_UnequipEquipmentRequest : RxNetMessageBase, IEquatable<RxHero_UnequipEquipmentRequest>
	{
		public RxGukey heroId;
		public RxGukey equipmentId;
		
		public const ushort messageId = 28520;
		/// <summary>
		/// Two 16-byte keys, 16 + 16 = 32. This constant must change if a field is added, because
		/// GetBinarySize returns it unconditionally.
		/// </summary>
		public const int binarySize = 32;
		
		public const bool fixedSize = true;

		public override bool IsFixedSize
		{
			get { return fixedSize; }
		}

		public override int GetBinarySize(DateTime __referenceDate)
		{
			return binarySize;
		}

		public override UInt16 Id
		{
			get { return messageId; }
		}
		
		public RxHero_UnequipEquipmentRequest() { }

		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
		{
			Write_RxGukey(__data, heroId);
			Write_RxGukey(__data, equipmentId);
		}
		public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
		{
			heroId = Read_RxGukey(__data);
			equipmentId = Read_RxGukey(__data);
		}

		public override string ToString()
		{
			return "{ heroId = " + NullableToString(heroId) +
			"; equipmentId = " + NullableToString(equipmentId) +
			"; }";
		}

		public override bool Equals(object obj)
		{
			if (obj is RxHero_UnequipEquipmentRequest) return Equals((RxHero_UnequipEquipmentRequest)obj);
			return false;
		}

		public bool Equals(RxHero_UnequipEquipmentRequest other)
		{
			// Each key is compared with object.Equals, so a null key equals only another null key.
			if(!object.Equals(heroId, other.heroId)) return false;
			if(!object.Equals(equipmentId, other.equipmentId)) return false;
			return true;
		}

		public override int GetHashCode()
		{
			unchecked {
				// Seed 17, then each key folded in as hash * 23 + key hash, wrapping on overflow
				// inside unchecked.
				int hash = 17;
				hash = hash * 23 + NullableGetHashCode(heroId);
				hash = hash * 23 + NullableGetHashCode(equipmentId);
				return hash;
			}
		}
	}
}
