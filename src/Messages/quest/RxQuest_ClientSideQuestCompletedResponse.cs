using System;
using Engine.Network;
using Messages;
using Messages.quest;
using Messages.message;

#region MessageBase
using System;

namespace Messages.quest
{
	[System.CodeDom.Compiler.GeneratedCode("NetMessageClassGenerator", "1.0.0.0")]
	public class RxQuest_ClientSideQuestCompletedResponse : RxServerResponse, IEquatable<RxQuest_ClientSideQuestCompletedResponse>
	{
		public RxQuest_QuestInstanceStatusMessage status = new RxQuest_QuestInstanceStatusMessage(); 
		public const ushort messageId = 9268; 
		public const bool fixedSize = false;
		public override bool IsFixedSize
		{
			get { return fixedSize; }
		}
		
		
		public override int GetBinarySize(DateTime __referenceDate)
		{
			return base.GetBinarySize(__referenceDate) +
				status.GetBinarySize(__referenceDate);
		}

		public override UInt16 Id { get { return messageId; } }

		public override void ToBinary(System.IO.BinaryWriter __data, DateTime __referenceDate)
		{
			base.ToBinary(__data, __referenceDate);
			status.ToBinary(__data, __referenceDate);
		}

		public override void FromBinary(System.IO.BinaryReader __data, DateTime __referenceDate)
		{
			base.FromBinary(__data, __referenceDate);
			status.FromBinary(__data, __referenceDate);
		}

		public override String ToString()
		{
			return "{ " + base.ToString() + "status = " + NullableToString(status) + "; "
				+ "}"; 
		}
		
		public override bool Equals(Object obj)
		{
			if(obj is RxQuest_ClientSideQuestCompletedResponse)
			{
				return Equals((RxQuest_ClientSideQuestCompletedResponse)obj);
			}
			return false;
		}
		
		public bool Equals(RxQuest_ClientSideQuestCompletedResponse other)
		{
			if(!base.Equals(other))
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
			hash = hash * 23 + NullableGetHashCode(status);
			return hash; 
		}

	}
}
#endregion
