/*
 * Holds one reward calendar: its start date, the next date a reward is due, how many rewards have
 * gone out and the calendar's string id. It is not a standalone message and has no Id; containing
 * messages embed it and drive its ToBinary and FromBinary. The wire order is numGranted,
 * nextGrantingDate, startDate, then currentCalendarId, and the reader must keep that exact order.
 */
using System;
using System.IO;
using UnityEngine;
using Engine.Network;

namespace Messages.dailyloginrewards
{
    public class RxDailyLoginRewards_CalendarData : RxNetMessageBase, IEquatable<RxDailyLoginRewards_CalendarData>
    {
        /// <summary>
        /// Both dates are written relative to the __referenceDate passed to ToBinary, so sender and
        /// receiver need the same reference date for them to come back unchanged.
        /// </summary>
        public System.DateTime startDate;
        public System.DateTime nextGrantingDate;
        /// <summary>
        /// A single byte on the wire, so the count runs from 0 to 255.
        /// </summary>
        public byte numGranted;
        public string currentCalendarId;
        
        public const bool fixedSize = false;

        // Computed
        public override bool IsFixedSize {
            get {
                return fixedSize;
            }
        }

        /// <summary>
        /// Adds up the sizes in declaration order rather than wire order; since addition ignores
        /// order, the total still matches what ToBinary writes. The date sizes take the reference
        /// date because their encoding depends on it, and the string size depends on
        /// currentCalendarId's length.
        /// </summary>
        public override int GetBinarySize(DateTime __referenceDate)
        {
            int size = 0;

            size += GetSize_RxDate(startDate, __referenceDate);
            size += GetSize_RxDate(nextGrantingDate, __referenceDate);
            size += GetSize_String(currentCalendarId);
            // One byte for numGranted.
            size += sizeof(byte);

            return size;
        }

        /// <summary>
        /// The field order written here differs from the declaration order, and FromBinary mirrors
        /// it exactly; reordering one side alone would misread every later field.
        /// </summary>
        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            Write_uint8(__data, numGranted);            
            Write_RxDate(__data, nextGrantingDate, __referenceDate);
            Write_RxDate(__data, startDate, __referenceDate);
            Write_String(__data, currentCalendarId);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            numGranted = Read_uint8(__data);
            nextGrantingDate = Read_RxDate(__data, __referenceDate);
            startDate = Read_RxDate(__data, __referenceDate);
            currentCalendarId = Read_String(__data);
        }

        public override string ToString()
        {
            return ("{ "
            + "startDate = " + NullableToString(startDate) + "; "
            + "nextGrantingDate = " + NullableToString(nextGrantingDate) + "; "
            + "numGranted = " + NullableToString(numGranted) + "; "
            + "currentCalendarId = " + NullableToString(currentCalendarId) + "; "
            + "}");
        }

        // Equals Overrides
        public override bool Equals(object obj)
        {
            if (obj is RxDailyLoginRewards_CalendarData) {
                return Equals((RxDailyLoginRewards_CalendarData)obj);
            }

            return false;
        }

        /// <summary>
        /// Compares every field, including the two dates and the calendar id string, and stops at
        /// the first mismatch.
        /// </summary>
        public bool Equals(RxDailyLoginRewards_CalendarData other)
        {
            if (!object.Equals(startDate, other.startDate)) {
                return false;
            }

            if (!object.Equals(nextGrantingDate, other.nextGrantingDate)) {
                return false;
            }

            if (!object.Equals(numGranted, other.numGranted)) {
                return false;
            }

            if (!object.Equals(currentCalendarId, other.currentCalendarId)) {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            // Starts at 17 and, for each of the four fields, multiplies by 23 and adds that
            // field's hash; large results wrap in an unchecked context.
            int hash = 17;

            hash = (hash * 23) + NullableGetHashCode(startDate);
            hash = (hash * 23) + NullableGetHashCode(nextGrantingDate);
            hash = (hash * 23) + NullableGetHashCode(numGranted);
            hash = (hash * 23) + NullableGetHashCode(currentCalendarId);

            return hash;
        }
    }
}
