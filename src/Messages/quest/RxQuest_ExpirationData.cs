using System;
using Engine.Network;
using Messages;
using Messages.task;
using Messages.quest;

#region MessageBase
using System;

namespace Messages.quest
{
	[System.CodeDom.Compiler.GeneratedCode("NetMessageClassGenerator", "1.0.0.0")]
	public class RxQuest_ExpirationData : RxNetMessageBase, IEquatable<RxQuest_ExpirationData>
	{
		public const bool fixedSize = false;
		public string questKey;
		public RxWorldMap_TimedTask expirationTask = new RxWorldMap_TimedTask(); 
		public override bool IsFixedSize
		{
			get { return fixedSize; }
		}
		
		
		public override int GetBinarySize(DateTime __referenceDate)
		{
			return GetSize_String(questKey) + 
				expirationTask.GetBinarySize(__referenceDate);
		}


		public override void ToBinary(System.IO.BinaryWriter __data, DateTime __referenceDate)
		{
			Write_String(__data, questKey);
			expirationTask.ToBinary(__data, __referenceDate);
		}

		public override void FromBinary(System.IO.BinaryReader __data, DateTime __referenceDate)
		{
			questKey = Read_String(__data);
			expirationTask.FromBinary(__data, __referenceDate);
		}

		public override String ToString()
		{
			return "{ " 
				+ "questKey = " + NullableToString(questKey) + "; "
				+ "expirationTask = " + NullableToString(expirationTask) + "; "
				+ "}"; 
		}
		
		public override bool Equals(Object obj)
		{
			if(obj is RxQuest_ExpirationData)
			{
				return Equals((RxQuest_ExpirationData)obj);
			}
			return false;
		}
		
		public bool Equals(RxQuest_ExpirationData other)
		{
			if(!object.Equals(questKey, other.questKey))
			{
				return false;
			}
			if(!object.Equals(expirationTask, other.expirationTask))
			{
				return false;
			}
			return true;
		}
		
		public override int GetHashCode() 
		{ 
			int hash = 17;  
			hash = hash * 23 + NullableGetHashCode(questKey);
			hash = hash * 23 + NullableGetHashCode(expirationTask);
			return hash; 
		}

	}
}
#endregion
