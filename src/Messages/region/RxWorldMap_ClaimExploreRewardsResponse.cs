/*
 * Server reply to a rewards claim. On top of the base server response it carries the region key
 * and level, a timed expiration task, a JSON string of node data, an overall reward and a list of
 * per-node rewards. The base response is serialized first, then the fields in a wire order that
 * differs from their declaration order. FromBinary must follow exactly the ToBinary sequence, or
 * every later field is misread. GetBinarySize sums the same parts so a buffer can be sized before
 * writing.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Engine.Network;
using Messages;

namespace Messages.region
{
	public class RxWorldMap_ClaimExploreRewardsResponse : message.RxServerResponse, IEquatable<RxWorldMap_ClaimExploreRewardsResponse>
	{
		/// <summary>
		/// Created up front because ToBinary, GetBinarySize and FromBinary call into these nested
		/// objects directly on a freshly built response. FromBinary fills these same instances
		/// rather than replacing them.
		/// </summary>
		public task.RxWorldMap_TimedTask expirationTask = new task.RxWorldMap_TimedTask();
		public reward.RxReward_RewardDefinition rewards = new reward.RxReward_RewardDefinition();
		/// <summary>
		/// Unlike the nested objects, this list is replaced by a new one on each FromBinary.
		/// </summary>
		public List<reward.RxReward_RewardDefinition> nodeRewards = new List<reward.RxReward_RewardDefinition>();
		public RxGukey regionID;
		public string nodesJsonData;
		public int regionLevel;

		public const ushort messageId = 41970;
		public const bool fixedSize = false;
		override public bool IsFixedSize { get { return false; } }

		public RxWorldMap_ClaimExploreRewardsResponse() {}

		override public int GetBinarySize(DateTime __referenceDate)
		{
			// The trailing 20 covers the fixed part: 16 for regionID, as in the request's
			// binarySize, plus 4 for the int32 regionLevel. The string and array sizes come from
			// helpers because their lengths vary.
			return base.GetBinarySize(__referenceDate) +
					expirationTask.GetBinarySize(__referenceDate) +
					GetSize_String(nodesJsonData) +
					rewards.GetBinarySize(__referenceDate) +
					GetSize_object_array<reward.RxReward_RewardDefinition>(nodeRewards, __referenceDate) +
					20;
		}

		override public ushort Id { get { return messageId; } }

		override public void ToBinary(BinaryWriter __data, DateTime __referenceDate)
		{
			base.ToBinary(__data, __referenceDate);
			Write_object_array<reward.RxReward_RewardDefinition>(__data, nodeRewards, __referenceDate);
			expirationTask.ToBinary(__data, __referenceDate);
			Write_String(__data, nodesJsonData);
			Write_RxGukey(__data, regionID);
			Write_int32(__data, regionLevel);
			rewards.ToBinary(__data, __referenceDate);
		}

		override public void FromBinary(BinaryReader __data, DateTime __referenceDate)
		{
			base.FromBinary(__data, __referenceDate);
			nodeRewards = Read_object_array<reward.RxReward_RewardDefinition>(__data, __referenceDate);
			expirationTask.FromBinary(__data, __referenceDate);
			nodesJsonData = Read_String(__data);
			regionID = Read_RxGukey(__data);
			regionLevel = Read_int32(__data);
			rewards.FromBinary(__data, __referenceDate);
		}

		override public string ToString()
		{
			return "{ " + base.ToString() + "regionID = " + NullableToString(regionID) +
					"; expirationTask = " + NullableToString(expirationTask) +
					"; nodesJsonData = " + NullableToString(nodesJsonData) +
					"; regionLevel = " + NullableToString(regionLevel) +
					"; rewards = " + NullableToString(rewards) +
					"; nodeRewards = " + NullableToString(nodeRewards) +
					"; }";
		}

		override public bool Equals(object obj)
		{
			if (obj is RxWorldMap_ClaimExploreRewardsResponse)
				return Equals((RxWorldMap_ClaimExploreRewardsResponse)obj);
			return false;
		}

		public bool Equals(RxWorldMap_ClaimExploreRewardsResponse other)
		{
			// Base fields are compared first, so two replies with the same payload but different
			// base response data are unequal.
			if (!base.Equals(other)) return false;
			if (!object.Equals(regionID, other.regionID)) return false;
			if (!object.Equals(expirationTask, other.expirationTask)) return false;
			if (!object.Equals(nodesJsonData, other.nodesJsonData)) return false;
			if (!object.Equals(regionLevel, other.regionLevel)) return false;
			if (!object.Equals(rewards, other.rewards)) return false;
			if (!RxNetMessageBase.Equals(nodeRewards, other.nodeRewards)) return false;
			return true;
		}

		override public int GetHashCode()
		{
			int hash = base.GetHashCode();
			hash = hash * 23 + NullableGetHashCode(regionID);
			hash = hash * 23 + NullableGetHashCode(expirationTask);
			hash = hash * 23 + NullableGetHashCode(nodesJsonData);
			hash = hash * 23 + NullableGetHashCode(regionLevel);
			hash = hash * 23 + NullableGetHashCode(rewards);
			hash = hash * 23 + NullableGetHashCode(nodeRewards);
			return hash;
		}
	}
}
