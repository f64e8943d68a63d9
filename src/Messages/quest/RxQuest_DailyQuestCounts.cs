using System;
using Engine.Network;
using Messages;
using Messages.quest;

#region MessageBase
using System;

namespace Messages.quest
{
	[System.CodeDom.Compiler.GeneratedCode("NetMessageClassGenerator", "1.0.0.0")]
	public class RxQuest_DailyQuestCounts : RxNetMessageBase, IEquatable<RxQuest_DailyQuestCounts>
	{
		public int dailyQuestsCount; 
		public int dailyQuestsCompletedCount; 
		public bool allCompleted;
		public const int binarySize = 9; 
		public const bool fixedSize = true;
		public override bool IsFixedSize
		{
			get { return fixedSize; }
		}
		
		
		public override int GetBinarySize(DateTime __referenceDate)
		{
			return binarySize;
		}

		public override void ToBinary(System.IO.BinaryWriter __data, DateTime __referenceDate)
		{
			Write_boolean(__data, allCompleted);
			Write_int32(__data, dailyQuestsCompletedCount);
			Write_int32(__data, dailyQuestsCount);
		}

		public override void FromBinary(System.IO.BinaryReader __data, DateTime __referenceDate)
		{
			allCompleted = Read_boolean(__data);
			dailyQuestsCompletedCount = Read_int32(__data);
			dailyQuestsCount = Read_int32(__data);
		}

		public override String ToString()
		{
			return "{ " 
				+ "dailyQuestsCount = " + NullableToString(dailyQuestsCount) + "; "
				+ "dailyQuestsCompletedCount = " + NullableToString(dailyQuestsCompletedCount) + "; "
				+ "allCompleted = " + NullableToString(allCompleted) + "; "
				+ "}"; 
		}
		
		public override bool Equals(Object obj)
		{
			if(obj is RxQuest_DailyQuestCounts)
			{
				return Equals((RxQuest_DailyQuestCounts)obj);
			}
			return false;
		}
		
		public bool Equals(RxQuest_DailyQuestCounts other)
		{
			if(!object.Equals(dailyQuestsCount, other.dailyQuestsCount))
			{
				return false;
			}
			if(!object.Equals(dailyQuestsCompletedCount, other.dailyQuestsCompletedCount))
			{
				return false;
			}
			if(!object.Equals(allCompleted, other.allCompleted))
			{
				return false;
			}
			return true;
		}
		
		public override int GetHashCode() 
		{ 
			int hash = 17;  
			hash = hash * 23 + NullableGetHashCode(dailyQuestsCount);
			hash = hash * 23 + NullableGetHashCode(dailyQuestsCompletedCount);
			hash = hash * 23 + NullableGetHashCode(allCompleted);
			return hash; 
		}

	}
}
#endregion
