/*
 * A server response that follows the base response fields with a list of RxItem_PlatformHeroItem
 * entries. GetBinarySize adds the list's size to the base size. ToBinary and FromBinary handle the
 * base part before the list, so both directions agree on byte order, and the reference date is
 * passed on for every entry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Engine.Network;

using Messages.hero;

namespace Messages.friends
{
	public class RxFriends_GetPlatformHeroesResponse : Messages.message.RxServerResponse, IEquatable< RxFriends_GetPlatformHeroesResponse >
	{
		public const ushort messageId = 64658;
		public const bool fixedSize = false;
		/// <summary>
		/// Initialized empty, so a new response serializes with zero heroes until entries are
		/// added.
		/// </summary>
		public List< RxItem_PlatformHeroItem > platformHeroes = new  List< RxItem_PlatformHeroItem >();
		public RxFriends_GetPlatformHeroesResponse() : base() {}
		public override bool IsFixedSize { get { return false; } }
		public override int GetBinarySize(DateTime __referenceDate)
		{
			return base.GetBinarySize(__referenceDate) + GetSize_object_array( platformHeroes, __referenceDate );
		}
		public override ushort Id { get { return messageId; } }
		public override void ToBinary( BinaryWriter __data, DateTime __referenceDate )
		{
			base.ToBinary( __data, __referenceDate );
			Write_object_array( __data, platformHeroes, __referenceDate );
		}
		public override void FromBinary( BinaryReader __data, DateTime __referenceDate )
		{
			base.FromBinary( __data, __referenceDate );
			// Replaces the list reference with the one just read, so a list obtained before
			// reading no longer belongs to the message.
			platformHeroes = Read_object_array< RxItem_PlatformHeroItem >( __data, __referenceDate );
		}
		public override string ToString()
		{
			return "{ "
				 + base.ToString()
				 + "platformHeroes = " + NullableToString<  RxItem_PlatformHeroItem  >( platformHeroes ) + "; }";
		}
		public override bool Equals( object obj )
		{
			return obj is RxFriends_GetPlatformHeroesResponse && Equals( ( RxFriends_GetPlatformHeroesResponse )obj );
		}
		public bool Equals( RxFriends_GetPlatformHeroesResponse other )
		{
			if ( !base.Equals( other ) ) { return false; }
			// Compares the list item by item.
			if ( !RxNetMessageBase.Equals( platformHeroes, other.platformHeroes ) ) { return false; }

			return true;
		}
		public override int GetHashCode()
		{
			int retVal = base.GetHashCode();
			// The list hash is folded in after the base hash: a base hash of 5 gives 5 * 23 + h =
			// 115 + h.
			retVal = retVal * 23 + NullableGetHashCode( platformHeroes );
			return retVal;
		}
	}
}
