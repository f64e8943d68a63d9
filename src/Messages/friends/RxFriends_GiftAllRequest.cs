/*
 * A fixed-size message with no payload, so its size is the zero constant and its read and write
 * leave the stream unchanged. Only its Id identifies it. With nothing to compare, all instances
 * are equal and hash to 17.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.friends
{
	public class RxFriends_GiftAllRequest : RxNetMessageBase, IEquatable< RxFriends_GiftAllRequest >
	{
		public const ushort messageId = 44784;
		public const int binarySize = 0;
		public const bool fixedSize = true;
		public RxFriends_GiftAllRequest() : base() {}
		public override bool IsFixedSize { get { return true; } }
		public override int GetBinarySize(DateTime __referenceDate)
		{
			return binarySize;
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
			// Null or another type gives false through the is test.
			return obj is RxFriends_GiftAllRequest && Equals( ( RxFriends_GiftAllRequest )obj );
		}
		public bool Equals( RxFriends_GiftAllRequest other )
		{

			return true;
		}
		public override int GetHashCode()
		{
			int retVal = 17;
			return retVal;
		}
	}
}
