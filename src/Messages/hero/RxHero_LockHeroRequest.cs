/*
 * A request carrying one key and one boolean flag, for a constant 17-byte payload. ToBinary writes
 * the key and then the flag. FromBinary must read them back in that same order, or the flag byte
 * would be taken as part of the key.
 */
using System;
using System.IO;
using UnityEngine;
using Engine.Network;

namespace Messages.hero
{
	public class RxHero_LockHeroRequest : RxNetMessageBase, IEquatable<RxHero_LockHeroRequest>
	{
		public RxGukey heroID;
		public bool isLocked;
		
		public const ushort messageId = 9426;
		/// <summary>
		/// 16 bytes for the RxGukey plus 1 for the flag gives 16 + 1 = 17. This must change
		/// together with any added field.
		/// </summary>
		public const int binarySize = 17;
		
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
		
		public RxHero_LockHeroRequest() { }

		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
		{
			Write_RxGukey(__data, heroID);
			Write_boolean(__data, isLocked);
		}
		public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
		{
			heroID = Read_RxGukey(__data);
			isLocked = Read_boolean(__data);
		}

		public override string ToString()
		{
			return "{ heroID = " + NullableToString(heroID) +
			"; isLocked = " + NullableToString(isLocked) +
			"; }";
		}

		public override bool Equals(object obj)
		{
			if (obj is RxHero_LockHeroRequest) return Equals((RxHero_LockHeroRequest)obj);
			return false;
		}

		public bool Equals(RxHero_LockHeroRequest other)
		{
			// object.Equals treats two null keys as equal, and a null key as unequal to a non-null
			// one.
			if(!object.Equals(heroID, other.heroID)) return false;
			if(!object.Equals(isLocked, other.isLocked)) return false;
			return true;
		}

		public override int GetHashCode()
		{
			unchecked {
				// The seed is binarySize (17). Each field is folded in as hash * 23 + field hash,
				// and unchecked lets the product wrap on overflow instead of throwing.
				int hash = binarySize;
				hash = hash * 23 + NullableGetHashCode(heroID);
				hash = hash * 23 + NullableGetHashCode(isLocked);
				return hash;
			}
		}
	}
}
