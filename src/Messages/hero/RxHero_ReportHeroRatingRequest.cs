/*
 * A request carrying two strings, xmlName and rating. On the wire rating comes first and xmlName
 * second, which differs from the declaration order. FromBinary reads in that same order, so the
 * two methods must always change together.
 */
using System;
using System.IO;
using UnityEngine;
using Engine.Network;

namespace Messages.hero
{
	public class RxHero_ReportHeroRatingRequest : RxNetMessageBase, IEquatable<RxHero_ReportHeroRatingRequest>
	{
		public string xmlName;
		public string rating;
		
		public const ushort messageId = 37121;
		
		public const bool fixedSize = false;

		public override bool IsFixedSize
		{
			get { return fixedSize; }
		}

		public override int GetBinarySize(DateTime __referenceDate)
		{
			// Variable size: the sum of each string's encoded size, which depends on the strings'
			// contents.
			return GetSize_String(xmlName) +
			GetSize_String(rating);
		}

		public override UInt16 Id
		{
			get { return messageId; }
		}
		
		public RxHero_ReportHeroRatingRequest() { }

		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
		{
			// rating precedes xmlName. Swapping these lines without also swapping FromBinary would
			// load each string into the other field.
			Write_String(__data, rating);
			Write_String(__data, xmlName);
		}
		public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
		{
			rating = Read_String(__data);
			xmlName = Read_String(__data);
		}

		public override string ToString()
		{
			return "{ xmlName = " + NullableToString(xmlName) +
			"; rating = " + NullableToString(rating) +
			"; }";
		}

		public override bool Equals(object obj)
		{
			if (obj is RxHero_ReportHeroRatingRequest) return Equals((RxHero_ReportHeroRatingRequest)obj);
			return false;
		}

		public bool Equals(RxHero_ReportHeroRatingRequest other)
		{
			// Strings compare by value through object.Equals, so equal text in separate instances
			// matches.
			if(!object.Equals(xmlName, other.xmlName)) return false;
			if(!object.Equals(rating, other.rating)) return false;
			return true;
		}

		public override int GetHashCode()
		{
			unchecked {
				int hash = 17;
				hash = hash * 23 + NullableGetHashCode(xmlName);
				hash = hash * 23 + NullableGetHashCode(rating);
				return hash;
			}
		}
	}
}
