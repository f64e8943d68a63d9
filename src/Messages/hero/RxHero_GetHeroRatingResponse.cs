/*
 * A reply that carries one RxHero_HeroRating object after the RxServerResponse fields. ToBinary
 * writes the base and then the rating, and FromBinary reads them in that order. FromBinary fills
 * the existing rating object in place. GetBinarySize adds the rating's own size to the base size.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.hero
{
	/// <summary>
	/// Reply with the community vote counts for the requested hero.
	/// </summary>
	public class RxHero_GetHeroRatingResponse : Messages.message.RxServerResponse, IEquatable<RxHero_GetHeroRatingResponse>
	{
		public const ushort messageId = 7597;
		
		public const bool fixedSize = false;

		/// <summary>
		/// Created up front because FromBinary calls rating.FromBinary on it. The object is filled,
		/// not replaced, so references to it see the newly read values.
		/// </summary>
		public RxHero_HeroRating rating = new RxHero_HeroRating();

		public override bool IsFixedSize
		{
			get { return fixedSize; }
		}

		public override int GetBinarySize(DateTime __referenceDate)
		{
			// The size is the base size plus the rating's own size, reported by the rating itself.
			// If the rating's layout changes, this total follows without edits here.
			return base.GetBinarySize(__referenceDate) + rating.GetBinarySize(__referenceDate);
		}

		public override UInt16 Id
		{
			get { return messageId; }
		}
		
		public RxHero_GetHeroRatingResponse() { }

		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
		{
			base.ToBinary(__data, __referenceDate);
			rating.ToBinary(__data, __referenceDate);
		}
		public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
		{
			base.FromBinary(__data, __referenceDate);
			// The rating is read only after the base part, matching the write order in ToBinary.
			rating.FromBinary(__data, __referenceDate);
		}

		public override string ToString()
		{
			return "{ " + base.ToString() +
			"rating = " + NullableToString(rating) +
			"; }";
		}

		public override bool Equals(object obj)
		{
			if (obj is RxHero_GetHeroRatingResponse) return Equals((RxHero_GetHeroRatingResponse)obj);
			return false;
		}

		public bool Equals(RxHero_GetHeroRatingResponse other)
		{
			if (!base.Equals(other)) return false;
			// The two-argument Equals call defers to the rating's own Equals, so two replies match
			// when their ratings compare equal, not only when they are the same object.
			if (!Equals(rating, other.rating)) return false;
			return true;
		}

		public override int GetHashCode()
		{
			unchecked {
				int hash = base.GetHashCode();
				hash = hash * 23 + NullableGetHashCode(rating);
				return hash;
			}
		}
	}
}
