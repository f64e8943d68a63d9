/*
 * Confirms a single equip by echoing the hero key, equipment key and slot after the base
 * server-response fields, under message id 29255.
 */
using System;
using System.IO;

using Engine.Network;

using Messages.message;

using Messages.equipment;

namespace Messages.hero {
	public class RxHero_EquipEquipmentResponse : RxServerResponse, IEquatable<RxHero_EquipEquipmentResponse> {
		
		public override int GetBinarySize( DateTime __referenceDate ) {
			// 33 covers heroId (16), equipmentId (16) and the slot byte (1); the total still
			// depends on base.GetBinarySize, and IsFixedSize reports false. Unlike the request,
			// there is no destroyConfirmed field.
			return base.GetBinarySize(__referenceDate) + 33;
		}
		
		public RxGukey heroId = default(RxGukey);		
		public RxGukey equipmentId = default(RxGukey);		
		public RxEquipment_SlotType slot = default(RxEquipment_SlotType);		
		public const ushort messageId = 29255;

		public override ushort Id {
			get {
				return messageId;
			}
		}

		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
			// Base fields go first, then the two keys and finally the slot byte; FromBinary must
			// consume them in that order after base.FromBinary has read its part.
			base.ToBinary(__data, __referenceDate);
			Write_RxGukey(__data, heroId);
			Write_RxGukey(__data, equipmentId);
			Write_uint8(__data, (byte) slot);
		}

		public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
			base.FromBinary(__data, __referenceDate);
			heroId = Read_RxGukey(__data);
			equipmentId = Read_RxGukey(__data);
			slot = (RxEquipment_SlotType) Read_uint8(__data);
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
				"equipmentId = " + NullableToString(equipmentId) + "; " +
				"slot = " + NullableToString(slot) + "; " +
			"}";
		}
		
		public override bool Equals(object obj) {
			if (obj is RxHero_EquipEquipmentResponse) {
				return Equals((RxHero_EquipEquipmentResponse) obj);
			}
			return false;
		}
		
		public bool Equals(RxHero_EquipEquipmentResponse other) {
			// Inherited response fields must match before the hero, equipment and slot fields are
			// compared.
			if (!base.Equals(other)) { return false; }
			if (!object.Equals(heroId, other.heroId)) { return false; }
			if (!object.Equals(equipmentId, other.equipmentId)) { return false; }
			if (!object.Equals(slot, other.slot)) { return false; }
			return true;
		}
		
		public override int GetHashCode() {
			int hash = base.GetHashCode();
			hash = hash * 23 + NullableGetHashCode(heroId);
			hash = hash * 23 + NullableGetHashCode(equipmentId);
			hash = hash * 23 + NullableGetHashCode(slot);
			return hash;
		}
	} // end clas
} // end namespace
