/*
 * Asks to put one piece of equipment into one slot on one hero, as a fixed 34-byte message with id
 * 34152. It carries the same equipment, slot and destroyConfirmed data as
 * RxHero_EquipEquipmentRecord plus a hero key, but in its own byte order.
 */
using System;
using System.IO;

using Engine.Network;

using Messages.message;

using Messages.equipment;

namespace Messages.hero {
	public class RxHero_EquipEquipmentRequest : RxNetMessageBase, IEquatable<RxHero_EquipEquipmentRequest> {
		
		public override int GetBinarySize( DateTime __referenceDate ) {
			return binarySize;
		}
		
		/// <summary>
		/// 34 = 16 for heroId + 1 for destroyConfirmed + 1 for slot + 16 for equipmentId.
		/// </summary>
		public const int binarySize = 34;
		public RxGukey heroId = default(RxGukey);		
		public RxGukey equipmentId = default(RxGukey);		
		public RxEquipment_SlotType slot = default(RxEquipment_SlotType);		
		public bool destroyConfirmed = default(bool);		
		public const ushort messageId = 34152;

		public override ushort Id {
			get {
				return messageId;
			}
		}

		/// <summary>
		/// The byte order heroId, destroyConfirmed, slot, equipmentId differs from the record
		/// type's, so neither layout can be read with the other's code; FromBinary here repeats
		/// this exact order.
		/// </summary>
		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
			Write_RxGukey(__data, heroId);
			Write_boolean(__data, destroyConfirmed);
			// The enum is narrowed to a byte, and FromBinary casts the read byte back to
			// RxEquipment_SlotType.
			Write_uint8(__data, (byte) slot);
			Write_RxGukey(__data, equipmentId);
		}

		public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
			heroId = Read_RxGukey(__data);
			destroyConfirmed = Read_boolean(__data);
			slot = (RxEquipment_SlotType) Read_uint8(__data);
			equipmentId = Read_RxGukey(__data);
		}

		public const bool fixedSize = true;
		public override bool IsFixedSize {
			get {
				return true;
			}
		}
		public override string ToString() {
			return "{ " +
				"heroId = " + NullableToString(heroId) + "; " +
				"equipmentId = " + NullableToString(equipmentId) + "; " +
				"slot = " + NullableToString(slot) + "; " +
				"destroyConfirmed = " + NullableToString(destroyConfirmed) + "; " +
			"}";
		}
		
		public override bool Equals(object obj) {
			if (obj is RxHero_EquipEquipmentRequest) {
				return Equals((RxHero_EquipEquipmentRequest) obj);
			}
			return false;
		}
		
		public bool Equals(RxHero_EquipEquipmentRequest other) {
			if (!object.Equals(heroId, other.heroId)) { return false; }
			if (!object.Equals(equipmentId, other.equipmentId)) { return false; }
			if (!object.Equals(slot, other.slot)) { return false; }
			if (!object.Equals(destroyConfirmed, other.destroyConfirmed)) { return false; }
			return true;
		}
		
		public override int GetHashCode() {
			int hash = 17;
			hash = hash * 23 + NullableGetHashCode(heroId);
			hash = hash * 23 + NullableGetHashCode(equipmentId);
			hash = hash * 23 + NullableGetHashCode(slot);
			hash = hash * 23 + NullableGetHashCode(destroyConfirmed);
			return hash;
		}
	} // end clas
} // end namespace
