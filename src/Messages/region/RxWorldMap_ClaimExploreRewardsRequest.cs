/*
 * Carries the one region key that the client sends to claim exploration rewards, as a fixed
 * 16-byte record with message id 32523. ToBinary and FromBinary handle only regionID, and Equals
 * and GetHashCode depend only on that field.
 */
using System;
using System.IO;
using Engine.Network;
using Messages;

namespace Messages.region
{
	public class RxWorldMap_ClaimExploreRewardsRequest : RxNetMessageBase, IEquatable<RxWorldMap_ClaimExploreRewardsRequest>
	{
		public RxGukey regionID;

		public const ushort messageId = 32523;
		/// <summary>
		/// Matches the single RxGukey that ToBinary writes; GetBinarySize returns this constant
		/// without looking at regionID.
		/// </summary>
		public const int binarySize = 16;
		public const bool fixedSize = true;
		override public bool IsFixedSize { get { return true; } }

		public RxWorldMap_ClaimExploreRewardsRequest() {}

		override public int GetBinarySize(DateTime __referenceDate)
		{
			return binarySize;
		}

		override public ushort Id { get { return messageId; } }

		override public void ToBinary(BinaryWriter __data, DateTime __referenceDate)
		{
			Write_RxGukey(__data, regionID);
		}

		override public void FromBinary(BinaryReader __data, DateTime __referenceDate)
		{
			regionID = Read_RxGukey(__data);
		}

		override public string ToString()
		{
			return "{ regionID = " + NullableToString(regionID) +
					"; }";
		}

		override public bool Equals(object obj)
		{
			if (obj is RxWorldMap_ClaimExploreRewardsRequest)
				return Equals((RxWorldMap_ClaimExploreRewardsRequest)obj);
			return false;
		}

		public bool Equals(RxWorldMap_ClaimExploreRewardsRequest other)
		{
			if (!object.Equals(regionID, other.regionID)) return false;
			return true;
		}

		override public int GetHashCode()
		{
			// Seed 17 and factor 23 are the same as in the other messages here. With one field the
			// result is 17*23 plus the key's hash.
			int hash = 17;
			hash = hash * 23 + NullableGetHashCode(regionID);
			return hash;
		}
	}
}
