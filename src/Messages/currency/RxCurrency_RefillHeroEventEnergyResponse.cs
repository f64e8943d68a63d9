/*
 * Defines a server reply that adds no fields of its own to RxServerResponse, so sizing, writing,
 * reading, printing, equality and hashing all pass straight to the base class. It reports a
 * variable size because its length is whatever the base produces. Id returns the same 40956 held
 * in messageId.
 */
namespace Messages.currency
{
	using System;
	using Engine.Network;
	//////////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// Messages.currency.RxCurrency_RefillHeroEventEnergyResponse
	/// </summary>
	public class RxCurrency_RefillHeroEventEnergyResponse : Messages.message.RxServerResponse, System.IEquatable<RxCurrency_RefillHeroEventEnergyResponse>
	{
		public const bool fixedSize = false;

		public const ushort messageId = 40956;

		public RxCurrency_RefillHeroEventEnergyResponse()
		{
		}

		public override bool IsFixedSize
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Any field added here needs its byte count added after the base size, in step with
		/// ToBinary and FromBinary.
		/// </summary>
		public override int GetBinarySize(System.DateTime __referenceDate)
		{
			int ___size = 0;
			___size += base.GetBinarySize(__referenceDate);
			return ___size;
		}

		public override ushort Id
		{
			get
			{
				return 40956;
			}
		}

		public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate)
		{
			base.ToBinary(__data, __referenceDate);
		}

		public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate)
		{
			base.FromBinary(__data, __referenceDate);
		}

		public override string ToString()
		{
			return "{ " + base.ToString() + "}";
		}

		public override bool Equals(object obj)
		{
			if (obj is RxCurrency_RefillHeroEventEnergyResponse)
				return Equals((RxCurrency_RefillHeroEventEnergyResponse)obj);
			else
				return false;
		}

		/// <summary>
		/// The result rests on the base comparison alone, as this type holds no other state.
		/// </summary>
		public bool Equals(RxCurrency_RefillHeroEventEnergyResponse other)
		{
			if (!base.Equals(other))
				return false;

			return true;
		}

		public override int GetHashCode()
		{
			int ___hash = base.GetHashCode();

			return ___hash;
		}
	}
}
