/*
 * Carries three values, currenyKey, amount and lastCurrencyTickDate, and serializes them in a wire
 * order that differs from their declaration order: amount first, then the date, then the key.
 * FromBinary reads them back in that same order, so the two methods must change together. The size
 * sums the string length, the date length against the reference date, and four bytes for the
 * int32. Equality compares all three fields, and the hash folds them in declaration order.
 */
namespace Messages.currency
{
	using System;
	using Engine.Network;
	//////////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// Messages.currency.RxCurrency_VerifyCurrencyRequest
	/// </summary>
	public class RxCurrency_VerifyCurrencyRequest : RxNetMessageBase, System.IEquatable<RxCurrency_VerifyCurrencyRequest>
	{
		public string currenyKey;

		public int amount;

		public System.DateTime lastCurrencyTickDate;

		public const ushort messageId = 44121;

		public const bool fixedSize = false;

		public RxCurrency_VerifyCurrencyRequest()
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
			___size += GetSize_String(currenyKey);
			___size += GetSize_RxDate((lastCurrencyTickDate), __referenceDate);
			// These are the four bytes for amount, which Write_int32 writes.
			___size += 4;
			return ___size;
		}

		public override ushort Id
		{
			get
			{
				return messageId;
			}
		}

		public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate)
		{
			Write_int32(__data, (amount));
			Write_RxDate(__data, (lastCurrencyTickDate), __referenceDate);
			Write_String(__data, (currenyKey));
		}

		public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate)
		{
			amount = Read_int32(__data);
			lastCurrencyTickDate = Read_RxDate(__data, __referenceDate);
			currenyKey = Read_String(__data);
		}

		public override string ToString()
		{
			return "{ " +
					"currenyKey = " + NullableToString(currenyKey) + "; " +
					"amount = " + NullableToString(amount) + "; " +
					"lastCurrencyTickDate = " + NullableToString(lastCurrencyTickDate) + "; " +
					"}";
		}

		public override bool Equals(object obj)
		{
			if (obj is RxCurrency_VerifyCurrencyRequest)
				return Equals((RxCurrency_VerifyCurrencyRequest)obj);
			else
				return false;
		}

		public bool Equals(RxCurrency_VerifyCurrencyRequest other)
		{
			// object.Equals treats two null keys as equal and a null key against a non-null key as
			// unequal.
			if (!object.Equals(this.currenyKey, other.currenyKey))
				return false;
			if (!object.Equals(this.amount, other.amount))
				return false;
			if (!object.Equals(this.lastCurrencyTickDate, other.lastCurrencyTickDate))
				return false;

			return true;
		}

		public override int GetHashCode()
		{
			// Worked example with every field hash at zero: 17 * 23 = 391, then 391 * 23 = 8993,
			// then 8993 * 23 = 206839.
			int ___hash = 17;
			___hash = ___hash * 23 + NullableGetHashCode(currenyKey);
			___hash = ___hash * 23 + NullableGetHashCode(amount);
			___hash = ___hash * 23 + NullableGetHashCode(lastCurrencyTickDate);
			return ___hash;
		}
	}
}
