//automatically generated serialization code.
using System;
using System.IO;
using Engine.Network;

namespace Messages.item {
	/// <summary>
	/// Reply to the sell-items request with its own message id and no fields of its own: size,
	/// serialization, text, equality and hash all defer to the RxServerResponse base.
	/// </summary>
	public class RxItem_SellItemsResponse : Messages.message.RxServerResponse, IEquatable<RxItem_SellItemsResponse> {
		public const ushort messageId = 52178;
		
		public const bool fixedSize = false;
		public override bool IsFixedSize { get { return fixedSize; } }
		public override int GetBinarySize(DateTime __referenceDate) {
			return base.GetBinarySize(__referenceDate);
		}
		public override ushort Id { get { return messageId;} }
		
		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
			// Only the base fields are written, so the payload is identical to the base
			// response's.
			base.ToBinary(__data, __referenceDate);
		}
		
		public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
			base.FromBinary(__data, __referenceDate);
		}
		
		public override string ToString() {
			return "{ " +  base.ToString() + "}";
		}
		
		public override bool Equals(object obj) {
			if (obj is RxItem_SellItemsResponse) {
				return Equals((RxItem_SellItemsResponse)obj);
			}
			return false;
		}
		
		public bool Equals(RxItem_SellItemsResponse other) {
			// Equal exactly when the base response fields are equal.
			if (!base.Equals(other)) { return false; }
			return true;
		}
		
		public override int GetHashCode() {
			unchecked {
				// Starts from the base hash with nothing added, matching Equals.
				int __hash = base.GetHashCode();
				return __hash;
			}
		}
	}
}
