/*
 * Carries the timestamp lastGuildWarEnergyTickDate under id 7912 and converts it with the shared
 * RxDate helpers. The reference date handed to GetBinarySize, ToBinary and FromBinary is passed on
 * to those helpers, so the encoded length is computed rather than constant. For that reason the
 * message is marked variable in size. The text form, equality and hash cover that single field.
 */
namespace Messages.currency
{
	using System;
	using Engine.Network;
	//////////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// Messages.currency.RxCurrency_UpdateGuildWarEnergyTimerMessage
	/// </summary>
	public class RxCurrency_UpdateGuildWarEnergyTimerMessage : RxNetMessageBase, System.IEquatable<RxCurrency_UpdateGuildWarEnergyTimerMessage>
	{
		public System.DateTime lastGuildWarEnergyTickDate;

		public const ushort messageId = 7912;

		public const bool fixedSize = false;

		public RxCurrency_UpdateGuildWarEnergyTimerMessage()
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
			___size += GetSize_RxDate((lastGuildWarEnergyTickDate), __referenceDate);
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
			Write_RxDate(__data, (lastGuildWarEnergyTickDate), __referenceDate);
		}

		/// <summary>
		/// Replaces the field with the decoded value, reading the one date that ToBinary writes; if
		/// fields are added, both methods must keep the same order.
		/// </summary>
		public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate)
		{
			lastGuildWarEnergyTickDate = Read_RxDate(__data, __referenceDate);
		}

		public override string ToString()
		{
			return "{ " +
					"lastGuildWarEnergyTickDate = " + NullableToString(lastGuildWarEnergyTickDate) + "; " +
					"}";
		}

		public override bool Equals(object obj)
		{
			if (obj is RxCurrency_UpdateGuildWarEnergyTimerMessage)
				return Equals((RxCurrency_UpdateGuildWarEnergyTimerMessage)obj);
			else
				return false;
		}

		public bool Equals(RxCurrency_UpdateGuildWarEnergyTimerMessage other)
		{
			if (!object.Equals(this.lastGuildWarEnergyTickDate, other.lastGuildWarEnergyTickDate))
				return false;

			return true;
		}

		/// <summary>
		/// Starts at 17 and folds in the date hash with the multiplier 23, giving 391 plus that
		/// hash.
		/// </summary>
		public override int GetHashCode()
		{
			int ___hash = 17;
			___hash = ___hash * 23 + NullableGetHashCode(lastGuildWarEnergyTickDate);
			return ___hash;
		}
	}
}
