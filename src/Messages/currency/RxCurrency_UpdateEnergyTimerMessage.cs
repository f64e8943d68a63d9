/*
 * Sends or receives a single DateTime, lastEnergyTickDate, under id 34038, using the RxDate
 * helpers for size, encoding and decoding. Each of these takes the reference date from its caller,
 * and the length is not fixed, so IsFixedSize returns false. The other overrides compare, hash and
 * print that one field.
 */
namespace Messages.currency
{
	using System;
	using Engine.Network;
	//////////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// Messages.currency.RxCurrency_UpdateEnergyTimerMessage
	/// </summary>
	public class RxCurrency_UpdateEnergyTimerMessage : RxNetMessageBase, System.IEquatable<RxCurrency_UpdateEnergyTimerMessage>
	{
		public System.DateTime lastEnergyTickDate;

		public const ushort messageId = 34038;

		public const bool fixedSize = false;

		public RxCurrency_UpdateEnergyTimerMessage()
		{
		}

		public override bool IsFixedSize
		{
			get
			{
				return false;
			}
		}

		public override int GetBinarySize(System.DateTime __referenceDate)
		{
			int ___size = 0;
			___size += GetSize_RxDate((lastEnergyTickDate), __referenceDate);
			return ___size;
		}

		public override ushort Id
		{
			get
			{
				return messageId;
			}
		}

		/// <summary>
		/// The whole payload is this one encoded date, so GetBinarySize needs no other term.
		/// </summary>
		public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate)
		{
			Write_RxDate(__data, (lastEnergyTickDate), __referenceDate);
		}

		public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate)
		{
			lastEnergyTickDate = Read_RxDate(__data, __referenceDate);
		}

		public override string ToString()
		{
			return "{ " +
					"lastEnergyTickDate = " + NullableToString(lastEnergyTickDate) + "; " +
					"}";
		}

		public override bool Equals(object obj)
		{
			if (obj is RxCurrency_UpdateEnergyTimerMessage)
				return Equals((RxCurrency_UpdateEnergyTimerMessage)obj);
			else
				return false;
		}

		/// <summary>
		/// Compares the dates by value through object.Equals, and no other state takes part.
		/// </summary>
		public bool Equals(RxCurrency_UpdateEnergyTimerMessage other)
		{
			if (!object.Equals(this.lastEnergyTickDate, other.lastEnergyTickDate))
				return false;

			return true;
		}

		/// <summary>
		/// The hash is 391 plus the date's hash, from the seed 17 times 23.
		/// </summary>
		public override int GetHashCode()
		{
			int ___hash = 17;
			___hash = ___hash * 23 + NullableGetHashCode(lastEnergyTickDate);
			return ___hash;
		}
	}
}
