/*
 * Sets up a message of zero bytes. Sizing returns the zero constant, both serializers are empty,
 * and all instances are equal with the fixed hash 17.
 */
using System;

namespace Messages.pathoftheancients
{
	/// <summary>
	/// Carries no payload. The message id alone takes the player back to the last checkpoint.
	/// </summary>
	public class RxPathOfTheAncients_LoadFromCheckpointRequest : Engine.Network.RxNetMessageBase, System.IEquatable<RxPathOfTheAncients_LoadFromCheckpointRequest>
	{
		public const ushort messageId = 43981;

		/// <summary>
		/// Zero matches the empty serializers; a field added later would need this constant and
		/// both methods changed together.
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
			// Always yields "{ }", since there are no fields to print.
			return "{ " + "}";
		}

		public override bool Equals(object obj)
		{
			if (obj is RxPathOfTheAncients_LoadFromCheckpointRequest)
			{
				return Equals((RxPathOfTheAncients_LoadFromCheckpointRequest)obj);
			}
			return false;
		}

		public bool Equals(RxPathOfTheAncients_LoadFromCheckpointRequest other)
		{
			// With nothing to compare, the typed overload returns true for any instance passed in.
			return true;
		}

		public override int GetHashCode()
		{
			int hash = 17;
			return hash;
		}
	}
}
