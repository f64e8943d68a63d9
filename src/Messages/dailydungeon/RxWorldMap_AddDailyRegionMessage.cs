/*
 * Wraps a single nested RxWorldMap_ServerRegion, dailyRegion, under id 23490 and hands every
 * operation to it. Size, write and read call the region's own methods with the same reference
 * date, and the text, equality and hash are taken from it as well. The region instance is created
 * along with the message, so it exists before FromBinary fills it.
 */
namespace Messages.dailydungeon
{
	using System;
	using Engine.Network;
	//////////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// Messages.dailydungeon.RxWorldMap_AddDailyRegionMessage
	/// </summary>
	public class RxWorldMap_AddDailyRegionMessage : RxNetMessageBase, System.IEquatable<RxWorldMap_AddDailyRegionMessage>
	{
		public const ushort messageId = 23490;

		public const bool fixedSize = false;

		public Messages.region.RxWorldMap_ServerRegion dailyRegion = new Messages.region.RxWorldMap_ServerRegion();

		public RxWorldMap_AddDailyRegionMessage()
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
			___size += dailyRegion.GetBinarySize(__referenceDate);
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
			dailyRegion.ToBinary(__data, __referenceDate);
		}

		public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate)
		{
			// Fills the existing region in place rather than replacing the reference, which is why
			// the field is initialized at construction.
			dailyRegion.FromBinary(__data, __referenceDate);
		}

		public override string ToString()
		{
			return "{ " +
					"dailyRegion = " + NullableToString(dailyRegion) + "; " +
					"}";
		}

		public override bool Equals(object obj)
		{
			if (obj is RxWorldMap_AddDailyRegionMessage)
				return Equals((RxWorldMap_AddDailyRegionMessage)obj);
			else
				return false;
		}

		public bool Equals(RxWorldMap_AddDailyRegionMessage other)
		{
			// object.Equals returns true for the same reference and otherwise calls the region's
			// Equals, so the result depends on how that type defines equality.
			if (!object.Equals(this.dailyRegion, other.dailyRegion))
				return false;

			return true;
		}

		public override int GetHashCode()
		{
			int ___hash = 17;
			___hash = ___hash * 23 + NullableGetHashCode(dailyRegion);
			return ___hash;
		}
	}
}
