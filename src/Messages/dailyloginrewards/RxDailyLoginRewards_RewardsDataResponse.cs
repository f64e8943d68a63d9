/*
 * Wraps the server's answer to the login rewards data request: the inherited response fields
 * followed by one RxDailyLoginRewards_UpdateMessage. Sizing, writing and reading each handle the
 * base part first and then status, so the two parts appear on the wire in that order.
 */
using System;
using System.IO;
using UnityEngine;
using Engine.Network;

namespace Messages.dailyloginrewards
{
    public class RxDailyLoginRewards_RewardsDataResponse : Messages.message.RxServerResponse, IEquatable<RxDailyLoginRewards_RewardsDataResponse>
    {
        public const ushort messageId = 55308;
        public const bool fixedSize = false;

        /// <summary>
        /// Created up front so FromBinary can fill it in place and ToBinary can write it without a
        /// null check.
        /// </summary>
        public RxDailyLoginRewards_UpdateMessage status = new RxDailyLoginRewards_UpdateMessage();

        // Computed
        public override bool IsFixedSize {
            get {
                return fixedSize;
            }
        }

        public override int GetBinarySize(DateTime __referenceDate)
        {
        	  int size = base.GetBinarySize(__referenceDate);

        	  // fixedSize is false, so execution always goes on to add the size of status.
        	  if (fixedSize) {
        	      return size;
        	  }

	        // The total is the base size plus whatever status reports, which itself depends on the
	        // three calendars it contains.
	        size += status.GetBinarySize(__referenceDate);

	        return size;
        }

        public override ushort Id {
            get {
                return messageId;
            }
        }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
        	  base.ToBinary(__data, __referenceDate);

	        // Written after the base fields; FromBinary reads in the same order.
	        status.ToBinary(__data, __referenceDate);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
        	  base.FromBinary(__data, __referenceDate);
        	  
	        status.FromBinary(__data, __referenceDate);
        }

        public override string ToString()
        {
            return ("{ "
            + base.ToString()
            + "status = " + NullableToString(status) + "; "
            + "}");
        }

        // Equals Overrides
        public override bool Equals(object obj)
        {
            if (obj is RxDailyLoginRewards_RewardsDataResponse) {
                return Equals((RxDailyLoginRewards_RewardsDataResponse)obj);
            }

            return false;
        }

        /// <summary>
        /// Requires the inherited response fields to match before comparing status by its own
        /// Equals.
        /// </summary>
        public bool Equals(RxDailyLoginRewards_RewardsDataResponse other)
        {
            if (!base.Equals(other)) {
                return false;
            }

            if (!object.Equals(status, other.status)) {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            int hash = base.GetHashCode();

            // Folds the status hash into the inherited hash using the same multiply-by-23 step.
            hash = (hash * 23) + NullableGetHashCode(status);

            return hash;
        }
    }
}
