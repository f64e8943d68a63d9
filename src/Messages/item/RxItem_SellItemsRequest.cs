//automatically generated serialization code.
using System;
using System.IO;
using System.Collections.Generic;
using Engine.Network;

namespace Messages.item {
	/// <summary>
	/// Sends a list of item identifiers as a request message with its own message id; the entire
	/// payload is the RxGukey list, which the base class's array helpers size, write and read.
	/// </summary>
	public class RxItem_SellItemsRequest : RxNetMessageBase, IEquatable<RxItem_SellItemsRequest> {
		public const ushort messageId = 19826;
		
		/// <summary>
		/// Starts empty so sizing and writing work before anything is added; FromBinary assigns a
		/// newly read list in its place.
		/// </summary>
		public List<RxGukey> itemIDs =  new List<RxGukey>();
		
		public const bool fixedSize = false;
		public override bool IsFixedSize { get { return fixedSize; } }
		public override int GetBinarySize(DateTime __referenceDate) {
			return GetSize_RxGukey_array(itemIDs);
		}
		public override ushort Id { get { return messageId;} }
		
		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
			Write_RxGukey_array(__data, itemIDs);
		}
		
		public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
			itemIDs = Read_RxGukey_array(__data);
		}
		
		public override string ToString() {
			return "{ " + 
				"itemIDs = " + NullableToString(itemIDs) + "; " + 
			"}";
		}
		
		public override bool Equals(object obj) {
			if (obj is RxItem_SellItemsRequest) {
				return Equals((RxItem_SellItemsRequest)obj);
			}
			return false;
		}
		
		public bool Equals(RxItem_SellItemsRequest other) {
			// Uses the base class's list comparison rather than object.Equals, which on List<T>
			// compares only references.
			if (!RxNetMessageBase.Equals(itemIDs, other.itemIDs)) { return false; }
			return true;
		}
		
		public override int GetHashCode() {
			unchecked {
				int __hash = 17;
				__hash = __hash * 23 + NullableGetHashCode(itemIDs);
				return __hash;
			}
		}
	}
}
