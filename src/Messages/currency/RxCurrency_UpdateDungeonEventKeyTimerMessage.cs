/*
 * Wraps one DateTime, lastDungeonEventKeyTickDate, as a network message with id 31323. The date is
 * encoded relative to the reference date that the caller passes to GetBinarySize, ToBinary and
 * FromBinary, so the message declares itself variable in size. Equality, hashing and the text form
 * all depend on that one field alone.
 */
namespace Messages.currency
{
	using System;
	using Engine.Network;
	//////////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// Messages.currency.RxCurrency_UpdateDungeonEventKeyTimerMessage
	/// </summary>
	public class RxCurrency_UpdateDungeonEventKeyTimerMessage : RxNetMessageBase, System.IEquatable<RxCurrency_UpdateDungeonEventKeyTimerMessage>
	{
		public System.DateTime lastDungeonEventKeyTickDate;

		public const ushort messageId = 31323;

		public const bool fixedSize = false;

		public RxCurrency_UpdateDungeonEventKeyTimerMessage()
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
		/// Counts only the date's encoded length, as GetSize_RxDate reports it against the
		/// reference date.
		/// </summary>
		public override int GetBinarySize(System.DateTime __referenceDate)
		{
			int ___size = 0;
			___size += GetSize_RxDate((lastDungeonEventKeyTickDate), __referenceDate);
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
			Write_RxDate(__data, (lastDungeonEventKeyTickDate), __referenceDate);
		}

		public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate)
		{
			lastDungeonEventKeyTickDate = Read_RxDate(__data, __referenceDate);
		}

		public override string ToString()
		{
			return "{ " +
					"lastDungeonEventKeyTickDate = " + NullableToString(lastDungeonEventKeyTickDate) + "; " +
					"}";
		}

		public override bool Equals(object obj)
		{
			if (obj is RxCurrency_UpdateDungeonEventKeyTimerMessage)
				return Equals((RxCurrency_UpdateDungeonEventKeyTimerMessage)obj);
			else
				return false;
		}

		public bool Equals(RxCurrency_UpdateDungeonEventKeyTimerMessage other)
		{
			if (!object.Equals(this.lastDungeonEventKeyTickDate, other.lastDungeonEventKeyTickDate))
				return false;

			return true;
		}

		/// <summary>
		/// Worked example: 17 * 23 = 391, then the date hash is added, so the result moves with the
		/// date, and equal dates yield equal hashes in line with Equals.
		/// </summary>
		public override int GetHashCode()
		{
			int ___hash = 17;
			___hash = ___hash * 23 + NullableGetHashCode(lastDungeonEventKeyTickDate);
			return ___hash;
		}
	}
}
