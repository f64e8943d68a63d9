/*
 * Wraps a single RxItem_HeroItem and hands sizing, writing and reading entirely to it, so the
 * message's wire format is exactly that item's format.
 */
using System;
using System.IO;
using UnityEngine;
using Engine.Network;

namespace Messages.hero
{
	public class RxHero_UpdateMessage : RxNetMessageBase, IEquatable<RxHero_UpdateMessage>
	{
		/// <summary>
		/// Created up front because FromBinary fills this existing instance in place rather than
		/// assigning a new one. If it were null, sizing, writing and reading would throw.
		/// </summary>
		public RxItem_HeroItem hero = new RxItem_HeroItem();
		
		public const ushort messageId = 19816;
		
		public const bool fixedSize = false;

		public override bool IsFixedSize
		{
			get { return fixedSize; }
		}

		public override int GetBinarySize(DateTime __referenceDate)
		{
			return hero.GetBinarySize(__referenceDate);
		}

		public override UInt16 Id
		{
			get { return messageId; }
		}
		
		public RxHero_UpdateMessage() { }

		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
		{
			hero.ToBinary(__data, __referenceDate);
		}
		public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
		{
			hero.FromBinary(__data, __referenceDate);
		}

		public override string ToString()
		{
			return "{ hero = " + NullableToString(hero) +
			"; }";
		}

		public override bool Equals(object obj)
		{
			if (obj is RxHero_UpdateMessage) return Equals((RxHero_UpdateMessage)obj);
			return false;
		}

		public bool Equals(RxHero_UpdateMessage other)
		{
			// Equality defers to the item's own Equals through object.Equals.
			if(!object.Equals(hero, other.hero)) return false;
			return true;
		}

		public override int GetHashCode()
		{
			unchecked {
				int hash = 17;
				hash = hash * 23 + NullableGetHashCode(hero);
				return hash;
			}
		}
	}
}
