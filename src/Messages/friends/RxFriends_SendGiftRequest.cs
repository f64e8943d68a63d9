/*
 * Sends a gift request that names one friend by an RxGukey. The message has a fixed size of 16
 * bytes, writes and reads only friendAccountGukey, and compares and hashes by that key alone.
 */
using System;
using System.IO;
using Engine.Network;
using Messages.message;

namespace Messages.friends {
	public class RxFriends_SendGiftRequest : RxNetMessageBase, IEquatable<RxFriends_SendGiftRequest> {
		public const UInt16 messageId = 24284;
		/// <summary>
		/// GetBinarySize returns this constant without looking at friendAccountGukey. If fields are
		/// ever added to ToBinary, this value has to change along with it.
		/// </summary>
		public const Int32 binarySize = 16;
		public const Boolean fixedSize = true;
	
		public RxFriends_SendGiftRequest() {
		}
		
		
		public override Boolean IsFixedSize {
			get {
				return fixedSize;
			}
		}
		
		
		public override Int32 GetBinarySize(DateTime __referenceDate) {
			return binarySize;
		}
		
		
		public override UInt16 Id {
			get {
				return messageId;
			}
		}
	
		/// <summary>
		/// The only field on the wire; ToBinary, FromBinary, Equals and GetHashCode all use it and
		/// nothing else.
		/// </summary>
		public RxGukey friendAccountGukey;
		
		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
			Write_RxGukey(__data, friendAccountGukey);
		}
		
		
		public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
			friendAccountGukey = Read_RxGukey(__data);
		}
		
		
		public override String ToString() {
			return "{ friendAccountGukey = " + NullableToString(friendAccountGukey) 
				 + "; }";
		}
		
		
		public override Boolean Equals(System.Object obj) {
			if (obj is RxFriends_SendGiftRequest) {
				return Equals((RxFriends_SendGiftRequest)obj);
			}
			
			return false;
		}
		
		
		/// <summary>
		/// Provides a comparison between two serialized messages.
		/// </summary>
		/// <param name="other">Message to compare to.</param>
		/// <returns><c>true</c> when the messages have identical serializations, <c>false</c> otherwise.</returns>
		public Boolean Equals(RxFriends_SendGiftRequest other) {
			// Object.Equals returns true when both values are the same reference or both are null.
			// Otherwise it defers to the key type's own Equals.
			if (!Object.Equals(friendAccountGukey, other.friendAccountGukey)) {
				return false;
			}
			
			return true;
		}
		
		
		public override int GetHashCode() {
			// If k is the key's hash, the result is 17 * 23 + k, that is 391 + k.
			int hashCode = 17;
			hashCode = hashCode * 23 + NullableGetHashCode(friendAccountGukey);
			return hashCode;
		}
	}
}
