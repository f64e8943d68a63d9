/*
 * Asks the server to cancel exploring one region, identified only by its regionID. The payload is
 * that single RxGukey, so the message is declared fixed size, and its length never depends on
 * content or on the reference date.
 */
using System;
using System.IO;
using Engine.Network;
using Messages.@base;

namespace Messages.region
{

    public class RxWorldMap_CancelExploreRegionRequest : RxNetMessageBase, IEquatable<RxWorldMap_CancelExploreRegionRequest>
    {
        public RxGukey regionID;
        public const UInt16 messageId = 62602;
        /// <summary>
        /// Must equal what Write_RxGukey produces for one ID, since GetBinarySize returns this
        /// constant instead of measuring.
        /// </summary>
        public const int binarySize = 16;
        public const Boolean fixedSize = true;
        public override Boolean IsFixedSize
        {
            get
            {
                return RxWorldMap_CancelExploreRegionRequest.fixedSize;
            }
        }
        public override int GetBinarySize(DateTime __referenceDate)
        {
            return RxWorldMap_CancelExploreRegionRequest.binarySize;
        }
        public override UInt16 Id
        {
            get
            {
                return RxWorldMap_CancelExploreRegionRequest.messageId;
            }
        }
        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            Write_RxGukey(__data, this.regionID);
        }

        /// <summary>
        /// Overwrites regionID with exactly one ID read from the stream; nothing else is consumed.
        /// </summary>
        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            this.regionID = Read_RxGukey(__data);
        }
        public override String ToString()
        {
            return "{ regionID = " + NullableToString(this.regionID) + "; }";
        }

        public override Boolean Equals(object obj)
        {
            if(obj is RxWorldMap_CancelExploreRegionRequest)
                return this.Equals((RxWorldMap_CancelExploreRegionRequest)obj);

            return false;
        }

        public Boolean Equals(RxWorldMap_CancelExploreRegionRequest other)
        {
            if(!Object.Equals(this.regionID, other.regionID))
                return false;

            return true;
        }

        public override int GetHashCode()
        {
            // Seeded with 17 and folded with 23 per field; with one field the hash is 17 * 23 plus
            // the regionID hash, that is 391 plus that value.
            int hash = 17;

            hash = hash * 23 + NullableGetHashCode(this.regionID);

            return hash;
        }
    }

} // Messages.region
