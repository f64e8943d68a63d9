using System;
using Engine.Network;
using Messages;
using Messages.quest;

#region MessageBase
using System;

namespace Messages.quest
{
	[System.CodeDom.Compiler.GeneratedCode("NetMessageClassGenerator", "1.0.0.0")]
	public class RxQuest_IntroTutorialStatus : RxNetMessageBase, IEquatable<RxQuest_IntroTutorialStatus>
	{ 
		public bool isStatusAtLogin; 
		public bool introTutorialCompleted; 
		public bool introTutorialAborted; 
		public string tutorialFlowID; 
		public const bool fixedSize = false;
		public override bool IsFixedSize
		{
			get { return fixedSize; }
		}
		
		
		public override int GetBinarySize(DateTime __referenceDate)
		{
			return 3 + GetSize_String(tutorialFlowID);
		}


		public override void ToBinary(System.IO.BinaryWriter __data, DateTime __referenceDate)
		{
			Write_boolean(__data, introTutorialAborted);
			Write_boolean(__data, isStatusAtLogin);
			Write_boolean(__data, introTutorialCompleted);
			Write_String(__data, tutorialFlowID);
		}

		public override void FromBinary(System.IO.BinaryReader __data, DateTime __referenceDate)
		{
			introTutorialAborted = Read_boolean(__data);
			isStatusAtLogin = Read_boolean(__data);
			introTutorialCompleted = Read_boolean(__data);
			tutorialFlowID = Read_String(__data);
		}

		public override String ToString()
		{
			return "{ " 
				+ "isStatusAtLogin = " + NullableToString(isStatusAtLogin) + "; "
				+ "introTutorialCompleted = " + NullableToString(introTutorialCompleted) + "; "
				+ "introTutorialAborted = " + NullableToString(introTutorialAborted) + "; "
				+ "tutorialFlowID = " + NullableToString(tutorialFlowID) + "; "
				+ "}"; 
		}
		
		public override bool Equals(Object obj)
		{
			if(obj is RxQuest_IntroTutorialStatus)
			{
				return Equals((RxQuest_IntroTutorialStatus)obj);
			}
			return false;
		}
		
		public bool Equals(RxQuest_IntroTutorialStatus other)
		{
			if(!object.Equals(isStatusAtLogin, other.isStatusAtLogin))
			{
				return false;
			}
			if(!object.Equals(introTutorialCompleted, other.introTutorialCompleted))
			{
				return false;
			}
			if(!object.Equals(introTutorialAborted, other.introTutorialAborted))
			{
				return false;
			}
			if(!object.Equals(tutorialFlowID, other.tutorialFlowID))
			{
				return false;
			}
			return true;
		}
		
		public override int GetHashCode() 
		{ 
			int hash = 17;  
			hash = hash * 23 + NullableGetHashCode(isStatusAtLogin);
			hash = hash * 23 + NullableGetHashCode(introTutorialCompleted);
			hash = hash * 23 + NullableGetHashCode(introTutorialAborted);
			hash = hash * 23 + NullableGetHashCode(tutorialFlowID);
			return hash; 
		}

	}
}
#endregion
