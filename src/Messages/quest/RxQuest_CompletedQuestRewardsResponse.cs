using System;
using Engine.Network;
using Messages;
using Messages.quest;
using Messages.message;
using Messages.reward;

#region MessageBase
using System;

namespace Messages.quest
{
	[System.CodeDom.Compiler.GeneratedCode("NetMessageClassGenerator", "1.0.0.0")]
	public class RxQuest_CompletedQuestRewardsResponse : RxServerResponse, IEquatable<RxQuest_CompletedQuestRewardsResponse>
	{
		public string questKey;
		public const ushort messageId = 54672; 
		public const bool fixedSize = false;
		public RxReward_RewardDefinition rewards = new RxReward_RewardDefinition(); 
		public RxQuest_QuestInstanceStatusMessage status = new RxQuest_QuestInstanceStatusMessage(); 
		public override bool IsFixedSize
		{
			get { return fixedSize; }
		}
		
		
		public override int GetBinarySize(DateTime __referenceDate)
		{
			return base.GetBinarySize(__referenceDate) + 
				GetSize_String(questKey) + 
				rewards.GetBinarySize(__referenceDate) + 
				status.GetBinarySize(__referenceDate);
		}

		public override UInt16 Id { get { return messageId; } }

		public override void ToBinary(System.IO.BinaryWriter __data, DateTime __referenceDate)
		{
			base.ToBinary(__data, __referenceDate);
			rewards.ToBinary(__data, __referenceDate);
			Write_String(__data, questKey);
			status.ToBinary(__data, __referenceDate);
		}

		public override void FromBinary(System.IO.BinaryReader __data, DateTime __referenceDate)
		{
			base.FromBinary(__data, __referenceDate);
			rewards.FromBinary(__data, __referenceDate);
			questKey = Read_String(__data);
			status.FromBinary(__data, __referenceDate);
		}

		public override String ToString()
		{
			return "{ " + base.ToString() + "questKey = " + NullableToString(questKey) + "; " + 
				"rewards = " + NullableToString(rewards) + "; " + 
				"status = " + NullableToString(status) + "; "
				+ "}"; 
		}
		
		public override bool Equals(Object obj)
		{
			if(obj is RxQuest_CompletedQuestRewardsResponse)
			{
				return Equals((RxQuest_CompletedQuestRewardsResponse)obj);
			}
			return false;
		}
		
		public bool Equals(RxQuest_CompletedQuestRewardsResponse other)
		{
			if(!base.Equals(other))
			{
				return false;
			}
			if(!object.Equals(questKey, other.questKey))
			{
				return false;
			}
			if(!object.Equals(rewards, other.rewards))
			{
				return false;
			}
			if(!object.Equals(status, other.status))
			{
				return false;
			}
			return true;
		}
		
		public override int GetHashCode() 
		{ 
			int hash = base.GetHashCode();  
			hash = hash * 23 + NullableGetHashCode(questKey);
			hash = hash * 23 + NullableGetHashCode(rewards);
			hash = hash * 23 + NullableGetHashCode(status);
			return hash; 
		}

	}
}
#endregion
