/*
 * Reply that follows the RxServerResponse header with one nested reward definition. Size, reading
 * and writing each handle the base first and then delegate to rewards, so the reward block always
 * sits after the header on the wire. Equality and hashing chain through the base class and then
 * compare rewards.
 */
using System;
using System.IO;
using Engine.Network;
using Messages.message;
using Messages.reward;


namespace Messages.guildwar
{
	public class RxGuildWar_ClaimFreeArtifactCoreResponse : RxServerResponse, IEquatable<RxGuildWar_ClaimFreeArtifactCoreResponse>
	{
public const ushort messageId = 20191;
		/// <summary>
		/// False because the reward block's size is computed per instance.
		/// </summary>
		public const bool fixedSize = false;
		/// <summary>
		/// Created up front so FromBinary can fill it in place; GetBinarySize, ToBinary and
		/// FromBinary all call into it, so it must not be left null.
		/// </summary>
		public RxReward_RewardDefinition rewards = new RxReward_RewardDefinition();
		public override bool IsFixedSize
		{
			get { return RxGuildWar_ClaimFreeArtifactCoreResponse.fixedSize; }
		}

		public override int GetBinarySize(System.DateTime __referenceDate)
		{
			return
				base.GetBinarySize(__referenceDate) +
				this.rewards.GetBinarySize(__referenceDate);
		}

		public override ushort Id
		{
			get { return RxGuildWar_ClaimFreeArtifactCoreResponse.messageId; }
		}

		public override void ToBinary(BinaryWriter __data, System.DateTime __referenceDate)
		{
			base.ToBinary(__data, __referenceDate);
			this.rewards.ToBinary(__data, __referenceDate);
		}

		public override void FromBinary(BinaryReader __data, System.DateTime __referenceDate)
		{
			base.FromBinary(__data, __referenceDate);
			// Must come after the base read, matching the order in ToBinary.
			this.rewards.FromBinary(__data, __referenceDate);
		}

		public override string ToString()
		{
			return "{ " + base.ToString() + "rewards = " + RxNetMessageBase.NullableToString(this.rewards) + "; }";
		}

		public override bool Equals(object obj)
		{
			if (obj is RxGuildWar_ClaimFreeArtifactCoreResponse)
			{
				return this.Equals((RxGuildWar_ClaimFreeArtifactCoreResponse)obj);
			}
			return false;
		}

		public bool Equals(RxGuildWar_ClaimFreeArtifactCoreResponse other)
		{
			if (!base.Equals(other))
			{
				return false;
			}
			// object.Equals defers to the reward type's own Equals once both references are
			// non-null.
			if (!object.Equals(this.rewards, other.rewards))
			{
				return false;
			}
			return true;
		}

		public override int GetHashCode()
		{
			int hash = base.GetHashCode();
			// Folds the rewards hash onto the base hash with multiplier 23, mirroring the two-step
			// check in Equals.
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.rewards);
			return hash;
		}
	}
}
