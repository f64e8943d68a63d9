/*
 * A reply that carries two string lists after the RxServerResponse fields, ratedHeroes and
 * heroRatings. ToBinary writes the base, then ratedHeroes, then heroRatings, and FromBinary reads
 * them in that order. GetBinarySize sums the same three parts. The lists are written and read
 * separately, so any pairing between them relies on their order.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Engine.Network;

namespace Messages.hero
{
	/// <summary>
	/// Reply with the player's ratings: ratedHeroes and heroRatings are parallel lists.
	/// </summary>
	public class RxHero_GetPlayerHeroRatingsResponse : Messages.message.RxServerResponse, IEquatable<RxHero_GetPlayerHeroRatingsResponse>
	{
		public const ushort messageId = 10543;
		
		public const bool fixedSize = false;

		/// <summary>
		/// Nothing in this class ties the lengths of the two lists together. Callers keep index i
		/// of each list describing the same hero.
		/// </summary>
		public List<string> ratedHeroes = new List<string>();
		/// <summary>
		/// Starts empty. FromBinary replaces both lists with newly read ones.
		/// </summary>
		public List<string> heroRatings = new List<string>();

		public override bool IsFixedSize
		{
			get { return fixedSize; }
		}

		public override int GetBinarySize(DateTime __referenceDate)
		{
			// String arrays are sized without __referenceDate, and only the base uses it. The
			// total must cover the base and both arrays, exactly as ToBinary writes them.
			return base.GetBinarySize(__referenceDate) + GetSize_String_array(ratedHeroes) + GetSize_String_array(heroRatings);
		}

		public override UInt16 Id
		{
			get { return messageId; }
		}
		
		public RxHero_GetPlayerHeroRatingsResponse() { }

		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
		{
			base.ToBinary(__data, __referenceDate);
			// ratedHeroes must be written first. Swapping the two writes without swapping the
			// reads in FromBinary would exchange the lists on arrival.
			Write_String_array(__data, ratedHeroes);
			Write_String_array(__data, heroRatings);
		}
		public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
		{
			base.FromBinary(__data, __referenceDate);
			ratedHeroes = Read_String_array(__data);
			heroRatings = Read_String_array(__data);
		}

		public override string ToString()
		{
			return "{ " + base.ToString() +
			"ratedHeroes = " + NullableToString(ratedHeroes) +
			"; heroRatings = " + NullableToString(heroRatings) +
			"; }";
		}

		public override bool Equals(object obj)
		{
			if (obj is RxHero_GetPlayerHeroRatingsResponse) return Equals((RxHero_GetPlayerHeroRatingsResponse)obj);
			return false;
		}

		public bool Equals(RxHero_GetPlayerHeroRatingsResponse other)
		{
			if (!base.Equals(other)) return false;
			if (!Equals(ratedHeroes, other.ratedHeroes)) return false;
			if (!Equals(heroRatings, other.heroRatings)) return false;
			return true;
		}

		public override int GetHashCode()
		{
			unchecked {
				int hash = base.GetHashCode();
				hash = hash * 23 + NullableGetHashCode(ratedHeroes);
				// Each list's hash is mixed in separately, in declaration order, after the base
				// hash.
				hash = hash * 23 + NullableGetHashCode(heroRatings);
				return hash;
			}
		}
	}
}
