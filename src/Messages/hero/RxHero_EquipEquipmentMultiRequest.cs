/*
 * Asks to equip several items and jewels on one hero in one message, id 20300, carrying a hero key
 * plus two lists of record objects. The wire order is jewelRecords, then equipRecords, then
 * heroId, which differs from the field declaration order and from the ToString order; ToBinary and
 * FromBinary must keep that order in step.
 */
using System;
using System.IO;
using System.Collections.Generic;

using Engine.Network;

using Messages.message;

namespace Messages.hero {
	public class RxHero_EquipEquipmentMultiRequest : RxNetMessageBase, IEquatable<RxHero_EquipEquipmentMultiRequest> {
		
		public override int GetBinarySize( DateTime __referenceDate ) {
			// Sums the helper-reported size of each list and adds 16 for heroId; each record is
			// itself fixed-size (18 and 36 bytes), but any per-list overhead is whatever
			// GetSize_object_array counts.
			return GetSize_object_array<RxHero_EquipEquipmentRecord>(equipRecords, __referenceDate) + GetSize_object_array<RxHero_EquipJewelRecord>(jewelRecords, __referenceDate) + 16;
		}
		
		public RxGukey heroId = default(RxGukey);		
		public List<RxHero_EquipEquipmentRecord> equipRecords = new List<RxHero_EquipEquipmentRecord>();		
		public List<RxHero_EquipJewelRecord> jewelRecords = new List<RxHero_EquipJewelRecord>();		
		public const ushort messageId = 20300;

		public override ushort Id {
			get {
				return messageId;
			}
		}

		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
			Write_object_array<RxHero_EquipJewelRecord>(__data, jewelRecords, __referenceDate);
			Write_object_array<RxHero_EquipEquipmentRecord>(__data, equipRecords, __referenceDate);
			Write_RxGukey(__data, heroId);
		}

		public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
			// Replaces both lists with newly read ones, so any records held before the call are
			// dropped.
			jewelRecords = Read_object_array<RxHero_EquipJewelRecord>(__data, __referenceDate);
			equipRecords = Read_object_array<RxHero_EquipEquipmentRecord>(__data, __referenceDate);
			heroId = Read_RxGukey(__data);
		}

		public const bool fixedSize = false;
		public override bool IsFixedSize {
			get {
				return false;
			}
		}
		public override string ToString() {
			return "{ " +
				"heroId = " + NullableToString(heroId) + "; " +
				"equipRecords = " + NullableToString<RxHero_EquipEquipmentRecord>(equipRecords) + "; " +
				"jewelRecords = " + NullableToString<RxHero_EquipJewelRecord>(jewelRecords) + "; " +
			"}";
		}
		
		public override bool Equals(object obj) {
			if (obj is RxHero_EquipEquipmentMultiRequest) {
				return Equals((RxHero_EquipEquipmentMultiRequest) obj);
			}
			return false;
		}
		
		public bool Equals(RxHero_EquipEquipmentMultiRequest other) {
			if (!object.Equals(heroId, other.heroId)) { return false; }
			if (!RxNetMessageBase.Equals(equipRecords, other.equipRecords)) { return false; }
			if (!RxNetMessageBase.Equals(jewelRecords, other.jewelRecords)) { return false; }
			return true;
		}
		
		public override int GetHashCode() {
			int hash = 17;
			hash = hash * 23 + NullableGetHashCode(heroId);
			hash = hash * 23 + NullableGetHashCode(equipRecords);
			hash = hash * 23 + NullableGetHashCode(jewelRecords);
			return hash;
		}
	} // end clas
} // end namespace
