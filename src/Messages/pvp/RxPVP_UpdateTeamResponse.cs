using System;
using Engine.Network;
using Messages;
using Messages.pvp;
using Messages.message;

#region MessageBase
using System;

namespace Messages.pvp
{
	[System.CodeDom.Compiler.GeneratedCode("NetMessageClassGenerator", "1.0.0.0")]
	public class RxPVP_UpdateTeamResponse : RxServerResponse, IEquatable<RxPVP_UpdateTeamResponse>
	{
		public const ushort messageId = 58197; 
		public const bool fixedSize = false;
		public override bool IsFixedSize
		{
			get { return fixedSize; }
		}
		
		
		public override int GetBinarySize(DateTime __referenceDate)
		{
			return base.GetBinarySize(__referenceDate);
		}

		public override UInt16 Id { get { return messageId; } }

		public override void ToBinary(System.IO.BinaryWriter __data, DateTime __referenceDate)
		{
			base.ToBinary(__data, __referenceDate);
		}

		public override void FromBinary(System.IO.BinaryReader __data, DateTime __referenceDate)
		{
			base.FromBinary(__data, __referenceDate);
		}

		public override String ToString()
		{
			return "{ " + base.ToString() + "}"; 
		}
		
		public override bool Equals(Object obj)
		{
			if(obj is RxPVP_UpdateTeamResponse)
			{
				return Equals((RxPVP_UpdateTeamResponse)obj);
			}
			return false;
		}
		
		public bool Equals(RxPVP_UpdateTeamResponse other)
		{
			if(!base.Equals(other))
			{
				return false;
			}
			return true;
		}
		
		public override int GetHashCode() 
		{ 
			int hash = base.GetHashCode(); 
			return hash; 
		}

	}
}
#endregion
