/*
 * A server response that appends a list of RxFriends_FriendInfo entries after the base response
 * fields. Each serialization method handles the base part first and the list second, so the reader
 * consumes bytes in the order the writer produced them. The reference date is passed on to the
 * list helpers for every entry. Equality and hashing also start from the base response and then
 * fold in the list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Engine.Network;

namespace Messages.friends
{
	public class RxFriends_FindAccountsResponse : Messages.message.RxServerResponse, IEquatable< RxFriends_FindAccountsResponse >
	{
		public const ushort messageId = 62058;
		public const bool fixedSize = false;
		/// <summary>
		/// Starts as an empty list, so a freshly built response carries zero entries until the
		/// caller fills it.
		/// </summary>
		public List< RxFriends_FriendInfo > accountInfos = new  List< RxFriends_FriendInfo >();
		public RxFriends_FindAccountsResponse() : base() {}
		public override bool IsFixedSize { get { return false; } }
		public override int GetBinarySize(DateTime __referenceDate)
		{
			return base.GetBinarySize(__referenceDate) + GetSize_object_array( accountInfos, __referenceDate );
		}
		public override ushort Id { get { return messageId; } }
		public override void ToBinary( BinaryWriter __data, DateTime __referenceDate )
		{
			base.ToBinary( __data, __referenceDate );
			Write_object_array( __data, accountInfos, __referenceDate );
		}
		public override void FromBinary( BinaryReader __data, DateTime __referenceDate )
		{
			base.FromBinary( __data, __referenceDate );
			// Assigns a new list rather than adding to the existing one.
			accountInfos = Read_object_array< RxFriends_FriendInfo >( __data, __referenceDate );
		}
		public override string ToString()
		{
			return "{ "
				 + base.ToString()
				 + "accountInfos = " + NullableToString<  RxFriends_FriendInfo  >( accountInfos ) + "; }";
		}
		public override bool Equals( object obj )
		{
			return obj is RxFriends_FindAccountsResponse && Equals( ( RxFriends_FindAccountsResponse )obj );
		}
		public bool Equals( RxFriends_FindAccountsResponse other )
		{
			if ( !base.Equals( other ) ) { return false; }
			// The list is compared item by item.
			if ( !RxNetMessageBase.Equals( accountInfos, other.accountInfos ) ) { return false; }

			return true;
		}
		public override int GetHashCode()
		{
			int retVal = base.GetHashCode();
			retVal = retVal * 23 + NullableGetHashCode( accountInfos );
			return retVal;
		}
	}
}
