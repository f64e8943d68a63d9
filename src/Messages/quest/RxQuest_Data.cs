using System;
using System.Collections.Generic;
using Engine.Network;
using Messages;
using Messages.task;
using Messages.quest;

#region MessageBase
using System;
using System.Collections.Generic;

namespace Messages.quest
{
	[System.CodeDom.Compiler.GeneratedCode("NetMessageClassGenerator", "1.0.0.0")]
	public class RxQuest_Data : RxNetMessageBase, IEquatable<RxQuest_Data>
	{
		public const bool fixedSize = false;
		public RxWorldMap_TimedTask expirationTask = new RxWorldMap_TimedTask(); 
		public List<RxQuest_ExpirationData> expiringQuests = new List<RxQuest_ExpirationData>(); 
		public List<RxQuest_LootTableSubstitution> lootTableSubstitutions = new List<RxQuest_LootTableSubstitution>(); 
		public override bool IsFixedSize
		{
			get { return fixedSize; }
		}
		
		
		public override int GetBinarySize(DateTime __referenceDate)
		{
			return expirationTask.GetBinarySize(__referenceDate) + 
				GetSize_object_array(expiringQuests, __referenceDate) + 
				GetSize_object_array(lootTableSubstitutions, __referenceDate);
		}


		public override void ToBinary(System.IO.BinaryWriter __data, DateTime __referenceDate)
		{
			expirationTask.ToBinary(__data, __referenceDate);
			Write_object_array(__data, expiringQuests, __referenceDate);
			Write_object_array(__data, lootTableSubstitutions, __referenceDate);
		}

		public override void FromBinary(System.IO.BinaryReader __data, DateTime __referenceDate)
		{
			expirationTask.FromBinary(__data, __referenceDate);
			expiringQuests = Read_object_array<RxQuest_ExpirationData>(__data, __referenceDate);
			lootTableSubstitutions = Read_object_array<RxQuest_LootTableSubstitution>(__data, __referenceDate);
		}

		public override String ToString()
		{
			return "{ " 
				+ "expirationTask = " + NullableToString(expirationTask) + "; "
				+ "expiringQuests = " + NullableToString(expiringQuests) + "; "
				+ "lootTableSubstitutions = " + NullableToString(lootTableSubstitutions) + "; "
				+ "}"; 
		}
		
		public override bool Equals(Object obj)
		{
			if(obj is RxQuest_Data)
			{
				return Equals((RxQuest_Data)obj);
			}
			return false;
		}
		
		public bool Equals(RxQuest_Data other)
		{
			if(!object.Equals(expirationTask, other.expirationTask))
			{
				return false;
			}
			if(!RxNetMessageBase.Equals(expiringQuests, other.expiringQuests))
			{
				return false;
			}
			if(!RxNetMessageBase.Equals(lootTableSubstitutions, other.lootTableSubstitutions))
			{
				return false;
			}
			return true;
		}
		
		public override int GetHashCode() 
		{ 
			int hash = 17;  
			hash = hash * 23 + NullableGetHashCode(expirationTask);
			hash = hash * 23 + NullableGetHashCode(expiringQuests);
			hash = hash * 23 + NullableGetHashCode(lootTableSubstitutions);
			return hash; 
		}

	}
}
#endregion
