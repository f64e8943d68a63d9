/*
 * Describes one guild season entry, made of a season ID, a league type and a shard ID, and
 * serializes it with a variable size. GetBinarySize adds the sizes that GetSize_String reports for
 * the two strings to one byte for the league type. On the wire the league type sits between the
 * two strings, and FromBinary reads the fields back in that same order.
 */
namespace Messages.league
{
	using System;
	using System.IO;
	using Engine.Network;

	public class RxGuildSeasonInstanceData :RxNetMessageBase , IEquatable<RxGuildSeasonInstanceData>
	{


		public string seasonID;
		public RxLeague_LeagueType leagueType;
		public string shardID;

		public const bool fixedSize = false;

		public RxGuildSeasonInstanceData()
		{
		}
		
		public override bool IsFixedSize { get { return fixedSize; } }

		public override int GetBinarySize( DateTime __referenceDate )
		{
			// The trailing 1 is the league type, which ToBinary narrows to a single byte. For
			// example, if GetSize_String gave 10 and 6 for the two strings, the total would be 17.
			return 
				RxGuildSeasonInstanceData.GetSize_String( seasonID ) + 
				RxGuildSeasonInstanceData.GetSize_String( shardID ) + 
				1;
		}

		public override void ToBinary( BinaryWriter __data, DateTime __referenceDate )
		{
			Write_String( __data, seasonID);
			// The enum is cast to byte, so only 8 bits reach the wire. FromBinary casts that byte
			// straight back to RxLeague_LeagueType without checking that it names a defined
			// member.
			Write_uint8( __data, (byte)leagueType);
			Write_String( __data, shardID);
		}

		public override void FromBinary( BinaryReader __data, DateTime __referenceDate )
		{
			seasonID = Read_String( __data );
			leagueType = (RxLeague_LeagueType)( Read_uint8( __data ) );
			shardID = Read_String( __data );
		}

		public override String ToString()
		{
			return "{ " + 
				"seasonID = " + RxNetMessageBase.NullableToString( seasonID ) +
				"; leagueType = " + RxNetMessageBase.NullableToString( leagueType ) +
				"; shardID = " + RxNetMessageBase.NullableToString( shardID ) +
				"; }";
		}
		
		public override bool Equals( System.Object obj )
		{
			if(obj is RxGuildSeasonInstanceData)
			{
				return Equals( (RxGuildSeasonInstanceData) obj );
			}
			
			return false;
		}
		
		public bool Equals( RxGuildSeasonInstanceData other  )
		{
			if( false == Object.Equals( seasonID, other.seasonID ) ) { return false; }
			if( false == Object.Equals( leagueType, other.leagueType ) ) { return false; }
			if( false == Object.Equals( shardID, other.shardID ) ) { return false; }
			return true;
		}

		public override int GetHashCode()
		{
			int hash = 17;
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode( seasonID );
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode( leagueType );
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode( shardID );
			return hash;
		}
	}
}
