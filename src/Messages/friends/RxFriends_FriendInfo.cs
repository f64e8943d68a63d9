/*
 * Pairs an account summary with a platform hero item and serializes them as one nested record. It
 * serves as the entry type of the account list in RxFriends_FindAccountsResponse and declares no
 * messageId or Id override. Its size is the sum of both parts, and equality and hashing combine
 * both parts.
 */
using System;
using System.IO;
using Engine.Network;

using Messages.account;
using Messages.hero;

namespace Messages.friends
{
	public class RxFriends_FriendInfo : RxNetMessageBase, IEquatable< RxFriends_FriendInfo >
	{
		public const bool fixedSize = false;
		/// <summary>
		/// Both parts are created up front, so sizing and writing can call into them on a new
		/// instance without a null reference.
		/// </summary>
		public RxAccount_PlayerSummary accountSummary = new  RxAccount_PlayerSummary();
		public RxItem_PlatformHeroItem platformHero = new  RxItem_PlatformHeroItem();
		public RxFriends_FriendInfo() : base() {}
		public override bool IsFixedSize { get { return false; } }
		public override int GetBinarySize(DateTime __referenceDate)
		{
			return (
				  accountSummary.GetBinarySize(__referenceDate)
				+ platformHero.GetBinarySize(__referenceDate)
			);
		}
		public override void ToBinary( BinaryWriter __data, DateTime __referenceDate )
		{
			// The hero is written before the summary, and FromBinary reads in that same order.
			// Changing one order without the other misaligns every byte that follows.
			platformHero.ToBinary( __data, __referenceDate );
			accountSummary.ToBinary( __data, __referenceDate );
		}
		public override void FromBinary( BinaryReader __data, DateTime __referenceDate )
		{
			platformHero.FromBinary( __data, __referenceDate );
			accountSummary.FromBinary( __data, __referenceDate );
		}
		public override string ToString()
		{
			return "{ accountSummary = " + NullableToString( accountSummary ) + "; platformHero = " + NullableToString( platformHero ) + "; }";
		}
		public override bool Equals( object obj )
		{
			return obj is RxFriends_FriendInfo && Equals( ( RxFriends_FriendInfo )obj );
		}
		public bool Equals( RxFriends_FriendInfo other )
		{
			if ( !object.Equals( accountSummary, other.accountSummary ) ) { return false; }
			if ( !object.Equals( platformHero, other.platformHero ) ) { return false; }

			return true;
		}
		public override int GetHashCode()
		{
			int retVal = 17;
			retVal = retVal * 23 + NullableGetHashCode( accountSummary );
			retVal = retVal * 23 + NullableGetHashCode( platformHero );
			return retVal;
		}
	}
}
