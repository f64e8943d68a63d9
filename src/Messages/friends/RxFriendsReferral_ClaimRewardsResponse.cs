/*
 * Carries the server's answer to a reward claim: the base response fields, then a reward
 * definition, then a list of per-reward statuses, all encoded to and decoded from a binary stream.
 * GetBinarySize, ToBinary and FromBinary each handle the base class first and then this type's two
 * fields. ToBinary and FromBinary must keep the same field order for a round trip to work, and
 * equality and hashing cover the base part plus both fields.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Engine.Network;
using Messages.message;

namespace Messages.friends {
	/// <summary>
	/// Response to the claim rewards request
	/// </summary>
	public class RxFriendsReferral_ClaimRewardsResponse : RxServerResponse, IEquatable<RxFriendsReferral_ClaimRewardsResponse> {
		public const UInt16 messageId = 27257;
		public const Boolean fixedSize = false;
		/// <summary>
		/// FromBinary replaces this whole list with the one Read_object_array returns. The
		/// initializer gives a fresh message an empty list rather than null.
		/// </summary>
		public List<RxFriendsReferral_RewardStatus> rewardStatus = new List<RxFriendsReferral_RewardStatus>();
		/// <summary>
		/// Unlike the list, this object is kept and filled in place by FromBinary, and
		/// GetBinarySize and ToBinary call into it directly, so it has to stay non-null.
		/// </summary>
		public Messages.reward.RxReward_RewardDefinition rewards = new Messages.reward.RxReward_RewardDefinition();
	
		public RxFriendsReferral_ClaimRewardsResponse() {
		}
		
		
		public override Boolean IsFixedSize {
			get {
				return fixedSize;
			}
		}
		
		
		public override Int32 GetBinarySize(DateTime __referenceDate) {
			return base.GetBinarySize(__referenceDate)
				 + GetSize_object_array<RxFriendsReferral_RewardStatus>(rewardStatus, __referenceDate)
				 + rewards.GetBinarySize(__referenceDate);
		}
		
		
		public override UInt16 Id {
			get {
				return messageId;
			}
		}
	
		
		/// <summary>
		/// The body goes on the wire as rewards first and rewardStatus second, the reverse of the
		/// order used in GetBinarySize and ToString. Only FromBinary has to follow this order.
		/// </summary>
		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
			base.ToBinary(__data, __referenceDate);
			rewards.ToBinary(__data, __referenceDate);
			Write_object_array<RxFriendsReferral_RewardStatus>(__data, rewardStatus, __referenceDate);
		}
		
		
		public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
			base.FromBinary(__data, __referenceDate);
			rewards.FromBinary(__data, __referenceDate);
			rewardStatus = Read_object_array<RxFriendsReferral_RewardStatus>(__data, __referenceDate);
		}
		
		
		public override String ToString() {
			return "{ " + base.ToString() 
				+ "rewardStatus = " + NullableToString<RxFriendsReferral_RewardStatus>(rewardStatus) 
				 + "; rewards = " + NullableToString(rewards)
				
				 + "; }";
		}
		
		
		/// <summary>
		/// The is test is false for null and for any other type, so those compare unequal without
		/// reaching the typed overload.
		/// </summary>
		public override Boolean Equals(System.Object obj) {
			if (obj is RxFriendsReferral_ClaimRewardsResponse) {
				return Equals((RxFriendsReferral_ClaimRewardsResponse)obj);
			}
			
			return false;
		}
		
		
		/// <summary>
		/// Provides a comparison between two serialized messages.
		/// </summary>
		/// <param name="other">Message to compare to.</param>
		/// <returns><c>true</c> when the messages have identical serializations, <c>false</c> otherwise.</returns>
		public Boolean Equals(RxFriendsReferral_ClaimRewardsResponse other) {
			if (!base.Equals(other)) {
				return false;
			}
			// Lists go through RxNetMessageBase.Equals because List<T>.Equals by itself only
			// compares references.
			if (!RxNetMessageBase.Equals(rewardStatus, other.rewardStatus)) {
				return false;
			}
			if (!Object.Equals(rewards, other.rewards)) {
				return false;
			}
			
			return true;
		}
		
		
		/// <summary>
		/// Starting from the base hash, each field is folded in as hash * 23 + fieldHash, so the
		/// position of a field in this sequence affects the result.
		/// </summary>
		public override int GetHashCode() {
			int hashCode = base.GetHashCode();
			hashCode = hashCode * 23 + NullableGetHashCode(rewardStatus);
			hashCode = hashCode * 23 + NullableGetHashCode(rewards);
			return hashCode;
		}
	}
}
