/*
 * Message carrying a node gukey, a hasRewards flag and a full mine node object. The body is the 17
 * fixed bytes of the gukey and the flag, followed by the variable-length mine node. Equality and
 * hashing cover all three fields.
 */
using System;
using System.IO;
using Engine.Network;

//          user functions
//@begin=keep_header
// Insert here user code
//@end=keep_header

namespace Messages.mine
{
    public class RxWorldMap_MineLostMessage : RxNetMessageBase, IEquatable<RxWorldMap_MineLostMessage>
    {
        public const ushort messageId = 23454;
        
        /// <summary>
        /// Variable size, because the nested mine node has no fixed length.
        /// </summary>
        public const bool fixedSize = false;
        
        
        //        properties
        public RxGukey nodeID ;
        public bool hasRewards;
        /// <summary>
        /// Created eagerly and filled in place by FromBinary, so it must not be null when reading,
        /// writing or sizing.
        /// </summary>
        public RxWorldMap_ServerMineNode mine = new RxWorldMap_ServerMineNode() ;
        
        //@begin=keep_body
        public RxWorldMap_MineLostMessage()
        {
        }
        //@end=keep_body
        
        public override bool IsFixedSize
        {
            get { return fixedSize; }
        }
        
        public override int GetBinarySize(DateTime __referenceDate)
        {
            // The mine node's size plus 17, which is 16 for nodeID and 1 for hasRewards.
            return  mine.GetBinarySize(__referenceDate) +
                    17;
        }

        //@begin=keep_method:Get_RxNetMessageBase_Id
        public override UInt16 Id
        {
            get { return messageId; }
        }
        //@end=keep_method

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            // Order on the wire: gukey, bool, then the mine node. FromBinary reads in the same
            // order.
            Write_RxGukey(__data, nodeID);
            Write_boolean(__data, hasRewards);
            mine.ToBinary(__data, __referenceDate);
        }
        
        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            nodeID = Read_RxGukey(__data);
            hasRewards = Read_boolean(__data);
            // The mine node's own FromBinary consumes the remaining bytes of this body.
            mine.FromBinary(__data, __referenceDate);
        }
        
        public override string ToString()
        {
            return "{ nodeID = " + NullableToString(nodeID) + 
                    "; mine = " + NullableToString(mine) + 
                    "; hasRewards = " + NullableToString(hasRewards) + 
                    "; }";
        }
        
        public override bool Equals(object obj)
        {
            if(obj is RxWorldMap_MineLostMessage) return Equals((RxWorldMap_MineLostMessage) obj);
            return false;
        }
        
        /// <summary>
        /// Compares in the order nodeID, mine, hasRewards. This differs from the wire order but
        /// does not change the result.
        /// </summary>
        public bool Equals(RxWorldMap_MineLostMessage other)
        {
            if(!Equals(nodeID, other.nodeID)) return false;
            if(!Equals(mine, other.mine)) return false;
            if(!Equals(hasRewards, other.hasRewards)) return false;
            return true;
        }
        
        public override int GetHashCode()
        {
            unchecked
            {
                // 17 * 23 = 391 plus the hash of nodeID, then the mine node's and the flag's
                // hashes are folded in the same way.
                int result = 17; 
                result = result * 23 + NullableGetHashCode(nodeID);
                result = result * 23 + NullableGetHashCode(mine);
                result = result * 23 + NullableGetHashCode(hasRewards);
                return result;
            }
        }
    }
}
//          user functions
//@begin=keep_footer
// Insert here user code
//@end=keep_footer
