/*
 * Asks the server for referral data, and its whole body is a single Int32, getReferrer. The size
 * is the constant 4, the write and the read each handle that one integer, and equality and hashing
 * look only at that value.
 */
using System;
using System.IO;
using Engine.Network;
using Messages.message;

namespace Messages.friends {
	/// <summary>
	/// Fetches the referral information from the server
	/// </summary>
	public class RxFriendsReferral_ListReferralsRequest : RxNetMessageBase, IEquatable<RxFriendsReferral_ListReferralsRequest> {
		/// <summary>
		/// Encoded as a 32-bit integer. Any field added beside it must also be written, read and
		/// counted in binarySize.
		/// </summary>
		public int getReferrer;
		public const UInt16 messageId = 46457;
		/// <summary>
		/// GetBinarySize returns this value unchanged, and it matches the one Int32 that ToBinary
		/// writes.
		/// </summary>
		public const Int32 binarySize = 4;
		public const Boolean fixedSize = true;
	
		public RxFriendsReferral_ListReferralsRequest() {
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
	
		
		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
			Write_int32(__data, getReferrer);
		}
		
		
		public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
			getReferrer = Read_int32(__data);
		}
		
		
		public override String ToString() {
			return "{ getReferrer = " + NullableToString(getReferrer) 
				 + "; }";
		}
		
		
		public override Boolean Equals(System.Object obj) {
			if (obj is RxFriendsReferral_ListReferralsRequest) {
				return Equals((RxFriendsReferral_ListReferralsRequest)obj);
			}
			
			return false;
		}
		
		
		/// <summary>
		/// Provides a comparison between two serialized messages.
		/// </summary>
		/// <param name="other">Message to compare to.</param>
		/// <returns><c>true</c> when the messages have identical serializations, <c>false</c> otherwise.</returns>
		public Boolean Equals(RxFriendsReferral_ListReferralsRequest other) {
			// Object.Equals boxes both ints and compares their values, so two requests with the
			// same getReferrer are equal.
			if (!Object.Equals(getReferrer, other.getReferrer)) {
				return false;
			}
			
			return true;
		}
		
		
		public override int GetHashCode() {
			// If h is the hash of getReferrer, the result is 17 * 23 + h, that is 391 + h.
			int hashCode = 17;
			hashCode = hashCode * 23 + NullableGetHashCode(getReferrer);
			return hashCode;
		}
	}
}
