// Generated code, do not modify!

using Engine.Network;
using Messages.equipment;
using System.IO;
using System;

namespace Messages.debug
{
	/// <summary>
	/// Fixed 9-byte debug request with id 59224. It writes stars and count as int32 and then
	/// jewelStat as a single byte, an order that differs from the field declarations. FromBinary
	/// reads back in the same order.
	/// </summary>
	public class RxDebug_GrantJewelRequest : RxNetMessageBase, IEquatable<RxDebug_GrantJewelRequest>
	{
		public RxEquipment_StatType jewelStat;
		public int stars;
		public int count;
		public const ushort messageId = 59224;
		/// <summary>
		/// 9 = 4 bytes for stars + 4 for count + 1 for the jewelStat byte.
		/// </summary>
		public const int binarySize = 9;
		public const bool fixedSize = true;
		public override bool IsFixedSize { get { return true; } }

		public RxDebug_GrantJewelRequest()
		{
		}

		public override int GetBinarySize(DateTime __referenceDate)
		{
			return binarySize;
		}

		/// <summary>
		/// Uses messageId itself, so Id and the constant always agree.
		/// </summary>
		public override ushort Id { get { return messageId; } }

		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
		{
			Write_int32(__data, stars);
			Write_int32(__data, count);
			// The enum is narrowed to one byte here and cast back from a byte on read, so only
			// underlying values from 0 to 255 round-trip unchanged.
			Write_uint8(__data, (byte)jewelStat);
		}

		public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
		{
			stars = Read_int32(__data);
			count = Read_int32(__data);
			// Read order matches write order: the two ints first, then the stat byte.
			jewelStat = (RxEquipment_StatType)Read_uint8(__data);
		}

		public override string ToString()
		{
			string s = "{ ";
			
			s += "jewelStat = " + NullableToString(jewelStat);
			s += "; ";

			s += "stars = " + NullableToString(stars);
			s += "; ";

			s += "count = " + NullableToString(count);
			s += "; ";

			s += "}";
			
			return s;
		}

		public override bool Equals(object obj)
		{
			return obj is RxDebug_GrantJewelRequest ? Equals((RxDebug_GrantJewelRequest) obj) : false;
		}

		public bool Equals(RxDebug_GrantJewelRequest other)
		{
			if (!object.Equals(jewelStat, other.jewelStat))
				return false;

			if (!object.Equals(stars, other.stars))
				return false;

			if (!object.Equals(count, other.count))
				return false;

			return true;
		}

		public override int GetHashCode()
		{
			int hash = 17;
			// jewelStat is hashed first, following declaration order rather than wire order.
			hash = hash * 23 + NullableGetHashCode(jewelStat);
			hash = hash * 23 + NullableGetHashCode(stars);
			hash = hash * 23 + NullableGetHashCode(count);
            
			return hash;
		}
	}
}
