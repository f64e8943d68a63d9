/*
 * An empty message with no fields, so its size is zero and the type is marked fixed size. ToBinary
 * and FromBinary leave the stream untouched, and only its identifier distinguishes it.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.friends
{
	public class RxFriends_DisableFriendSearchRequest : RxNetMessageBase, IEquatable< RxFriends_DisableFriendSearchRequest >
	{
		public const ushort messageId = 53270;
		public const int binarySize = 0;
		public const bool fixedSize = true;
		public RxFriends_DisableFriendSearchRequest() : base() {}
		public override bool IsFixedSize { get { return true; } }
		public override int GetBinarySize(DateTime __referenceDate)
		{
			return 0;
		}
		public override ushort Id { get { return messageId; } }
		public override void ToBinary( BinaryWriter __data, DateTime __referenceDate )
		{
		}
		public override void FromBinary( BinaryReader __data, DateTime __referenceDate )
		{
		}
		public override string ToString()
		{
			return "{ }";
		}
		public override bool Equals( object obj )
		{
			return obj is RxFriends_DisableFriendSearchRequest && Equals( ( RxFriends_DisableFriendSearchRequest )obj );
		}
		public bool Equals( RxFriends_DisableFriendSearchRequest other )
		{

			return true;
		}
		public override int GetHashCode()
		{
			// Every instance hashes to 17, which keeps the hash in step with Equals treating any
			// two instances as equal.
			int retVal = 17;
			return retVal;
		}
	}
}
