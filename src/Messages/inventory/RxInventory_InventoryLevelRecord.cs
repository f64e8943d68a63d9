/*
 * Holds one item type with its current level and hard limit, written as two int32 values followed
 * by the string. It declares no message id of its own, unlike the request and response types here,
 * and its size varies with the string. Equality and hashing cover all three fields.
 */
using Engine.Network;
using System.IO;
using System;

namespace Messages.inventory
{
	public class RxInventory_InventoryLevelRecord : RxNetMessageBase, IEquatable<RxInventory_InventoryLevelRecord>
	{
		public String itemType;
		public int inventoryLevel;
		public int inventoryHardLimit;
		
		public const bool fixedSize = false;
		
		public RxInventory_InventoryLevelRecord() { }
		
		public override bool IsFixedSize => fixedSize;
		public override int GetBinarySize(DateTime __referenceDate) {
			// The constant 8 covers the two int32 fields; the string adds whatever GetSize_String
			// reports for itemType.
			return GetSize_String(itemType) +8;
		}
		
		/// <summary>
		/// Wire order is inventoryHardLimit, inventoryLevel, itemType, not declaration order;
		/// FromBinary must read in exactly this order or the two integers swap.
		/// </summary>
		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
			Write_int32(__data, inventoryHardLimit);
			Write_int32(__data, inventoryLevel);
			Write_String(__data, itemType);
		}
		public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
			inventoryHardLimit = Read_int32(__data);
			inventoryLevel = Read_int32(__data);
			itemType = Read_String(__data);
		}
		
		public override string ToString() {
			return "{ itemType = " + NullableToString(itemType) + "; inventoryLevel = " + NullableToString(inventoryLevel) + "; inventoryHardLimit = " + NullableToString(inventoryHardLimit) + "; }";
		}
		
		public override bool Equals(System.Object obj) {
			if (obj is RxInventory_InventoryLevelRecord) {
				return Equals((RxInventory_InventoryLevelRecord)obj);
			}
			return false;
		}
		public bool Equals(RxInventory_InventoryLevelRecord other) {
			// Object.Equals treats two null itemType values as equal here.
			if (!(Object.Equals(itemType, other.itemType))) {
				return false;
			}
			if (!(Object.Equals(inventoryLevel, other.inventoryLevel))) {
				return false;
			}
			if (!(Object.Equals(inventoryHardLimit, other.inventoryHardLimit))) {
				return false;
			}
			return true;
		}
		public override int GetHashCode() {
			unchecked {
				var hashCode = 17;
				hashCode = (hashCode * 23) + NullableGetHashCode(itemType);
				hashCode = (hashCode * 23) + NullableGetHashCode(inventoryLevel);
				hashCode = (hashCode * 23) + NullableGetHashCode(inventoryHardLimit);
				return hashCode;
			}
		}
	}
}
