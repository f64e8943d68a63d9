/*
 * Server echo of an explore request: the same region key, hero key list and airship key, preceded
 * on the wire by the base server response. After the base part, the field order matches the
 * request class exactly: airshipID, then regionID, then the hero array. The two classes therefore
 * share a layout apart from that prefix. Equality, hashing and ToString each fold in the base
 * response before these fields.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Engine.Network;
using Messages;

namespace Messages.region
{
	public class RxWorldMap_ExploreRegionResponse : message.RxServerResponse, IEquatable<RxWorldMap_ExploreRegionResponse>
	{
		public RxGukey regionID;
		public List<RxGukey> heroParticipantIDs = new List<RxGukey>();
		public RxGukey airshipID;

		public const ushort messageId = 60356;
		public const bool fixedSize = false;
		override public bool IsFixedSize { get { return false; } }

		public RxWorldMap_ExploreRegionResponse() {}

		override public int GetBinarySize(DateTime __referenceDate)
		{
			// Base size plus the hero array plus 32 for the two 16-byte keys. This is the same
			// arithmetic as the request, with the base response added in front.
			return base.GetBinarySize(__referenceDate) +
					GetSize_RxGukey_array(heroParticipantIDs) +
					32;
		}

		override public ushort Id { get { return messageId; } }

		override public void ToBinary(BinaryWriter __data, DateTime __referenceDate)
		{
			base.ToBinary(__data, __referenceDate);
			Write_RxGukey(__data, airshipID);
			Write_RxGukey(__data, regionID);
			Write_RxGukey_array(__data, heroParticipantIDs);
		}

		override public void FromBinary(BinaryReader __data, DateTime __referenceDate)
		{
			base.FromBinary(__data, __referenceDate);
			airshipID = Read_RxGukey(__data);
			regionID = Read_RxGukey(__data);
			// The list created with the object is discarded here and replaced by the one read from
			// the stream.
			heroParticipantIDs = Read_RxGukey_array(__data);
		}

		override public string ToString()
		{
			return "{ " + base.ToString() + "regionID = " + NullableToString(regionID) +
					"; heroParticipantIDs = " + NullableToString(heroParticipantIDs) +
					"; airshipID = " + NullableToString(airshipID) +
					"; }";
		}

		override public bool Equals(object obj)
		{
			if (obj is RxWorldMap_ExploreRegionResponse)
				return Equals((RxWorldMap_ExploreRegionResponse)obj);
			return false;
		}

		public bool Equals(RxWorldMap_ExploreRegionResponse other)
		{
			if (!base.Equals(other)) return false;
			if (!object.Equals(regionID, other.regionID)) return false;
			if (!RxNetMessageBase.Equals(heroParticipantIDs, other.heroParticipantIDs)) return false;
			if (!object.Equals(airshipID, other.airshipID)) return false;
			return true;
		}

		override public int GetHashCode()
		{
			int hash = base.GetHashCode();
			hash = hash * 23 + NullableGetHashCode(regionID);
			hash = hash * 23 + NullableGetHashCode(heroParticipantIDs);
			hash = hash * 23 + NullableGetHashCode(airshipID);
			return hash;
		}
	}
}
