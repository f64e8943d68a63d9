/*
 * Message whose whole body is one mine region. It has no data of its own, so its size, bytes,
 * equality and hash all come from the nested mineRegion. The only thing this wrapper adds is
 * messageId 42775, returned by Id.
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
    public class RxWorldMap_AddMineRegionMessage : RxNetMessageBase, IEquatable<RxWorldMap_AddMineRegionMessage>
    {
        public const ushort messageId = 42775;
        
        public const bool fixedSize = false;
        
        
        //        properties
        public RxWorldMap_ServerMineRegion mineRegion = new RxWorldMap_ServerMineRegion() ;
        
        //@begin=keep_body
        public RxWorldMap_AddMineRegionMessage()
        {
        }
        //@end=keep_body
        
        public override bool IsFixedSize
        {
            get { return fixedSize; }
        }
        
        public override int GetBinarySize(DateTime __referenceDate)
        {
            // The size equals the region's own size; this method adds no bytes for the wrapper.
            return mineRegion.GetBinarySize(__referenceDate);
        }

        //@begin=keep_method:Get_RxNetMessageBase_Id
        public override UInt16 Id
        {
            get { return messageId; }
        }
        //@end=keep_method

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            mineRegion.ToBinary(__data, __referenceDate);
        }
        
        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            // Reads into the existing region object instead of replacing it, so any earlier
            // contents of that object are overwritten.
            mineRegion.FromBinary(__data, __referenceDate);
        }
        
        public override string ToString()
        {
            return "{ mineRegion = " + NullableToString(mineRegion) + 
                    "; }";
        }
        
        public override bool Equals(object obj)
        {
            if(obj is RxWorldMap_AddMineRegionMessage) return Equals((RxWorldMap_AddMineRegionMessage) obj);
            return false;
        }
        
        public bool Equals(RxWorldMap_AddMineRegionMessage other)
        {
            // The two-argument Equals calls the region's Equals(object) override, which compares
            // the region's fields.
            if(!Equals(mineRegion, other.mineRegion)) return false;
            return true;
        }
        
        public override int GetHashCode()
        {
            unchecked
            {
                // 17 * 23 = 391 plus the region's hash.
                int result = 17; 
                result = result * 23 + NullableGetHashCode(mineRegion);
                return result;
            }
        }
    }
}
//          user functions
//@begin=keep_footer
// Insert here user code
//@end=keep_footer
