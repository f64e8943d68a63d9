/*
 * Holds one DateTime, lastCoopDungeonEnergyTickDate, and moves it over the wire as a single RxDate
 * value. Sizing, writing and reading all go through the RxDate helpers with the caller's reference
 * date, so the byte length is computed and IsFixedSize is false. ToString, Equals and GetHashCode
 * each work over that one field.
 */
namespace Messages.currency
{
	using System;
	using Engine.Network;
	//////////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// Messages.currency.RxCurrency_UpdateCoopDungeonEnergyTimerMessage
	/// </summary>
	public class RxCurrency_UpdateCoopDungeonEnergyTimerMessage : RxNetMessageBase, System.IEquatable<RxCurrency_UpdateCoopDungeonEnergyTimerMessage>
	{
		public System.DateTime lastCoopDungeonEnergyTickDate;

		public const ushort messageId = 51892;

		public const bool fixedSize = false;

		public RxCurrency_UpdateCoopDungeonEnergyTimerMessage()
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
			___size += GetSize_RxDate((lastCoopDungeonEnergyTickDate), __referenceDate);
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
			Write_RxDate(__data, (lastCoopDungeonEnergyTickDate), __referenceDate);
		}

		/// <summary>
		/// Overwrites the field with the decoded date; it must consume the same bytes that ToBinary
		/// emits, since nothing else is in the payload.
		/// </summary>
		public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate)
		{
			lastCoopDungeonEnergyTickDate = Read_RxDate(__data, __referenceDate);
		}

		public override string ToString()
		{
			return "{ " +
					"lastCoopDungeonEnergyTickDate = " + NullableToString(lastCoopDungeonEnergyTickDate) + "; " +
					"}";
		}

		public override bool Equals(object obj)
		{
			if (obj is RxCurrency_UpdateCoopDungeonEnergyTimerMessage)
				return Equals((RxCurrency_UpdateCoopDungeonEnergyTimerMessage)obj);
			else
				return false;
		}

		/// <summary>
		/// object.Equals boxes both DateTime values and compares them by value, so two messages
		/// holding the same date are equal.
		/// </summary>
		public bool Equals(RxCurrency_UpdateCoopDungeonEnergyTimerMessage other)
		{
			if (!object.Equals(this.lastCoopDungeonEnergyTickDate, other.lastCoopDungeonEnergyTickDate))
				return false;

			return true;
		}

		public override int GetHashCode()
		{
			int ___hash = 17;
			___hash = ___hash * 23 + NullableGetHashCode(lastCoopDungeonEnergyTickDate);
			return ___hash;
		}
	}
}
