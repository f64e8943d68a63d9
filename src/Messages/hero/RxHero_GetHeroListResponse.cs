/*
 * A reply that lists the requested player's heroes as RxItem_PlatformHeroItem objects, after the
 * RxServerResponse fields. ToBinary writes the base and then the object array, passing
 * __referenceDate down to each item. FromBinary reads back in the same order, and GetBinarySize
 * sums the same two parts. Equality and hashing cover the base and the list.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Engine.Network;

namespace Messages.hero
{
	/// <summary>
	/// Reply with the requested player's heroes, each with its equipped equipment.
	/// </summary>
	public class RxHero_GetHeroListResponse : Messages.message.RxServerResponse, IEquatable<RxHero_GetHeroListResponse>
	{
		public const ushort messageId = 9830;
		
		public const bool fixedSize = false;

		/// <summary>
		/// Starts empty. FromBinary replaces the list with the one it reads rather than adding to
		/// this one.
		/// </summary>
		public List<RxItem_PlatformHeroItem> platformHeroes = new List<RxItem_PlatformHeroItem>();

		public override bool IsFixedSize
		{
			get { return fixedSize; }
		}

		public override int GetBinarySize(DateTime __referenceDate)
		{
			// Each item is sized with __referenceDate, the same date used to write it, so that the
			// size matches the bytes ToBinary produces.
			return base.GetBinarySize(__referenceDate) + GetSize_object_array<RxItem_PlatformHeroItem>(platformHeroes, __referenceDate);
		}

		public override UInt16 Id
		{
			get { return messageId; }
		}
		
		public RxHero_GetHeroListResponse() { }

		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
		{
			base.ToBinary(__data, __referenceDate);
			Write_object_array<RxItem_PlatformHeroItem>(__data, platformHeroes, __referenceDate);
		}
		public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
		{
			base.FromBinary(__data, __referenceDate);
			// The base must be read before the hero array, mirroring ToBinary. Otherwise the array
			// would be decoded from the base bytes.
			platformHeroes = Read_object_array<RxItem_PlatformHeroItem>(__data, __referenceDate);
		}

		public override string ToString()
		{
			// The explicit type argument selects the generic NullableToString overload for the
			// list of heroes.
			return "{ " + base.ToString() +
			"platformHeroes = " + NullableToString<RxItem_PlatformHeroItem>(platformHeroes) +
			"; }";
		}

		public override bool Equals(object obj)
		{
			if (obj is RxHero_GetHeroListResponse) return Equals((RxHero_GetHeroListResponse)obj);
			return false;
		}

		public bool Equals(RxHero_GetHeroListResponse other)
		{
			if (!base.Equals(other)) return false;
			if (!Equals(platformHeroes, other.platformHeroes)) return false;
			return true;
		}

		public override int GetHashCode()
		{
			unchecked {
				int hash = base.GetHashCode();
				hash = hash * 23 + NullableGetHashCode(platformHeroes);
				return hash;
			}
		}
	}
}
