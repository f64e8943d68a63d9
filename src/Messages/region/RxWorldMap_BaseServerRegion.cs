/*
 * Holds the server's record of one world-map region: identity, key, level, location, state, the
 * team last used on it, a node data string and its raid task. ToBinary and FromBinary let
 * RxNullable handle its own part first. They then walk the fields in a fixed order that differs
 * from the declaration order. GetBinarySize must agree with the bytes that walk produces. Equality
 * and the hash cover every field plus the base.
 */
using System.IO;
using System.Collections.Generic;
using Messages.@base;
using Messages.raid;
using System;
using Engine.Network;

namespace Messages.region
{
    public class RxWorldMap_BaseServerRegion : RxNullable, IEquatable<RxWorldMap_BaseServerRegion>
    {
        public String regionKey;
        public Int32 regionLevel;
        /// <summary>
        /// Starts empty, but FromBinary swaps in the list returned by Read_RxGukey_array, so code
        /// keeping a reference to the old list will not see the decoded members.
        /// </summary>
        public List<RxGukey> lastUsedTeam = new List<RxGukey>();
        public String nodesJsonData;
        public RxGukey regionID;
        public Int32 worldMapLocation;
        public RxWorldMap_ServerRegionState regionState;
        public const Boolean fixedSize = false;
        /// <summary>
        /// Created here because sizing and writing call into it directly; decoding fills this
        /// instance in place.
        /// </summary>
        public RxWorldMap_RaidTask raidTask = new RxWorldMap_RaidTask();
        public override Boolean IsFixedSize
        {
            get
            {
                return RxWorldMap_BaseServerRegion.fixedSize;
            }
        }
        public override int GetBinarySize(DateTime __referenceDate)
        {
            // Only the two strings, the team list and raidTask vary in length, and their helpers
            // size them. The constant 26 stands for every other byte ToBinary writes,
            // base.ToBinary included, so adding, removing or resizing a fixed-width field means
            // updating it.
            return RxNetMessageBase.GetSize_String(this.regionKey) + RxNetMessageBase.GetSize_RxGukey_array(this.lastUsedTeam) + RxNetMessageBase.GetSize_String(this.nodesJsonData) + this.raidTask.GetBinarySize(__referenceDate) + 26;
        }
        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            base.ToBinary(__data, __referenceDate);
            // Wire order is regionState, raidTask, regionKey, lastUsedTeam, worldMapLocation,
            // regionLevel, regionID, nodesJsonData; the state is narrowed to one byte.
            RxNetMessageBase.Write_uint8(__data, (Byte)this.regionState);
            this.raidTask.ToBinary(__data, __referenceDate);
            RxNetMessageBase.Write_String(__data, this.regionKey);
            RxNetMessageBase.Write_RxGukey_array(__data, this.lastUsedTeam);
            RxNetMessageBase.Write_int32(__data, this.worldMapLocation);
            RxNetMessageBase.Write_int32(__data, this.regionLevel);
            RxNetMessageBase.Write_RxGukey(__data, this.regionID);
            RxNetMessageBase.Write_String(__data, this.nodesJsonData);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            // Reads back in exactly the order ToBinary writes; the base part comes first because
            // it was written first.
            base.FromBinary(__data, __referenceDate);
            // Any byte becomes a state value here, whether or not it names a member of the enum.
            this.regionState = (RxWorldMap_ServerRegionState)(RxNetMessageBase.Read_uint8(__data));
            this.raidTask.FromBinary(__data, __referenceDate);
            this.regionKey = RxNetMessageBase.Read_String(__data);
            this.lastUsedTeam = RxNetMessageBase.Read_RxGukey_array(__data);
            this.worldMapLocation = RxNetMessageBase.Read_int32(__data);
            this.regionLevel = RxNetMessageBase.Read_int32(__data);
            this.regionID = RxNetMessageBase.Read_RxGukey(__data);
            this.nodesJsonData = RxNetMessageBase.Read_String(__data);
        }
        public override String ToString()
        {
            return "{ " + base.ToString() + "regionKey = " + RxNetMessageBase.NullableToString(this.regionKey) + "; regionLevel = " + RxNetMessageBase.NullableToString(this.regionLevel) + "; lastUsedTeam = " + RxNetMessageBase.NullableToString(this.lastUsedTeam) + "; nodesJsonData = " + RxNetMessageBase.NullableToString(this.nodesJsonData) + "; regionID = " + RxNetMessageBase.NullableToString(this.regionID) + "; worldMapLocation = " + RxNetMessageBase.NullableToString(this.worldMapLocation) + "; regionState = " + RxNetMessageBase.NullableToString(this.regionState) + "; raidTask = " + RxNetMessageBase.NullableToString(this.raidTask) + "; }";
        }

        public override Boolean Equals(object obj)
        {
            if(obj is RxWorldMap_BaseServerRegion)
                return this.Equals((RxWorldMap_BaseServerRegion)obj);

            return false;
        }

        public Boolean Equals(RxWorldMap_BaseServerRegion other)
        {
            if(!base.Equals(other))
                return false;

            if(!Object.Equals(this.regionKey, other.regionKey))
                return false;

            if(!Object.Equals(this.regionLevel, other.regionLevel))
                return false;

            // The team lists are compared element by element, so two decoded copies with the same
            // team members compare equal.
            if(!RxNetMessageBase.Equals(this.lastUsedTeam, other.lastUsedTeam))
                return false;

            if(!Object.Equals(this.nodesJsonData, other.nodesJsonData))
                return false;

            if(!Object.Equals(this.regionID, other.regionID))
                return false;

            if(!Object.Equals(this.worldMapLocation, other.worldMapLocation))
                return false;

            if(!Object.Equals(this.regionState, other.regionState))
                return false;

            if(!Object.Equals(this.raidTask, other.raidTask))
                return false;

            return true;
        }

        public override int GetHashCode()
        {
            // Seeded from the base hash so the hash takes in the base part that Equals checks
            // first.
            int hash = base.GetHashCode();

            hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.regionKey);
            hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.regionLevel);
            hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.lastUsedTeam);
            hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.nodesJsonData);
            hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.regionID);
            hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.worldMapLocation);
            hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.regionState);
            hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.raidTask);

            return hash;
        }
    }

} // Messages.region
