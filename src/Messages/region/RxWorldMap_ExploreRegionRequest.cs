/*
 * Client request to explore a region with a chosen airship and a list of participating heroes. The
 * wire layout is airshipID, then regionID, then the hero key array, which is not the declaration
 * order, so ToBinary and FromBinary must stay in step. With no base payload, the size is just the
 * hero array plus the two fixed keys.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Engine.Network;
using Messages;

namespace Messages.region
{
	public class RxWorldMap_ExploreRegionRequest : RxNetMessageBase, IEquatable<RxWorldMap_ExploreRegionRequest>
	{
		public RxGukey regionID;
		public List<RxGukey> heroParticipantIDs = new List<RxGukey>();
		public RxGukey airshipID;

		public const ushort messageId = 62409;
		public const bool fixedSize = false;
		override public bool IsFixedSize { get { return false; } }

		public RxWorldMap_ExploreRegionRequest() {}

		override public int GetBinarySize(DateTime __referenceDate)
		{
			// The 32 covers airshipID and regionID at 16 bytes each. With an empty hero list the
			// total is 32 plus whatever the array helper counts for an empty array.
			return GetSize_RxGukey_array(heroParticipantIDs) +
					32;
		}

		override public ushort Id { get { return messageId; } }

		override public void ToBinary(BinaryWriter __data, DateTime __referenceDate)
		{
			Write_RxGukey(__data, airshipID);
			Write_RxGukey(__data, regionID);
			Write_RxGukey_array(__data, heroParticipantIDs);
		}

		override public void FromBinary(BinaryReader __data, DateTime __referenceDate)
		{
			airshipID = Read_RxGukey(__data);
			regionID = Read_RxGukey(__data);
			heroParticipantIDs = Read_RxGukey_array(__data);
		}

		override public string ToString()
		{
			return "{ regionID = " + NullableToString(regionID) +
					"; heroParticipantIDs = " + NullableToString(heroParticipantIDs) +
					"; airshipID = " + NullableToString(airshipID) +
					"; }";
		}

		override public bool Equals(object obj)
		{
			if (obj is RxWorldMap_ExploreRegionRequest)
				return Equals((RxWorldMap_ExploreRegionRequest)obj);
			return false;
		}

		public bool Equals(RxWorldMap_ExploreRegionRequest other)
		{
			if (!object.Equals(regionID, other.regionID)) return false;
			if (!RxNetMessageBase.Equals(heroParticipantIDs, other.heroParticipantIDs)) return false;
			if (!object.Equals(airshipID, other.airshipID)) return false;
			return true;
		}

		override public int GetHashCode()
		{
			// The hash starts at 17 because no base message contributes fields.
			int hash = 17;
			hash = hash * 23 + NullableGetHashCode(regionID);
			hash = hash * 23 + NullableGetHashCode(heroParticipantIDs);
			hash = hash * 23 + NullableGetHashCode(airshipID);
			return hash;
		}
	}
}
