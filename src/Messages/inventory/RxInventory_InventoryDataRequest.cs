/*
 * Defines a request with id 49179 that carries no data: it sizes to zero bytes, writes and reads
 * nothing, and prints as empty braces.
 */
using Engine.Network;
using System.IO;
using System;

namespace Messages.inventory
{
	public class RxInventory_InventoryDataRequest : RxNetMessageBase, IEquatable<RxInventory_InventoryDataRequest>
	{
		public const ushort messageId = 49179;
		/// <summary>
		/// Zero matches the empty ToBinary and FromBinary; if a field is added, this and fixedSize
		/// must change with it.
		/// </summary>
		public const int binarySize = 0;
		public const bool fixedSize = true;
		
		public RxInventory_InventoryDataRequest() { }
		
		public override bool IsFixedSize => fixedSize;
		public override int GetBinarySize(DateTime __referenceDate) {
			return binarySize;
		}
		
		public override ushort Id => messageId;
		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
		}
		public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
		}
		
		public override string ToString() {
			return "{ }";
		}
		
		public override bool Equals(System.Object obj) {
			if (obj is RxInventory_InventoryDataRequest) {
				return Equals((RxInventory_InventoryDataRequest)obj);
			}
			return false;
		}
		/// <summary>
		/// With no fields, any two instances compare equal, and GetHashCode returns 17 for each.
		/// </summary>
		public bool Equals(RxInventory_InventoryDataRequest other) {
			return true;
		}
		public override int GetHashCode() {
			unchecked {
				var hashCode = 17;
				return hashCode;
			}
		}
	}
}
