/*
 * Mine region made of the RxWorldMap_ServerRegion base fields plus one timed task, inactiveTask.
 * It declares no messageId or Id; the add-mine-region message carries it. The body is the base
 * region bytes followed by the task's bytes, and equality and hashing chain to the base in the
 * same way.
 */
using System;
using System.IO;
using Engine.Network;
using Messages.region;
using Messages.task;

//          user functions
//@begin=keep_header
// Insert here user code
//@end=keep_header

namespace Messages.mine
{
    public class RxWorldMap_ServerMineRegion : RxWorldMap_ServerRegion, IEquatable<RxWorldMap_ServerMineRegion>
    {
        /// <summary>
        /// Variable size, because the base region and the task are not declared fixed.
        /// </summary>
        public const bool fixedSize = false;
        
        
        //        properties
        public RxWorldMap_TimedTask inactiveTask = new RxWorldMap_TimedTask() ;
        
        //@begin=keep_body
        public RxWorldMap_ServerMineRegion()
        {
        }
        //@end=keep_body
        
        public override bool IsFixedSize
        {
            get { return fixedSize; }
        }
        
        public override int GetBinarySize(DateTime __referenceDate)
        {
            // Base region size plus the task's size, with no extra bytes of its own.
            return  base.GetBinarySize(__referenceDate) +
                    inactiveTask.GetBinarySize(__referenceDate);
        }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            // The base goes first and the task is appended after it. FromBinary must read in the
            // same sequence.
            base.ToBinary(__data, __referenceDate);
            inactiveTask.ToBinary(__data, __referenceDate);
        }
        
        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            base.FromBinary(__data, __referenceDate);
            inactiveTask.FromBinary(__data, __referenceDate);
        }
        
        public override string ToString()
        {
            return "{ " + base.ToString() + 
                    "inactiveTask = " + NullableToString(inactiveTask) + 
                    "; }";
        }
        
        public override bool Equals(object obj)
        {
            if(obj is RxWorldMap_ServerMineRegion) return Equals((RxWorldMap_ServerMineRegion) obj);
            return false;
        }
        
        public bool Equals(RxWorldMap_ServerMineRegion other)
        {
            // The base region fields are checked before the task.
            if (!base.Equals(other)) return false;
            if(!Equals(inactiveTask, other.inactiveTask)) return false;
            return true;
        }
        
        public override int GetHashCode()
        {
            unchecked
            {
                // Starts from the base hash, then computes result * 23 + the task's hash.
                int result = base.GetHashCode(); 
                result = result * 23 + NullableGetHashCode(inactiveTask);
                return result;
            }
        }
    }
}
//          user functions
//@begin=keep_footer
// Insert here user code
//@end=keep_footer
