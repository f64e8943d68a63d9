/*
 * Serializes five node fields as a variable-size record: a string key, an int level, two keys and
 * an int location. ToBinary and FromBinary walk the fields in that same order. Sizing adds the
 * string's size to a fixed remainder. Equality checks each field in turn and hashing folds all
 * five, so a new field must be added to sizing, both serializers, text, equality and hashing
 * together.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.node
{
    /// <summary>
    /// Fields every world map node carries: its key and level, its ID, the ID of the region that
    /// owns it and its location on the region's map. It declares no message Id of its own.
    /// </summary>
    public class RxWorldMap_BaseServerNode : RxNetMessageBase, IEquatable<RxWorldMap_BaseServerNode>
    {
        public string nodeKey;
        public int nodeLevel;
        public RxGukey nodeID;
        public RxGukey ownerRegionID;
        public int regionMapLocation;

        public const bool fixedSize = false;
        public override bool IsFixedSize { get { return fixedSize; } }
        public override int GetBinarySize(DateTime __referenceDate)
        {
            // The trailing 40 is the two RxGukey fields (16 each) and the two Int32 fields.
            return GetSize_String(this.nodeKey) + 40;
        }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            // Write order is key, level, node ID, owner region ID, location, and FromBinary must
            // read in the same order. Swapping the two int fields or the two key fields would
            // still read without error, but would silently exchange their values.
            Write_String(__data, this.nodeKey);
            Write_int32(__data, this.nodeLevel);
            Write_RxGukey(__data, this.nodeID);
            Write_RxGukey(__data, this.ownerRegionID);
            Write_int32(__data, this.regionMapLocation);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            this.nodeKey = Read_String(__data);
            this.nodeLevel = Read_int32(__data);
            this.nodeID = Read_RxGukey(__data);
            this.ownerRegionID = Read_RxGukey(__data);
            this.regionMapLocation = Read_int32(__data);
        }

        public override string ToString()
        {
            return "{ nodeKey = " + NullableToString(this.nodeKey) + "; nodeLevel = " + NullableToString(this.nodeLevel) + "; nodeID = " + NullableToString(this.nodeID) + "; ownerRegionID = " + NullableToString(this.ownerRegionID) + "; regionMapLocation = " + NullableToString(this.regionMapLocation) + "; }";
        }

        public override bool Equals(object obj)
        {
            if (obj is RxWorldMap_BaseServerNode)
                return Equals((RxWorldMap_BaseServerNode)obj);
            return false;
        }

        public bool Equals(RxWorldMap_BaseServerNode other)
        {
            // The int fields also go through Object.Equals, which boxes them and compares by
            // value; a null nodeKey equals only another null.
            if (!Object.Equals(this.nodeKey, other.nodeKey)) { return false; }
            if (!Object.Equals(this.nodeLevel, other.nodeLevel)) { return false; }
            if (!Object.Equals(this.nodeID, other.nodeID)) { return false; }
            if (!Object.Equals(this.ownerRegionID, other.ownerRegionID)) { return false; }
            if (!Object.Equals(this.regionMapLocation, other.regionMapLocation)) { return false; }
            return true;
        }

        public override int GetHashCode()
        {
            int hash = 17;

            // Each step is hash * 23 + field hash, so after the first field the value is 391 plus
            // nodeKey's hash.
            hash = hash * 23 + NullableGetHashCode(this.nodeKey);
            hash = hash * 23 + NullableGetHashCode(this.nodeLevel);
            hash = hash * 23 + NullableGetHashCode(this.nodeID);
            hash = hash * 23 + NullableGetHashCode(this.ownerRegionID);
            hash = hash * 23 + NullableGetHashCode(this.regionMapLocation);
            return hash;
        }
    };
}
