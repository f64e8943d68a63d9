/*
 * A server response type that adds no fields of its own, so its size, bytes, text form, equality
 * and hash all come from RxServerResponse. Each override simply calls the base version. The wire
 * form is therefore exactly the base response's bytes, and only the identifier that Id reports,
 * 22115, sets it apart.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.friends
{
	public class RxFriends_DeleteFriendshipResponse : Messages.message.RxServerResponse, IEquatable< RxFriends_DeleteFriendshipResponse >
	{
		public const ushort messageId = 22115;
		public const bool fixedSize = false;
		public RxFriends_DeleteFriendshipResponse() : base() {}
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
			return "{ "
				 + base.ToString()
				 + "}";
		}
		public override bool Equals( object obj )
		{
			// A null argument or one of another type fails the is test, so the method returns
			// false before any cast is tried.
			return obj is RxFriends_DeleteFriendshipResponse && Equals( ( RxFriends_DeleteFriendshipResponse )obj );
		}
		public bool Equals( RxFriends_DeleteFriendshipResponse other )
		{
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
