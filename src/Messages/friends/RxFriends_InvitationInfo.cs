/*
 * Wraps a single RxGukey as a 16-byte fixed-size record, which RxFriends_InvitationRequestMessage
 * embeds as receivedInvitation. It declares no messageId and no Id override. Its size is the
 * constant binarySize, and writing and reading go through the base RxGukey helpers.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.friends
{
	public class RxFriends_InvitationInfo : RxNetMessageBase, IEquatable< RxFriends_InvitationInfo >
	{
		public RxGukey friendAccountGukey;
		/// <summary>
		/// RxFriends_InvitationRequestMessage adds the literal 16 to its base size for this record,
		/// so the two values must change together.
		/// </summary>
		public const int binarySize = 16;
		public const bool fixedSize = true;
		public RxFriends_InvitationInfo() : base() {}
		public override bool IsFixedSize { get { return true; } }
		public override int GetBinarySize(DateTime __referenceDate)
		{
			return binarySize;
		}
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
			return obj is RxFriends_InvitationInfo && Equals( ( RxFriends_InvitationInfo )obj );
		}
		public bool Equals( RxFriends_InvitationInfo other )
		{
			if ( !object.Equals( friendAccountGukey, other.friendAccountGukey ) ) { return false; }

			return true;
		}
		public override int GetHashCode()
		{
			int retVal = 17;
			retVal = retVal * 23 + NullableGetHashCode( friendAccountGukey );
			return retVal;
		}
	}
}
