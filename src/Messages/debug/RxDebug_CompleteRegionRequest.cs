// Generated code, do not modify!

using Engine.Network;
using System.IO;
using System;

namespace Messages.debug
{
	/// <summary>
	/// Fixed-size debug request with id 60254 that carries a single RxGukey region identifier. The
	/// 16-byte binarySize covers that key, which is the only value ToBinary writes and FromBinary
	/// reads back. No base content is written before it.
	/// </summary>
	public class RxDebug_CompleteRegionRequest : RxNetMessageBase, IEquatable<RxDebug_CompleteRegionRequest>
	{
		public RxGukey regionID;
		public const ushort messageId = 60254;
		public const int binarySize = 16;
		public const bool fixedSize = true;
		public override bool IsFixedSize { get { return true; } }

		public RxDebug_CompleteRegionRequest()
		{
		}

		public override int GetBinarySize(DateTime __referenceDate)
		{
			return binarySize;
		}

		/// <summary>
		/// Hard-coded 60254 mirrors messageId; changing one without the other breaks the match.
		/// </summary>
		public override ushort Id { get { return 60254; } }

		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
		{
			Write_RxGukey(__data, regionID);
		}

		public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
		{
			regionID = Read_RxGukey(__data);
		}

		public override string ToString()
		{
			string s = "{ ";
			
			// Produces text such as "{ regionID = <key>; }".
			s += "regionID = " + NullableToString(regionID);
			s += "; ";

			s += "}";
			
			return s;
		}

		public override bool Equals(object obj)
		{
			return obj is RxDebug_CompleteRegionRequest ? Equals((RxDebug_CompleteRegionRequest) obj) : false;
		}

		public bool Equals(RxDebug_CompleteRegionRequest other)
		{
			// object.Equals treats two null keys as equal and otherwise defers to the key's own
			// Equals.
			if (!object.Equals(regionID, other.regionID))
				return false;

			return true;
		}

		public override int GetHashCode()
		{
			int hash = 17;
			// With the seed 17 this gives 17 * 23 + hash(regionID), which is 391 plus the key's
			// hash.
			hash = hash * 23 + NullableGetHashCode(regionID);
            
			return hash;
		}
	}
}
