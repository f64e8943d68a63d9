/*
 * Carries one key and a 64-bit XP value, for a fixed 24-byte payload. The XP value is written
 * before the key, the reverse of declaration order, and FromBinary reads in the same order.
 */
using System;
using System.IO;
using UnityEngine;
using Engine.Network;

namespace Messages.hero
{
	public class RxHero_XpUpdateMessage : RxNetMessageBase, IEquatable<RxHero_XpUpdateMessage>
	{
		public RxGukey heroID;
		public Int64 newXp;
		
		public const ushort messageId = 50491;
		/// <summary>
		/// 8 bytes for the Int64 plus 16 for the key: 8 + 16 = 24.
		/// </summary>
		public const int binarySize = 24;
		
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
		
		public RxHero_XpUpdateMessage() { }

		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
		{
			// newXp first, then heroID. Reading takes the first 8 bytes as the XP value, so both
			// methods must keep this order.
			Write_int64(__data, newXp);
			Write_RxGukey(__data, heroID);
		}
		public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
		{
			newXp = Read_int64(__data);
			heroID = Read_RxGukey(__data);
		}

		public override string ToString()
		{
			return "{ heroID = " + NullableToString(heroID) +
			"; newXp = " + NullableToString(newXp) +
			"; }";
		}

		public override bool Equals(object obj)
		{
			if (obj is RxHero_XpUpdateMessage) return Equals((RxHero_XpUpdateMessage)obj);
			return false;
		}

		public bool Equals(RxHero_XpUpdateMessage other)
		{
			if(!object.Equals(heroID, other.heroID)) return false;
			// newXp is boxed for object.Equals, which still compares the two Int64 values by
			// value.
			if(!object.Equals(newXp, other.newXp)) return false;
			return true;
		}

		public override int GetHashCode()
		{
			unchecked {
				// Seed 17, then the key and the XP hash folded in with multiplier 23; unchecked
				// allows wrap-around.
				int hash = 17;
				hash = hash * 23 + NullableGetHashCode(heroID);
				hash = hash * 23 + NullableGetHashCode(newXp);
				return hash;
			}
		}
	}
}
