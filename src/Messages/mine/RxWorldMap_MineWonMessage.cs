/*
 * Message carrying a node gukey and a full mine node object. It has the same layout as the
 * mine-lost message without the bool: 16 bytes of gukey followed by the variable-length node.
 * Size, bytes, equality and hash are built from these two fields alone.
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
    public class RxWorldMap_MineWonMessage : RxNetMessageBase, IEquatable<RxWorldMap_MineWonMessage>
    {
        public const ushort messageId = 10170;
        
        /// <summary>
        /// Variable size, because the nested mine node has no fixed length.
        /// </summary>
        public const bool fixedSize = false;
        
        
        //        properties
        public RxGukey nodeID ;
        /// <summary>
        /// Created eagerly and filled in place by FromBinary, so it must not be null.
        /// </summary>
        public RxWorldMap_ServerMineNode mine = new RxWorldMap_ServerMineNode() ;
        
        //@begin=keep_body
        public RxWorldMap_MineWonMessage()
        {
        }
        //@end=keep_body
        
        public override bool IsFixedSize
        {
            get { return fixedSize; }
        }
        
        public override int GetBinarySize(DateTime __referenceDate)
        {
            // The mine node's size plus 16 for nodeID.
            return  mine.GetBinarySize(__referenceDate) +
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
            // The gukey is written first, then the node. FromBinary mirrors this order.
            Write_RxGukey(__data, nodeID);
            mine.ToBinary(__data, __referenceDate);
        }
        
        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            nodeID = Read_RxGukey(__data);
            mine.FromBinary(__data, __referenceDate);
        }
        
        public override string ToString()
        {
            return "{ nodeID = " + NullableToString(nodeID) + 
                    "; mine = " + NullableToString(mine) + 
                    "; }";
        }
        
        public override bool Equals(object obj)
        {
            if(obj is RxWorldMap_MineWonMessage) return Equals((RxWorldMap_MineWonMessage) obj);
            return false;
        }
        
        /// <summary>
        /// Returns false at the first field that differs.
        /// </summary>
        public bool Equals(RxWorldMap_MineWonMessage other)
        {
            if(!Equals(nodeID, other.nodeID)) return false;
            if(!Equals(mine, other.mine)) return false;
            return true;
        }
        
        public override int GetHashCode()
        {
            unchecked
            {
                // 17 * 23 = 391 plus the hash of nodeID, then the mine node's hash is folded in.
                int result = 17; 
                result = result * 23 + NullableGetHashCode(nodeID);
                result = result * 23 + NullableGetHashCode(mine);
                return result;
            }
        }
    }
}
//          user functions
//@begin=keep_footer
// Insert here user code
//@end=keep_footer
