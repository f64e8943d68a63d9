/*
 * Carries an int32 sequentialID and a string uniqueID as a variable-size message with id 4656.
 * Both fields are written and read in declaration order, and both take part in equality and
 * hashing.
 */
using Engine.Network;
using System.IO;
using System;

namespace Messages.inventory
{
	public class RxInventory_TutorialInventoryChangeRequest : RxNetMessageBase, IEquatable<RxInventory_TutorialInventoryChangeRequest>
	{
		public int sequentialID;
		public String uniqueID;
		
		public const ushort messageId = 4656;
		public const bool fixedSize = false;
		
		public RxInventory_TutorialInventoryChangeRequest() { }
		
		public override bool IsFixedSize => fixedSize;
		public override int GetBinarySize(DateTime __referenceDate) {
			// The 4 is the int32 sequentialID; the rest comes from GetSize_String for uniqueID.
			return GetSize_String(uniqueID) +4;
		}
		
		public override ushort Id => messageId;
		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
			// FromBinary reads sequentialID then uniqueID, matching this write order; changing
			// either side alone misaligns the stream.
			Write_int32(__data, sequentialID);
			Write_String(__data, uniqueID);
		}
		public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
			sequentialID = Read_int32(__data);
			uniqueID = Read_String(__data);
		}
		
		public override string ToString() {
			return "{ sequentialID = " + NullableToString(sequentialID) + "; uniqueID = " + NullableToString(uniqueID) + "; }";
		}
		
		public override bool Equals(System.Object obj) {
			if (obj is RxInventory_TutorialInventoryChangeRequest) {
				return Equals((RxInventory_TutorialInventoryChangeRequest)obj);
			}
			return false;
		}
		public bool Equals(RxInventory_TutorialInventoryChangeRequest other) {
			if (!(Object.Equals(sequentialID, other.sequentialID))) {
				return false;
			}
			if (!(Object.Equals(uniqueID, other.uniqueID))) {
				return false;
			}
			return true;
		}
		public override int GetHashCode() {
			unchecked {
				// Starting from 17, the hash is (17 * 23 + h1) * 23 + h2, where h1 and h2 are the
				// field hashes in declaration order.
				var hashCode = 17;
				hashCode = (hashCode * 23) + NullableGetHashCode(sequentialID);
				hashCode = (hashCode * 23) + NullableGetHashCode(uniqueID);
				return hashCode;
			}
		}
	}
}
