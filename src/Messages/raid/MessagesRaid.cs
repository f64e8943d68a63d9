/*
 * Defines the raid world-map messages: a precompute request with a region and mission results,
 * answered by a raid task, and a region-end confirmation carrying per-segment sell choices,
 * answered by a response with no fields of its own. Every class writes, reads and sizes its fields
 * in one shared order, and both requests write regionID before their list. Responses derive from
 * RxServerResponse and handle the base part first. The sell-info record has a fixed size, no Id
 * override, and is sent as an element of the confirmation request's list.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Engine.Network;
using Messages.message;
using Messages.mission;
using Messages.quest;

namespace Messages.raid
{
    /// <summary>
    /// Sends a region with the mission results gathered for it.
    /// </summary>
    public class RxWorldMap_RaidCompletePrecomputeRequest : RxNetMessageBase, IEquatable<RxWorldMap_RaidCompletePrecomputeRequest>
    {
        /// <summary>
        /// regionID has no initializer, unlike the results list.
        /// </summary>
        public RxGukey regionID;
        public List<RxMission_MissionResultInfo> results = new List<RxMission_MissionResultInfo>();

        public const ushort messageId = 42674;
        public const bool fixedSize = false;
        public override bool IsFixedSize { get { return fixedSize; } }
        /// <summary>
        /// The results array's size plus a fixed 16 counted for regionID, the only other field
        /// written. The number of results varies, so the size is not fixed.
        /// </summary>
        public override int GetBinarySize(DateTime __referenceDate)
        {
            return GetSize_object_array(results, __referenceDate) + 16;
        }
        public override ushort Id { get { return messageId; } }
        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            // regionID goes first and the results array follows. FromBinary reads them back in
            // this order.
            Write_RxGukey( __data, regionID);
            Write_object_array(__data, results, __referenceDate);
        }
        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            regionID = Read_RxGukey(__data);
            // Assigns a newly read list to results instead of filling the one created by the field
            // initializer.
            results = Read_object_array<RxMission_MissionResultInfo>(__data, __referenceDate);
        }
        public override string ToString()
        {
            return "{ regionID = " + NullableToString( regionID) + "; results = " + NullableToString( results) + "; }";
        }
        public override bool Equals(object obj)
        {
            if (obj is RxWorldMap_RaidCompletePrecomputeRequest)
                return Equals((RxWorldMap_RaidCompletePrecomputeRequest)obj);
            return false;
        }
        /// <summary>
        /// The results list is compared item by item.
        /// </summary>
        public bool Equals(RxWorldMap_RaidCompletePrecomputeRequest other)
        {
            if ( !Object.Equals(regionID, other.regionID))
                return false;
            if ( !RxNetMessageBase.Equals(results, other.results))
                return false;
            return true;
        }
        /// <summary>
        /// For example, the hash is (17 * 23 + h(regionID)) * 23 + h(results), or 391 + h(regionID)
        /// before the second step.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                hash = hash * 23 + NullableGetHashCode( regionID);
                hash = hash * 23 + NullableGetHashCode( results);
                return hash;
            }
        }
    }
    /// <summary>
    /// Answers the precompute request with the RxServerResponse part followed by a raid task.
    /// </summary>
    public class RxWorldMap_RaidCompletePrecomputeResponse : RxServerResponse, IEquatable<RxWorldMap_RaidCompletePrecomputeResponse>
    {
        /// <summary>
        /// Created up front because sizing, writing and reading all call raidTask's methods
        /// directly. FromBinary fills this object in place.
        /// </summary>
        public RxWorldMap_RaidTask raidTask = new RxWorldMap_RaidTask();

        public const ushort messageId = 57052;
        public const bool fixedSize = false;
        public override bool IsFixedSize { get { return fixedSize; } }
        public override int GetBinarySize(DateTime __referenceDate)
        {
            // Base size plus raidTask's size, matching the two writes in ToBinary.
            return base.GetBinarySize(__referenceDate) + raidTask.GetBinarySize( __referenceDate);
        }
        public override ushort Id { get { return messageId; } }
        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            // Writes the base part first, then the raid task. FromBinary reads them in the same
            // order.
            base.ToBinary(__data, __referenceDate);
            raidTask.ToBinary( __data, __referenceDate);
        }
        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            base.FromBinary(__data, __referenceDate);
            raidTask.FromBinary( __data, __referenceDate);
        }
        public override string ToString()
        {
            return "{ " + base.ToString() + "raidTask = " + NullableToString( raidTask) + "; }";
        }
        public override bool Equals(object obj)
        {
            if (obj is RxWorldMap_RaidCompletePrecomputeResponse)
                return Equals((RxWorldMap_RaidCompletePrecomputeResponse)obj);
            return false;
        }
        public bool Equals(RxWorldMap_RaidCompletePrecomputeResponse other)
        {
            if (!base.Equals(other))
                return false;
            if ( !Object.Equals(raidTask, other.raidTask))
                return false;
            return true;
        }
        public override int GetHashCode()
        {
            unchecked
            {
                // Seeds from the base hash so the base fields count, then adds raidTask.
                int hash = base.GetHashCode();
                hash = hash * 23 + NullableGetHashCode( raidTask);
                return hash;
            }
        }
    }
    /// <summary>
    /// One segment's sell choices: a segment index and whether equipment and jewels are sold. Each
    /// record has the same length.
    /// </summary>
    public class RxWorldMap_RaidItemSellInfoRecord : RxNetMessageBase, IEquatable<RxWorldMap_RaidItemSellInfoRecord>
    {
        public bool sellEquipment = false;
        public bool sellJewel = false;

        /// <summary>
        /// 6 = 4 for the int32 segmentIndex + 1 for each of the two booleans, one byte each as in
        /// QuestInstancesRequest's binarySize of 1.
        /// </summary>
        public const int binarySize = 6;
        public const bool fixedSize = true;
        /// <summary>
        /// Starts at -1 until a caller sets it or FromBinary reads a value. ToBinary writes
        /// whatever is stored.
        /// </summary>
        public int segmentIndex = -1;
        public override bool IsFixedSize { get { return fixedSize; } }
        public override int GetBinarySize(DateTime __referenceDate)
        {
            // Returns the constant without inspecting fields, which holds because none of the
            // three fields varies in length.
            return binarySize;
        }
        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            // The wire order is segmentIndex, sellEquipment, sellJewel. segmentIndex comes first
            // even though it is declared after the flags. FromBinary must read in this order.
            Write_int32( __data, segmentIndex);
            Write_boolean( __data, sellEquipment);
            Write_boolean( __data, sellJewel);
        }
        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            segmentIndex = Read_int32(__data);
            sellEquipment = Read_boolean(__data);
            sellJewel = Read_boolean(__data);
        }
        public override string ToString()
        {
            return "{ segmentIndex = " + NullableToString( segmentIndex) + "; sellEquipment = " + NullableToString( sellEquipment) + "; sellJewel = " + NullableToString( sellJewel) + "; }";
        }
        public override bool Equals(object obj)
        {
            if (obj is RxWorldMap_RaidItemSellInfoRecord)
                return Equals((RxWorldMap_RaidItemSellInfoRecord)obj);
            return false;
        }
        /// <summary>
        /// Object.Equals compares the boxed int and bools by value, so records with the same three
        /// values are equal.
        /// </summary>
        public bool Equals(RxWorldMap_RaidItemSellInfoRecord other)
        {
            if ( !Object.Equals(segmentIndex, other.segmentIndex))
                return false;
            if ( !Object.Equals(sellEquipment, other.sellEquipment))
                return false;
            if ( !Object.Equals(sellJewel, other.sellJewel))
                return false;
            return true;
        }
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                // Folds segmentIndex, then the two flags, in wire order: ((391 + h(segmentIndex))
                // * 23 + h(sellEquipment)) * 23 + h(sellJewel).
                hash = hash * 23 + NullableGetHashCode( segmentIndex);
                hash = hash * 23 + NullableGetHashCode( sellEquipment);
                hash = hash * 23 + NullableGetHashCode( sellJewel);
                return hash;
            }
        }
    }
    /// <summary>
    /// Confirms the end of a region and sends the sell choices for its segments.
    /// </summary>
    public class RxWorldMap_RaidRegionEndConfirmedRequest : RxNetMessageBase, IEquatable<RxWorldMap_RaidRegionEndConfirmedRequest>
    {
        public RxGukey regionID;
        public List<RxWorldMap_RaidItemSellInfoRecord> sellInfos = new List<RxWorldMap_RaidItemSellInfoRecord>();

        public const ushort messageId = 17641;
        public const bool fixedSize = false;
        public override bool IsFixedSize { get { return fixedSize; } }
        public override int GetBinarySize(DateTime __referenceDate)
        {
            // Sized like the precompute request: the record array plus 16 for regionID. The
            // array's size grows with the number of records.
            return GetSize_object_array(sellInfos, __referenceDate) + 16;
        }
        public override ushort Id { get { return messageId; } }
        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            // regionID goes first and the sell-info records follow. Each record writes its own 6
            // bytes through Write_object_array.
            Write_RxGukey( __data, regionID);
            Write_object_array(__data, sellInfos, __referenceDate);
        }
        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            regionID = Read_RxGukey(__data);
            // Assigns a newly read list of records in place of the one created by the field
            // initializer.
            sellInfos = Read_object_array<RxWorldMap_RaidItemSellInfoRecord>(__data, __referenceDate);
        }
        public override string ToString()
        {
            return "{ regionID = " + NullableToString( regionID) + "; sellInfos = " + NullableToString( sellInfos) + "; }";
        }
        public override bool Equals(object obj)
        {
            if (obj is RxWorldMap_RaidRegionEndConfirmedRequest)
                return Equals((RxWorldMap_RaidRegionEndConfirmedRequest)obj);
            return false;
        }
        /// <summary>
        /// sellInfos is compared item by item.
        /// </summary>
        public bool Equals(RxWorldMap_RaidRegionEndConfirmedRequest other)
        {
            if ( !Object.Equals(regionID, other.regionID))
                return false;
            if ( !RxNetMessageBase.Equals(sellInfos, other.sellInfos))
                return false;
            return true;
        }
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                // Same two-step fold as the precompute request, with sellInfos in place of
                // results.
                hash = hash * 23 + NullableGetHashCode( regionID);
                hash = hash * 23 + NullableGetHashCode( sellInfos);
                return hash;
            }
        }
    }
    /// <summary>
    /// Adds no fields to RxServerResponse. Size, write, read and equality all defer to the base, so
    /// this class differs from its base only in its Id.
    /// </summary>
    public class RxWorldMap_RaidRegionEndConfirmedResponse : RxServerResponse, IEquatable<RxWorldMap_RaidRegionEndConfirmedResponse>
    {
        public const ushort messageId = 5511;
        public const bool fixedSize = false;
        public override bool IsFixedSize { get { return fixedSize; } }
        public override int GetBinarySize(DateTime __referenceDate)
        {
            return base.GetBinarySize(__referenceDate);
        }
        public override ushort Id { get { return messageId; } }
        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            base.ToBinary(__data, __referenceDate);
        }
        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            base.FromBinary(__data, __referenceDate);
        }
        public override string ToString()
        {
            // Wraps the base text in braces without adding fields.
            return "{ " + base.ToString() + "}";
        }
        public override bool Equals(object obj)
        {
            if (obj is RxWorldMap_RaidRegionEndConfirmedResponse)
                return Equals((RxWorldMap_RaidRegionEndConfirmedResponse)obj);
            return false;
        }
        public bool Equals(RxWorldMap_RaidRegionEndConfirmedResponse other)
        {
            if (!base.Equals(other))
                return false;
            return true;
        }
        public override int GetHashCode()
        {
            unchecked
            {
                // Returns the base hash unchanged, as nothing else is compared in Equals.
                int hash = base.GetHashCode();
                return hash;
            }
        }
    }
}
