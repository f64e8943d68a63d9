/*
 * Defines an empty request message whose only content on the wire is its message id, so
 * serialization writes and reads nothing and the size is always zero. Every instance equals every
 * other one and all of them share the hash 17, which keeps Equals and GetHashCode consistent.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.hero
{
	/// <summary>
	/// Request with no payload. The message id alone asks for the hero login data.
	/// </summary>
	public class RxHero_HeroLoginDataRequest : RxNetMessageBase, IEquatable<RxHero_HeroLoginDataRequest>
	{
		/// <summary>
		/// Returned by Id, and the only thing a receiver can use to tell this request apart, since
		/// the body is empty.
		/// </summary>
		public const ushort messageId = 27455;
		public const int binarySize = 0;
		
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
		
		public RxHero_HeroLoginDataRequest() { }

		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
		{
		}
		public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
		{
		}

		public override string ToString()
		{
			return "{ }";
		}

		public override bool Equals(object obj)
		{
			if (obj is RxHero_HeroLoginDataRequest) return Equals((RxHero_HeroLoginDataRequest)obj);
			return false;
		}

		public bool Equals(RxHero_HeroLoginDataRequest other)
		{
			return true;
		}

		public override int GetHashCode()
		{
			unchecked {
				int hash = 17;
				return hash;
			}
		}
	}
}
