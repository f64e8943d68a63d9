/*
 * Reads and writes a season identifier followed by its list of event entries in a binary stream.
 * GetBinarySize adds the string size to the size of the list, and ToBinary writes the two in the
 * order FromBinary reads them. Equals and GetHashCode cover the same two fields.
 */
namespace Messages.league
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using Engine.Network;

	/// <summary>
	/// A season identifier followed by its list of event entries.
	/// </summary>
	public class RxSeasonData :RxNetMessageBase , IEquatable<RxSeasonData>
	{


		public string seasonID;
		/// <summary>
		/// Starts as an empty list, so a new instance holds zero events rather than null.
		/// </summary>
		public List<RxSeasonEventData> eventData = new List<RxSeasonEventData>();

		/// <summary>
		/// False because both the string and the event list vary in length, so there is no
		/// binarySize constant.
		/// </summary>
		public const bool fixedSize = false;

		public RxSeasonData()
		{
		}
		
		public override bool IsFixedSize { get { return fixedSize; } }

		public override int GetBinarySize( DateTime __referenceDate )
		{
			return 
				RxSeasonData.GetSize_String( seasonID ) + 
				RxSeasonData.GetSize_object_array<RxSeasonEventData>( eventData, __referenceDate ) + 
				0;
		}

		public override void ToBinary( BinaryWriter __data, DateTime __referenceDate )
		{
			Write_String( __data, seasonID);
			Write_object_array<RxSeasonEventData>( __data, eventData, __referenceDate);
		}

		public override void FromBinary( BinaryReader __data, DateTime __referenceDate )
		{
			seasonID = Read_String( __data );
			// Assigns a new list from the reader, replacing the existing one rather than appending
			// to it.
			eventData = Read_object_array<RxSeasonEventData>( __data, __referenceDate );
		}

		public override String ToString()
		{
			return "{ " + 
				"seasonID = " + RxNetMessageBase.NullableToString( seasonID ) +
				"; eventData = " + RxNetMessageBase.NullableToString<RxSeasonEventData>( eventData ) +
				"; }";
		}
		
		public override bool Equals( System.Object obj )
		{
			if(obj is RxSeasonData)
			{
				return Equals( (RxSeasonData) obj );
			}
			
			return false;
		}
		
		public bool Equals( RxSeasonData other  )
		{
			if( false == Object.Equals( seasonID, other.seasonID ) ) { return false; }
			// Compares the event lists element by element.
			if( false == RxNetMessageBase.Equals( eventData, other.eventData ) ) { return false; }
			return true;
		}

		public override int GetHashCode()
		{
			int hash = 17;
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode( seasonID );
			// Equals compares the list through RxNetMessageBase.Equals, so equal instances hash
			// alike only if this hash agrees with that comparison.
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode( eventData );
			return hash;
		}
	}
}
