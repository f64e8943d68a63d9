/*
 * Sends one string field, itemJson, as a variable-size message with id 25804; its size, bytes,
 * text, equality and hash all come from that string alone.
 */
using Engine.Network;
using System.IO;
using System;

namespace Messages.item
{
	public class RxItem_AddMessage : RxNetMessageBase, IEquatable<RxItem_AddMessage>
	{
		public String itemJson;
		
		public const ushort messageId = 25804;
		public const bool fixedSize = false;
		
		public RxItem_AddMessage() { }
		
		public override bool IsFixedSize => fixedSize;
		public override int GetBinarySize(DateTime __referenceDate) {
			// No fixed bytes are added, so the message size is exactly what GetSize_String reports
			// for itemJson.
			return GetSize_String(itemJson);
		}
		
		public override ushort Id => messageId;
		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
			Write_String(__data, itemJson);
		}
		public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
			itemJson = Read_String(__data);
		}
		
		public override string ToString() {
			return "{ itemJson = " + NullableToString(itemJson) + "; }";
		}
		
		public override bool Equals(System.Object obj) {
			if (obj is RxItem_AddMessage) {
				return Equals((RxItem_AddMessage)obj);
			}
			return false;
		}
		public bool Equals(RxItem_AddMessage other) {
			// Object.Equals counts two null itemJson values as equal, so two new messages compare
			// equal.
			if (!(Object.Equals(itemJson, other.itemJson))) {
				return false;
			}
			return true;
		}
		public override int GetHashCode() {
			unchecked {
				var hashCode = 17;
				hashCode = (hashCode * 23) + NullableGetHashCode(itemJson);
				return hashCode;
			}
		}
	}
}
