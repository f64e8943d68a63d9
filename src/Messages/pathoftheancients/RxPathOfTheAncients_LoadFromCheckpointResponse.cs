/*
 * Gives RxServerResponse a new id and nothing more. The bytes, size, text, equality and hash are
 * all the base response's.
 */
using System;

namespace Messages.pathoftheancients
{
	/// <summary>
	/// Reply to a load from checkpoint that adds no fields of its own.
	/// </summary>
	public class RxPathOfTheAncients_LoadFromCheckpointResponse : message.RxServerResponse, System.IEquatable<RxPathOfTheAncients_LoadFromCheckpointResponse>
	{
		public const ushort messageId = 51913;

		public const bool fixedSize = false;

		public override bool IsFixedSize { get { return fixedSize; } }

		public override int GetBinarySize(DateTime __referenceDate)
		{
			// Variable size because the total is whatever the base response reports for its own
			// fields.
			return base.GetBinarySize(__referenceDate);
		}

		public override ushort Id { get { return messageId; } }

		public override void ToBinary(System.IO.BinaryWriter __data, DateTime __referenceDate)
		{
			base.ToBinary(__data, __referenceDate);
		}

		public override void FromBinary(System.IO.BinaryReader __data, DateTime __referenceDate)
		{
			base.FromBinary(__data, __referenceDate);
		}

		public override string ToString()
		{
			// A base string X comes out as "{ X}", with no space before the closing brace.
			return "{ " + base.ToString() + "}";
		}

		public override bool Equals(object obj)
		{
			if (obj is RxPathOfTheAncients_LoadFromCheckpointResponse)
			{
				return Equals((RxPathOfTheAncients_LoadFromCheckpointResponse)obj);
			}
			return false;
		}

		public bool Equals(RxPathOfTheAncients_LoadFromCheckpointResponse other)
		{
			// The base decides equality alone, since no field is added here.
			if (!base.Equals(other))
			{
				return false;
			}
			return true;
		}

		public override int GetHashCode()
		{
			// Same hash as the base, matching the base-only equality.
			int hash = base.GetHashCode();
			return hash;
		}
	}
}
