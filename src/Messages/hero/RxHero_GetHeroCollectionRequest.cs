/*
 * A request with an empty payload. It reports a size of zero, writes and reads nothing, and is
 * told apart only by its Id. Because it has no fields, any two instances are equal and hash to 17,
 * which keeps Equals and GetHashCode consistent.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.hero
{
	/// <summary>
	/// Request with no payload for the player's hero collection strings.
	/// </summary>
	public class RxHero_GetHeroCollectionRequest : RxNetMessageBase, IEquatable<RxHero_GetHeroCollectionRequest>
	{
		public const ushort messageId = 30478;
		public const int binarySize = 0;
		
		/// <summary>
		/// IsFixedSize returns this constant, and GetBinarySize returns binarySize. Together they
		/// say the message always occupies zero payload bytes.
		/// </summary>
		public const bool fixedSize = true;

		public override bool IsFixedSize
		{
			get { return fixedSize; }
		}

		public override int GetBinarySize(DateTime __referenceDate)
		{
			return binarySize;
		}

		public override UInt16 Id
		{
			get { return messageId; }
		}
		
		public RxHero_GetHeroCollectionRequest() { }

		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
		{
		}
		public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
		{
		}

		public override string ToString()
		{
			return "{ }";
		}

		public override bool Equals(object obj)
		{
			if (obj is RxHero_GetHeroCollectionRequest) return Equals((RxHero_GetHeroCollectionRequest)obj);
			return false;
		}

		public bool Equals(RxHero_GetHeroCollectionRequest other)
		{
			return true;
		}

		public override int GetHashCode()
		{
			unchecked {
				int hash = 17;
				return hash;
			}
		}
	}
}
