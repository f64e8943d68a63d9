/*
 * A request naming one target key and a variable-length list of other keys. The target key is
 * written first and the list second, and FromBinary reads in the same order. Because the list
 * length varies, the size is computed per instance rather than held in a constant.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Engine.Network;

namespace Messages.hero
{
	public class RxHero_RankUpRequest : RxNetMessageBase, IEquatable<RxHero_RankUpRequest>
	{
		public RxGukey targetHeroId;
		/// <summary>
		/// Starts as an empty list so a fresh request can be sized and written without a null list.
		/// FromBinary replaces it with the list it reads.
		/// </summary>
		public List<RxGukey> heroIds = new List<RxGukey>();
		
		public const ushort messageId = 31434;
		
		public const bool fixedSize = false;

		public override bool IsFixedSize
		{
			get { return fixedSize; }
		}

		public override int GetBinarySize(DateTime __referenceDate)
		{
			// The list's encoded size as reported by GetSize_RxGukey_array, plus 16 bytes for the
			// single target key.
			return GetSize_RxGukey_array(heroIds) + 16;
		}

		public override UInt16 Id
		{
			get { return messageId; }
		}
		
		public RxHero_RankUpRequest() { }

		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
		{
			Write_RxGukey(__data, targetHeroId);
			Write_RxGukey_array(__data, heroIds);
		}
		public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
		{
			targetHeroId = Read_RxGukey(__data);
			heroIds = Read_RxGukey_array(__data);
		}

		public override string ToString()
		{
			return "{ targetHeroId = " + NullableToString(targetHeroId) +
			"; heroIds = " + NullableToString(heroIds) +
			"; }";
		}

		public override bool Equals(object obj)
		{
			if (obj is RxHero_RankUpRequest) return Equals((RxHero_RankUpRequest)obj);
			return false;
		}

		public bool Equals(RxHero_RankUpRequest other)
		{
			if(!object.Equals(targetHeroId, other.targetHeroId)) return false;
			// The list goes through RxNetMessageBase.Equals. object.Equals on two List instances
			// would compare only references.
			if(!RxNetMessageBase.Equals(heroIds, other.heroIds)) return false;
			return true;
		}

		public override int GetHashCode()
		{
			unchecked {
				int hash = 17;
				hash = hash * 23 + NullableGetHashCode(targetHeroId);
				hash = hash * 23 + NullableGetHashCode(heroIds);
				return hash;
			}
		}
	}
}
