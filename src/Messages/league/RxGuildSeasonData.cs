/*
 * Pairs a current and a previous guild season record and serializes them back to back, handing
 * size, writing and reading to each RxGuildSeasonInstanceData. The size varies because each part
 * carries strings, so GetBinarySize adds up the two parts' sizes. Both fields start as new
 * instances, so FromBinary fills existing objects in place rather than creating new ones.
 */
namespace Messages.league
{
	using System;
	using System.IO;
	using Engine.Network;

	public class RxGuildSeasonData :RxNetMessageBase , IEquatable<RxGuildSeasonData>
	{

		public const bool fixedSize = false;

		/// <summary>
		/// Created up front so that GetBinarySize, ToBinary and FromBinary can call into it without
		/// a null check. Setting it to null would make those calls throw.
		/// </summary>
		public RxGuildSeasonInstanceData currentData = new RxGuildSeasonInstanceData();

		public RxGuildSeasonInstanceData previousData = new RxGuildSeasonInstanceData();


		public RxGuildSeasonData()
		{
		}
		
		public override bool IsFixedSize { get { return fixedSize; } }

		public override int GetBinarySize( DateTime __referenceDate )
		{
			return 
				currentData.GetBinarySize( __referenceDate ) +
				previousData.GetBinarySize( __referenceDate ) +
				0;
		}

		public override void ToBinary( BinaryWriter __data, DateTime __referenceDate )
		{
			// The current record is written before the previous one, and FromBinary reads them in
			// the same order. Nothing in this method marks where one record ends, so the order
			// alone tells them apart.
			currentData.ToBinary( __data, __referenceDate );
			previousData.ToBinary( __data, __referenceDate );
		}

		public override void FromBinary( BinaryReader __data, DateTime __referenceDate )
		{
			currentData.FromBinary( __data, __referenceDate );
			previousData.FromBinary( __data, __referenceDate );
		}

		public override String ToString()
		{
			return "{ " + 
				"currentData = " + RxNetMessageBase.NullableToString( currentData ) +
				"; previousData = " + RxNetMessageBase.NullableToString( previousData ) +
				"; }";
		}
		
		public override bool Equals( System.Object obj )
		{
			if(obj is RxGuildSeasonData)
			{
				return Equals( (RxGuildSeasonData) obj );
			}
			
			return false;
		}
		
		public bool Equals( RxGuildSeasonData other  )
		{
			if( false == Object.Equals( currentData, other.currentData ) ) { return false; }
			if( false == Object.Equals( previousData, other.previousData ) ) { return false; }
			return true;
		}

		public override int GetHashCode()
		{
			int hash = 17;
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode( currentData );
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode( previousData );
			return hash;
		}
	}
}
