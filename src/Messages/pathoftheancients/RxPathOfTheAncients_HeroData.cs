/*
 * Carries one hero's key and health fraction as a fixed-size record. ToBinary and FromBinary move
 * the key first and the float second, and Equals and GetHashCode cover both fields.
 */
using System;

namespace Messages.pathoftheancients
{
	/// <summary>
	/// One hero on a node of the path and the fraction of its health left, nested inside the node
	/// data. It has no message id.
	/// </summary>
	public class RxPathOfTheAncients_HeroData : Engine.Network.RxNetMessageBase, System.IEquatable<RxPathOfTheAncients_HeroData>
	{
		public RxGukey heroID;

		public float healthFraction;

		/// <summary>
		/// 16 is heroID and 4 is healthFraction.
		/// </summary>
		public const int binarySize = 20;

		/// <summary>
		/// Both fields have constant width, so GetBinarySize returns the constant without looking
		/// at the values.
		/// </summary>
		public const bool fixedSize = true;

		public override bool IsFixedSize { get { return fixedSize; } }

		public override int GetBinarySize(DateTime __referenceDate)
		{
			return binarySize;
		}

		public override void ToBinary(System.IO.BinaryWriter __data, DateTime __referenceDate)
		{
			Write_RxGukey(__data, this.heroID);
			Write_float(__data, this.healthFraction);
		}

		public override void FromBinary(System.IO.BinaryReader __data, DateTime __referenceDate)
		{
			// The order must match ToBinary: reading the float first would shift every later field
			// in the enclosing stream.
			this.heroID = Read_RxGukey(__data);
			this.healthFraction = Read_float(__data);
		}

		public override string ToString()
		{
			return "{ " + "heroID = " + NullableToString(this.heroID) + "; " + "healthFraction = " + NullableToString(this.healthFraction) + "; " + "}";
		}

		public override bool Equals(object obj)
		{
			if (obj is RxPathOfTheAncients_HeroData)
			{
				return Equals((RxPathOfTheAncients_HeroData)obj);
			}
			return false;
		}

		public bool Equals(RxPathOfTheAncients_HeroData other)
		{
			if (!object.Equals(this.heroID, other.heroID))
			{
				return false;
			}
			// The floats are compared exactly, so 0.5 and 0.4999 differ, while two NaN values
			// count as equal.
			if (!object.Equals(this.healthFraction, other.healthFraction))
			{
				return false;
			}
			return true;
		}

		public override int GetHashCode()
		{
			// Hashes with seed 17 and multiplier 23 over heroID, then healthFraction, matching the
			// order in Equals.
			int hash = 17;
			hash = hash * 23 + NullableGetHashCode(this.heroID);
			hash = hash * 23 + NullableGetHashCode(this.healthFraction);
			return hash;
		}
	}
}
