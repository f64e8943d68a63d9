/*
 * Holds five leaderboard statistics and serializes them as a fixed 28-byte record through the
 * RxNetMessageBase read and write helpers. ToBinary and FromBinary walk the fields in the same
 * order, which differs from the declaration order, so the two methods must change together. Unlike
 * the classes that declare a messageId, it overrides no Id, and equality and hashing cover all
 * five fields.
 */
namespace Messages.leaderboard
{
	using System;
	using System.IO;
	using Engine.Network;

	public class RxLeaderboardStats :RxNetMessageBase , IEquatable<RxLeaderboardStats>
	{


		public int size;
		public int mean;
		public int total;
		public long startDate;
		public long endDate;

		/// <summary>
		/// The sum of the wire fields: three int32 values at 4 bytes each plus two int64 values at
		/// 8 each gives 12 + 16 = 28. Adding a field or changing its type must update this number.
		/// </summary>
		public const int binarySize = 28;
		public const bool fixedSize = true;

		public RxLeaderboardStats()
		{
		}
		
		public override bool IsFixedSize { get { return fixedSize; } }

		public override int GetBinarySize( DateTime __referenceDate )
		{
			return binarySize;
		}

		public override void ToBinary( BinaryWriter __data, DateTime __referenceDate )
		{
			// The wire order is mean, startDate, endDate, total, size, and FromBinary reads in
			// exactly this order. Reordering either side shifts every later field.
			Write_int32( __data, mean);
			Write_int64( __data, startDate);
			Write_int64( __data, endDate);
			Write_int32( __data, total);
			Write_int32( __data, size);
		}

		public override void FromBinary( BinaryReader __data, DateTime __referenceDate )
		{
			mean = Read_int32( __data );
			startDate = Read_int64( __data );
			endDate = Read_int64( __data );
			total = Read_int32( __data );
			size = Read_int32( __data );
		}

		public override String ToString()
		{
			return "{ " + 
				"size = " + RxNetMessageBase.NullableToString( size ) +
				"; mean = " + RxNetMessageBase.NullableToString( mean ) +
				"; total = " + RxNetMessageBase.NullableToString( total ) +
				"; startDate = " + RxNetMessageBase.NullableToString( startDate ) +
				"; endDate = " + RxNetMessageBase.NullableToString( endDate ) +
				"; }";
		}
		
		public override bool Equals( System.Object obj )
		{
			if(obj is RxLeaderboardStats)
			{
				return Equals( (RxLeaderboardStats) obj );
			}
			
			return false;
		}
		
		public bool Equals( RxLeaderboardStats other  )
		{
			if( false == Object.Equals( size, other.size ) ) { return false; }
			if( false == Object.Equals( mean, other.mean ) ) { return false; }
			if( false == Object.Equals( total, other.total ) ) { return false; }
			if( false == Object.Equals( startDate, other.startDate ) ) { return false; }
			if( false == Object.Equals( endDate, other.endDate ) ) { return false; }
			return true;
		}

		public override int GetHashCode()
		{
			int hash = 17;
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode( size );
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode( mean );
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode( total );
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode( startDate );
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode( endDate );
			return hash;
		}
	}
}
