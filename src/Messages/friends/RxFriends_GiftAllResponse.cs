/*
 * A server response that extends the base fields with a date, lastGiftRollover, and a list of
 * strings, giftsRecipientsForDay. Serialization writes the base fields, then the string list, then
 * the date, and FromBinary reads in that same order. That order differs from the order in which
 * the fields are declared. The date's size and encoding both take the reference date passed in.
 * Equality and hashing cover the base response plus both fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Engine.Network;

namespace Messages.friends
{
	public class RxFriends_GiftAllResponse : Messages.message.RxServerResponse, IEquatable< RxFriends_GiftAllResponse >
	{
		public DateTime lastGiftRollover;
		public const ushort messageId = 39705;
		public const bool fixedSize = false;
		/// <summary>
		/// Starts empty, so a new response has no recipients. FromBinary replaces it with the list
		/// it reads.
		/// </summary>
		public List< string > giftsRecipientsForDay = new  List< string >();
		public RxFriends_GiftAllResponse() : base() {}
		public override bool IsFixedSize { get { return false; } }
		public override int GetBinarySize(DateTime __referenceDate)
		{
			return (
				  base.GetBinarySize(__referenceDate)
				+ GetSize_RxDate( lastGiftRollover, __referenceDate )
				+ GetSize_String_array( giftsRecipientsForDay )
			);
		}
		public override ushort Id { get { return messageId; } }
		public override void ToBinary( BinaryWriter __data, DateTime __referenceDate )
		{
			base.ToBinary( __data, __referenceDate );
			// The list comes before the date on the wire. Swapping these two lines without
			// swapping the matching lines in FromBinary would misread both fields.
			Write_String_array( __data, giftsRecipientsForDay );
			Write_RxDate( __data, lastGiftRollover, __referenceDate );
		}
		public override void FromBinary( BinaryReader __data, DateTime __referenceDate )
		{
			base.FromBinary( __data, __referenceDate );
			giftsRecipientsForDay = Read_String_array( __data );
			lastGiftRollover = Read_RxDate( __data, __referenceDate );
		}
		public override string ToString()
		{
			return "{ "
				 + base.ToString()
				 + "lastGiftRollover = " + NullableToString( lastGiftRollover )
				 + "; giftsRecipientsForDay = " + NullableToString<  string  >( giftsRecipientsForDay ) + "; }";
		}
		public override bool Equals( object obj )
		{
			return obj is RxFriends_GiftAllResponse && Equals( ( RxFriends_GiftAllResponse )obj );
		}
		public bool Equals( RxFriends_GiftAllResponse other )
		{
			if ( !base.Equals( other ) ) { return false; }
			if ( !object.Equals( lastGiftRollover, other.lastGiftRollover ) ) { return false; }
			// Compares the list item by item.
			if ( !RxNetMessageBase.Equals( giftsRecipientsForDay, other.giftsRecipientsForDay ) ) { return false; }

			return true;
		}
		public override int GetHashCode()
		{
			int retVal = base.GetHashCode();
			retVal = retVal * 23 + NullableGetHashCode( lastGiftRollover );
			retVal = retVal * 23 + NullableGetHashCode( giftsRecipientsForDay );
			return retVal;
		}
	}
}
