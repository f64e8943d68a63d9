/*
 * Serializes a request whose body is a single string list: ToBinary writes it with
 * Write_String_array, FromBinary reads it back in place, and GetBinarySize reports the bytes
 * written. It derives from RxNetMessageBase rather than RxServerResponse, so no base fields come
 * before the list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Engine.Network;

namespace Messages.friends
{
	/// <summary>
	/// Request listing hero gukeys as strings rather than as fixed 16-byte gukeys.
	/// </summary>
	public class RxFriends_GetPlatformHeroesRequest : RxNetMessageBase, IEquatable< RxFriends_GetPlatformHeroesRequest >
	{
		public const ushort messageId = 54178;
		public const bool fixedSize = false;
		/// <summary>
		/// Starts empty, and FromBinary replaces it with a new list rather than filling it.
		/// </summary>
		public List< string > heroGukeys = new  List< string >();
		public RxFriends_GetPlatformHeroesRequest() : base() {}
		public override bool IsFixedSize { get { return false; } }
		public override int GetBinarySize(DateTime __referenceDate)
		{
			// Size must track Write_String_array for the same list.
			return GetSize_String_array( heroGukeys );
		}
		public override ushort Id { get { return messageId; } }
		public override void ToBinary( BinaryWriter __data, DateTime __referenceDate )
		{
			// The reference date is not passed on, because string arrays take none.
			Write_String_array( __data, heroGukeys );
		}
		public override void FromBinary( BinaryReader __data, DateTime __referenceDate )
		{
			heroGukeys = Read_String_array( __data );
		}
		public override string ToString()
		{
			return "{ heroGukeys = " + NullableToString<  string  >( heroGukeys ) + "; }";
		}
		public override bool Equals( object obj )
		{
			return obj is RxFriends_GetPlatformHeroesRequest && Equals( ( RxFriends_GetPlatformHeroesRequest )obj );
		}
		public bool Equals( RxFriends_GetPlatformHeroesRequest other )
		{
			// Compares the list item by item.
			if ( !RxNetMessageBase.Equals( heroGukeys, other.heroGukeys ) ) { return false; }

			return true;
		}
		public override int GetHashCode()
		{
			// Seeded with 17 instead of base.GetHashCode(), so the hash depends only on the list.
			int retVal = 17;
			retVal = retVal * 23 + NullableGetHashCode( heroGukeys );
			return retVal;
		}
	}
}
