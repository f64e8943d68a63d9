/*
 * A fixed-size request carrying a single RxGukey, friendAccountGukey. Writing and reading use the
 * base RxGukey helpers, and the size comes from the constant binarySize rather than from measuring
 * the value.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.friends
{
	public class RxFriends_GetFriendshipStatusRequest : RxNetMessageBase, IEquatable< RxFriends_GetFriendshipStatusRequest >
	{
		public RxGukey friendAccountGukey;
		public const ushort messageId = 29447;
		/// <summary>
		/// GetBinarySize returns this constant without consulting the key, so the byte count holds
		/// only while Write_RxGukey writes exactly 16 bytes. RxFriends_InvitationInfo relies on the
		/// same figure.
		/// </summary>
		public const int binarySize = 16;
		public const bool fixedSize = true;
		public RxFriends_GetFriendshipStatusRequest() : base() {}
		public override bool IsFixedSize { get { return true; } }
		public override int GetBinarySize(DateTime __referenceDate)
		{
			return binarySize;
		}
		public override ushort Id { get { return messageId; } }
		public override void ToBinary( BinaryWriter __data, DateTime __referenceDate )
		{
			Write_RxGukey( __data, friendAccountGukey );
		}
		public override void FromBinary( BinaryReader __data, DateTime __referenceDate )
		{
			friendAccountGukey = Read_RxGukey( __data );
		}
		public override string ToString()
		{
			return "{ friendAccountGukey = " + NullableToString( friendAccountGukey ) + "; }";
		}
		public override bool Equals( object obj )
		{
			return obj is RxFriends_GetFriendshipStatusRequest && Equals( ( RxFriends_GetFriendshipStatusRequest )obj );
		}
		public bool Equals( RxFriends_GetFriendshipStatusRequest other )
		{
			if ( !object.Equals( friendAccountGukey, other.friendAccountGukey ) ) { return false; }

			return true;
		}
		public override int GetHashCode()
		{
			int retVal = 17;
			// From the seed 17, the result is 391 plus the key's hash.
			retVal = retVal * 23 + NullableGetHashCode( friendAccountGukey );
			return retVal;
		}
	}
}
