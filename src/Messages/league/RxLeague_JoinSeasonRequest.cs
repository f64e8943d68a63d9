/*
 * Request with message ID 21636 that carries no payload: its binary size is zero and ToBinary and
 * FromBinary do nothing. Every instance equals every other and hashes to 17, so only the ID sets
 * it apart on the wire.
 */
namespace Messages.league
{
	using System;
	using System.IO;
	using Engine.Network;
	
	public class RxLeague_JoinSeasonRequest :RxNetMessageBase , IEquatable<RxLeague_JoinSeasonRequest>
	{
		/// <summary>
		/// This is the value that Id returns. No body bytes follow it, so it is all that identifies
		/// this request.
		/// </summary>
		public const ushort messageId = 21636;




		public const int binarySize = 0;
		public const bool fixedSize = true;

		public RxLeague_JoinSeasonRequest()
		{
		}
		
		public override bool IsFixedSize { get { return fixedSize; } }

		public override int GetBinarySize( DateTime __referenceDate )
		{
			return binarySize;
		}

		public override UInt16 Id { get { return messageId; } }

		public override void ToBinary( BinaryWriter __data, DateTime __referenceDate )
		{
		}

		public override void FromBinary( BinaryReader __data, DateTime __referenceDate )
		{
		}
		
		public override String ToString()
		{
			return "{ " + 
				"}";
		}
		
		public override bool Equals( System.Object obj )
		{
			if(obj is RxLeague_JoinSeasonRequest)
			{
				return Equals( (RxLeague_JoinSeasonRequest) obj );
			}
			
			return false;
		}
		
		public bool Equals( RxLeague_JoinSeasonRequest other  )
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
