/*
 * Defines the state of one running or finished raid as it travels inside server messages. It adds
 * raid-specific data to the common world-map task fields: region, node key, raid state, segment
 * limit and list, begin and stop dates, the heroes' starting XP and levels, attack order, speed-up
 * flag and a start session ID. The speed-up response, the region response and the update message
 * all embed it. Dates are encoded relative to a reference date passed down by the enclosing
 * message. Encoding and decoding walk the fields in one matching order after the base task's
 * fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Engine.Network;
using Messages.mission;
using Messages.reward;
using Messages.task;

// Generated Code

namespace Messages.raid
{
    /// <summary>
    /// Declares no message ID of its own. It is encoded as part of an enclosing message, which
    /// passes its __referenceDate down.
    /// </summary>
    public class RxWorldMap_RaidTask : RxWorldMap_Task, IEquatable<RxWorldMap_RaidTask>
    {
        public const bool fixedSize = false;

        public override bool IsFixedSize
        {
            get { return fixedSize; }
        }

        public override int GetBinarySize(DateTime __referenceDate)
        {
            // The variable parts are the strings, the segment array, the two dates (sized against
            // the reference date) and the three numeric arrays. The constant 22 covers the
            // fixed-width fields: raidState 1 + isSpedUp 1 + maxSegments 4 + regionID 16 = 22.
            return base.GetBinarySize(__referenceDate) + GetSize_String(nodeKey) + GetSize_object_array<RxWorldMap_RaidTaskSegment>(segments, __referenceDate) + GetSize_RxDate(beginDate, __referenceDate) + GetSize_RxDate(stoppedDate, __referenceDate) + GetSize_int64_array(heroStartXPs) + GetSize_int32_array(heroStartLevels) + GetSize_int32_array(attackOrder) + GetSize_String(startSessionId) + 22;
        }

        public RxGukey regionID;
        public string nodeKey;
        public RxWorldMap_RaidState raidState;
        public int maxSegments;
        /// <summary>
        /// Each segment is a nested message with its own encoding; the whole list is written
        /// through the object-array helpers.
        /// </summary>
        public List<RxWorldMap_RaidTaskSegment> segments = new List<RxWorldMap_RaidTaskSegment>();
        /// <summary>
        /// beginDate and stoppedDate are encoded with the reference date, so a writer and a reader
        /// using different reference dates would decode different values.
        /// </summary>
        public DateTime beginDate;
        public DateTime stoppedDate;
        /// <summary>
        /// heroStartXPs holds 64-bit values, while heroStartLevels and attackOrder hold 32-bit
        /// ones. Each uses a matching array helper for sizing, writing and reading.
        /// </summary>
        public List<long> heroStartXPs = new List<long>();
        public List<int> heroStartLevels = new List<int>();
        public List<int> attackOrder = new List<int>();
        public bool isSpedUp;
        public string startSessionId;

        /// <summary>
        /// The base task fields come first. Then the fields follow in the wire order shown, which
        /// FromBinary repeats step for step.
        /// </summary>
        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            base.ToBinary(__data, __referenceDate);
            Write_String(__data, (startSessionId));
            Write_int32_array(__data, (heroStartLevels));
            // raidState is stored in one byte, so only enum values from 0 to 255 survive the round
            // trip.
            Write_uint8(__data, ((byte)raidState));
            Write_String(__data, (nodeKey));
            Write_RxDate(__data, (beginDate), __referenceDate);
            Write_RxDate(__data, (stoppedDate), __referenceDate);
            Write_int64_array(__data, (heroStartXPs));
            // The segments are written through the generic object-array helper with the reference
            // date, so each segment's dates are encoded against the same reference.
            Write_object_array(__data, (segments), __referenceDate);
            Write_boolean(__data, (isSpedUp));
            Write_int32(__data, (maxSegments));
            Write_RxGukey(__data, (regionID));
            Write_int32_array(__data, (attackOrder));

        }

        /// <summary>
        /// Reads in exactly the sequence ToBinary writes. The lists and strings are replaced by
        /// newly read instances, while the base fields are decoded first by the base class.
        /// </summary>
        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            base.FromBinary(__data, __referenceDate);
            startSessionId = Read_String(__data);
            heroStartLevels = Read_int32_array(__data);
            raidState = (RxWorldMap_RaidState)Read_uint8(__data);
            nodeKey = Read_String(__data);
            beginDate = Read_RxDate(__data, __referenceDate);
            stoppedDate = Read_RxDate(__data, __referenceDate);
            heroStartXPs = Read_int64_array(__data);
            segments = Read_object_array<RxWorldMap_RaidTaskSegment>(__data, __referenceDate);
            isSpedUp = Read_boolean(__data);
            maxSegments = Read_int32(__data);
            regionID = Read_RxGukey(__data);
            attackOrder = Read_int32_array(__data);
        }

        public override string ToString()
        {
            return "{ " + base.ToString() + "regionID = " + NullableToString(regionID) + "; nodeKey = " + NullableToString(nodeKey) + "; raidState = " + NullableToString(raidState) + "; maxSegments = " + NullableToString(maxSegments) + "; segments = " + NullableToString(segments) + "; beginDate = " + NullableToString(beginDate) + "; stoppedDate = " + NullableToString(stoppedDate) + "; heroStartXPs = " + NullableToString(heroStartXPs) + "; heroStartLevels = " + NullableToString(heroStartLevels) + "; attackOrder = " + NullableToString(attackOrder) + "; isSpedUp = " + NullableToString(isSpedUp) + "; startSessionId = " + NullableToString(startSessionId) + "; " + "}";
        }


        public override bool Equals(object obj)
        {
            if (obj is RxWorldMap_RaidTask)
                return Equals((RxWorldMap_RaidTask)obj);
            return false;
        }
        /// <summary>
        /// The base task is compared first, then every added field in declaration order, stopping
        /// at the first difference.
        /// </summary>
        public bool Equals(RxWorldMap_RaidTask other)
        {
            if (!base.Equals(other)) return false;
            if (!object.Equals(regionID, other.regionID)) return false;
            if (!object.Equals(nodeKey, other.nodeKey)) return false;
            if (!object.Equals(raidState, other.raidState)) return false;
            if (!object.Equals(maxSegments, other.maxSegments)) return false;
            // segments and the other lists are compared item by item.
            if (!RxNetMessageBase.Equals(segments, other.segments)) return false;
            if (!object.Equals(beginDate, other.beginDate)) return false;
            if (!object.Equals(stoppedDate, other.stoppedDate)) return false;
            if (!RxNetMessageBase.Equals(heroStartXPs, other.heroStartXPs)) return false;
            if (!RxNetMessageBase.Equals(heroStartLevels, other.heroStartLevels)) return false;
            if (!RxNetMessageBase.Equals(attackOrder, other.attackOrder)) return false;
            if (!object.Equals(isSpedUp, other.isSpedUp)) return false;
            if (!object.Equals(startSessionId, other.startSessionId)) return false;
            return true;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The hash starts from the base task's hash instead of a fixed seed, so two tasks
                // with equal added fields but different base fields hash differently.
                int hash = base.GetHashCode();
                hash = hash * 23 + NullableGetHashCode(regionID);
                hash = hash * 23 + NullableGetHashCode(nodeKey);
                hash = hash * 23 + NullableGetHashCode(raidState);
                hash = hash * 23 + NullableGetHashCode(maxSegments);
                hash = hash * 23 + NullableGetHashCode(segments);
                hash = hash * 23 + NullableGetHashCode(beginDate);
                hash = hash * 23 + NullableGetHashCode(stoppedDate);
                hash = hash * 23 + NullableGetHashCode(heroStartXPs);
                hash = hash * 23 + NullableGetHashCode(heroStartLevels);
                hash = hash * 23 + NullableGetHashCode(attackOrder);
                hash = hash * 23 + NullableGetHashCode(isSpedUp);
                hash = hash * 23 + NullableGetHashCode(startSessionId);
                return hash;
            }
        }
    }
}
