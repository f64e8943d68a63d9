/*
 * Reports the outcome of a multi-equip request as base response fields, the hero key and the
 * equipment records, under message id 62590; unlike the request, it has no jewel list.
 */
using System;
using System.IO;
using System.Collections.Generic;

using Engine.Network;

using Messages.message;

namespace Messages.hero {
	public class RxHero_EquipEquipmentMultiResponse : RxServerResponse, IEquatable<RxHero_EquipEquipmentMultiResponse> {
		
		public override int GetBinarySize( DateTime __referenceDate ) {
			// Base size plus the equipment list as sized by GetSize_object_array, plus 16 for
			// heroId; the total varies with both the base part and the list length, so IsFixedSize
			// is false.
			return base.GetBinarySize(__referenceDate) + GetSize_object_array<RxHero_EquipEquipmentRecord>(equipRecords, __referenceDate) + 16;
		}
		
		public RxGukey heroId = default(RxGukey);		
		public List<RxHero_EquipEquipmentRecord> equipRecords = new List<RxHero_EquipEquipmentRecord>();		
		public const ushort messageId = 62590;

		public override ushort Id {
			get {
				return messageId;
			}
		}

		/// <summary>
		/// Order on the wire is base fields, heroId, then equipRecords, and FromBinary reads them
		/// back in that same sequence.
		/// </summary>
		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
			base.ToBinary(__data, __referenceDate);
			Write_RxGukey(__data, heroId);
			Write_object_array<RxHero_EquipEquipmentRecord>(__data, equipRecords, __referenceDate);
		}

		public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
			base.FromBinary(__data, __referenceDate);
			heroId = Read_RxGukey(__data);
			equipRecords = Read_object_array<RxHero_EquipEquipmentRecord>(__data, __referenceDate);
		}

		public const bool fixedSize = false;
		public override bool IsFixedSize {
			get {
				return false;
			}
		}
		public override string ToString() {
			return "{ " + base.ToString() +
				"heroId = " + NullableToString(heroId) + "; " +
				"equipRecords = " + NullableToString<RxHero_EquipEquipmentRecord>(equipRecords) + "; " +
			"}";
		}
		
		public override bool Equals(object obj) {
			if (obj is RxHero_EquipEquipmentMultiResponse) {
				return Equals((RxHero_EquipEquipmentMultiResponse) obj);
			}
			return false;
		}
		
		public bool Equals(RxHero_EquipEquipmentMultiResponse other) {
			if (!base.Equals(other)) { return false; }
			if (!object.Equals(heroId, other.heroId)) { return false; }
			if (!RxNetMessageBase.Equals(equipRecords, other.equipRecords)) { return false; }
			return true;
		}
		
		public override int GetHashCode() {
			// Seeds from the base hash, then folds heroId and the list in with the factor 23, so
			// response fields, hero and records all feed the result.
			int hash = base.GetHashCode();
			hash = hash * 23 + NullableGetHashCode(heroId);
			hash = hash * 23 + NullableGetHashCode(equipRecords);
			return hash;
		}
	} // end clas
} // end namespace
