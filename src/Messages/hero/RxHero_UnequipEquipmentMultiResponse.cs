/*
 * A server response that follows the base response fields with a hero key and a list of equipment
 * keys. The wire order is base fields, then the equipment array, then the hero key, and FromBinary
 * mirrors it exactly. The size is the base size plus the array's encoded size plus 16 for the key.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Engine.Network;

namespace Messages.hero
{
	public class RxHero_UnequipEquipmentMultiResponse : Messages.message.RxServerResponse, IEquatable<RxHero_UnequipEquipmentMultiResponse>
	{
		public RxGukey heroId;
		/// <summary>
		/// Initialized empty so sizing and writing work before any read. FromBinary assigns the
		/// list it decodes.
		/// </summary>
		public List<RxGukey> equipmentIds = new List<RxGukey>();
		
		public const ushort messageId = 57783;
		
		public const bool fixedSize = false;

		public override bool IsFixedSize
		{
			get { return fixedSize; }
		}

		public override int GetBinarySize(DateTime __referenceDate)
		{
			// Three parts: what the base reports, the array's encoded size, and 16 bytes for
			// heroId.
			return base.GetBinarySize(__referenceDate) +
			GetSize_RxGukey_array(equipmentIds) + 16;
		}

		public override UInt16 Id
		{
			get { return messageId; }
		}
		
		public RxHero_UnequipEquipmentMultiResponse() { }

		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
		{
			// The base fields go first because FromBinary consumes them first. The array then
			// precedes heroId, matching the read order below.
			base.ToBinary(__data, __referenceDate);
			Write_RxGukey_array(__data, equipmentIds);
			Write_RxGukey(__data, heroId);
		}
		public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
		{
			base.FromBinary(__data, __referenceDate);
			equipmentIds = Read_RxGukey_array(__data);
			heroId = Read_RxGukey(__data);
		}

		public override string ToString()
		{
			return "{ " + base.ToString() +
			"heroId = " + NullableToString(heroId) +
			"; equipmentIds = " + NullableToString(equipmentIds) +
			"; }";
		}

		public override bool Equals(object obj)
		{
			if (obj is RxHero_UnequipEquipmentMultiResponse) return Equals((RxHero_UnequipEquipmentMultiResponse)obj);
			return false;
		}

		public bool Equals(RxHero_UnequipEquipmentMultiResponse other)
		{
			// The base fields are checked first and return false early. Then the key and the list
			// are compared, the list through RxNetMessageBase.Equals rather than by reference.
			if (!base.Equals(other)) return false;
			if(!object.Equals(heroId, other.heroId)) return false;
			if(!RxNetMessageBase.Equals(equipmentIds, other.equipmentIds)) return false;
			return true;
		}

		public override int GetHashCode()
		{
			unchecked {
				// Starts from the base hash and folds in the key and the list with multiplier 23,
				// so every field Equals checks also feeds the hash.
				int hash = base.GetHashCode();
				hash = hash * 23 + NullableGetHashCode(heroId);
				hash = hash * 23 + NullableGetHashCode(equipmentIds);
				return hash;
			}
		}
	}
}
