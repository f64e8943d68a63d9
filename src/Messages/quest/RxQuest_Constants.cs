using System;
using Engine.Network;
using Messages;
using Messages.quest;

#region MessageBase
using System;

namespace Messages.quest
{
	[System.CodeDom.Compiler.GeneratedCode("NetMessageClassGenerator", "1.0.0.0")]
	public class RxQuest_Constants : RxNetMessageBase, IEquatable<RxQuest_Constants>
	{
		public const string QUESTSUBTYPE_TEMPLEDUNGEON = "temple_dungeon";
		public const string NOPREREQS_QUEST_KEY = "I";
		public const string CODESIGNAL_GEMMINE = "gemmine";
		public const string CODESIGNAL_EXPLOREDIALOG = "exploredialog";
		public const string QUESTTYPE_ACHIEVEMENT = "achievement";
		public const string CODESIGNAL_ELEMENTALTEMPLE = "elementaltemple";
		public const string QUESTTYPE_DAILY = "daily";
		public const string QUESTTYPE_FESTIVAL = "festival";
		public const string CLIENTSIDE_COMPLETED_QUEST_KEY = "q";
		public const string QUESTSUBTYPE_ACCOUNT = "account";
		public const string COMPLETED_QUEST_KEY = "c";
		public const string QUESTSUBTYPE_CAMPAIGN = "campaign";
		public const string CODESIGNAL_EQUIPMENTDUNGEON = "equipmentdungeon";
		public const string QUESTTYPE_CLIENT = "client";
		public const string QUESTTYPE_SIDE = "side";
		public const string REWARDED_QUEST_KEY = "r";
		public const string QUESTTYPE_MAIN = "main";
		public const string COMPLETED_TUTORIAL_KEY = "tc"; 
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
			if(obj is RxQuest_Constants)
			{
				return Equals((RxQuest_Constants)obj);
			}
			return false;
		}
		
		public bool Equals(RxQuest_Constants other)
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
