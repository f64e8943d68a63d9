/*
 * A request whose entire payload is one string, heroKey. Its size, bytes, equality and hash all
 * follow from that single value.
 */
using System;
using System.IO;
using UnityEngine;
using Engine.Network;

namespace Messages.hero
{
	public class RxHero_SetHeroSeenRequest : RxNetMessageBase, IEquatable<RxHero_SetHeroSeenRequest>
	{
		public string heroKey;
		
		public const ushort messageId = 40415;
		
		public const bool fixedSize = false;

		public override bool IsFixedSize
		{
			get { return fixedSize; }
		}

		public override int GetBinarySize(DateTime __referenceDate)
		{
			// The size varies with heroKey's contents, since the string is the only thing written.
			return GetSize_String(heroKey);
		}

		public override UInt16 Id
		{
			get { return messageId; }
		}
		
		public RxHero_SetHeroSeenRequest() { }

		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
		{
			Write_String(__data, heroKey);
		}
		public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
		{
			heroKey = Read_String(__data);
		}

		public override string ToString()
		{
			return "{ heroKey = " + NullableToString(heroKey) +
			"; }";
		}

		public override bool Equals(object obj)
		{
			if (obj is RxHero_SetHeroSeenRequest) return Equals((RxHero_SetHeroSeenRequest)obj);
			return false;
		}

		public bool Equals(RxHero_SetHeroSeenRequest other)
		{
			if(!object.Equals(heroKey, other.heroKey)) return false;
			return true;
		}

		public override int GetHashCode()
		{
			unchecked {
				// Seed 17, then hash * 23 + the string's hash. unchecked lets the product wrap on
				// overflow.
				int hash = 17;
				hash = hash * 23 + NullableGetHashCode(heroKey);
				return hash;
			}
		}
	}
}
