using System;
using System.Collections.Generic;
using Engine.Network;
using Messages;
using Messages.pvp;

#region MessageBase
using System;

namespace Messages.pvp
{
	[System.CodeDom.Compiler.GeneratedCode("NetMessageClassGenerator", "1.0.0.0")]
	public class RxPVP_UpdateTeamRequest : RxNetMessageBase, IEquatable<RxPVP_UpdateTeamRequest>
	{ 
		public List<RxGukey> memberIDs = new List<RxGukey>(); 
		public RxPVP_TeamType teamType;
		public const ushort messageId = 50125; 
		public const bool fixedSize = false;
		public override bool IsFixedSize
		{
			get { return fixedSize; }
		}
		
		
		public override int GetBinarySize(DateTime __referenceDate)
		{
			return GetSize_RxGukey_array(memberIDs) + 
				1;
		}

		public override UInt16 Id { get { return messageId; } }

		public override void ToBinary(System.IO.BinaryWriter __data, DateTime __referenceDate)
		{
			Write_RxGukey_array(__data, memberIDs);
			Write_uint8(__data, (byte)teamType);
		}

		public override void FromBinary(System.IO.BinaryReader __data, DateTime __referenceDate)
		{
			memberIDs = Read_RxGukey_array(__data);
			teamType = (RxPVP_TeamType)Read_uint8(__data);
		}

		public override String ToString()
		{
			return "{ " 
				+ "teamType = " + NullableToString(teamType) + "; "
				+ "memberIDs = " + NullableToString(memberIDs) + "; "
				+ "}"; 
		}
		
		public override bool Equals(Object obj)
		{
			if(obj is RxPVP_UpdateTeamRequest)
			{
				return Equals((RxPVP_UpdateTeamRequest)obj);
			}
			return false;
		}
		
		public bool Equals(RxPVP_UpdateTeamRequest other)
		{
			if(!object.Equals(teamType, other.teamType))
			{
				return false;
			}
			if(!RxNetMessageBase.Equals(memberIDs, other.memberIDs))
			{
				return false;
			}
			return true;
		}
		
		public override int GetHashCode() 
		{ 
			int hash = 17;  
			hash = hash * 23 + NullableGetHashCode(teamType);
			hash = hash * 23 + NullableGetHashCode(memberIDs);
			return hash; 
		}

	}
}
#endregion
