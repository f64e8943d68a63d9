/*
 * Defines a fixed zero-size message. GetBinarySize returns the constant, ToBinary and FromBinary
 * do nothing, and every pair of instances compares equal.
 */
using System;

namespace Messages.pathoftheancients
{
	/// <summary>
	/// Debug request with no payload. The message id alone asks the server to clear the player's path.
	/// </summary>
	public class RxPathOfTheAncients_DebugResetRequest : Engine.Network.RxNetMessageBase, System.IEquatable<RxPathOfTheAncients_DebugResetRequest>
	{
		public const ushort messageId = 61363;

		/// <summary>
		/// Must stay zero while ToBinary writes nothing.
		/// </summary>
		public const int binarySize = 0;

		public const bool fixedSize = true;

		public override bool IsFixedSize { get { return fixedSize; } }

		public override int GetBinarySize(DateTime __referenceDate)
		{
			return binarySize;
		}

		public override ushort Id { get { return messageId; } }

		public override void ToBinary(System.IO.BinaryWriter __data, DateTime __referenceDate)
		{
		}

		public override void FromBinary(System.IO.BinaryReader __data, DateTime __referenceDate)
		{
		}

		public override string ToString()
		{
			// Concatenates to "{ }", the same text for every instance.
			return "{ " + "}";
		}

		public override bool Equals(object obj)
		{
			if (obj is RxPathOfTheAncients_DebugResetRequest)
			{
				return Equals((RxPathOfTheAncients_DebugResetRequest)obj);
			}
			return false;
		}

		public bool Equals(RxPathOfTheAncients_DebugResetRequest other)
		{
			// With no fields to differ, any instance passed in is equal, and the constant hash 17
			// keeps hashing in line with that.
			return true;
		}

		public override int GetHashCode()
		{
			int hash = 17;
			return hash;
		}
	}
}
