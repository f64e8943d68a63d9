/*
 * Adds only its own message id, 5025, to RxServerResponse. Size, the bytes written and read,
 * equality and hash all come from the base type unchanged, so the wire form is whatever
 * RxServerResponse defines.
 */
using Engine.Network;
using System.IO;
using System;

using Messages.message;
namespace Messages.inventory
{
	public class RxInventory_InventoryDataResponse : RxServerResponse, IEquatable<RxInventory_InventoryDataResponse>
	{
		public const ushort messageId = 5025;
		public const bool fixedSize = false;
		
		public RxInventory_InventoryDataResponse() { }
		
		public override bool IsFixedSize => fixedSize;
		public override int GetBinarySize(DateTime __referenceDate) {
			return base.GetBinarySize(__referenceDate);
		}
		
		public override ushort Id => messageId;
		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
			base.ToBinary(__data, __referenceDate);
		}
		public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
			base.FromBinary(__data, __referenceDate);
		}
		
		public override string ToString() {
			// Wraps the base text in braces with no separator, so the output is "{ " followed
			// directly by the base string and then "}".
			return "{ " + base.ToString()+ "}";
		}
		
		public override bool Equals(System.Object obj) {
			// The is test rejects null and other types, so they yield false without reaching the
			// typed overload.
			if (obj is RxInventory_InventoryDataResponse) {
				return Equals((RxInventory_InventoryDataResponse)obj);
			}
			return false;
		}
		public bool Equals(RxInventory_InventoryDataResponse other) {
			if (!(base.Equals(other))) {
				return false;
			}
			return true;
		}
		public override int GetHashCode() {
			unchecked {
				var hashCode = base.GetHashCode();
				return hashCode;
			}
		}
	}
}
