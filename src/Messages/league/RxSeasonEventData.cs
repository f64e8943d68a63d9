/*
 * Records a season event as an event ID string, an item key of type RxGukey and a scored flag, and
 * serializes them in that order. The size varies with the ID string. GetBinarySize counts the item
 * key as two 8-byte blocks and the flag as one byte.
 */
namespace Messages.league
{
	using System;
	using System.IO;
	using Engine.Network;

	public class RxSeasonEventData :RxNetMessageBase , IEquatable<RxSeasonEventData>
	{


		public string eventID;
		public RxGukey itemID;
		public bool scored;

		public const bool fixedSize = false;

		public RxSeasonEventData()
		{
		}
		
		public override bool IsFixedSize { get { return fixedSize; } }

		public override int GetBinarySize( DateTime __referenceDate )
		{
			// For example, if GetSize_String reports 10 bytes for the ID, the total is 10 + 8 + 8
			// + 1 = 27. The two 8s are the bytes set aside for the RxGukey, so they must match
			// what Write_RxGukey actually writes.
			return 
				RxSeasonEventData.GetSize_String( eventID ) + 
				8 + 
				8 + 
				1 + 
				0;
		}

		public override void ToBinary( BinaryWriter __data, DateTime __referenceDate )
		{
			Write_String( __data, eventID);
			Write_RxGukey( __data, itemID);
			Write_boolean( __data, scored);
		}

		public override void FromBinary( BinaryReader __data, DateTime __referenceDate )
		{
			eventID = Read_String( __data );
			itemID = Read_RxGukey( __data );
			scored = Read_boolean( __data );
		}

		public override String ToString()
		{
			return "{ " + 
				"eventID = " + RxNetMessageBase.NullableToString( eventID ) +
				"; itemID = " + RxNetMessageBase.NullableToString( itemID ) +
				"; scored = " + RxNetMessageBase.NullableToString( scored ) +
				"; }";
		}
		
		public override bool Equals( System.Object obj )
		{
			if(obj is RxSeasonEventData)
			{
				return Equals( (RxSeasonEventData) obj );
			}
			
			return false;
		}
		
		public bool Equals( RxSeasonEventData other  )
		{
			if( false == Object.Equals( eventID, other.eventID ) ) { return false; }
			if( false == Object.Equals( itemID, other.itemID ) ) { return false; }
			if( false == Object.Equals( scored, other.scored ) ) { return false; }
			return true;
		}

		public override int GetHashCode()
		{
			int hash = 17;
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode( eventID );
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode( itemID );
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode( scored );
			return hash;
		}
	}
}
