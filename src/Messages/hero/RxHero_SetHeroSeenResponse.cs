/*
 * A server response that appends one string after the base response fields. The base part is
 * always written and read first, so the string begins right after whatever the base consumes. The
 * size is the base size plus the string's encoded size.
 */
using System;
using System.IO;
using UnityEngine;
using Engine.Network;

namespace Messages.hero
{
	public class RxHero_SetHeroSeenResponse : Messages.message.RxServerResponse, IEquatable<RxHero_SetHeroSeenResponse>
	{
		public string unseenHeroCollectionString;
		
		public const ushort messageId = 31042;
		
		public const bool fixedSize = false;

		public override bool IsFixedSize
		{
			get { return fixedSize; }
		}

		public override int GetBinarySize(DateTime __referenceDate)
		{
			// Base size plus the string's size. Both parts vary, so IsFixedSize is false.
			return base.GetBinarySize(__referenceDate) +
			GetSize_String(unseenHeroCollectionString);
		}

		public override UInt16 Id
		{
			get { return messageId; }
		}
		
		public RxHero_SetHeroSeenResponse() { }

		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
		{
			base.ToBinary(__data, __referenceDate);
			// Must follow base.ToBinary, because FromBinary reads the base fields first.
			// Reordering either side would misalign the stream.
			Write_String(__data, unseenHeroCollectionString);
		}
		public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
		{
			base.FromBinary(__data, __referenceDate);
			unseenHeroCollectionString = Read_String(__data);
		}

		public override string ToString()
		{
			// The base text is joined directly before the field label with no separator, giving "{
			// " + base text + "unseenHeroCollectionString = ...; }".
			return "{ " + base.ToString() +
			"unseenHeroCollectionString = " + NullableToString(unseenHeroCollectionString) +
			"; }";
		}

		public override bool Equals(object obj)
		{
			if (obj is RxHero_SetHeroSeenResponse) return Equals((RxHero_SetHeroSeenResponse)obj);
			return false;
		}

		public bool Equals(RxHero_SetHeroSeenResponse other)
		{
			if (!base.Equals(other)) return false;
			if(!object.Equals(unseenHeroCollectionString, other.unseenHeroCollectionString)) return false;
			return true;
		}

		public override int GetHashCode()
		{
			unchecked {
				// Starts from the base hash so that both the base fields and the string affect the
				// result, matching what Equals compares.
				int hash = base.GetHashCode();
				hash = hash * 23 + NullableGetHashCode(unseenHeroCollectionString);
				return hash;
			}
		}
	}
}
