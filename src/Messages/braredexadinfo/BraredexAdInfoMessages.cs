/*
 * Defines two network message types: one with no payload that only holds short string constants,
 * and one that carries a single string key. Both follow the base class's contract: GetBinarySize
 * reports the byte count, ToBinary and FromBinary write and read fields in the same order, and
 * Equals and GetHashCode compare by field value.
 */
using System;

namespace Messages.braredexadinfo
{
	/// <summary>
	/// Has no Id override and writes nothing, so every instance is interchangeable: typed Equals
	/// returns true for any other instance, and GetHashCode is the constant 17.
	/// </summary>
	public class RxBraredexAdInfo_Events : Engine.Network.RxNetMessageBase, System.IEquatable<RxBraredexAdInfo_Events>
	{
		/// <summary>
		/// Short codes kept as compile-time constants; nothing in this class reads or serializes
		/// them.
		/// </summary>
		public const string ASCEND_A_HERO = "ASC";
		public const string SESSION_COUNT_FIRST_3_DAYS = "SC3D";
		public const string TWO_SESSIONS_REGISTRATION_DAY = "2S";
		public const string TEN_MIN_GAMEPLAY = "10MIN";
		public const string BATTLE_COUNT_TOTAL = "BT";
		public const string JOIN_GUILD_FIRST_3_DAYS = "JG3D";
		public const string TWENTY_FIVE_BATTLES_IN_A_SESSION = "25B";
		public const string FIVE_BATTLES_IN_A_SESSION = "5B";
		public const string GOLD_SPEND_FIRST_3_DAYS = "GS3D";
		public const string EQUIP_FIRST_3_DAYS = "EQ3D";
		public const string ARENA_BATTLES_FIRST_3_DAYS = "AB3D";
		public const string COMPLETED_1_TOURNAMENT_BATTLE = "TB";
		public const string SOCKETED_AN_ITEM = "SCK";
		public const string RIFT_BATTLE_COUNT_FIRST_3_DAYS = "RB3D";

		public const int binarySize = 0;

		public const bool fixedSize = true;

		public override bool IsFixedSize { get { return fixedSize; } }

		public override int GetBinarySize(DateTime __referenceDate)
		{
			return binarySize;
		}

		public override void ToBinary(System.IO.BinaryWriter __data, DateTime __referenceDate)
		{
		}

		public override void FromBinary(System.IO.BinaryReader __data, DateTime __referenceDate)
		{
		}

		public override string ToString()
		{
			return "{ " + "}";
		}

		public override bool Equals(object obj)
		{
			if (obj is RxBraredexAdInfo_Events)
			{
				return Equals((RxBraredexAdInfo_Events)obj);
			}
			return false;
		}

		public bool Equals(RxBraredexAdInfo_Events other)
		{
			return true;
		}

		public override int GetHashCode()
		{
			int hash = 17;
			return hash;
		}
	}

	/// <summary>
	/// Carries one string on the wire, so its size is whatever the base's string helper reports for
	/// eventKey, and it is marked not fixed-size.
	/// </summary>
	public class RxBraredexAdInfo_ReportEvent : Engine.Network.RxNetMessageBase, System.IEquatable<RxBraredexAdInfo_ReportEvent>
	{
		public string eventKey;

		public const ushort messageId = 24339;

		public const bool fixedSize = false;

		public override bool IsFixedSize { get { return fixedSize; } }

		public override int GetBinarySize(DateTime __referenceDate)
		{
			return (
			  GetSize_String(this.eventKey)
			);
		}

		public override ushort Id { get { return messageId; } }

		public override void ToBinary(System.IO.BinaryWriter __data, DateTime __referenceDate)
		{
			Write_String(__data, this.eventKey);
		}

		public override void FromBinary(System.IO.BinaryReader __data, DateTime __referenceDate)
		{
			this.eventKey = Read_String(__data);
		}

		public override string ToString()
		{
			return "{ " + "eventKey = " + NullableToString(this.eventKey) + "; " + "}";
		}

		public override bool Equals(object obj)
		{
			if (obj is RxBraredexAdInfo_ReportEvent)
			{
				return Equals((RxBraredexAdInfo_ReportEvent)obj);
			}
			return false;
		}

		public bool Equals(RxBraredexAdInfo_ReportEvent other)
		{
			// The static object.Equals treats two null keys as equal and otherwise compares string
			// contents, so a null eventKey does not throw here.
			if (!object.Equals(this.eventKey, other.eventKey))
			{
				return false;
			}
			return true;
		}

		public override int GetHashCode()
		{
			int hash = 17;
			// 17 * 23 = 391, so the result is 391 plus the key's hash as returned by
			// NullableGetHashCode.
			hash = hash * 23 + NullableGetHashCode(this.eventKey);
			return hash;
		}
	}
}
