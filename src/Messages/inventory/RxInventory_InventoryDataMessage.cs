/*
 * Wraps one RxInventory_InventoryData payload as a variable-size message with id 52053. Sizing,
 * writing and reading go straight to that payload, so the message adds no bytes of its own, and
 * equality and hashing also rest only on the payload.
 */
using Engine.Network;
using System.IO;
using System;

namespace Messages.inventory
{
	public class RxInventory_InventoryDataMessage : RxNetMessageBase, IEquatable<RxInventory_InventoryDataMessage>
	{
		/// <summary>
		/// Created up front so a fresh message can be sized or written at once; FromBinary fills
		/// this same instance rather than replacing it.
		/// </summary>
		public RxInventory_InventoryData inventoryData = new RxInventory_InventoryData();
		
		public const ushort messageId = 52053;
		public const bool fixedSize = false;
		
		public RxInventory_InventoryDataMessage() { }
		
		public override bool IsFixedSize => fixedSize;
		public override int GetBinarySize(DateTime __referenceDate) {
			return inventoryData.GetBinarySize(__referenceDate);
		}
		
		public override ushort Id => messageId;
		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
			inventoryData.ToBinary(__data, __referenceDate);
		}
		public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
			inventoryData.FromBinary(__data, __referenceDate);
		}
		
		public override string ToString() {
			return "{ inventoryData = " + NullableToString(inventoryData) + "; }";
		}
		
		public override bool Equals(System.Object obj) {
			if (obj is RxInventory_InventoryDataMessage) {
				return Equals((RxInventory_InventoryDataMessage)obj);
			}
			return false;
		}
		public bool Equals(RxInventory_InventoryDataMessage other) {
			if (!(Object.Equals(inventoryData, other.inventoryData))) {
				return false;
			}
			return true;
		}
		public override int GetHashCode() {
			unchecked {
				// With payload hash h the result is 17 * 23 + h, that is 391 + h.
				var hashCode = 17;
				hashCode = (hashCode * 23) + NullableGetHashCode(inventoryData);
				return hashCode;
			}
		}
	}
}
