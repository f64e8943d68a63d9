/*
 * Carries a single timestamp, lastArenaKeyTickDate, which is sized, written and read with the
 * shared RxDate helpers. Each helper is given the reference date passed into the method, so the
 * encoded form and its length are computed against that date rather than being fixed. That is why
 * the message reports a variable size. Equality and hashing cover just that one field.
 */
namespace Messages.currency
{
	using System;
	using Engine.Network;
	//////////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// Messages.currency.RxCurrency_UpdateArenaKeyTimerMessage
	/// </summary>
	public class RxCurrency_UpdateArenaKeyTimerMessage : RxNetMessageBase, System.IEquatable<RxCurrency_UpdateArenaKeyTimerMessage>
	{
		public System.DateTime lastArenaKeyTickDate;

		public const ushort messageId = 20955;

		public const bool fixedSize = false;

		public RxCurrency_UpdateArenaKeyTimerMessage()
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
		/// The size is whatever GetSize_RxDate reports for this date against the reference date,
		/// because nothing else is written.
		/// </summary>
		public override int GetBinarySize(System.DateTime __referenceDate)
		{
			int ___size = 0;
			___size += GetSize_RxDate((lastArenaKeyTickDate), __referenceDate);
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
			Write_RxDate(__data, (lastArenaKeyTickDate), __referenceDate);
		}

		public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate)
		{
			lastArenaKeyTickDate = Read_RxDate(__data, __referenceDate);
		}

		public override string ToString()
		{
			return "{ " +
					"lastArenaKeyTickDate = " + NullableToString(lastArenaKeyTickDate) + "; " +
					"}";
		}

		public override bool Equals(object obj)
		{
			if (obj is RxCurrency_UpdateArenaKeyTimerMessage)
				return Equals((RxCurrency_UpdateArenaKeyTimerMessage)obj);
			else
				return false;
		}

		public bool Equals(RxCurrency_UpdateArenaKeyTimerMessage other)
		{
			if (!object.Equals(this.lastArenaKeyTickDate, other.lastArenaKeyTickDate))
				return false;

			return true;
		}

		/// <summary>
		/// The seed 17 times 23 gives 391, and the date's hash is added to it, so two equal dates
		/// give equal hashes.
		/// </summary>
		public override int GetHashCode()
		{
			int ___hash = 17;
			___hash = ___hash * 23 + NullableGetHashCode(lastArenaKeyTickDate);
			return ___hash;
		}
	}
}
