/*
 * Mine node that extends RxWorldMap_ServerNode with a defenders list of gukeys, a capture time, a
 * last-collection time, a timed task and a one-byte state. It declares no messageId or Id. The
 * mine-won and mine-lost messages embed it through its GetBinarySize, ToBinary and FromBinary. The
 * body is the base node fields, then the two dates, the defenders array, the task, and finally the
 * state byte.
 */
using System;
using System.IO;
using Engine.Network;
using Messages.node;
using Messages.task;

//          user functions
//@begin=keep_header
// Insert here user code
//@end=keep_header

namespace Messages.mine
{
    public class RxWorldMap_ServerMineNode : RxWorldMap_ServerNode, IEquatable<RxWorldMap_ServerMineNode>
    {
        public const bool fixedSize = false;
        
        
        //        properties
        public global::System.Collections.Generic.List<RxGukey> defenders = new global::System.Collections.Generic.List<RxGukey>() ;
        public DateTime captureTime ;
        public DateTime lastCollectionTime ;
        /// <summary>
        /// Created eagerly because the size, write and read code call into it.
        /// </summary>
        public RxWorldMap_TimedTask raidedTask = new RxWorldMap_TimedTask() ;
        /// <summary>
        /// Stored on the wire as a single byte.
        /// </summary>
        public RxWorldMap_ServerMineNodeState mineState ;
        
        //@begin=keep_body
        public RxWorldMap_ServerMineNode()
        {
        }
        //@end=keep_body
        
        public override bool IsFixedSize
        {
            get { return fixedSize; }
        }
        
        public override int GetBinarySize(DateTime __referenceDate)
        {
            // Base size, plus the gukey array size, plus two encoded dates, plus the task size,
            // plus 1 for the state byte.
            return  base.GetBinarySize(__referenceDate) +
                    GetSize_RxGukey_array(defenders) +
                    GetSize_RxDate(captureTime, __referenceDate) +
                    GetSize_RxDate(lastCollectionTime, __referenceDate) +
                    raidedTask.GetBinarySize(__referenceDate) +
                    1;
        }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            // Base fields come first. FromBinary reads the base first too, so derived bytes always
            // follow the node's own bytes.
            base.ToBinary(__data, __referenceDate);
            Write_RxDate(__data, captureTime, __referenceDate);
            Write_RxDate(__data, lastCollectionTime, __referenceDate);
            // The defenders are written after the two dates although they are declared before
            // them. FromBinary keeps this same order.
            Write_RxGukey_array(__data, defenders);
            raidedTask.ToBinary(__data, __referenceDate);
            // The cast keeps only the low 8 bits. A state whose numeric value is outside 0–255
            // would not read back as the same value.
            Write_uint8(__data, (byte) mineState);
        }
        
        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            base.FromBinary(__data, __referenceDate);
            captureTime = Read_RxDate(__data, __referenceDate);
            lastCollectionTime = Read_RxDate(__data, __referenceDate);
            defenders = Read_RxGukey_array(__data);
            raidedTask.FromBinary(__data, __referenceDate);
            // The byte is cast back to the enum without a range check, so an unknown byte value
            // becomes an undeclared enum value rather than an error.
            mineState = (RxWorldMap_ServerMineNodeState) Read_uint8(__data);
        }
        
        public override string ToString()
        {
            return "{ " + base.ToString() + 
                    "mineState = " + NullableToString(mineState) + 
                    "; defenders = " + NullableToString(defenders) + 
                    "; captureTime = " + NullableToString(captureTime) + 
                    "; lastCollectionTime = " + NullableToString(lastCollectionTime) + 
                    "; raidedTask = " + NullableToString(raidedTask) + 
                    "; }";
        }
        
        public override bool Equals(object obj)
        {
            if(obj is RxWorldMap_ServerMineNode) return Equals((RxWorldMap_ServerMineNode) obj);
            return false;
        }
        
        public bool Equals(RxWorldMap_ServerMineNode other)
        {
            // The base node fields are checked before this class's own fields.
            if (!base.Equals(other)) return false;
            if(!Equals(mineState, other.mineState)) return false;
            if(!Equals(defenders, other.defenders)) return false;
            if(!Equals(captureTime, other.captureTime)) return false;
            if(!Equals(lastCollectionTime, other.lastCollectionTime)) return false;
            if(!Equals(raidedTask, other.raidedTask)) return false;
            return true;
        }
        
        public override int GetHashCode()
        {
            unchecked
            {
                // Seeded with the base hash so the inherited node fields also shape the result.
                int result = base.GetHashCode(); 
                result = result * 23 + NullableGetHashCode(mineState);
                result = result * 23 + NullableGetHashCode(defenders);
                result = result * 23 + NullableGetHashCode(captureTime);
                result = result * 23 + NullableGetHashCode(lastCollectionTime);
                result = result * 23 + NullableGetHashCode(raidedTask);
                return result;
            }
        }
    }
}
//          user functions
//@begin=keep_footer
// Insert here user code
//@end=keep_footer
