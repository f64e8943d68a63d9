/*
 * Response with message ID 33405 that adds no fields of its own to RxServerResponse. Size,
 * serialization, text, equality and hashing all defer to the base class. IsFixedSize reports false
 * through this class's own fixedSize constant.
 */
namespace Messages.league
{
	using System;
	using System.IO;
	using Engine.Network;
	
	public class RxLeague_JoinSeasonResponse :Messages.message.RxServerResponse , IEquatable<RxLeague_JoinSeasonResponse>
	{
		public const ushort messageId = 33405;





		public const bool fixedSize = false;

		public RxLeague_JoinSeasonResponse()
		{
		}
		
		public override bool IsFixedSize { get { return fixedSize; } }

		public override int GetBinarySize( DateTime __referenceDate )
		{
			return base.GetBinarySize( __referenceDate) 
				+ 0;
		}

		public override UInt16 Id { get { return messageId; } }

		public override void ToBinary( BinaryWriter __data, DateTime __referenceDate )
		{
			base.ToBinary( __data, __referenceDate);
		}

		public override void FromBinary( BinaryReader __data, DateTime __referenceDate )
		{
			base.FromBinary( __data, __referenceDate);
		}
		
		public override String ToString()
		{
			return "{ " + 
				base.ToString() + 
				"}";
		}
		
		public override bool Equals( System.Object obj )
		{
			if(obj is RxLeague_JoinSeasonResponse)
			{
				return Equals( (RxLeague_JoinSeasonResponse) obj );
			}
			
			return false;
		}
		
		public bool Equals( RxLeague_JoinSeasonResponse other  )
		{
			// This method adds no checks of its own, so the result is whatever the base comparison
			// returns for the inherited fields.
			if( !base.Equals( other ) ) { return false; }
			return true;
		}

		public override int GetHashCode()
		{
			int hash = base.GetHashCode();
			return hash;
		}
	}
}
