/*
 * A request carrying one hero key and a list of equipment keys. The list goes on the wire before
 * the key, the reverse of declaration order, and FromBinary reads in that same order. The size is
 * the list's encoded size plus 16 for the key.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Engine.Network;

namespace Messages.hero
{
	public class RxHero_UnequipEquipmentMultiRequest : RxNetMessageBase, IEquatable<RxHero_UnequipEquipmentMultiRequest>
	{
		public RxGukey heroId;
		/// <summary>
		/// Starts empty so an unfilled request can still be sized and written. FromBinary replaces
		/// it with the list it reads.
		/// </summary>
		public List<RxGukey> equipmentIds = new List<RxGukey>();
		
		public const ushort messageId = 16384;
		
		public const bool fixedSize = false;

		public override bool IsFixedSize
		{
			get { return fixedSize; }
		}

		public override int GetBinarySize(DateTime __referenceDate)
		{
			return GetSize_RxGukey_array(equipmentIds) + 16;
		}

		public override UInt16 Id
		{
			get { return messageId; }
		}
		
		public RxHero_UnequipEquipmentMultiRequest() { }

		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
		{
			// The list comes first and the key second. FromBinary depends on this order, because
			// the 16-byte key only starts after the whole array.
			Write_RxGukey_array(__data, equipmentIds);
			Write_RxGukey(__data, heroId);
		}
		public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
		{
			equipmentIds = Read_RxGukey_array(__data);
			heroId = Read_RxGukey(__data);
		}

		public override string ToString()
		{
			// Text lists heroId before equipmentIds, unlike the wire order.
			return "{ heroId = " + NullableToString(heroId) +
			"; equipmentIds = " + NullableToString(equipmentIds) +
			"; }";
		}

		public override bool Equals(object obj)
		{
			if (obj is RxHero_UnequipEquipmentMultiRequest) return Equals((RxHero_UnequipEquipmentMultiRequest)obj);
			return false;
		}

		public bool Equals(RxHero_UnequipEquipmentMultiRequest other)
		{
			if(!object.Equals(heroId, other.heroId)) return false;
			// The list goes through RxNetMessageBase.Equals. object.Equals on two List instances
			// would compare only references.
			if(!RxNetMessageBase.Equals(equipmentIds, other.equipmentIds)) return false;
			return true;
		}

		public override int GetHashCode()
		{
			unchecked {
				int hash = 17;
				hash = hash * 23 + NullableGetHashCode(heroId);
				hash = hash * 23 + NullableGetHashCode(equipmentIds);
				return hash;
			}
		}
	}
}
