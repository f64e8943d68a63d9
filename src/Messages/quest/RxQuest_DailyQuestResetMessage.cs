using System;
using Engine.Network;
using Messages;
using Messages.quest;

#region MessageBase
using System;

namespace Messages.quest
{
	[System.CodeDom.Compiler.GeneratedCode("NetMessageClassGenerator", "1.0.0.0")]
	public class RxQuest_DailyQuestResetMessage : RxNetMessageBase, IEquatable<RxQuest_DailyQuestResetMessage>
	{
		public const ushort messageId = 21115; 
		public const int binarySize = 0;
		public const bool fixedSize = true;
		public override bool IsFixedSize
		{
			get { return fixedSize; }
		}
		
		
		public override int GetBinarySize(DateTime __referenceDate)
		{
			return binarySize;
		}

		public override UInt16 Id { get { return messageId; } }

		public override void ToBinary(System.IO.BinaryWriter __data, DateTime __referenceDate)
		{
		}

		public override void FromBinary(System.IO.BinaryReader __data, DateTime __referenceDate)
		{
		}

		public override String ToString()
		{
			return "{ "  
				+ "}"; 
		}
		
		public override bool Equals(Object obj)
		{
			if(obj is RxQuest_DailyQuestResetMessage)
			{
				return Equals((RxQuest_DailyQuestResetMessage)obj);
			}
			return false;
		}
		
		public bool Equals(RxQuest_DailyQuestResetMessage other)
		{
			return true;
		}
		
		public override int GetHashCode() 
		{ 
			int hash = 17;  
			return hash; 
		}

	}
}
#endregion
