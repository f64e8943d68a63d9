/*
 * Describes a season by its ID, with start and end timestamps held as 64-bit integers. It
 * serializes the string first and then the two int64 values. The size varies with the ID string,
 * so GetBinarySize asks GetSize_String for the string part and adds 8 bytes for each timestamp.
 */
namespace Messages.league
{
	using System;
	using System.IO;
	using Engine.Network;

	public class RxSeason :RxNetMessageBase , IEquatable<RxSeason>
	{


		public string seasonID;
		public long startDate;
		public long endDate;

		public const bool fixedSize = false;

		public RxSeason()
		{
		}
		
		public override bool IsFixedSize { get { return fixedSize; } }

		public override int GetBinarySize( DateTime __referenceDate )
		{
			// For example, if GetSize_String returned 12 for the ID, the total is 12 + 8 + 8 + 0 =
			// 28. The trailing 0 adds nothing.
			return 
				RxSeason.GetSize_String( seasonID ) + 
				8 + 
				8 + 
				0;
		}

		public override void ToBinary( BinaryWriter __data, DateTime __referenceDate )
		{
			Write_String( __data, seasonID);
			Write_int64( __data, startDate);
			Write_int64( __data, endDate);
		}

		public override void FromBinary( BinaryReader __data, DateTime __referenceDate )
		{
			seasonID = Read_String( __data );
			// The timestamps are read in the order they were written, startDate then endDate. Both
			// are plain int64 values, so swapping these lines would quietly exchange the two
			// dates.
			startDate = Read_int64( __data );
			endDate = Read_int64( __data );
		}

		public override String ToString()
		{
			return "{ " + 
				"seasonID = " + RxNetMessageBase.NullableToString( seasonID ) +
				"; startDate = " + RxNetMessageBase.NullableToString( startDate ) +
				"; endDate = " + RxNetMessageBase.NullableToString( endDate ) +
				"; }";
		}
		
		public override bool Equals( System.Object obj )
		{
			if(obj is RxSeason)
			{
				return Equals( (RxSeason) obj );
			}
			
			return false;
		}
		
		public bool Equals( RxSeason other  )
		{
			if( false == Object.Equals( seasonID, other.seasonID ) ) { return false; }
			if( false == Object.Equals( startDate, other.startDate ) ) { return false; }
			if( false == Object.Equals( endDate, other.endDate ) ) { return false; }
			return true;
		}

		public override int GetHashCode()
		{
			int hash = 17;
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode( seasonID );
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode( startDate );
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode( endDate );
			return hash;
		}
	}
}
