/*
 * Describes one equipment placement as a fixed 18-byte element with no message id of its own, used
 * as the element type of the equipRecords lists in the multi-equip messages.
 */
using System;
using System.IO;

using Engine.Network;

using Messages.message;

using Messages.equipment;

namespace Messages.hero {
	public class RxHero_EquipEquipmentRecord : RxNetMessageBase, IEquatable<RxHero_EquipEquipmentRecord> {
		
		public override int GetBinarySize( DateTime __referenceDate ) {
			return binarySize;
		}
		
		/// <summary>
		/// 18 bytes: 1 for destroyConfirmed, 16 for equipmentId and 1 for slot written as a single
		/// byte.
		/// </summary>
		public const int binarySize = 18;
		public RxGukey equipmentId = default(RxGukey);		
		/// <summary>
		/// Sent as one unsigned byte through a cast, so only slot values that fit in a byte (0 to
		/// 255) come back unchanged.
		/// </summary>
		public RxEquipment_SlotType slot = default(RxEquipment_SlotType);		
		public bool destroyConfirmed = default(bool);		

		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
			// Wire order is destroyConfirmed, equipmentId, slot, which FromBinary mirrors exactly.
			Write_boolean(__data, destroyConfirmed);
			Write_RxGukey(__data, equipmentId);
			Write_uint8(__data, (byte) slot);
		}

		public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
			destroyConfirmed = Read_boolean(__data);
			equipmentId = Read_RxGukey(__data);
			slot = (RxEquipment_SlotType) Read_uint8(__data);
		}

		public const bool fixedSize = true;
		public override bool IsFixedSize {
			get {
				return true;
			}
		}
		public override string ToString() {
			return "{ " +
				"equipmentId = " + NullableToString(equipmentId) + "; " +
				"slot = " + NullableToString(slot) + "; " +
				"destroyConfirmed = " + NullableToString(destroyConfirmed) + "; " +
			"}";
		}
		
		public override bool Equals(object obj) {
			if (obj is RxHero_EquipEquipmentRecord) {
				return Equals((RxHero_EquipEquipmentRecord) obj);
			}
			return false;
		}
		
		/// <summary>
		/// Compares all three fields; two records with the same item and slot but different
		/// destroyConfirmed are not equal.
		/// </summary>
		public bool Equals(RxHero_EquipEquipmentRecord other) {
			if (!object.Equals(equipmentId, other.equipmentId)) { return false; }
			if (!object.Equals(slot, other.slot)) { return false; }
			if (!object.Equals(destroyConfirmed, other.destroyConfirmed)) { return false; }
			return true;
		}
		
		public override int GetHashCode() {
			int hash = 17;
			hash = hash * 23 + NullableGetHashCode(equipmentId);
			hash = hash * 23 + NullableGetHashCode(slot);
			hash = hash * 23 + NullableGetHashCode(destroyConfirmed);
			return hash;
		}
	} // end clas
} // end namespace
