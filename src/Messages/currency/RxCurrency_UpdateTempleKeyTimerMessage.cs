/*
 * Holds lastTempleKeyTickDate and moves it across the network under id 14937 using the RxDate
 * helpers. Every size, write and read call forwards the caller's reference date to those helpers,
 * so the length is computed and the message reports a variable size. Equality and hashing are
 * derived from that field alone.
 */
namespace Messages.currency
{
	using System;
	using Engine.Network;
	//////////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// Messages.currency.RxCurrency_UpdateTempleKeyTimerMessage
	/// </summary>
	public class RxCurrency_UpdateTempleKeyTimerMessage : RxNetMessageBase, System.IEquatable<RxCurrency_UpdateTempleKeyTimerMessage>
	{
		public System.DateTime lastTempleKeyTickDate;

		public const ushort messageId = 14937;

		public const bool fixedSize = false;

		public RxCurrency_UpdateTempleKeyTimerMessage()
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
			___size += GetSize_RxDate((lastTempleKeyTickDate), __referenceDate);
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
		/// Writes nothing but the date, in the encoding that GetSize_RxDate measures, so the
		/// counted size and the written bytes cover the same single value.
		/// </summary>
		public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate)
		{
			Write_RxDate(__data, (lastTempleKeyTickDate), __referenceDate);
		}

		public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate)
		{
			lastTempleKeyTickDate = Read_RxDate(__data, __referenceDate);
		}

		public override string ToString()
		{
			return "{ " +
					"lastTempleKeyTickDate = " + NullableToString(lastTempleKeyTickDate) + "; " +
					"}";
		}

		public override bool Equals(object obj)
		{
			if (obj is RxCurrency_UpdateTempleKeyTimerMessage)
				return Equals((RxCurrency_UpdateTempleKeyTimerMessage)obj);
			else
				return false;
		}

		public bool Equals(RxCurrency_UpdateTempleKeyTimerMessage other)
		{
			if (!object.Equals(this.lastTempleKeyTickDate, other.lastTempleKeyTickDate))
				return false;

			return true;
		}

		/// <summary>
		/// For any date, the hash is 17 * 23 = 391 plus the date's hash, which keeps it consistent
		/// with Equals.
		/// </summary>
		public override int GetHashCode()
		{
			int ___hash = 17;
			___hash = ___hash * 23 + NullableGetHashCode(lastTempleKeyTickDate);
			return ___hash;
		}
	}
}
