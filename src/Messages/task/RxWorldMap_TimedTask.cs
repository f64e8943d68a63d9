/*
 * Extends the world-map task message with three timestamps (start, end, pause) and appends them
 * after the base task's binary form. Each timestamp is encoded relative to a caller-supplied
 * reference date. GetBinarySize, ToBinary and FromBinary each run the base class first and then
 * handle the three dates, so the base payload always comes first on the wire. Equality and hashing
 * likewise chain to the base and then fold in the three dates.
 */
using System;
using System.IO;
using Engine.Network;


namespace Messages.task
{


    //=========================================================================
    // Usage: RxWorldMap_TimedTask.cs
    // This file is generated. Please don't modify it.
    //=========================================================================




    public class RxWorldMap_TimedTask : RxWorldMap_Task
        , IEquatable<RxWorldMap_TimedTask>
    {
       
        // Data fields:

        public DateTime startTime;
        public DateTime endTime;
        public DateTime pauseTime;


        // Information:

        public const Boolean fixedSize = false;

        
        public override Boolean IsFixedSize => fixedSize;


        public override Int32 GetBinarySize( DateTime __referenceDate
        ) {
            // The size is the base size plus each date's size against the same reference date. A
            // date's size may depend on that reference, so the value passed here must match the
            // one given to ToBinary.
            return base.GetBinarySize(__referenceDate)
                + GetSize_RxDate(startTime, __referenceDate)
                + GetSize_RxDate(endTime, __referenceDate)
                + GetSize_RxDate(pauseTime, __referenceDate)
                ;
        }


        public override void ToBinary( BinaryWriter __data, DateTime __referenceDate
        ) {
            base.ToBinary(__data, __referenceDate);
            // Dates are written as end, start, pause, not in declaration order. FromBinary reads
            // them in that same order, so changing one method without the other swaps the fields.
            Write_RxDate(__data, endTime, __referenceDate);
            Write_RxDate(__data, startTime, __referenceDate);
            Write_RxDate(__data, pauseTime, __referenceDate);
        }


        public override void FromBinary( BinaryReader __data, DateTime __referenceDate
        ) {
            base.FromBinary(__data, __referenceDate);
            endTime = Read_RxDate(__data, __referenceDate);
            startTime = Read_RxDate(__data, __referenceDate);
            pauseTime = Read_RxDate(__data, __referenceDate);
        }


        public override String ToString() {
            return "{ "
               + base.ToString()
                + "startTime = " + NullableToString(startTime) + "; "
                + "endTime = " + NullableToString(endTime) + "; "
                + "pauseTime = " + NullableToString(pauseTime) + "; "
                + "}";
        }


        public override Boolean Equals(Object obj) {
            return (obj is RxWorldMap_TimedTask)
                ? Equals((RxWorldMap_TimedTask)obj)
                : false;
        }


        public Boolean Equals(RxWorldMap_TimedTask other) {
            if(!base.Equals(other)) return false;
            if(!Object.Equals(startTime, other.startTime)) return false;
            if(!Object.Equals(endTime, other.endTime)) return false;
            if(!Object.Equals(pauseTime, other.pauseTime)) return false;
            
            return true;
        }


        public override Int32 GetHashCode() {
            unchecked {
                var hash = base.GetHashCode();
                // Each step multiplies by 23 before adding, so the same dates held in different
                // fields give a different hash.
                hash = hash * 23 + NullableGetHashCode(startTime);
                hash = hash * 23 + NullableGetHashCode(endTime);
                hash = hash * 23 + NullableGetHashCode(pauseTime);
                return hash;
            }
        }
    }
}
