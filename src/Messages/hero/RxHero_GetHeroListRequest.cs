/*
 * A fixed-size request whose whole payload is one RxGukey naming the player whose heroes are
 * wanted. ToBinary writes the key and FromBinary reads it back. GetBinarySize returns the constant
 * 16 whatever the key holds. Equality and hashing use only playerGukey.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.hero
{
	/// <summary>
	/// Asks for the heroes of the player named by playerGukey.
	/// </summary>
	public class RxHero_GetHeroListRequest : RxNetMessageBase, IEquatable<RxHero_GetHeroListRequest>
	{
		public const ushort messageId = 45574;
		/// <summary>
		/// The 16 bytes are the single RxGukey that ToBinary writes. RxHero_FusionRequest counts
		/// the same 16 for its target key.
		/// </summary>
		public const int binarySize = 16;
		
		public const bool fixedSize = true;

		public RxGukey playerGukey;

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
		
		public RxHero_GetHeroListRequest() { }

		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
		{
			Write_RxGukey(__data, playerGukey);
		}
		public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
		{
			// FromBinary reads exactly the bytes that ToBinary writes, with nothing before or
			// after the key.
			playerGukey = Read_RxGukey(__data);
		}

		public override string ToString()
		{
			return "{ " +
			"playerGukey = " + NullableToString(playerGukey) +
			"; }";
		}

		public override bool Equals(object obj)
		{
			if (obj is RxHero_GetHeroListRequest) return Equals((RxHero_GetHeroListRequest)obj);
			return false;
		}

		public bool Equals(RxHero_GetHeroListRequest other)
		{
			if (!Equals(playerGukey, other.playerGukey)) return false;
			return true;
		}

		public override int GetHashCode()
		{
			unchecked {
				int hash = 17;
				// Starts from 17 because there is no base hash, then mixes in the key's hash.
				hash = hash * 23 + NullableGetHashCode(playerGukey);
				return hash;
			}
		}
	}
}
