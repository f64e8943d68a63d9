/*
 * A server response that carries heroId and equipmentId after the base response fields. Here
 * equipmentId is written and read before heroId, the reverse of the request's order. The payload
 * is the base size plus 32 bytes, so it is not fixed-size.
 */
using System;
using System.IO;
using UnityEngine;
using Engine.Network;

namespace Messages.hero
{
	public class RxHero_UnequipEquipmentResponse : Messages.message.RxServerResponse, IEquatable<RxHero_UnequipEquipmentResponse>
	{
		public RxGukey heroId;
		public RxGukey equipmentId;
		
		public const ushort messageId = 36708;
		
		public const bool fixedSize = false;

		public override bool IsFixedSize
		{
			get { return fixedSize; }
		}

		public override int GetBinarySize(DateTime __referenceDate)
		{
			// 32 = two 16-byte keys on top of whatever the base response occupies.
			return base.GetBinarySize(__referenceDate) +
			32;
		}

		public override UInt16 Id
		{
			get { return messageId; }
		}
		
		public RxHero_UnequipEquipmentResponse() { }

		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
		{
			base.ToBinary(__data, __referenceDate);
			// equipmentId goes first, and FromBinary reads equipmentId first to match. Changing
			// one order without the other would swap the keys.
			Write_RxGukey(__data, equipmentId);
			Write_RxGukey(__data, heroId);
		}
		public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
		{
			base.FromBinary(__data, __referenceDate);
			equipmentId = Read_RxGukey(__data);
			heroId = Read_RxGukey(__data);
		}

		public override string ToString()
		{
			// Text lists heroId before equipmentId regardless of the wire order.
			return "{ " + base.ToString() +
			"heroId = " + NullableToString(heroId) +
			"; equipmentId = " + NullableToString(equipmentId) +
			"; }";
		}

		public override bool Equals(object obj)
		{
			if (obj is RxHero_UnequipEquipmentResponse) return Equals((RxHero_UnequipEquipmentResponse)obj);
			return false;
		}

		public bool Equals(RxHero_UnequipEquipmentResponse other)
		{
			if (!base.Equals(other)) return false;
			if(!object.Equals(heroId, other.heroId)) return false;
			if(!object.Equals(equipmentId, other.equipmentId)) return false;
			return true;
		}

		public override int GetHashCode()
		{
			unchecked {
				// Starts from the base hash so that the base fields and both keys all contribute,
				// as they do in Equals.
				int hash = base.GetHashCode();
				hash = hash * 23 + NullableGetHashCode(heroId);
				hash = hash * 23 + NullableGetHashCode(equipmentId);
				return hash;
			}
		}
	}
}
