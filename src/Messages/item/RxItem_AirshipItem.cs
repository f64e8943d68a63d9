/*
 * Subclasses RxItem_InventoryItem without adding fields. It overrides only to report its own fixed
 * size and to pass writing, reading, equality and hashing through to the base item.
 */
using Engine.Network;
using System.IO;
using System;


namespace Messages.item
{
	public class RxItem_AirshipItem : RxItem_InventoryItem, IEquatable<RxItem_AirshipItem>
	{
		/// <summary>
		/// Kept at 21 to match the base item's binarySize, since the subclass writes nothing beyond
		/// base.ToBinary.
		/// </summary>
		public const int binarySize = 21;
		public const bool fixedSize = true;
		
		public RxItem_AirshipItem() { }
		
		public override bool IsFixedSize => fixedSize;
		public override int GetBinarySize(DateTime __referenceDate) {
			return binarySize;
		}
		
		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
			base.ToBinary(__data, __referenceDate);
		}
		public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
			base.FromBinary(__data, __referenceDate);
		}
		
		public override string ToString() {
			return "{ " + base.ToString()+ "}";
		}
		
		public override bool Equals(System.Object obj) {
			if (obj is RxItem_AirshipItem) {
				return Equals((RxItem_AirshipItem)obj);
			}
			return false;
		}
		public bool Equals(RxItem_AirshipItem other) {
			// Equality reduces to the base item's type, uniqueID and quantity.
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
