/*
 * A reply that adds one float, the bonus XP multiplier, after the RxServerResponse fields.
 * ToBinary writes the base and then the float, and FromBinary reads them in the same order.
 * GetBinarySize is the base size plus 4 for the float. Equality and hashing include the base and
 * the multiplier.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.hero
{
	/// <summary>
	/// Reply to the fusion request: the response base, then the bonus XP multiplier the fusion rolled.
	/// </summary>
	public class RxHero_FusionResponse : Messages.message.RxServerResponse, IEquatable<RxHero_FusionResponse>
	{
		public const ushort messageId = 38093;
		
		public const bool fixedSize = false;

		public float bonusXPMultiplier;

		public override bool IsFixedSize
		{
			get { return fixedSize; }
		}

		public override int GetBinarySize(DateTime __referenceDate)
		{
			// The 4 covers the float written after the base fields. For example, a base of 10
			// bytes gives a total of 14.
			return base.GetBinarySize(__referenceDate) + 4;
		}

		public override UInt16 Id
		{
			get { return messageId; }
		}
		
		public RxHero_FusionResponse() { }

		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
		{
			base.ToBinary(__data, __referenceDate);
			// The float must follow the base part here, because FromBinary reads it only after
			// base.FromBinary.
			Write_float(__data, bonusXPMultiplier);
		}
		public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
		{
			base.FromBinary(__data, __referenceDate);
			bonusXPMultiplier = Read_float(__data);
		}

		public override string ToString()
		{
			return "{ " + base.ToString() +
			"bonusXPMultiplier = " + NullableToString(bonusXPMultiplier) +
			"; }";
		}

		public override bool Equals(object obj)
		{
			if (obj is RxHero_FusionResponse) return Equals((RxHero_FusionResponse)obj);
			return false;
		}

		public bool Equals(RxHero_FusionResponse other)
		{
			if (!base.Equals(other)) return false;
			// The two-argument Equals call compares the boxed float values, so even a tiny
			// difference in the multiplier makes two replies unequal.
			if (!Equals(bonusXPMultiplier, other.bonusXPMultiplier)) return false;
			return true;
		}

		public override int GetHashCode()
		{
			unchecked {
				int hash = base.GetHashCode();
				hash = hash * 23 + NullableGetHashCode(bonusXPMultiplier);
				return hash;
			}
		}
	}
}
