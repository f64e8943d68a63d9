/*
 * Response to a tournament rewards claim, with message id 26170: it extends RxServerResponse and
 * appends a reward definition after the base response fields. Every operation runs the base part
 * first and then delegates to the rewards object, so the byte layout is base fields followed by
 * the reward data.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.tournament {
	public class RxTournament_ClaimRewardsResponse : Messages.message.RxServerResponse, IEquatable<RxTournament_ClaimRewardsResponse> {
		public const ushort messageId = 26170;
		public const bool fixedSize = false;

		/// <summary>
		/// Created up front because FromBinary reads into this existing object rather than
		/// assigning a new one; a null here would fail on the first read.
		/// </summary>
		public Messages.reward.RxReward_RewardDefinition rewards = new Messages.reward.RxReward_RewardDefinition();

		public RxTournament_ClaimRewardsResponse () {
		}

		public override bool IsFixedSize {
			get { return RxTournament_ClaimRewardsResponse.fixedSize; }
		}

		public override int GetBinarySize (System.DateTime __referenceDate) {
			return 0
				+ base.GetBinarySize (__referenceDate)
				+ rewards.GetBinarySize (__referenceDate)

				+ 0;
		}

		public override ushort Id{ get { return messageId; }}

		public override void ToBinary (BinaryWriter __data, System.DateTime __referenceDate) {
			// Base fields must go first, and FromBinary reads them back in the same order.
			base.ToBinary (__data, __referenceDate);
			rewards.ToBinary (__data, __referenceDate);
		}

		public override void FromBinary (BinaryReader __data, System.DateTime __referenceDate) {
			base.FromBinary (__data, __referenceDate);
			rewards.FromBinary (__data, __referenceDate);
		}

		public override string ToString() {
			return "{ " 
				+ base.ToString()
				+ "rewards = " + NullableToString(rewards) + "; " 
			+ "}";
		}
		
		public override bool Equals(object obj) {
			if(obj is RxTournament_ClaimRewardsResponse) {
				return Equals((RxTournament_ClaimRewardsResponse) obj);
			}
			
			return false;
		}
		
		public bool Equals(RxTournament_ClaimRewardsResponse other) {
			if(!base.Equals(other)) { return false; }
			if(!object.Equals(rewards, other.rewards)) { return false; }
			return true;
		}
		
		public override int GetHashCode() {
			// Seeds from the base hash so that both the base fields and rewards affect the result.
			int result = base.GetHashCode();
			result = result * 23 + NullableGetHashCode(rewards);
			return result;
		}
	}
}
