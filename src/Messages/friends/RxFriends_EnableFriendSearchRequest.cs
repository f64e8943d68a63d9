/*
 * A message whose only payload is the locale string. Size, write and read all use the base string
 * helpers on that one field, so the wire form is just the encoded string. Because that length
 * varies, the type reports itself as not fixed size.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.friends
{
	public class RxFriends_EnableFriendSearchRequest : RxNetMessageBase, IEquatable< RxFriends_EnableFriendSearchRequest >
	{
		public string locale;
		public const ushort messageId = 58422;
		public const bool fixedSize = false;
		public RxFriends_EnableFriendSearchRequest() : base() {}
		public override bool IsFixedSize { get { return false; } }
		public override int GetBinarySize(DateTime __referenceDate)
		{
			return GetSize_String( locale );
		}
		public override ushort Id { get { return messageId; } }
		public override void ToBinary( BinaryWriter __data, DateTime __referenceDate )
		{
			Write_String( __data, locale );
		}
		public override void FromBinary( BinaryReader __data, DateTime __referenceDate )
		{
			locale = Read_String( __data );
		}
		public override string ToString()
		{
			return "{ locale = " + NullableToString( locale ) + "; }";
		}
		public override bool Equals( object obj )
		{
			return obj is RxFriends_EnableFriendSearchRequest && Equals( ( RxFriends_EnableFriendSearchRequest )obj );
		}
		public bool Equals( RxFriends_EnableFriendSearchRequest other )
		{
			if ( !object.Equals( locale, other.locale ) ) { return false; }

			return true;
		}
		public override int GetHashCode()
		{
			int retVal = 17;
			// From the seed 17, the result is 17 * 23 + h = 391 + h, where h is
			// NullableGetHashCode of locale.
			retVal = retVal * 23 + NullableGetHashCode( locale );
			return retVal;
		}
	}
}
