/*
 * Carries the server's reply to a cancel-explore request: the RxServerResponse fields followed by
 * the region's ID. Serialization writes and reads the base part first and the ID after it.
 * Equality and hashing chain through the base before adding regionID.
 */
using System;
using System.IO;
using Engine.Network;
using Messages.@base;
using Messages.message;

namespace Messages.region
{

    public class RxWorldMap_CancelExploreRegionResponse : RxServerResponse, IEquatable<RxWorldMap_CancelExploreRegionResponse>
    {
        public RxGukey regionID;
        public const UInt16 messageId = 32235;
        /// <summary>
        /// False even though this class adds a fixed 16 bytes, because the total also includes
        /// whatever base.GetBinarySize reports.
        /// </summary>
        public const Boolean fixedSize = false;
        public override Boolean IsFixedSize
        {
            get
            {
                return RxWorldMap_CancelExploreRegionResponse.fixedSize;
            }
        }
        public override int GetBinarySize(DateTime __referenceDate)
        {
            // 16 is the width of the one RxGukey this class appends, the same size the request
            // declares for its lone regionID.
            return base.GetBinarySize(__referenceDate) + 16;
        }
        public override UInt16 Id
        {
            get
            {
                return RxWorldMap_CancelExploreRegionResponse.messageId;
            }
        }
        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            base.ToBinary(__data, __referenceDate);
            RxNetMessageBase.Write_RxGukey(__data, this.regionID);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            base.FromBinary(__data, __referenceDate);
            this.regionID = RxNetMessageBase.Read_RxGukey(__data);
        }
        public override String ToString()
        {
            return "{ " + base.ToString() + "regionID = " + RxNetMessageBase.NullableToString(this.regionID) + "; }";
        }

        public override Boolean Equals(object obj)
        {
            if(obj is RxWorldMap_CancelExploreRegionResponse)
                return this.Equals((RxWorldMap_CancelExploreRegionResponse)obj);

            return false;
        }

        public Boolean Equals(RxWorldMap_CancelExploreRegionResponse other)
        {
            // A base mismatch ends the check before regionID is compared.
            if(!base.Equals(other))
                return false;

            if(!Object.Equals(this.regionID, other.regionID))
                return false;

            return true;
        }

        public override int GetHashCode()
        {
            // Starting from the base hash keeps it consistent with Equals, which also requires the
            // base parts to match.
            int hash = base.GetHashCode();

            hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.regionID);

            return hash;
        }
    }

} // Messages.region
