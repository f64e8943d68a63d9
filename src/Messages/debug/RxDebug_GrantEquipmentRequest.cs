// Generated code, do not modify!

using Engine.Network;
using System.IO;
using System;

namespace Messages.debug
{
	/// <summary>
	/// Debug request with id 62173 carrying three strings and two ints. On the wire the fields go
	/// in the order rarity, stars, count, equipmentKey, abilityName. ToString, Equals and
	/// GetHashCode instead follow declaration order. FromBinary must read in the same order that
	/// ToBinary writes, or every field after the first mismatch is misread.
	/// </summary>
	public class RxDebug_GrantEquipmentRequest : RxNetMessageBase, IEquatable<RxDebug_GrantEquipmentRequest>
	{
		public string equipmentKey;
		public string rarity;
		public int stars;
		public int count;
		public string abilityName;
		public const ushort messageId = 62173;
		public const bool fixedSize = false;
		public override bool IsFixedSize { get { return false; } }

		public RxDebug_GrantEquipmentRequest()
		{
		}

		public override int GetBinarySize(DateTime __referenceDate)
		{
			// The constant 8 is stars and count at 4 bytes each as int32. The three strings add
			// their own encoded sizes, so a request with all strings empty still takes 8 bytes
			// plus three empty-string encodings.
			return GetSize_String(equipmentKey) + GetSize_String(rarity) + GetSize_String(abilityName) + 8;
		}

		/// <summary>
		/// Returns the messageId constant directly, so the Id cannot drift from it.
		/// </summary>
		public override ushort Id { get { return messageId; } }

		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
		{
			// Wire order is rarity, stars, count, equipmentKey, abilityName, which is not the
			// order the fields are declared in.
			Write_String(__data, rarity);
			Write_int32(__data, stars);
			Write_int32(__data, count);
			Write_String(__data, equipmentKey);
			Write_String(__data, abilityName);
		}

		public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
		{
			// Reads field for field in the same order ToBinary wrote them; reordering either side
			// alone breaks decoding.
			rarity = Read_String(__data);
			stars = Read_int32(__data);
			count = Read_int32(__data);
			equipmentKey = Read_String(__data);
			abilityName = Read_String(__data);
		}

		public override string ToString()
		{
			string s = "{ ";
			
			s += "equipmentKey = " + NullableToString(equipmentKey);
			s += "; ";

			s += "rarity = " + NullableToString(rarity);
			s += "; ";

			s += "stars = " + NullableToString(stars);
			s += "; ";

			s += "count = " + NullableToString(count);
			s += "; ";

			s += "abilityName = " + NullableToString(abilityName);
			s += "; ";

			s += "}";
			
			return s;
		}

		public override bool Equals(object obj)
		{
			return obj is RxDebug_GrantEquipmentRequest ? Equals((RxDebug_GrantEquipmentRequest) obj) : false;
		}

		public bool Equals(RxDebug_GrantEquipmentRequest other)
		{
			if (!object.Equals(equipmentKey, other.equipmentKey))
				return false;

			if (!object.Equals(rarity, other.rarity))
				return false;

			// The ints are boxed by object.Equals and compared by value.
			if (!object.Equals(stars, other.stars))
				return false;

			if (!object.Equals(count, other.count))
				return false;

			if (!object.Equals(abilityName, other.abilityName))
				return false;

			return true;
		}

		public override int GetHashCode()
		{
			int hash = 17;
			// All five fields that Equals checks are folded in, so requests that are equal also
			// hash alike.
			hash = hash * 23 + NullableGetHashCode(equipmentKey);
			hash = hash * 23 + NullableGetHashCode(rarity);
			hash = hash * 23 + NullableGetHashCode(stars);
			hash = hash * 23 + NullableGetHashCode(count);
			hash = hash * 23 + NullableGetHashCode(abilityName);
            
			return hash;
		}
	}
}
