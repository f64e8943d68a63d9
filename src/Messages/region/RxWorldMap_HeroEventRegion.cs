/*
 * Adds one int32, highestNode, to the server region record, written and read right after the base
 * region's data. The size is the base size plus 4, and equality and hashing go through the base
 * region before comparing this field.
 */
using System;
using System.IO;
using Engine.Network;
using Messages;

namespace Messages.region
{
	public class RxWorldMap_HeroEventRegion : RxWorldMap_ServerRegion, IEquatable<RxWorldMap_HeroEventRegion>
	{
		public int highestNode;

		public const bool fixedSize = false;
		override public bool IsFixedSize { get { return false; } }

		public RxWorldMap_HeroEventRegion() {}

		override public int GetBinarySize(DateTime __referenceDate)
		{
			return base.GetBinarySize(__referenceDate) +
					4;
		}

		override public void ToBinary(BinaryWriter __data, DateTime __referenceDate)
		{
			base.ToBinary(__data, __referenceDate);
			Write_int32(__data, highestNode);
		}

		override public void FromBinary(BinaryReader __data, DateTime __referenceDate)
		{
			base.FromBinary(__data, __referenceDate);
			// Must stay the last read, to match its position as the last write in ToBinary.
			highestNode = Read_int32(__data);
		}

		override public string ToString()
		{
			return "{ " + base.ToString() + "highestNode = " + NullableToString(highestNode) +
					"; }";
		}

		override public bool Equals(object obj)
		{
			if (obj is RxWorldMap_HeroEventRegion)
				return Equals((RxWorldMap_HeroEventRegion)obj);
			return false;
		}

		public bool Equals(RxWorldMap_HeroEventRegion other)
		{
			if (!base.Equals(other)) return false;
			if (!object.Equals(highestNode, other.highestNode)) return false;
			return true;
		}

		override public int GetHashCode()
		{
			// Starting from the base hash keeps the region fields in the result: the value is 23
			// times the base hash plus the hash of highestNode.
			int hash = base.GetHashCode();
			hash = hash * 23 + NullableGetHashCode(highestNode);
			return hash;
		}
	}
}
