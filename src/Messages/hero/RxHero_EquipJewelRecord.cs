/*
 * Places one jewel into a numbered slot on one piece of equipment, as a fixed 36-byte list element
 * with no message id, used by the jewelRecords list of the multi-equip request.
 */
using System;
using System.IO;

using Engine.Network;

using Messages.message;


namespace Messages.hero {
	public class RxHero_EquipJewelRecord : RxNetMessageBase, IEquatable<RxHero_EquipJewelRecord> {
		
		public override int GetBinarySize( DateTime __referenceDate ) {
			return binarySize;
		}
		
		/// <summary>
		/// 36 = 16 for equipmentID + 16 for jewelID + 4 for the int32 slot.
		/// </summary>
		public const int binarySize = 36;
		public RxGukey equipmentID = default(RxGukey);		
		public RxGukey jewelID = default(RxGukey);		
		/// <summary>
		/// A plain int here rather than RxEquipment_SlotType, written as a full 32-bit value, so
		/// negative numbers round-trip too.
		/// </summary>
		public int slot = default(int);		

		/// <summary>
		/// Here the write order matches the declaration order, and FromBinary reads the same three
		/// values in the same sequence.
		/// </summary>
		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
			Write_RxGukey(__data, equipmentID);
			Write_RxGukey(__data, jewelID);
			Write_int32(__data, slot);
		}

		public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
			equipmentID = Read_RxGukey(__data);
			jewelID = Read_RxGukey(__data);
			slot = Read_int32(__data);
		}

		public const bool fixedSize = true;
		public override bool IsFixedSize {
			get {
				return true;
			}
		}
		public override string ToString() {
			return "{ " +
				"equipmentID = " + NullableToString(equipmentID) + "; " +
				"jewelID = " + NullableToString(jewelID) + "; " +
				"slot = " + NullableToString(slot) + "; " +
			"}";
		}
		
		public override bool Equals(object obj) {
			if (obj is RxHero_EquipJewelRecord) {
				return Equals((RxHero_EquipJewelRecord) obj);
			}
			return false;
		}
		
		public bool Equals(RxHero_EquipJewelRecord other) {
			if (!object.Equals(equipmentID, other.equipmentID)) { return false; }
			if (!object.Equals(jewelID, other.jewelID)) { return false; }
			if (!object.Equals(slot, other.slot)) { return false; }
			return true;
		}
		
		public override int GetHashCode() {
			int hash = 17;
			hash = hash * 23 + NullableGetHashCode(equipmentID);
			hash = hash * 23 + NullableGetHashCode(jewelID);
			hash = hash * 23 + NullableGetHashCode(slot);
			return hash;
		}
	} // end clas
} // end namespace
