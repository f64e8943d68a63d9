/*
 * A reply that carries two strings, the collected heroes and the unseen heroes, after the
 * RxServerResponse fields. ToBinary writes the base and then the two strings in declaration order.
 * FromBinary reads them in that order, and GetBinarySize adds the base size to each string's size.
 * Equality and hashing cover the base and both strings.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.hero
{
	/// <summary>
	/// Reply with the collected heroes and the heroes not yet seen, each as one string.
	/// </summary>
	public class RxHero_GetHeroCollectionResponse : Messages.message.RxServerResponse, IEquatable<RxHero_GetHeroCollectionResponse>
	{
		public const ushort messageId = 5854;
		
		public const bool fixedSize = false;

		/// <summary>
		/// Neither string has an initializer, so both are null on a new instance until they are set
		/// or read from a stream.
		/// </summary>
		public string heroCollectionString;
		public string unseenHeroCollectionString;

		public override bool IsFixedSize
		{
			get { return fixedSize; }
		}

		public override int GetBinarySize(DateTime __referenceDate)
		{
			// Each string's size depends on its current content, which is why fixedSize is false.
			// The sum has to cover the same three parts that ToBinary writes.
			return base.GetBinarySize(__referenceDate) + GetSize_String(heroCollectionString) + GetSize_String(unseenHeroCollectionString);
		}

		public override UInt16 Id
		{
			get { return messageId; }
		}
		
		public RxHero_GetHeroCollectionResponse() { }

		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
		{
			base.ToBinary(__data, __referenceDate);
			// heroCollectionString goes first. Swapping these two writes without swapping the
			// reads in FromBinary would exchange the values on arrival.
			Write_String(__data, heroCollectionString);
			Write_String(__data, unseenHeroCollectionString);
		}
		public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
		{
			base.FromBinary(__data, __referenceDate);
			heroCollectionString = Read_String(__data);
			unseenHeroCollectionString = Read_String(__data);
		}

		public override string ToString()
		{
			return "{ " + base.ToString() +
			"heroCollectionString = " + NullableToString(heroCollectionString) +
			"; unseenHeroCollectionString = " + NullableToString(unseenHeroCollectionString) +
			"; }";
		}

		public override bool Equals(object obj)
		{
			if (obj is RxHero_GetHeroCollectionResponse) return Equals((RxHero_GetHeroCollectionResponse)obj);
			return false;
		}

		public bool Equals(RxHero_GetHeroCollectionResponse other)
		{
			if (!base.Equals(other)) return false;
			// The two-argument Equals on strings compares their contents, and two null strings
			// count as equal.
			if (!Equals(heroCollectionString, other.heroCollectionString)) return false;
			if (!Equals(unseenHeroCollectionString, other.unseenHeroCollectionString)) return false;
			return true;
		}

		public override int GetHashCode()
		{
			unchecked {
				int hash = base.GetHashCode();
				hash = hash * 23 + NullableGetHashCode(heroCollectionString);
				hash = hash * 23 + NullableGetHashCode(unseenHeroCollectionString);
				return hash;
			}
		}
	}
}
