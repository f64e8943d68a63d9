using System;
using System.IO;
using Engine.Network;
using Messages.message;

namespace Messages.friends {
	/// <summary>
	/// Gets the status of the reward(claimable itmes) for a player.
	/// </summary>
	public class RxFriendsReferral_GetRewardsStatusRequest : RxNetMessageBase, IEquatable<RxFriendsReferral_GetRewardsStatusRequest> {
		public const UInt16 messageId = 24531;
		/// <summary>
		/// There are no fields, so the body is 0 bytes and the size is fixed.
		/// </summary>
		public const Int32 binarySize = 0;
		public const Boolean fixedSize = true;
	
		public RxFriendsReferral_GetRewardsStatusRequest() {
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
		/// Nothing is written and FromBinary reads nothing; only the id distinguishes this request.
		/// </summary>
		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
		}
		
		
		public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
		}
		
		
		public override String ToString() {
			return "{ }";
		}
		
		
		public override Boolean Equals(System.Object obj) {
			if (obj is RxFriendsReferral_GetRewardsStatusRequest) {
				return Equals((RxFriendsReferral_GetRewardsStatusRequest)obj);
			}
			
			return false;
		}
		
		
		/// <summary>
		/// Provides a comparison between two serialized messages.
		/// </summary>
		/// <param name="other">Message to compare to.</param>
		/// <returns><c>true</c> when the messages have identical serializations, <c>false</c> otherwise.</returns>
		public Boolean Equals(RxFriendsReferral_GetRewardsStatusRequest other) {
			// All instances are equal because there is no content, which matches the constant hash
			// of 17.
			return true;
		}
		
		
		public override int GetHashCode() {
			int hashCode = 17;
			return hashCode;
		}
	}
}
