/*
 * Fixed-size 17-byte message holding a bool and a region gukey. On the wire hasRewards comes
 * first, then regionID, the reverse of declaration order. ToString, Equals and GetHashCode use
 * declaration order instead, which does not affect the bytes.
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
    public class RxWorldMap_ExpiredMineRegionMessage : RxNetMessageBase, IEquatable<RxWorldMap_ExpiredMineRegionMessage>
    {
        public const ushort messageId = 43875;
        
        /// <summary>
        /// 17 is 1 byte for the bool plus 16 for the gukey. Those are the same widths used by
        /// RxServerResponse (+1 for its bool) and ClaimGemNodeRewardsRequest (16 for its gukey).
        /// </summary>
        public const int binarySize = 17;
        /// <summary>
        /// Lets IsFixedSize report true, so the size is known without reading the fields.
        /// </summary>
        public const bool fixedSize = true;
        
        
        //        properties
        public RxGukey regionID ;
        public bool hasRewards;
        
        //@begin=keep_body
        public RxWorldMap_ExpiredMineRegionMessage()
        {
        }
        //@end=keep_body
        
        public override bool IsFixedSize
        {
            get { return fixedSize; }
        }
        
        public override int GetBinarySize(DateTime __referenceDate)
        {
            return binarySize;
        }

        //@begin=keep_method:Get_RxNetMessageBase_Id
        public override UInt16 Id
        {
            get { return messageId; }
        }
        //@end=keep_method

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            // The bool goes first, then the gukey. FromBinary must keep this same order.
            Write_boolean(__data, hasRewards);
            Write_RxGukey(__data, regionID);
        }
        
        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            hasRewards = Read_boolean(__data);
            regionID = Read_RxGukey(__data);
        }
        
        public override string ToString()
        {
            return "{ regionID = " + NullableToString(regionID) + 
                    "; hasRewards = " + NullableToString(hasRewards) + 
                    "; }";
        }
        
        public override bool Equals(object obj)
        {
            if(obj is RxWorldMap_ExpiredMineRegionMessage) return Equals((RxWorldMap_ExpiredMineRegionMessage) obj);
            return false;
        }
        
        /// <summary>
        /// Compares regionID, then hasRewards, and stops at the first mismatch.
        /// </summary>
        public bool Equals(RxWorldMap_ExpiredMineRegionMessage other)
        {
            if(!Equals(regionID, other.regionID)) return false;
            if(!Equals(hasRewards, other.hasRewards)) return false;
            return true;
        }
        
        public override int GetHashCode()
        {
            unchecked
            {
                // The seed is binarySize, which is 17, so the hash follows the same pattern as the
                // other messages. Changing binarySize would also change every hash this class
                // produces.
                int result = binarySize; 
                result = result * 23 + NullableGetHashCode(regionID);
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
