//automatically generated serialization code.
using System;
using System.IO;
using Engine.Network;

namespace Messages.item {
	/// <summary>
	/// Holds item-related string constants as compile-time values and carries no instance data, so
	/// its message plumbing is empty: the binary size is zero, serialization reads and writes
	/// nothing, and every instance equals every other.
	/// </summary>
	public class RxItem_ItemDefinitionConstants : RxNetMessageBase, IEquatable<RxItem_ItemDefinitionConstants> {
		public const string JEWEL_KEY = "jewel_key";
		public const string STOREJEWEL_KEY = "storejewel_key";
		public const string HERO_KEY = "hero_key";
		public const string TABLE_REFERENCE = "reference";
		public const string CONSUMABLE_KEY = "consumable_key";
		public const string CURRENCY_KEY = "currency_key";
		public const string ARTIFACT_KEY = "artifact_key";
		public const string EQUIPMENT_KEY = "equipment_key";
		public const string STOREEQUIPMENT_KEY = "storeequipment_key";
		public const string EMBLEM_KEY = "emblem_key";
		public const string CURRENCY_AMOUNT = "currency_amount";
		/// <summary>
		/// Zero bytes on the wire; GetBinarySize returns this regardless of the reference date.
		/// </summary>
		public const int binarySize = 0;
		
		public const bool fixedSize = true;
		public override bool IsFixedSize { get { return fixedSize; } }
		public override int GetBinarySize(DateTime __referenceDate) {
			return binarySize;
		}
		
		/// <summary>
		/// No fields, so nothing is written; FromBinary likewise consumes no bytes from the stream.
		/// </summary>
		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
		}
		
		public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
		}
		
		public override string ToString() {
			return "{ " + 
			"}";
		}
		
		public override bool Equals(object obj) {
			if (obj is RxItem_ItemDefinitionConstants) {
				return Equals((RxItem_ItemDefinitionConstants)obj);
			}
			return false;
		}
		
		public bool Equals(RxItem_ItemDefinitionConstants other) {
			// With no fields to differ, any two instances compare equal.
			return true;
		}
		
		public override int GetHashCode() {
			unchecked {
				// Constant seed only, consistent with every instance being equal.
				int __hash = 17;
				return __hash;
			}
		}
	}
}
