/*
 * Carries one finished mission's outcome (ticket, node, result, duration and last stage) as a
 * fixed 45-byte record. ToBinary and FromBinary walk the fields in a wire order that differs from
 * the declaration order, so the two methods must always be changed together. Equals and
 * GetHashCode cover all five fields by value, so equal records hash alike.
 */
namespace Messages.mission
{
    using System;
    using System.IO;
    using Engine.Network;

    public class RxMission_MissionResultInfo : RxNetMessageBase, IEquatable<RxMission_MissionResultInfo>
    {
        /// <summary>
        /// Two 16-byte RxGukey values, the one-byte result, the 8-byte duration and the 4-byte
        /// lastStage. GetBinarySize returns this unchanged, so any field added to the wire layout
        /// must be counted here too.
        /// </summary>
        public const int binarySize = 45; // 16 + 16 + 1 + 8 + 4
        public const bool fixedSize = true;

        public RxGukey ticket;
        public RxGukey nodeID;
        public RxMission_MissionResult result;
        public long duration;
        public int lastStage;

        public RxMission_MissionResultInfo() { }

        #region implement RxNetMessageBase

        public override bool IsFixedSize { get { return true; } }

        public override int GetBinarySize(DateTime __referenceDate)
        {
            return binarySize;
        }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            // Wire order is result, nodeID, lastStage, duration, ticket. The enum travels as one
            // byte, so only values 0 to 255 survive the round trip.
            Write_uint8(__data, (byte)result);
            Write_RxGukey(__data, nodeID);
            Write_int32(__data, lastStage);
            Write_int64(__data, duration);
            Write_RxGukey(__data, ticket);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            // Reads back in exactly the order ToBinary wrote. Swapping any two reads would shift
            // every later field.
            result = (RxMission_MissionResult)Read_uint8(__data);
            nodeID = Read_RxGukey(__data);
            lastStage = Read_int32(__data);
            duration = Read_int64(__data);
            ticket = Read_RxGukey(__data);
        }

        #endregion

        #region implement RxMessage

        public override string ToString()
        {
            return "{ "
                + "ticket = " + NullableToString(ticket) + "; "
                + "nodeID = " + NullableToString(nodeID) + "; "
                + "result = " + NullableToString(result) + "; "
                + "duration = " + NullableToString(duration) + "; "
                + "lastStage = " + NullableToString(lastStage) + "; "
                + "}";
        }

        public override bool Equals(object obj)
        {
            if (obj is RxMission_MissionResultInfo)
                return this.Equals((RxMission_MissionResultInfo)obj);

            return false;
        }

        public bool Equals(RxMission_MissionResultInfo other)
        {
            if (!object.Equals(this.ticket, other.ticket)) return false;
            if (!object.Equals(this.nodeID, other.nodeID)) return false;
            if (!object.Equals(this.result, other.result)) return false;
            if (!object.Equals(this.duration, other.duration)) return false;
            if (!object.Equals(this.lastStage, other.lastStage)) return false;

            return true;
        }

        public override int GetHashCode()
        {
            // Each field folds in as hash * 23 + fieldHash, starting from 17. If all five field
            // hashes were 0, the result would be 17 * 23^5 = 109417831. Larger values wrap on
            // overflow in the default unchecked context.
            int hash = 17;

            hash = hash * 23 + NullableGetHashCode(this.ticket);
            hash = hash * 23 + NullableGetHashCode(this.nodeID);
            hash = hash * 23 + NullableGetHashCode(this.result);
            hash = hash * 23 + NullableGetHashCode(this.duration);
            hash = hash * 23 + NullableGetHashCode(this.lastStage);

            return hash;
        }

        #endregion
    }
}
