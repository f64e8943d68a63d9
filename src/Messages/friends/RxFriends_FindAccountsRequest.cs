/*
 * Carries one string, searchKey, as its entire payload. GetBinarySize, ToBinary and FromBinary
 * each handle only that string through the base string helpers, so the three agree as long as they
 * name the same field. FromBinary overwrites searchKey with the string it reads.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.friends
{
	public class RxFriends_FindAccountsRequest : RxNetMessageBase, IEquatable< RxFriends_FindAccountsRequest >
	{
		public string searchKey;
		public const ushort messageId = 41982;
		public const bool fixedSize = false;
		public RxFriends_FindAccountsRequest() : base() {}
		public override bool IsFixedSize { get { return false; } }
		public override int GetBinarySize(DateTime __referenceDate)
		{
			return GetSize_String( searchKey );
		}
		public override ushort Id { get { return messageId; } }
		public override void ToBinary( BinaryWriter __data, DateTime __referenceDate )
		{
			Write_String( __data, searchKey );
		}
		public override void FromBinary( BinaryReader __data, DateTime __referenceDate )
		{
			searchKey = Read_String( __data );
		}
		public override string ToString()
		{
			return "{ searchKey = " + NullableToString( searchKey ) + "; }";
		}
		public override bool Equals( object obj )
		{
			return obj is RxFriends_FindAccountsRequest && Equals( ( RxFriends_FindAccountsRequest )obj );
		}
		public bool Equals( RxFriends_FindAccountsRequest other )
		{
			// object.Equals counts two null keys as equal, and a null key against a non-null key
			// as unequal.
			if ( !object.Equals( searchKey, other.searchKey ) ) { return false; }

			return true;
		}
		public override int GetHashCode()
		{
			int retVal = 17;
			retVal = retVal * 23 + NullableGetHashCode( searchKey );
			return retVal;
		}
	}
}
