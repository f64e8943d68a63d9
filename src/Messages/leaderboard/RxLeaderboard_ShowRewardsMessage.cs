#region Header
// ###########################
// ###### Generated Code #####
// ###########################
// # Includes serialization for class: Messages.leaderboard.RxLeaderboard_ShowRewardsMessage
// # Compression enabled: False
// ###########################
#endregion
using System;
using System.IO;

namespace Messages.leaderboard {
    /// <summary>
    /// Carries a reward definition as message id 28423. It is built on RxServerResponse, with a
    /// nested RxReward_RewardDefinition after the base fields. Sizing, writing and reading each
    /// handle the base part first and then delegate to the rewards object. The byte layout is
    /// therefore the base layout followed by the reward definition's.
    /// </summary>
    public class RxLeaderboard_ShowRewardsMessage : Messages.message.RxServerResponse, IEquatable<RxLeaderboard_ShowRewardsMessage> {

        /// <summary>
        /// Created on construction because FromBinary reads into this existing object.
        /// </summary>
        public Messages.reward.RxReward_RewardDefinition rewards = new Messages.reward.RxReward_RewardDefinition();

        public const ushort messageId = 28423;

        public const bool fixedSize = false;
        public override bool IsFixedSize { get { return fixedSize; } }

        /// <summary>
        /// Base size plus the size the rewards object reports for the same reference date.
        /// </summary>
        public override int GetBinarySize (System.DateTime __referenceDate) {
            int size = 0;
            size += base.GetBinarySize(__referenceDate);
            size += rewards.GetBinarySize (__referenceDate);
            return size;
        }

        public override ushort Id { get { return messageId; } }

        public override void ToBinary (BinaryWriter __data, System.DateTime __referenceDate) {
            base.ToBinary (__data, __referenceDate);
            rewards.ToBinary (__data, __referenceDate);
        }

        /// <summary>
        /// Reads the base fields before rewards, matching ToBinary.
        /// </summary>
        public override void FromBinary (BinaryReader __data, System.DateTime __referenceDate) {
            base.FromBinary (__data, __referenceDate);
            rewards.FromBinary (__data, __referenceDate);
        }
        public override string ToString () {
            return "{ " + base.ToString() +
                "rewards = " + Engine.Network.RxNetMessageBase.NullableToString(rewards) + "; " +
                "}";
        }

        public override bool Equals(object obj) {
            if (obj is RxLeaderboard_ShowRewardsMessage) {
                return Equals((RxLeaderboard_ShowRewardsMessage)obj);
            }
            return false;
        }

        public bool Equals (RxLeaderboard_ShowRewardsMessage other) {
            if (!base.Equals(other)) return false;
            if (!Object.Equals(this.rewards, other.rewards)) return false;
            return true;
        }

        /// <summary>
        /// Starts from the base hash so the inherited fields count, then folds in the rewards hash
        /// with the factor 23.
        /// </summary>
        public override int GetHashCode() {
            int hash = base.GetHashCode();
            unchecked {
                hash = (hash * 23) + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.rewards);
            }
            return hash;
        }
    }
}
