/*
 * Defines the client's request to start a raid on a world-map region. It carries the region, the
 * start node, the airship, the participating heroes, the raid type, the amount and the attack
 * order. The message serializes itself to a BinaryWriter in a fixed field order and reads itself
 * back from a BinaryReader in that same order. GetBinarySize reports the byte count ahead of time.
 * Equals and GetHashCode give value semantics over all seven fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Engine.Network;

// Generated Code

namespace Messages.raid
{
    public class RxWorldMap_RaidRegionRequest : RxNetMessageBase, IEquatable<RxWorldMap_RaidRegionRequest>
    {
        /// <summary>
        /// messageId is the number returned by Id that identifies this message type. fixedSize is
        /// false because the two lists make the encoded length vary.
        /// </summary>
        public const ushort messageId = 35570;
        public const bool fixedSize = false;

        public override bool IsFixedSize
        {
            get { return fixedSize; }
        }

        public override int GetBinarySize(DateTime __referenceDate)
        {
            // The two arrays are sized by helpers, and 53 covers the fixed-width fields. That is
            // three RxGukey values at 16 bytes each (the size the single-key messages declare),
            // plus one byte for raidType and four for raidAmount: 48 + 1 + 4 = 53.
            return GetSize_RxGukey_array(heroParticipantIDs) + GetSize_int32_array(attackOrder) + 53;
        }

        public RxGukey regionID;
        public RxGukey startNodeID;
        /// <summary>
        /// The lists start empty rather than null, so GetBinarySize and ToBinary can run on a
        /// freshly constructed message. FromBinary replaces them with newly read lists.
        /// </summary>
        public List<RxGukey> heroParticipantIDs = new List<RxGukey>();
        public RxGukey airshipID;
        public RxWorldMap_RaidType raidType;
        public int raidAmount;
        public List<int> attackOrder = new List<int>();

        public override ushort Id
        {
            get { return messageId; }
        }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            // The wire order here (airship, heroes, start node, region, type, amount, attack
            // order) differs from the declaration order. FromBinary must read in exactly this
            // sequence, so any reordering or new field has to be made in both methods.
            Write_RxGukey(__data, (airshipID));
            Write_RxGukey_array(__data, (heroParticipantIDs));
            Write_RxGukey(__data, (startNodeID));
            Write_RxGukey(__data, (regionID));
            // raidType is narrowed to one byte, so only enum values from 0 to 255 round-trip
            // through FromBinary.
            Write_uint8(__data, ((byte)raidType));
            Write_int32(__data, (raidAmount));
            Write_int32_array(__data, (attackOrder));

        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            airshipID = Read_RxGukey(__data);
            heroParticipantIDs = Read_RxGukey_array(__data);
            startNodeID = Read_RxGukey(__data);
            regionID = Read_RxGukey(__data);
            raidType = (RxWorldMap_RaidType)Read_uint8(__data);
            raidAmount = Read_int32(__data);
            attackOrder = Read_int32_array(__data);
        }

        public override string ToString()
        {
            return "{ " + "regionID = " + NullableToString(regionID) + "; startNodeID = " + NullableToString(startNodeID) + "; heroParticipantIDs = " + NullableToString(heroParticipantIDs) + "; airshipID = " + NullableToString(airshipID) + "; raidType = " + NullableToString(raidType) + "; raidAmount = " + NullableToString(raidAmount) + "; attackOrder = " + NullableToString(attackOrder) + "; " + "}";
        }


        public override bool Equals(object obj)
        {
            if (obj is RxWorldMap_RaidRegionRequest)
                return Equals((RxWorldMap_RaidRegionRequest)obj);
            return false;
        }
        /// <summary>
        /// Fields are compared in declaration order, and the first mismatch returns false.
        /// </summary>
        public bool Equals(RxWorldMap_RaidRegionRequest other)
        {
            if (!object.Equals(regionID, other.regionID)) return false;
            if (!object.Equals(startNodeID, other.startNodeID)) return false;
            // The lists are compared item by item.
            if (!RxNetMessageBase.Equals(heroParticipantIDs, other.heroParticipantIDs)) return false;
            if (!object.Equals(airshipID, other.airshipID)) return false;
            if (!object.Equals(raidType, other.raidType)) return false;
            if (!object.Equals(raidAmount, other.raidAmount)) return false;
            if (!RxNetMessageBase.Equals(attackOrder, other.attackOrder)) return false;
            return true;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Each field's hash is folded in with the seed 17 and the multiplier 23. Inside
                // unchecked, overflow wraps instead of throwing, and the fold order makes the
                // result depend on field order.
                int hash = 17;
                hash = hash * 23 + NullableGetHashCode(regionID);
                hash = hash * 23 + NullableGetHashCode(startNodeID);
                hash = hash * 23 + NullableGetHashCode(heroParticipantIDs);
                hash = hash * 23 + NullableGetHashCode(airshipID);
                hash = hash * 23 + NullableGetHashCode(raidType);
                hash = hash * 23 + NullableGetHashCode(raidAmount);
                hash = hash * 23 + NullableGetHashCode(attackOrder);
                return hash;
            }
        }
    }
}
