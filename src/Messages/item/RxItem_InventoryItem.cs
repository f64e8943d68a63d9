/*
 * Describes one inventory entry by type, RxGukey id and quantity, stored as a fixed 21-byte record
 * with no message id of its own. ToBinary and FromBinary handle quantity, then type as one byte,
 * then uniqueID, and equality and hashing cover all three fields.
 */
using Engine.Network;
using System.IO;
using System;

namespace Messages.item
{
	public class RxItem_InventoryItem : RxNetMessageBase, IEquatable<RxItem_InventoryItem>
	{
		public RxItem_InventoryType type;
		public RxGukey uniqueID;
		public int quantity;
		
		/// <summary>
		/// If the int32 and uint8 writes take 4 and 1 bytes, 21 leaves 16 for uniqueID; any field
		/// change must update this constant.
		/// </summary>
		public const int binarySize = 21;
		public const bool fixedSize = true;
		
		public RxItem_InventoryItem() { }
		
		public override bool IsFixedSize => fixedSize;
		public override int GetBinarySize(DateTime __referenceDate) {
			return binarySize;
		}
		
		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
			Write_int32(__data, quantity);
			// The enum is cast to a byte on write and back on read, so only values 0 to 255
			// survive the round trip.
			Write_uint8(__data, (byte)type);
			Write_RxGukey(__data, uniqueID);
		}
		public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
			quantity = Read_int32(__data);
			type = (RxItem_InventoryType)Read_uint8(__data);
			uniqueID = Read_RxGukey(__data);
		}
		
		public override string ToString() {
			return "{ type = " + NullableToString(type) + "; uniqueID = " + NullableToString(uniqueID) + "; quantity = " + NullableToString(quantity) + "; }";
		}
		
		public override bool Equals(System.Object obj) {
			if (obj is RxItem_InventoryItem) {
				return Equals((RxItem_InventoryItem)obj);
			}
			return false;
		}
		public bool Equals(RxItem_InventoryItem other) {
			if (!(Object.Equals(type, other.type))) {
				return false;
			}
			if (!(Object.Equals(uniqueID, other.uniqueID))) {
				return false;
			}
			if (!(Object.Equals(quantity, other.quantity))) {
				return false;
			}
			return true;
		}
		public override int GetHashCode() {
			unchecked {
				var hashCode = 17;
				hashCode = (hashCode * 23) + NullableGetHashCode(type);
				hashCode = (hashCode * 23) + NullableGetHashCode(uniqueID);
				hashCode = (hashCode * 23) + NullableGetHashCode(quantity);
				return hashCode;
			}
		}
	}
}
