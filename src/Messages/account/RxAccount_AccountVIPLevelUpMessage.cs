/*
 * Announces a VIP level change with the new level, a count of added airships and a nested reward
 * definition. The rewards object comes from the field initializer and is reused: serialization
 * writes and reads it in place between the two integers. Its bytes and size come from
 * RxReward_RewardDefinition. Equality and hashing cover all three fields.
 */
using System;
using System.IO;
using Engine.Network;
using Messages.reward;

namespace Messages.account {
    public class RxAccount_AccountVIPLevelUpMessage : RxNetMessageBase, IEquatable<RxAccount_AccountVIPLevelUpMessage> {
        public int newVIPLevel;
        public int addedAirships;
        /// <summary>
        /// Kept non-null by its initializer because GetBinarySize, ToBinary and FromBinary call
        /// straight into it.
        /// </summary>
        public RxReward_RewardDefinition rewards = new RxReward_RewardDefinition();
        public const ushort messageId = 58070;
        public const bool fixedSize = false;

        public RxAccount_AccountVIPLevelUpMessage() {
        }

        public override bool IsFixedSize {
            get { return fixedSize; }
        }

        /// <summary>
        /// Eight bytes for the two 32-bit integers, plus whatever the nested rewards report for the
        /// same reference date.
        /// </summary>
        public override int GetBinarySize(DateTime __referenceDate) {
            return (rewards.GetBinarySize(__referenceDate) + 8);
        }

        public override ushort Id {
            get { return messageId; }
        }

        /// <summary>
        /// The wire order is newVIPLevel, rewards, addedAirships, which differs from the
        /// declaration order; FromBinary has to mirror it exactly.
        /// </summary>
        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
            Write_int32(__data, newVIPLevel);
            rewards.ToBinary(__data, __referenceDate);
            Write_int32(__data, addedAirships);
        }

        /// <summary>
        /// Reads into the existing rewards instance rather than replacing it, so any reference to
        /// that object held elsewhere sees the new contents.
        /// </summary>
        public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
            newVIPLevel = Read_int32(__data);
            rewards.FromBinary(__data, __referenceDate);
            addedAirships = Read_int32(__data);
        }

        public override string ToString() {
            String result = "{ newVIPLevel = " + NullableToString(newVIPLevel) + "; addedAirships = " + NullableToString(addedAirships) + "; rewards = " + NullableToString(rewards) + "; }";
            return result;
        }

        public override bool Equals(object obj) {
            if (obj is RxAccount_AccountVIPLevelUpMessage) {
                return Equals((RxAccount_AccountVIPLevelUpMessage)obj);
            }
            return false;
        }

        /// <summary>
        /// The rewards comparison goes through object.Equals, so its outcome depends on
        /// RxReward_RewardDefinition's own Equals.
        /// </summary>
        public bool Equals(RxAccount_AccountVIPLevelUpMessage other) {
            if (!object.Equals(this.newVIPLevel, other.newVIPLevel))
                return false;
            if (!object.Equals(this.addedAirships, other.addedAirships))
                return false;
            if (!object.Equals(this.rewards, other.rewards))
                return false;
            return true;
        }

        public override int GetHashCode() {
            unchecked {
                int result = 17;
                result = result * 23 + NullableGetHashCode(this.newVIPLevel);
                result = result * 23 + NullableGetHashCode(this.addedAirships);
                result = result * 23 + NullableGetHashCode(this.rewards);
                return result;
            }
        }
    }
}
