/*
 * Carries a single int32 sequentialID as a fixed-size message with id 64666, so its size never
 * depends on content. Equality and hashing both rest on that one value.
 */
using Engine.Network;
using System.IO;
using System;

namespace Messages.inventory
{
	public class RxInventory_TutorialInventoryChangeRollbackRequest : RxNetMessageBase, IEquatable<RxInventory_TutorialInventoryChangeRollbackRequest>
	{
		public int sequentialID;
		
		public const ushort messageId = 64666;
		/// <summary>
		/// Four bytes is the one int32 written by ToBinary; adding a field means changing this
		/// constant, since GetBinarySize returns it directly.
		/// </summary>
		public const int binarySize = 4;
		public const bool fixedSize = true;
		
		public RxInventory_TutorialInventoryChangeRollbackRequest() { }
		
		public override bool IsFixedSize => fixedSize;
		public override int GetBinarySize(DateTime __referenceDate) {
			return binarySize;
		}
		
		public override ushort Id => messageId;
		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
			Write_int32(__data, sequentialID);
		}
		public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
			sequentialID = Read_int32(__data);
		}
		
		public override string ToString() {
			return "{ sequentialID = " + NullableToString(sequentialID) + "; }";
		}
		
		public override bool Equals(System.Object obj) {
			if (obj is RxInventory_TutorialInventoryChangeRollbackRequest) {
				return Equals((RxInventory_TutorialInventoryChangeRollbackRequest)obj);
			}
			return false;
		}
		/// <summary>
		/// Two requests are equal exactly when their sequentialID values match.
		/// </summary>
		public bool Equals(RxInventory_TutorialInventoryChangeRollbackRequest other) {
			if (!(Object.Equals(sequentialID, other.sequentialID))) {
				return false;
			}
			return true;
		}
		public override int GetHashCode() {
			unchecked {
				var hashCode = 17;
				// For sequentialID hash h the result is 391 + h, from 17 * 23.
				hashCode = (hashCode * 23) + NullableGetHashCode(sequentialID);
				return hashCode;
			}
		}
	}
}
