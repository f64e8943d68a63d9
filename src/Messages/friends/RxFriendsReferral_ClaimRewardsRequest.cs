using System;
using System.IO;
using Engine.Network;
using Messages.message;

namespace Messages.friends {
	/// <summary>
	/// Request to claim the rewards.
	/// </summary>
	public class RxFriendsReferral_ClaimRewardsRequest : RxNetMessageBase, IEquatable<RxFriendsReferral_ClaimRewardsRequest> {
		public const UInt16 messageId = 25535;
		/// <summary>
		/// Variable size, since rewardID is a string of any length.
		/// </summary>
		public const Boolean fixedSize = false;
	
		public RxFriendsReferral_ClaimRewardsRequest() {
		}
		
		
		public override Boolean IsFixedSize {
			get {
				return fixedSize;
			}
		}
		
		
		public override Int32 GetBinarySize(DateTime __referenceDate) {
			// Only rewardID is counted. Requests have no base part, which matches ToBinary.
			return GetSize_String(rewardID);
		}
		
		
		public override UInt16 Id {
			get {
				return messageId;
			}
		}
	
		/// <summary>
		/// Id of the reward being claimed.
		/// </summary>
		public String rewardID;
		
		/// <summary>
		/// rewardID is the entire body, and FromBinary reads this single string back.
		/// </summary>
		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
			Write_String(__data, rewardID);
		}
		
		
		public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
			rewardID = Read_String(__data);
		}
		
		
		public override String ToString() {
			return "{ rewardID = " + NullableToString(rewardID) 
				 + "; }";
		}
		
		
		public override Boolean Equals(System.Object obj) {
			if (obj is RxFriendsReferral_ClaimRewardsRequest) {
				return Equals((RxFriendsReferral_ClaimRewardsRequest)obj);
			}
			
			return false;
		}
		
		
		/// <summary>
		/// Provides a comparison between two serialized messages.
		/// </summary>
		/// <param name="other">Message to compare to.</param>
		/// <returns><c>true</c> when the messages have identical serializations, <c>false</c> otherwise.</returns>
		public Boolean Equals(RxFriendsReferral_ClaimRewardsRequest other) {
			// Uses string value comparison, so two null ids count as equal.
			if (!Object.Equals(rewardID, other.rewardID)) {
				return false;
			}
			
			return true;
		}
		
		
		public override int GetHashCode() {
			int hashCode = 17;
			// 17 * 23 = 391, plus the id's hash; a hash of 2 gives 393.
			hashCode = hashCode * 23 + NullableGetHashCode(rewardID);
			return hashCode;
		}
	}
}
