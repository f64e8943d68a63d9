/*
 * Holds the server's reply listing reward statuses: the base response fields followed by one
 * variable-length list of RxFriendsReferral_RewardStatus objects. In sizing, writing and reading,
 * the base class part always comes first and the list second. FromBinary therefore consumes the
 * two parts in the same order ToBinary produced them.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Engine.Network;
using Messages.message;

namespace Messages.friends {
	/// <summary>
	/// Reward status returned to a player.
	/// </summary>
	public class RxFriendsReferral_GetRewardsStatusResponse : RxServerResponse, IEquatable<RxFriendsReferral_GetRewardsStatusResponse> {
		public const UInt16 messageId = 38667;
		/// <summary>
		/// False because the list length varies, so GetBinarySize sums the base size with the size
		/// of the encoded list instead of returning a constant.
		/// </summary>
		public const Boolean fixedSize = false;
		public List<RxFriendsReferral_RewardStatus> rewardStatus = new List<RxFriendsReferral_RewardStatus>();
	
		public RxFriendsReferral_GetRewardsStatusResponse() {
		}
		
		
		public override Boolean IsFixedSize {
			get {
				return fixedSize;
			}
		}
		
		
		public override Int32 GetBinarySize(DateTime __referenceDate) {
			return base.GetBinarySize(__referenceDate)
				 + GetSize_object_array<RxFriendsReferral_RewardStatus>(rewardStatus, __referenceDate);
		}
		
		
		public override UInt16 Id {
			get {
				return messageId;
			}
		}
	
		
		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
			base.ToBinary(__data, __referenceDate);
			Write_object_array<RxFriendsReferral_RewardStatus>(__data, rewardStatus, __referenceDate);
		}
		
		
		public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
			base.FromBinary(__data, __referenceDate);
			// The deserialized list replaces the field's initial list, so any reference to the old
			// list held elsewhere no longer reflects this message.
			rewardStatus = Read_object_array<RxFriendsReferral_RewardStatus>(__data, __referenceDate);
		}
		
		
		public override String ToString() {
			return "{ " + base.ToString() 
				+ "rewardStatus = " + NullableToString<RxFriendsReferral_RewardStatus>(rewardStatus) + "; }";
		}
		
		
		public override Boolean Equals(System.Object obj) {
			if (obj is RxFriendsReferral_GetRewardsStatusResponse) {
				return Equals((RxFriendsReferral_GetRewardsStatusResponse)obj);
			}
			
			return false;
		}
		
		
		/// <summary>
		/// Provides a comparison between two serialized messages.
		/// </summary>
		/// <param name="other">Message to compare to.</param>
		/// <returns><c>true</c> when the messages have identical serializations, <c>false</c> otherwise.</returns>
		public Boolean Equals(RxFriendsReferral_GetRewardsStatusResponse other) {
			// The RxServerResponse part is compared first; a mismatch there returns false before
			// the list is examined.
			if (!base.Equals(other)) {
				return false;
			}
			// RxNetMessageBase.Equals is used because List<T>.Equals on its own is reference
			// equality.
			if (!RxNetMessageBase.Equals(rewardStatus, other.rewardStatus)) {
				return false;
			}
			
			return true;
		}
		
		
		public override int GetHashCode() {
			// Seeding with the base hash means two messages with equal lists but different base
			// fields will usually hash differently.
			int hashCode = base.GetHashCode();
			hashCode = hashCode * 23 + NullableGetHashCode(rewardStatus);
			return hashCode;
		}
	}
}
