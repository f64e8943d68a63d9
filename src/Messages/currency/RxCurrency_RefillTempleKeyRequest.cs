/*
 * Defines a field-less request identified only by id 6164. It serializes to zero bytes, reports a
 * fixed size, prints as empty braces, and compares equal to any other instance of its type, with a
 * constant hash of 17.
 */
namespace Messages.currency
{
	using System;
	using Engine.Network;
	//////////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// Messages.currency.RxCurrency_RefillTempleKeyRequest
	/// </summary>
	public class RxCurrency_RefillTempleKeyRequest : RxNetMessageBase, System.IEquatable<RxCurrency_RefillTempleKeyRequest>
	{
		public const ushort messageId = 6164;

		public const int binarySize = 0;

		public const bool fixedSize = true;

		public RxCurrency_RefillTempleKeyRequest()
		{
		}

		public override bool IsFixedSize
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Zero, matching binarySize, because neither ToBinary nor FromBinary touches the stream.
		/// </summary>
		public override int GetBinarySize(System.DateTime __referenceDate)
		{
			int ___size = 0;
			return ___size;
		}

		public override ushort Id
		{
			get
			{
				return 6164;
			}
		}

		public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate)
		{
		}

		public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate)
		{
		}

		public override string ToString()
		{
			return "{ " +
					"}";
		}

		public override bool Equals(object obj)
		{
			if (obj is RxCurrency_RefillTempleKeyRequest)
				return Equals((RxCurrency_RefillTempleKeyRequest)obj);
			else
				return false;
		}

		/// <summary>
		/// There are no fields to compare, so the comparison succeeds; GetHashCode returns a
		/// constant to stay consistent with this.
		/// </summary>
		public bool Equals(RxCurrency_RefillTempleKeyRequest other)
		{
			
			return true;
		}

		public override int GetHashCode()
		{
			int ___hash = 17;

			return ___hash;
		}
	}
}
