using System;
using System.Collections.Generic;
using Engine.Network;
using Messages;
using Messages.quest;

#region MessageBase
using System;
using System.Collections.Generic;

namespace Messages.quest
{
	[System.CodeDom.Compiler.GeneratedCode("NetMessageClassGenerator", "1.0.0.0")]
	public class RxQuest_ClientSideQuestCompletedRequest : RxNetMessageBase, IEquatable<RxQuest_ClientSideQuestCompletedRequest>
	{
		public List<string> questKeys = new List<string>(); 
		public const ushort messageId = 16919; 
		public const bool fixedSize = false;
		public override bool IsFixedSize
		{
			get { return fixedSize; }
		}
		
		
		public override int GetBinarySize(DateTime __referenceDate)
		{
			return GetSize_String_array(questKeys);
		}

		public override UInt16 Id { get { return messageId; } }

		public override void ToBinary(System.IO.BinaryWriter __data, DateTime __referenceDate)
		{
			Write_String_array(__data, questKeys);
		}

		public override void FromBinary(System.IO.BinaryReader __data, DateTime __referenceDate)
		{
			questKeys = Read_String_array(__data);
		}

		public override String ToString()
		{
			return "{ " 
				+ "questKeys = " + NullableToString(questKeys) + "; "
				+ "}"; 
		}
		
		public override bool Equals(Object obj)
		{
			if(obj is RxQuest_ClientSideQuestCompletedRequest)
			{
				return Equals((RxQuest_ClientSideQuestCompletedRequest)obj);
			}
			return false;
		}
		
		public bool Equals(RxQuest_ClientSideQuestCompletedRequest other)
		{
			if(!RxNetMessageBase.Equals(questKeys, other.questKeys))
			{
				return false;
			}
			return true;
		}
		
		public override int GetHashCode() 
		{ 
			int hash = 17;  
			hash = hash * 23 + NullableGetHashCode(questKeys);
			return hash; 
		}

	}
}
#endregion
