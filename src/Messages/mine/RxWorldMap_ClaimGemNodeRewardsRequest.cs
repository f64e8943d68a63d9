/*
 * Fixed-size request whose whole body is one gukey, nodeID. Its size is the constant 16, its bytes
 * are that key alone, and equality and hashing depend only on that key.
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
    public class RxWorldMap_ClaimGemNodeRewardsRequest : RxNetMessageBase, IEquatable<RxWorldMap_ClaimGemNodeRewardsRequest>
    {
        /// <summary>
        /// Returned by Id.
        /// </summary>
        public const ushort messageId = 28271;
        
        /// <summary>
        /// 16 is the width of one gukey. It matches the +16 that variable-size messages here add
        /// for a gukey field. If a field is added, this constant, fixedSize and the read and write
        /// code must all change together.
        /// </summary>
        public const int binarySize = 16;
        /// <summary>
        /// Reported through IsFixedSize, so callers can know the size without building an instance.
        /// </summary>
        public const bool fixedSize = true;
        
        
        //        properties
        public RxGukey nodeID ;
        
        //@begin=keep_body
        public RxWorldMap_ClaimGemNodeRewardsRequest()
        {
        }
        //@end=keep_body
        
        public override bool IsFixedSize
        {
            get { return fixedSize; }
        }
        
        /// <summary>
        /// Returns the constant without looking at nodeID. This is correct only while the body
        /// holds just the one gukey.
        /// </summary>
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
            Write_RxGukey(__data, nodeID);
        }
        
        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            // Reads exactly the 16 bytes that ToBinary wrote.
            nodeID = Read_RxGukey(__data);
        }
        
        public override string ToString()
        {
            return "{ nodeID = " + NullableToString(nodeID) + 
                    "; }";
        }
        
        public override bool Equals(object obj)
        {
            if(obj is RxWorldMap_ClaimGemNodeRewardsRequest) return Equals((RxWorldMap_ClaimGemNodeRewardsRequest) obj);
            return false;
        }
        
        public bool Equals(RxWorldMap_ClaimGemNodeRewardsRequest other)
        {
            if(!Equals(nodeID, other.nodeID)) return false;
            return true;
        }
        
        public override int GetHashCode()
        {
            unchecked
            {
                // 17 * 23 = 391 plus the hash of nodeID.
                int result = 17; 
                result = result * 23 + NullableGetHashCode(nodeID);
                return result;
            }
        }
    }
}
//          user functions
//@begin=keep_footer
// Insert here user code
//@end=keep_footer
