/*
 * Defines a fixed-size request asking to stop the raid on one region. Its only payload is that
 * region's key.
 */
using System;
using System.IO;
using Engine.Network;

// Generated Code

namespace Messages.raid
{
    public class RxWorldMap_StopRaidRegionRequest : RxNetMessageBase, IEquatable<RxWorldMap_StopRaidRegionRequest>
    {
        public const ushort messageId = 48629;
        /// <summary>
        /// A single RxGukey makes the payload a constant 16 bytes, so GetBinarySize returns this
        /// value without looking at any field.
        /// </summary>
        public const int binarySize = 16;
        public const bool fixedSize = true;

        public override bool IsFixedSize
        {
            get { return fixedSize; }
        }

        public override int GetBinarySize(DateTime __referenceDate)
        {
            return binarySize;
        }

        public RxGukey regionID;

        public override ushort Id
        {
            get { return messageId; }
        }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            // Only regionID is written, and FromBinary reads exactly that one value back.
            Write_RxGukey(__data, (regionID));

        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            regionID = Read_RxGukey(__data);
        }

        public override string ToString()
        {
            return "{ " + "regionID = " + NullableToString(regionID) + "; " + "}";
        }


        public override bool Equals(object obj)
        {
            if (obj is RxWorldMap_StopRaidRegionRequest)
                return Equals((RxWorldMap_StopRaidRegionRequest)obj);
            return false;
        }
        public bool Equals(RxWorldMap_StopRaidRegionRequest other)
        {
            if (!object.Equals(regionID, other.regionID)) return false;
            return true;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                hash = hash * 23 + NullableGetHashCode(regionID);
                return hash;
            }
        }
    }
}
