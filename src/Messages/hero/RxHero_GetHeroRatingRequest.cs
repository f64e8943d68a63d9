/*
 * A request that names a hero by the string xmlName. The payload is that one string alone, so its
 * size depends on the string and fixedSize is false. ToBinary and FromBinary write and read only
 * xmlName, and Equals and GetHashCode use only that field.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.hero
{
	/// <summary>
	/// Asks for the community rating of the hero named by xmlName.
	/// </summary>
	public class RxHero_GetHeroRatingRequest : RxNetMessageBase, IEquatable<RxHero_GetHeroRatingRequest>
	{
		public const ushort messageId = 12902;
		
		public const bool fixedSize = false;

		/// <summary>
		/// Has no initializer, so it is null on a new instance until it is set or read.
		/// </summary>
		public string xmlName;

		public override bool IsFixedSize
		{
			get { return fixedSize; }
		}

		public override int GetBinarySize(DateTime __referenceDate)
		{
			// The whole payload is this one string, so its size is the message size. Nothing from
			// a base class is added, because this type derives from RxNetMessageBase.
			return GetSize_String(xmlName);
		}

		public override UInt16 Id
		{
			get { return messageId; }
		}
		
		public RxHero_GetHeroRatingRequest() { }

		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
		{
			Write_String(__data, xmlName);
		}
		public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
		{
			xmlName = Read_String(__data);
		}

		public override string ToString()
		{
			return "{ " +
			"xmlName = " + NullableToString(xmlName) +
			"; }";
		}

		public override bool Equals(object obj)
		{
			if (obj is RxHero_GetHeroRatingRequest) return Equals((RxHero_GetHeroRatingRequest)obj);
			return false;
		}

		public bool Equals(RxHero_GetHeroRatingRequest other)
		{
			if (!Equals(xmlName, other.xmlName)) return false;
			return true;
		}

		public override int GetHashCode()
		{
			unchecked {
				int hash = 17;
				// Starts from 17 because there is no base hash to build on.
				hash = hash * 23 + NullableGetHashCode(xmlName);
				return hash;
			}
		}
	}
}
