/*
 * A request that names one target hero key and a list of hero keys, written target first and then
 * the list. GetBinarySize adds 16 bytes for the single RxGukey to the array size. The figure
 * matches RxHero_GetHeroListRequest, whose one RxGukey is its whole 16-byte payload. Equality and
 * hashing use both fields, and FromBinary reads them in the order they are written.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Engine.Network;

namespace Messages.hero
{
	/// <summary>
	/// Fusion request naming a target hero and the heroes fused into it.
	/// </summary>
	public class RxHero_FusionRequest : RxNetMessageBase, IEquatable<RxHero_FusionRequest>
	{
		public const ushort messageId = 34083;
		
		public const bool fixedSize = false;

		public RxGukey targetHeroId;
		/// <summary>
		/// Starts empty. FromBinary assigns a new list here, so a reference to the old heroIds
		/// keeps the old contents.
		/// </summary>
		public List<RxGukey> heroIds = new List<RxGukey>();

		public override bool IsFixedSize
		{
			get { return fixedSize; }
		}

		public override int GetBinarySize(DateTime __referenceDate)
		{
			// For example, if GetSize_RxGukey_array gives n bytes for heroIds, the total is n +
			// 16. The 16 would have to change if the written size of RxGukey did.
			return GetSize_RxGukey_array(heroIds) + 16;
		}

		public override UInt16 Id
		{
			get { return messageId; }
		}
		
		public RxHero_FusionRequest() { }

		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
		{
			// The target is written before the list, and FromBinary must read it first as well.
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
			return "{ " +
			"targetHeroId = " + NullableToString(targetHeroId) +
			"; heroIds = " + NullableToString(heroIds) +
			"; }";
		}

		public override bool Equals(object obj)
		{
			if (obj is RxHero_FusionRequest) return Equals((RxHero_FusionRequest)obj);
			return false;
		}

		public bool Equals(RxHero_FusionRequest other)
		{
			if (!Equals(targetHeroId, other.targetHeroId)) return false;
			if (!Equals(heroIds, other.heroIds)) return false;
			return true;
		}

		public override int GetHashCode()
		{
			// Inside unchecked, hash * 23 wraps around on overflow instead of throwing, even when
			// the project compiles with overflow checking turned on.
			unchecked {
				int hash = 17;
				hash = hash * 23 + NullableGetHashCode(targetHeroId);
				hash = hash * 23 + NullableGetHashCode(heroIds);
				return hash;
			}
		}
	}
}
