/*
 * Defines world-map node messages that turn themselves into binary streams and back: a
 * claim-rewards request and response, a task-completed notice and a place-nodes request, all built
 * on the node ID structure. Each message writes its fields in a set order in ToBinary and reads
 * them back in that same order in FromBinary, so the two methods must change together. Fixed-size
 * types report a constant byte count, while the response and the place-nodes request add up theirs
 * from their parts. Equality and hashing cover the same fields, with the hash seeded at 17 and
 * each field folded in by multiplying by 23.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Engine.Network;

namespace Messages.node
{
    /// <summary>
    /// Request to claim treasure node rewards
    /// </summary>
    public class RxWorldMap_ClaimTreasureNodeRewardsRequest : RxNetMessageBase, IEquatable<RxWorldMap_ClaimTreasureNodeRewardsRequest>
    {
        public const ushort messageId = 32044;

        /// <summary>
        /// Matches NodeIDInfo's binarySize of 32, because nodeIDInfo is the only field written; if
        /// that structure's layout grows, this constant must grow with it.
        /// </summary>
        public const int binarySize = 32;
        public const bool fixedSize = true;
        public override bool IsFixedSize { get { return fixedSize; } }
        /// <summary>
        /// Returns the constant without reading any field, because the layout cannot vary;
        /// __referenceDate plays no part here.
        /// </summary>
        public override int GetBinarySize(DateTime __referenceDate)
        {
            return binarySize;
        }

        /// <summary>
        /// Created up front so ToBinary and FromBinary can call into it directly; FromBinary fills
        /// this same instance rather than replacing it.
        /// </summary>
        public RxWorldMap_NodeIDInfo nodeIDInfo = new RxWorldMap_NodeIDInfo();

        public override ushort Id { get { return messageId; } }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            this.nodeIDInfo.ToBinary(__data, __referenceDate);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            this.nodeIDInfo.FromBinary(__data, __referenceDate);
        }

        public override string ToString()
        {
            return "{ nodeIDInfo = " + NullableToString(this.nodeIDInfo) + "; }";
        }

        public override bool Equals(object obj)
        {
            // Uses an is test, so null or any other type gives false, and a derived instance is
            // accepted and compared on nodeIDInfo alone.
            if (obj is RxWorldMap_ClaimTreasureNodeRewardsRequest)
                return Equals((RxWorldMap_ClaimTreasureNodeRewardsRequest)obj);
            return false;
        }

        public bool Equals(RxWorldMap_ClaimTreasureNodeRewardsRequest other)
        {
            // Object.Equals treats two null fields as equal, treats one null as unequal, and
            // otherwise defers to NodeIDInfo's Equals, which compares regionID and nodeID.
            if (!Object.Equals(this.nodeIDInfo, other.nodeIDInfo)) { return false; }
            return true;
        }

        public override int GetHashCode()
        {
            // With one field the result is 17 * 23 plus that field's hash, i.e. 391 plus
            // nodeIDInfo's hash.
            int hash = 17;

            hash = hash * 23 + NullableGetHashCode(this.nodeIDInfo);
            return hash;
        }
    };

    /// <summary>
    /// Response message for treasure node rewards claim
    /// </summary>
    public class RxWorldMap_ClaimTreasureNodeRewardsResponse : Messages.message.RxServerResponse, IEquatable<RxWorldMap_ClaimTreasureNodeRewardsResponse>
    {
        public const ushort messageId = 12649;

        public const bool fixedSize = false;
        public override bool IsFixedSize { get { return fixedSize; } }
        public override int GetBinarySize(DateTime __referenceDate)
        {
            // Adds the base response's size, the variable rewards size and 32 for nodeIDInfo's
            // fixed size; if the base reported 4 and rewards 10, the total would be 46.
            return base.GetBinarySize(__referenceDate) + this.rewards.GetBinarySize(__referenceDate) + 32;
        }

        public RxWorldMap_NodeIDInfo nodeIDInfo = new RxWorldMap_NodeIDInfo();
        public Messages.reward.RxReward_RewardDefinition rewards = new Messages.reward.RxReward_RewardDefinition();

        public override ushort Id { get { return messageId; } }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            // Base fields go first, then nodeIDInfo, then rewards; FromBinary reads in exactly
            // this order, so reordering either side alone breaks decoding.
            base.ToBinary(__data, __referenceDate);
            this.nodeIDInfo.ToBinary(__data, __referenceDate);
            this.rewards.ToBinary(__data, __referenceDate);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            base.FromBinary(__data, __referenceDate);
            this.nodeIDInfo.FromBinary(__data, __referenceDate);
            this.rewards.FromBinary(__data, __referenceDate);
        }

        public override string ToString()
        {
            return "{ " + base.ToString() + "nodeIDInfo = " + RxNetMessageBase.NullableToString(this.nodeIDInfo) + "; rewards = " + RxNetMessageBase.NullableToString(this.rewards) + "; }";
        }

        public override bool Equals(object obj)
        {
            if (obj is RxWorldMap_ClaimTreasureNodeRewardsResponse)
                return Equals((RxWorldMap_ClaimTreasureNodeRewardsResponse)obj);
            return false;
        }

        public bool Equals(RxWorldMap_ClaimTreasureNodeRewardsResponse other)
        {
            // Checks the inherited fields first, so two responses with equal payloads but
            // different base data are unequal.
            if (!base.Equals(other)) { return false; }
            if (!Object.Equals(this.nodeIDInfo, other.nodeIDInfo)) { return false; }
            if (!Object.Equals(this.rewards, other.rewards)) { return false; }
            return true;
        }

        public override int GetHashCode()
        {
            // Seeds from the base hash instead of 17, so inherited fields feed the result just as
            // they do in Equals.
            int hash = base.GetHashCode();
            hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.nodeIDInfo);
            hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.rewards);
            return hash;
        }
    };

    /// <summary>
    /// Common structure for node ID information
    /// </summary>
    public class RxWorldMap_NodeIDInfo : RxNetMessageBase, IEquatable<RxWorldMap_NodeIDInfo>
    {
        /// <summary>
        /// Declared before nodeID, but serialized after it; see ToBinary.
        /// </summary>
        public RxGukey regionID;
        public RxGukey nodeID;

        /// <summary>
        /// Unlike the messages in this file it defines no messageId and does not override Id; it is
        /// embedded inside them.
        /// </summary>
        public const int binarySize = 32;
        public const bool fixedSize = true;
        public override bool IsFixedSize { get { return fixedSize; } }
        public override int GetBinarySize(DateTime __referenceDate)
        {
            return binarySize;
        }

        /// <summary>
        /// __referenceDate is taken to match the base signature, but the key writes do not use it.
        /// </summary>
        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            // nodeID is written before regionID, the reverse of the declaration and ToString
            // order; FromBinary reads in this same order, and swapping only one side would
            // silently exchange the two keys.
            Write_RxGukey(__data, this.nodeID);
            Write_RxGukey(__data, this.regionID);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            this.nodeID = Read_RxGukey(__data);
            this.regionID = Read_RxGukey(__data);
        }

        public override string ToString()
        {
            return "{ regionID = " + NullableToString(this.regionID) + "; nodeID = " + NullableToString(this.nodeID) + "; }";
        }

        public override bool Equals(object obj)
        {
            if (obj is RxWorldMap_NodeIDInfo)
                return Equals((RxWorldMap_NodeIDInfo)obj);
            return false;
        }

        public bool Equals(RxWorldMap_NodeIDInfo other)
        {
            if (!Object.Equals(this.regionID, other.regionID)) { return false; }
            if (!Object.Equals(this.nodeID, other.nodeID)) { return false; }
            return true;
        }

        public override int GetHashCode()
        {
            // Both keys are folded in, in the same order Equals compares them, so equal instances
            // give equal hashes.
            int hash = 17;

            hash = hash * 23 + NullableGetHashCode(this.regionID);
            hash = hash * 23 + NullableGetHashCode(this.nodeID);
            return hash;
        }
    };

    public class RxWorldMap_NodeTaskCompletedMessage : RxNetMessageBase, IEquatable<RxWorldMap_NodeTaskCompletedMessage>
    {
        /// <summary>
        /// The body is defined exactly like the claim request's, so this id is the only thing that
        /// differs between the two.
        /// </summary>
        public const ushort messageId = 20302;

        public const int binarySize = 32;
        public const bool fixedSize = true;
        public override bool IsFixedSize { get { return fixedSize; } }
        public override int GetBinarySize(DateTime __referenceDate)
        {
            return binarySize;
        }

        public RxWorldMap_NodeIDInfo nodeIDInfo = new RxWorldMap_NodeIDInfo();

        public override ushort Id { get { return messageId; } }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            this.nodeIDInfo.ToBinary(__data, __referenceDate);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            this.nodeIDInfo.FromBinary(__data, __referenceDate);
        }

        public override string ToString()
        {
            return "{ nodeIDInfo = " + NullableToString(this.nodeIDInfo) + "; }";
        }

        public override bool Equals(object obj)
        {
            if (obj is RxWorldMap_NodeTaskCompletedMessage)
                return Equals((RxWorldMap_NodeTaskCompletedMessage)obj);
            return false;
        }

        public bool Equals(RxWorldMap_NodeTaskCompletedMessage other)
        {
            if (!Object.Equals(this.nodeIDInfo, other.nodeIDInfo)) { return false; }
            return true;
        }

        public override int GetHashCode()
        {
            int hash = 17;

            hash = hash * 23 + NullableGetHashCode(this.nodeIDInfo);
            return hash;
        }
    };


    public class RxWorldMap_PlaceNodesRequest : RxNetMessageBase, IEquatable<RxWorldMap_PlaceNodesRequest>
    {
        public const ushort messageId = 59878;

        public const bool fixedSize = false;
        public override bool IsFixedSize { get { return fixedSize; } }
        public override int GetBinarySize(DateTime __referenceDate)
        {
            // Size depends on the list contents and must be worked out again after the lists
            // change; the object-array helper takes __referenceDate while the int array helper
            // does not.
            return GetSize_object_array<RxWorldMap_NodeIDInfo>(this.nodeIDInfos, __referenceDate) + GetSize_int32_array(this.locations);
        }

        /// <summary>
        /// Both lists start empty rather than null, so a freshly built request can be serialized
        /// straight away.
        /// </summary>
        public List<RxWorldMap_NodeIDInfo> nodeIDInfos = new List<RxWorldMap_NodeIDInfo>();
        public List<int> locations = new List<int>();

        public override ushort Id { get { return messageId; } }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            // nodeIDInfos goes out before locations, and FromBinary reads them in that order.
            Write_object_array<RxWorldMap_NodeIDInfo>(__data, this.nodeIDInfos, __referenceDate);
            Write_int32_array(__data, this.locations);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            // Replaces both lists with the ones the helpers return instead of filling the existing
            // lists, so references held to the old lists no longer track the message.
            this.nodeIDInfos = Read_object_array<RxWorldMap_NodeIDInfo>(__data, __referenceDate);
            this.locations = Read_int32_array(__data);
        }

        public override string ToString()
        {
            return "{ nodeIDInfos = " + NullableToString<RxWorldMap_NodeIDInfo>(this.nodeIDInfos) + "; locations = " + NullableToString<int>(this.locations) + "; }";
        }

        public override bool Equals(object obj)
        {
            if (obj is RxWorldMap_PlaceNodesRequest)
                return Equals((RxWorldMap_PlaceNodesRequest)obj);
            return false;
        }

        public bool Equals(RxWorldMap_PlaceNodesRequest other)
        {
            // Uses the base class's static Equals for the lists rather than Object.Equals, paired
            // with the list overload of NullableGetHashCode in GetHashCode.
            if (!RxNetMessageBase.Equals(this.nodeIDInfos, other.nodeIDInfos)) { return false; }
            if (!RxNetMessageBase.Equals(this.locations, other.locations)) { return false; }
            return true;
        }

        public override int GetHashCode()
        {
            int hash = 17;

            // The lists go to the list overload of NullableGetHashCode, which hashes their
            // contents.
            hash = hash * 23 + NullableGetHashCode(this.nodeIDInfos);
            hash = hash * 23 + NullableGetHashCode(this.locations);
            return hash;
        }
    };
}
