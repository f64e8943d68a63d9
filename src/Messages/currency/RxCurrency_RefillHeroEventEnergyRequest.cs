/*
 * Defines a request with no payload, so the message id alone tells the receiver what is asked. It
 * writes and reads zero bytes and reports a fixed size of zero. Every instance is treated as equal
 * to every other, with a constant hash to match.
 */
namespace Messages.currency
{
	using System;
	using Engine.Network;
	//////////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// Messages.currency.RxCurrency_RefillHeroEventEnergyRequest
	/// </summary>
	public class RxCurrency_RefillHeroEventEnergyRequest : RxNetMessageBase, System.IEquatable<RxCurrency_RefillHeroEventEnergyRequest>
	{
		public const ushort messageId = 21066;

		public const int binarySize = 0;

		public const bool fixedSize = true;

		public RxCurrency_RefillHeroEventEnergyRequest()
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
		/// Returns zero, the same as binarySize, since ToBinary writes nothing.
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
				// Must stay equal to messageId, because the same number is kept in two separate
				// places.
				return 21066;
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
			if (obj is RxCurrency_RefillHeroEventEnergyRequest)
				return Equals((RxCurrency_RefillHeroEventEnergyRequest)obj);
			else
				return false;
		}

		public bool Equals(RxCurrency_RefillHeroEventEnergyRequest other)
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
