using System;
using Engine.Network;
using Messages;
using Messages.quest;
using Messages.reward;

#region MessageBase
using System;

namespace Messages.quest
{
	[System.CodeDom.Compiler.GeneratedCode("NetMessageClassGenerator", "1.0.0.0")]
	public class RxQuest_CompletedQuestRewardsRequest : RxNetMessageBase, IEquatable<RxQuest_CompletedQuestRewardsRequest>
	{ 
		public string questKey; 
		public const ushort messageId = 48250; 
		public const bool fixedSize = false;
		public override bool IsFixedSize
		{
			get { return fixedSize; }
		}
		
		
		public override int GetBinarySize(DateTime __referenceDate)
		{
			return GetSize_String(questKey);
		}

		public override UInt16 Id { get { return messageId; } }

		public override void ToBinary(System.IO.BinaryWriter __data, DateTime __referenceDate)
		{
			Write_String(__data, questKey);
		}

		public override void FromBinary(System.IO.BinaryReader __data, DateTime __referenceDate)
		{
			questKey = Read_String(__data);
		}

		public override String ToString()
		{
			return "{ " 
				+ "questKey = " + NullableToString(questKey) + "; "
				+ "}"; 
		}
		
		public override bool Equals(Object obj)
		{
			if(obj is RxQuest_CompletedQuestRewardsRequest)
			{
				return Equals((RxQuest_CompletedQuestRewardsRequest)obj);
			}
			return false;
		}
		
		public bool Equals(RxQuest_CompletedQuestRewardsRequest other)
		{
			if(!object.Equals(questKey, other.questKey))
			{
				return false;
			}
			return true;
		}
		
		public override int GetHashCode() 
		{ 
			int hash = 17;  
			hash = hash * 23 + NullableGetHashCode(questKey);
			return hash; 
		}

	}
}
#endregion
