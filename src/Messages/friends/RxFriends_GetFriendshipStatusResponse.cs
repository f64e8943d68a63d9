/*
 * A server response with no fields beyond those of RxServerResponse. Size, serialization, text
 * form, equality and hashing are each delegated to the base, so only the identifier it reports
 * differs.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.friends
{
	public class RxFriends_GetFriendshipStatusResponse : Messages.message.RxServerResponse, IEquatable< RxFriends_GetFriendshipStatusResponse >
	{
		public const ushort messageId = 1133;
		public const bool fixedSize = false;
		public RxFriends_GetFriendshipStatusResponse() : base() {}
		public override bool IsFixedSize { get { return false; } }
		public override int GetBinarySize(DateTime __referenceDate)
		{
			return base.GetBinarySize(__referenceDate);
		}
		public override ushort Id { get { return messageId; } }
		public override void ToBinary( BinaryWriter __data, DateTime __referenceDate )
		{
			base.ToBinary( __data, __referenceDate );
		}
		public override void FromBinary( BinaryReader __data, DateTime __referenceDate )
		{
			base.FromBinary( __data, __referenceDate );
		}
		public override string ToString()
		{
			// Wraps the base text in braces, giving "{ " + base text + "}" with no field list of
			// its own.
			return "{ "
				 + base.ToString()
				 + "}";
		}
		public override bool Equals( object obj )
		{
			return obj is RxFriends_GetFriendshipStatusResponse && Equals( ( RxFriends_GetFriendshipStatusResponse )obj );
		}
		public bool Equals( RxFriends_GetFriendshipStatusResponse other )
		{
			// Once the base fields match there is nothing else to compare, so the result is true.
			if ( !base.Equals( other ) ) { return false; }

			return true;
		}
		public override int GetHashCode()
		{
			int retVal = base.GetHashCode();
			return retVal;
		}
	}
}
