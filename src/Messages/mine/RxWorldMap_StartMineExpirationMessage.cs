/*
 * Message whose whole body is one timed task, expirationTask. Size, bytes, equality and hash all
 * come from that nested task. The wrapper adds only messageId 27149, returned by Id.
 */
using System;
using System.IO;
using Engine.Network;
using Messages.task;

//          user functions
//@begin=keep_header
// Insert here user code
//@end=keep_header

namespace Messages.mine
{
    public class RxWorldMap_StartMineExpirationMessage : RxNetMessageBase, IEquatable<RxWorldMap_StartMineExpirationMessage>
    {
        public const ushort messageId = 27149;
        
        /// <summary>
        /// Variable size, because the nested task's size is computed by the task itself.
        /// </summary>
        public const bool fixedSize = false;
        
        
        //        properties
        public RxWorldMap_TimedTask expirationTask = new RxWorldMap_TimedTask() ;
        
        //@begin=keep_body
        public RxWorldMap_StartMineExpirationMessage()
        {
        }
        //@end=keep_body
        
        public override bool IsFixedSize
        {
            get { return fixedSize; }
        }
        
        public override int GetBinarySize(DateTime __referenceDate)
        {
            // Equal to the task's own size; the wrapper adds no bytes.
            return expirationTask.GetBinarySize(__referenceDate);
        }

        //@begin=keep_method:Get_RxNetMessageBase_Id
        public override UInt16 Id
        {
            get { return messageId; }
        }
        //@end=keep_method

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            expirationTask.ToBinary(__data, __referenceDate);
        }
        
        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            // Reads into the existing task object instead of creating a new one.
            expirationTask.FromBinary(__data, __referenceDate);
        }
        
        public override string ToString()
        {
            return "{ expirationTask = " + NullableToString(expirationTask) + 
                    "; }";
        }
        
        public override bool Equals(object obj)
        {
            if(obj is RxWorldMap_StartMineExpirationMessage) return Equals((RxWorldMap_StartMineExpirationMessage) obj);
            return false;
        }
        
        public bool Equals(RxWorldMap_StartMineExpirationMessage other)
        {
            // The two-argument Equals calls the task's Equals(object), so the comparison is only
            // as deep as that override makes it.
            if(!Equals(expirationTask, other.expirationTask)) return false;
            return true;
        }
        
        public override int GetHashCode()
        {
            unchecked
            {
                // 17 * 23 = 391 plus the task's hash.
                int result = 17; 
                result = result * 23 + NullableGetHashCode(expirationTask);
                return result;
            }
        }
    }
}
//          user functions
//@begin=keep_footer
// Insert here user code
//@end=keep_footer
