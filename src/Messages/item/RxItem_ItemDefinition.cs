//automatically generated serialization code.
using System;
using System.IO;
using Engine.Network;

namespace Messages.item {
	/// <summary>
	/// Carries one item reference as a quantity plus thirteen string keys, and converts it to and
	/// from a binary stream for the network layer. GetBinarySize, ToBinary and FromBinary must
	/// agree with one another: the writer emits fields in a fixed wire order that differs from
	/// declaration order, and the reader consumes exactly that order, so a change to one must be
	/// mirrored in the other two. Equality, hashing and ToString cover all fourteen fields in
	/// declaration order, independent of the wire order.
	/// </summary>
	public class RxItem_ItemDefinition : RxNetMessageBase, IEquatable<RxItem_ItemDefinition> {
		public int quantity;
		public string currencyKey;
		public string heroKey;
		public string equipmentKey;
		public string jewelKey;
		public string storeOfferItemKey;
		public string lootTableKey;
		public string counterKey;
		public string consumableKey;
		public string storeEquipmentKey;
		public string storeJewelKey;
		public string artifactKey;
		public string emblemKey;
		public string shipKey;
		
		/// <summary>
		/// The encoded length depends on the string contents, so callers must ask GetBinarySize
		/// instead of assuming a constant size.
		/// </summary>
		public const bool fixedSize = false;
		public override bool IsFixedSize { get { return fixedSize; } }
		public override int GetBinarySize(DateTime __referenceDate) {
			// Sums the encoded size of each of the thirteen strings and adds 4 for the int32
			// quantity; for example, if every string encoded to 2 bytes the total would be 13 × 2
			// + 4 = 30.
			return GetSize_String(currencyKey) + 
			GetSize_String(heroKey) + 
			GetSize_String(equipmentKey) + 
			GetSize_String(jewelKey) + 
			GetSize_String(storeOfferItemKey) + 
			GetSize_String(lootTableKey) + 
			GetSize_String(counterKey) + 
			GetSize_String(consumableKey) + 
			GetSize_String(storeEquipmentKey) + 
			GetSize_String(storeJewelKey) + 
			GetSize_String(artifactKey) + 
			GetSize_String(emblemKey) + 
			GetSize_String(shipKey) + 
			4;
		}
		
		/// <summary>
		/// Wire order is storeEquipmentKey, currencyKey, artifactKey, quantity, then the remaining
		/// ten strings; FromBinary relies on this exact sequence, so reordering here without
		/// changing it shifts every later field.
		/// </summary>
		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
			Write_String(__data, storeEquipmentKey);
			Write_String(__data, currencyKey);
			Write_String(__data, artifactKey);
			// quantity sits fourth on the wire, between strings, rather than first as in the field
			// list.
			Write_int32(__data, quantity);
			Write_String(__data, storeOfferItemKey);
			Write_String(__data, equipmentKey);
			Write_String(__data, jewelKey);
			Write_String(__data, storeJewelKey);
			Write_String(__data, counterKey);
			Write_String(__data, heroKey);
			Write_String(__data, shipKey);
			Write_String(__data, lootTableKey);
			Write_String(__data, consumableKey);
			Write_String(__data, emblemKey);
		}
		
		/// <summary>
		/// Reads fields back in the same sequence ToBinary wrote them; each read advances the
		/// stream, so one skipped or reordered read corrupts every later field.
		/// </summary>
		public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
			storeEquipmentKey = Read_String(__data);
			currencyKey = Read_String(__data);
			artifactKey = Read_String(__data);
			quantity = Read_int32(__data);
			storeOfferItemKey = Read_String(__data);
			equipmentKey = Read_String(__data);
			jewelKey = Read_String(__data);
			storeJewelKey = Read_String(__data);
			counterKey = Read_String(__data);
			heroKey = Read_String(__data);
			shipKey = Read_String(__data);
			lootTableKey = Read_String(__data);
			consumableKey = Read_String(__data);
			emblemKey = Read_String(__data);
		}
		
		public override string ToString() {
			return "{ " + 
				"quantity = " + NullableToString(quantity) + "; " + 
				"currencyKey = " + NullableToString(currencyKey) + "; " + 
				"heroKey = " + NullableToString(heroKey) + "; " + 
				"equipmentKey = " + NullableToString(equipmentKey) + "; " + 
				"jewelKey = " + NullableToString(jewelKey) + "; " + 
				"storeOfferItemKey = " + NullableToString(storeOfferItemKey) + "; " + 
				"lootTableKey = " + NullableToString(lootTableKey) + "; " + 
				"counterKey = " + NullableToString(counterKey) + "; " + 
				"consumableKey = " + NullableToString(consumableKey) + "; " + 
				"storeEquipmentKey = " + NullableToString(storeEquipmentKey) + "; " + 
				"storeJewelKey = " + NullableToString(storeJewelKey) + "; " + 
				"artifactKey = " + NullableToString(artifactKey) + "; " + 
				"emblemKey = " + NullableToString(emblemKey) + "; " + 
				"shipKey = " + NullableToString(shipKey) + "; " + 
			"}";
		}
		
		/// <summary>
		/// A null or differently typed argument fails the is test and returns false.
		/// </summary>
		public override bool Equals(object obj) {
			if (obj is RxItem_ItemDefinition) {
				return Equals((RxItem_ItemDefinition)obj);
			}
			return false;
		}
		
		/// <summary>
		/// Compares field by field with object.Equals, which treats two null strings as equal and
		/// one null as different, and returns at the first mismatch.
		/// </summary>
		public bool Equals(RxItem_ItemDefinition other) {
			if (!object.Equals(quantity, other.quantity)) { return false; }
			if (!object.Equals(currencyKey, other.currencyKey)) { return false; }
			if (!object.Equals(heroKey, other.heroKey)) { return false; }
			if (!object.Equals(equipmentKey, other.equipmentKey)) { return false; }
			if (!object.Equals(jewelKey, other.jewelKey)) { return false; }
			if (!object.Equals(storeOfferItemKey, other.storeOfferItemKey)) { return false; }
			if (!object.Equals(lootTableKey, other.lootTableKey)) { return false; }
			if (!object.Equals(counterKey, other.counterKey)) { return false; }
			if (!object.Equals(consumableKey, other.consumableKey)) { return false; }
			if (!object.Equals(storeEquipmentKey, other.storeEquipmentKey)) { return false; }
			if (!object.Equals(storeJewelKey, other.storeJewelKey)) { return false; }
			if (!object.Equals(artifactKey, other.artifactKey)) { return false; }
			if (!object.Equals(emblemKey, other.emblemKey)) { return false; }
			if (!object.Equals(shipKey, other.shipKey)) { return false; }
			return true;
		}
		
		public override int GetHashCode() {
			unchecked {
				// Folds each field's hash into a running value seeded with 17 and multiplied by 23
				// per step; unchecked lets the product wrap around instead of throwing on
				// overflow.
				int __hash = 17;
				__hash = __hash * 23 + NullableGetHashCode(quantity);
				__hash = __hash * 23 + NullableGetHashCode(currencyKey);
				__hash = __hash * 23 + NullableGetHashCode(heroKey);
				__hash = __hash * 23 + NullableGetHashCode(equipmentKey);
				__hash = __hash * 23 + NullableGetHashCode(jewelKey);
				__hash = __hash * 23 + NullableGetHashCode(storeOfferItemKey);
				__hash = __hash * 23 + NullableGetHashCode(lootTableKey);
				__hash = __hash * 23 + NullableGetHashCode(counterKey);
				__hash = __hash * 23 + NullableGetHashCode(consumableKey);
				__hash = __hash * 23 + NullableGetHashCode(storeEquipmentKey);
				__hash = __hash * 23 + NullableGetHashCode(storeJewelKey);
				__hash = __hash * 23 + NullableGetHashCode(artifactKey);
				__hash = __hash * 23 + NullableGetHashCode(emblemKey);
				__hash = __hash * 23 + NullableGetHashCode(shipKey);
				return __hash;
			}
		}
	}
}
