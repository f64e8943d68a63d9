/*
 * Transfers one DateTime, lastHeroEventEnergyTickDate, under id 23048. Size, write and read each
 * delegate to the RxDate helpers with the caller's reference date, which is why the length is
 * computed and IsFixedSize is false. ToString, Equals and GetHashCode all use only that field.
 */
namespace Messages.currency
{
	using System;
	using Engine.Network;
	//////////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// Messages.currency.RxCurrency_UpdateHeroEventEnergyTimerMessage
	/// </summary>
	public class RxCurrency_UpdateHeroEventEnergyTimerMessage : RxNetMessageBase, System.IEquatable<RxCurrency_UpdateHeroEventEnergyTimerMessage>
	{
		public System.DateTime lastHeroEventEnergyTickDate;

		public const ushort messageId = 23048;

		public const bool fixedSize = false;

		public RxCurrency_UpdateHeroEventEnergyTimerMessage()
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
		/// Adds one term for each serialized field; the date is the only one here, so the size
		/// equals what GetSize_RxDate reports for it.
		/// </summary>
		public override int GetBinarySize(System.DateTime __referenceDate)
		{
			int ___size = 0;
			___size += GetSize_RxDate((lastHeroEventEnergyTickDate), __referenceDate);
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
			Write_RxDate(__data, (lastHeroEventEnergyTickDate), __referenceDate);
		}

		/// <summary>
		/// Assigns the decoded date directly, replacing any earlier value in the field.
		/// </summary>
		public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate)
		{
			lastHeroEventEnergyTickDate = Read_RxDate(__data, __referenceDate);
		}

		public override string ToString()
		{
			return "{ " +
					"lastHeroEventEnergyTickDate = " + NullableToString(lastHeroEventEnergyTickDate) + "; " +
					"}";
		}

		public override bool Equals(object obj)
		{
			if (obj is RxCurrency_UpdateHeroEventEnergyTimerMessage)
				return Equals((RxCurrency_UpdateHeroEventEnergyTimerMessage)obj);
			else
				return false;
		}

		/// <summary>
		/// A value comparison of the two dates through object.Equals decides the result.
		/// </summary>
		public bool Equals(RxCurrency_UpdateHeroEventEnergyTimerMessage other)
		{
			if (!object.Equals(this.lastHeroEventEnergyTickDate, other.lastHeroEventEnergyTickDate))
				return false;

			return true;
		}

		public override int GetHashCode()
		{
			int ___hash = 17;
			___hash = ___hash * 23 + NullableGetHashCode(lastHeroEventEnergyTickDate);
			return ___hash;
		}
	}
}
