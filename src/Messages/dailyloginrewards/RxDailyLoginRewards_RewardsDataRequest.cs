/*
 * An empty request asking the server for daily login reward data. The message id alone carries the
 * meaning, so it writes and reads no body bytes, and every instance equals every other.
 */
using System;
using System.IO;
using UnityEngine;
using Engine.Network;

namespace Messages.dailyloginrewards
{
    public class RxDailyLoginRewards_RewardsDataRequest : RxNetMessageBase, IEquatable<RxDailyLoginRewards_RewardsDataRequest>
    {
        public const ushort messageId = 28816;
        /// <summary>
        /// The payload size is zero bytes, and because fixedSize is true this constant is returned
        /// without inspecting any state.
        /// </summary>
        public const int binarySize = sizeof(byte) * 0;
        public const bool fixedSize = true;

        // Computed
        public override bool IsFixedSize {
            get {
                return fixedSize;
            }
        }

        public override int GetBinarySize(DateTime __referenceDate)
        {
        	  return binarySize;
        }

        public override ushort Id {
            get {
                return 28816;
            }
        }

        /// <summary>
        /// Has no body and writes nothing; the request is identified only by its message id.
        /// </summary>
        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
        }

        public override string ToString()
        {
            return ("{ "
            + "}");
        }

        // Equals Overrides
        public override bool Equals(object obj)
        {
            if (obj is RxDailyLoginRewards_RewardsDataRequest) {
                return Equals((RxDailyLoginRewards_RewardsDataRequest)obj);
            }

            return false;
        }

        /// <summary>
        /// With no fields to compare, any two instances of this type are equal.
        /// </summary>
        public bool Equals(RxDailyLoginRewards_RewardsDataRequest other)
        {
            return true;
        }

        public override int GetHashCode()
        {
            // A constant hash agrees with Equals treating all instances as equal.
            int hash = 17;

            return hash;
        }
    }
}
