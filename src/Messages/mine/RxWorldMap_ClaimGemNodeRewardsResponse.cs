/*
 * Response that extends RxServerResponse with a node gukey, a reward definition and a
 * last-collection time. The body is the base fields, then the date, then the rewards, then the
 * gukey, and FromBinary reads in the same order. Equals checks the base fields first. GetHashCode
 * starts from the base hash and then folds in the three new fields.
 */
using System;
using System.IO;
using Engine.Network;
using Messages.message;
using Messages.reward;

//          user functions
//@begin=keep_header
// Insert here user code
//@end=keep_header

namespace Messages.mine
{
    public class RxWorldMap_ClaimGemNodeRewardsResponse : RxServerResponse, IEquatable<RxWorldMap_ClaimGemNodeRewardsResponse>
    {
        public const ushort messageId = 15789;
        
        /// <summary>
        /// Variable size, because the base string, the date and the rewards have no fixed width.
        /// </summary>
        public const bool fixedSize = false;
        
        
        //        properties
        public RxGukey nodeID ;
        /// <summary>
        /// Created eagerly because the size, write and read code call into it. FromBinary fills
        /// this instance in place, so it must not be null.
        /// </summary>
        public RxReward_RewardDefinition rewards = new RxReward_RewardDefinition() ;
        /// <summary>
        /// Holds default(DateTime) until it is set or read from the wire.
        /// </summary>
        public DateTime lastCollectionTime ;
        
        //@begin=keep_body
        public RxWorldMap_ClaimGemNodeRewardsResponse()
        {
        }
        //@end=keep_body
        
        public override bool IsFixedSize
        {
            get { return fixedSize; }
        }
        
        /// <summary>
        /// Base size, plus the encoded date size (the size helper also receives __referenceDate),
        /// plus the rewards' size, plus 16 for nodeID.
        /// </summary>
        public override int GetBinarySize(DateTime __referenceDate)
        {
            return  base.GetBinarySize(__referenceDate) +
                    GetSize_RxDate(lastCollectionTime, __referenceDate) +
                    rewards.GetBinarySize(__referenceDate) +
                    16;
        }

        //@begin=keep_method:Get_RxNetMessageBase_Id
        public override UInt16 Id
        {
            get { return messageId; }
        }
        //@end=keep_method

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            // Calling base first puts success and failReasonStr ahead of this class's fields.
            // FromBinary also reads the base first.
            base.ToBinary(__data, __referenceDate);
            // Write_RxDate and Read_RxDate both take __referenceDate, so this method and
            // FromBinary pass the value through to every nested part unchanged.
            Write_RxDate(__data, lastCollectionTime, __referenceDate);
            rewards.ToBinary(__data, __referenceDate);
            // The gukey is written last even though it is declared first. FromBinary reads it last
            // as well.
            Write_RxGukey(__data, nodeID);
        }
        
        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            base.FromBinary(__data, __referenceDate);
            lastCollectionTime = Read_RxDate(__data, __referenceDate);
            rewards.FromBinary(__data, __referenceDate);
            nodeID = Read_RxGukey(__data);
        }
        
        public override string ToString()
        {
            return "{ " + base.ToString() + 
                    "nodeID = " + NullableToString(nodeID) + 
                    "; lastCollectionTime = " + NullableToString(lastCollectionTime) + 
                    "; rewards = " + NullableToString(rewards) + 
                    "; }";
        }
        
        public override bool Equals(object obj)
        {
            if(obj is RxWorldMap_ClaimGemNodeRewardsResponse) return Equals((RxWorldMap_ClaimGemNodeRewardsResponse) obj);
            return false;
        }
        
        public bool Equals(RxWorldMap_ClaimGemNodeRewardsResponse other)
        {
            // Any difference in the base fields ends the comparison before the new fields are
            // checked.
            if (!base.Equals(other)) return false;
            if(!Equals(nodeID, other.nodeID)) return false;
            if(!Equals(lastCollectionTime, other.lastCollectionTime)) return false;
            if(!Equals(rewards, other.rewards)) return false;
            return true;
        }
        
        public override int GetHashCode()
        {
            unchecked
            {
                // Seeding with the base hash instead of 17 lets success and failReasonStr affect
                // the result as well.
                int result = base.GetHashCode(); 
                result = result * 23 + NullableGetHashCode(nodeID);
                result = result * 23 + NullableGetHashCode(lastCollectionTime);
                result = result * 23 + NullableGetHashCode(rewards);
                return result;
            }
        }
    }
}
//          user functions
//@begin=keep_footer
// Insert here user code
//@end=keep_footer
