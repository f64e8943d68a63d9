/*
 * A server response that carries one RxFriends_InvitationInfo after the base response fields.
 * Serialization handles the base part first, then lets the nested record's own ToBinary and
 * FromBinary handle its bytes. Equality and hashing combine the base result with that record.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.friends
{
	public class RxFriends_InvitationRequestMessage : Messages.message.RxServerResponse, IEquatable< RxFriends_InvitationRequestMessage >
	{
		public const ushort messageId = 60546;
		public const bool fixedSize = false;
		/// <summary>
		/// Created at construction, so ToBinary and FromBinary can call into it directly.
		/// FromBinary fills this existing instance rather than replacing it.
		/// </summary>
		public RxFriends_InvitationInfo receivedInvitation = new  RxFriends_InvitationInfo();
		public RxFriends_InvitationRequestMessage() : base() {}
		public override bool IsFixedSize { get { return false; } }
		public override int GetBinarySize(DateTime __referenceDate)
		{
			// 16 is the nested record's fixed size, so a base size of 10 gives 26 bytes in total.
			return base.GetBinarySize(__referenceDate) + 16;
		}
		public override ushort Id { get { return messageId; } }
		public override void ToBinary( BinaryWriter __data, DateTime __referenceDate )
		{
			base.ToBinary( __data, __referenceDate );
			receivedInvitation.ToBinary( __data, __referenceDate );
		}
		public override void FromBinary( BinaryReader __data, DateTime __referenceDate )
		{
			base.FromBinary( __data, __referenceDate );
			receivedInvitation.FromBinary( __data, __referenceDate );
		}
		public override string ToString()
		{
			return "{ "
				 + base.ToString()
				 + "receivedInvitation = " + NullableToString( receivedInvitation ) + "; }";
		}
		public override bool Equals( object obj )
		{
			return obj is RxFriends_InvitationRequestMessage && Equals( ( RxFriends_InvitationRequestMessage )obj );
		}
		public bool Equals( RxFriends_InvitationRequestMessage other )
		{
			if ( !base.Equals( other ) ) { return false; }
			if ( !object.Equals( receivedInvitation, other.receivedInvitation ) ) { return false; }

			return true;
		}
		public override int GetHashCode()
		{
			int retVal = base.GetHashCode();
			retVal = retVal * 23 + NullableGetHashCode( receivedInvitation );
			return retVal;
		}
	}
}
