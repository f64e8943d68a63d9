/*
 * Describes the outcome of a login for rewards: three flags saying which reward kinds were
 * granted, plus the new player, daily and lapsed login calendars. It has its own message id but
 * also travels embedded in RxDailyLoginRewards_RewardsDataResponse. Each calendar serializes
 * itself, and this class only decides the order: two flags, then the new player, lapsed and daily
 * calendars, then the last flag. ToBinary and FromBinary must keep that order identical.
 */
using System;
using System.IO;
using UnityEngine;
using Engine.Network;

namespace Messages.dailyloginrewards
{
    public class RxDailyLoginRewards_UpdateMessage : RxNetMessageBase, IEquatable<RxDailyLoginRewards_UpdateMessage>
    {
        public const ushort messageId = 50813;
        public const bool fixedSize = false;

        /// <summary>
        /// Each flag is written as a single byte by Write_boolean.
        /// </summary>
        public bool dailyLoginRewardGrantedNow;
        public bool newPlayerRewardGrantedNow;
        public bool lapsedRewardGrantedThisLogin;
        /// <summary>
        /// All three calendars are created up front, so FromBinary can fill them in place and
        /// ToBinary never meets a null.
        /// </summary>
        public RxDailyLoginRewards_CalendarData newPlayerCalendar = new RxDailyLoginRewards_CalendarData();
        public RxDailyLoginRewards_CalendarData dailyLoginCalendar = new RxDailyLoginRewards_CalendarData();
        public RxDailyLoginRewards_CalendarData lapsedLoginCalendar = new RxDailyLoginRewards_CalendarData();

        // Computed
        public override bool IsFixedSize {
            get {
                return fixedSize;
            }
        }

        /// <summary>
        /// The size is the sum of the three calendar sizes plus one byte for each flag; if each
        /// calendar reports 20 bytes, the total is 20 × 3 + 3 = 63.
        /// </summary>
        public override int GetBinarySize(DateTime __referenceDate)
        {
            int size = 0;

            size += newPlayerCalendar.GetBinarySize(__referenceDate);
            size += dailyLoginCalendar.GetBinarySize(__referenceDate);
            size += lapsedLoginCalendar.GetBinarySize(__referenceDate);
            size += sizeof(byte); // dailyLoginRewardGrantedNow
            size += sizeof(byte); // newPlayerRewardGrantedNow
            size += sizeof(byte); // lapsedRewardGrantedThisLogin

            return size;
        }

        public override ushort Id {
            get {
                return messageId;
            }
        }

        /// <summary>
        /// The wire order differs from the declaration order: the lapsed calendar comes before the
        /// daily calendar, and the lapsed flag is written last.
        /// </summary>
        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            Write_boolean(__data, dailyLoginRewardGrantedNow);
            Write_boolean(__data, newPlayerRewardGrantedNow);
            newPlayerCalendar.ToBinary(__data, __referenceDate);
            // Lapsed before daily; FromBinary reads in this same order, so swapping only one side
            // would put one calendar's data into the other.
            lapsedLoginCalendar.ToBinary(__data, __referenceDate);
            dailyLoginCalendar.ToBinary(__data, __referenceDate);
            Write_boolean(__data, lapsedRewardGrantedThisLogin);
        }

        /// <summary>
        /// Mirrors ToBinary step for step, so each value lands in the field it was written from.
        /// </summary>
        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            dailyLoginRewardGrantedNow = Read_boolean(__data);            
            newPlayerRewardGrantedNow = Read_boolean(__data);            
            newPlayerCalendar.FromBinary(__data, __referenceDate);
            lapsedLoginCalendar.FromBinary(__data, __referenceDate);
            dailyLoginCalendar.FromBinary(__data, __referenceDate);
            lapsedRewardGrantedThisLogin = Read_boolean(__data);
        }

        public override string ToString()
        {
            return ("{ "
            + "dailyLoginRewardGrantedNow = " + NullableToString(dailyLoginRewardGrantedNow) + "; "
            + "newPlayerRewardGrantedNow = " + NullableToString(newPlayerRewardGrantedNow) + "; "
            + "lapsedRewardGrantedThisLogin = " + NullableToString(lapsedRewardGrantedThisLogin) + "; "
            + "newPlayerCalendar = " + NullableToString(newPlayerCalendar) + "; "
            + "dailyLoginCalendar = " + NullableToString(dailyLoginCalendar) + "; "
            + "lapsedLoginCalendar = " + NullableToString(lapsedLoginCalendar) + "; "
            + "}");
        }

        // Equals Overrides
        public override bool Equals(object obj)
        {
            if (obj is RxDailyLoginRewards_UpdateMessage) {
                return Equals((RxDailyLoginRewards_UpdateMessage)obj);
            }

            return false;
        }

        /// <summary>
        /// Compares the three flags and then each calendar by its own Equals, returning false at
        /// the first difference.
        /// </summary>
        public bool Equals(RxDailyLoginRewards_UpdateMessage other)
        {
            if (!object.Equals(dailyLoginRewardGrantedNow, other.dailyLoginRewardGrantedNow)) {
                return false;
            }

            if (!object.Equals(newPlayerRewardGrantedNow, other.newPlayerRewardGrantedNow)) {
                return false;
            }

            if (!object.Equals(lapsedRewardGrantedThisLogin, other.lapsedRewardGrantedThisLogin)) {
                return false;
            }

            if (!object.Equals(newPlayerCalendar, other.newPlayerCalendar)) {
                return false;
            }

            if (!object.Equals(dailyLoginCalendar, other.dailyLoginCalendar)) {
                return false;
            }

            if (!object.Equals(lapsedLoginCalendar, other.lapsedLoginCalendar)) {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            // Combines all six fields in declaration order, starting at 17 and multiplying by 23
            // before adding each field's hash.
            int hash = 17;

            hash = (hash * 23) + NullableGetHashCode(dailyLoginRewardGrantedNow);
            hash = (hash * 23) + NullableGetHashCode(newPlayerRewardGrantedNow);
            hash = (hash * 23) + NullableGetHashCode(lapsedRewardGrantedThisLogin);
            hash = (hash * 23) + NullableGetHashCode(newPlayerCalendar);
            hash = (hash * 23) + NullableGetHashCode(dailyLoginCalendar);
            hash = (hash * 23) + NullableGetHashCode(lapsedLoginCalendar);

            return hash;
        }
    }
}
