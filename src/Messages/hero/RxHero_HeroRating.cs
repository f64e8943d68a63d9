/*
 * Defines a fixed-size record of three vote counts that another message embeds. Each count is a
 * 32-bit integer written in the order high, mid, low, which gives the 12 bytes of binarySize: 3 ×
 * 4 = 12. FromBinary must read them back in that same order.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.hero
{
	/// <summary>
	/// Vote counts for one hero, nested in RxHero_GetHeroRatingResponse. It has no message id.
	/// </summary>
	public class RxHero_HeroRating : RxNetMessageBase, IEquatable<RxHero_HeroRating>
	{
		/// <summary>
		/// Must match the three Write_int32 calls in ToBinary, so adding a field means updating
		/// this constant too.
		/// </summary>
		public const int binarySize = 12;
		
		public const bool fixedSize = true;

		public int highRatingCount;
		public int midRatingCount;
		public int lowRatingCount;

		public override bool IsFixedSize
		{
			get { return fixedSize; }
		}

		public override int GetBinarySize(DateTime __referenceDate)
		{
			return binarySize;
		}
		
		public RxHero_HeroRating() { }

		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
		{
			Write_int32(__data, highRatingCount);
			Write_int32(__data, midRatingCount);
			Write_int32(__data, lowRatingCount);
		}
		public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
		{
			highRatingCount = Read_int32(__data);
			midRatingCount = Read_int32(__data);
			lowRatingCount = Read_int32(__data);
		}

		public override string ToString()
		{
			return "{ " +
			"highRatingCount = " + NullableToString(highRatingCount) +
			"; midRatingCount = " + NullableToString(midRatingCount) +
			"; lowRatingCount = " + NullableToString(lowRatingCount) +
			"; }";
		}

		public override bool Equals(object obj)
		{
			if (obj is RxHero_HeroRating) return Equals((RxHero_HeroRating)obj);
			return false;
		}

		public bool Equals(RxHero_HeroRating other)
		{
			if (!Equals(highRatingCount, other.highRatingCount)) return false;
			if (!Equals(midRatingCount, other.midRatingCount)) return false;
			if (!Equals(lowRatingCount, other.lowRatingCount)) return false;
			return true;
		}

		/// <summary>
		/// Each step multiplies the running hash by 23 before adding the next count, so every count
		/// is weighted by its position and not just by its value.
		/// </summary>
		public override int GetHashCode()
		{
			unchecked {
				int hash = 17;
				hash = hash * 23 + NullableGetHashCode(highRatingCount);
				hash = hash * 23 + NullableGetHashCode(midRatingCount);
				hash = hash * 23 + NullableGetHashCode(lowRatingCount);
				return hash;
			}
		}
	}
}
