/*
 * Client request reporting how a mission ended, sent under id 53171 with a fixed 33-byte body. The
 * nine fields go out in a wire order unrelated to their declaration order, and FromBinary reads
 * them back in that same sequence. Three request types in this namespace derive from it and call
 * its ToBinary and FromBinary first. These 33 bytes therefore lead their bodies too, and any
 * change to this layout moves their extra data.
 */
namespace Messages.mission
{
    using System;
    using System.IO;
    using Engine.Network;

    public class RxMission_MissionResultsRequest : RxNetMessageBase, IEquatable<RxMission_MissionResultsRequest>
    {
        public const ushort messageId = 53171;
        /// <summary>
        /// 16 bytes for the ticket, three 4-byte values (progress, duration, finalStage) and five
        /// one-byte values (result and four booleans): 16 + 12 + 5 = 33. Subclasses repeat the
        /// value 33 literally, so a change here must be mirrored there.
        /// </summary>
        public const int binarySize = 33; // 16 + 1 + 1 + 4 + 4 + 4 + 1 + 1 + 1
        public const bool fixedSize = true;

        public override bool IsFixedSize { get { return true; } }

        public override int GetBinarySize(DateTime __referenceDate)
        {
            return binarySize;
        }

        public override ushort Id { get { return messageId; } }

        public RxGukey ticket;
        public RxMission_MissionResult result;
        public bool disableRewards;
        public float progress;
        public int duration;
        public int finalStage;
        public bool isAutoplayEnabled;
        public bool isAttackOrderSet;
        public bool isContinued;

        public RxMission_MissionResultsRequest() { }

        #region implement RxNetMessageBase

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            // Wire order is progress, isAutoplayEnabled, ticket, duration, finalStage,
            // isContinued, result, isAttackOrderSet, disableRewards. So the ticket occupies bytes
            // 5 to 20, result sits at byte 30 and disableRewards at byte 32.
            Write_float(__data, progress);
            Write_boolean(__data, isAutoplayEnabled);
            Write_RxGukey(__data, ticket);
            Write_int32(__data, duration);
            Write_int32(__data, finalStage);
            Write_boolean(__data, isContinued);
            // The result enum is narrowed to a single byte, so only values 0 to 255 are carried
            // faithfully.
            Write_uint8(__data, (byte)result);
            Write_boolean(__data, isAttackOrderSet);
            Write_boolean(__data, disableRewards);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            // Must mirror ToBinary step for step. Any reordering here would misread every
            // following field.
            progress = Read_float(__data);
            isAutoplayEnabled = Read_boolean(__data);
            ticket = Read_RxGukey(__data);
            duration = Read_int32(__data);
            finalStage = Read_int32(__data);
            isContinued = Read_boolean(__data);
            result = (RxMission_MissionResult)Read_uint8(__data);
            isAttackOrderSet = Read_boolean(__data);
            disableRewards = Read_boolean(__data);
        }

        #endregion

        #region implement RxMessage

        public override string ToString()
        {
            return "{ "
                + "ticket = " + NullableToString(ticket) + "; "
                + "result = " + NullableToString(result) + "; "
                + "disableRewards = " + NullableToString(disableRewards) + "; "
                + "progress = " + NullableToString(progress) + "; "
                + "duration = " + NullableToString(duration) + "; "
                + "finalStage = " + NullableToString(finalStage) + "; "
                + "isAutoplayEnabled = " + NullableToString(isAutoplayEnabled) + "; "
                + "isAttackOrderSet = " + NullableToString(isAttackOrderSet) + "; "
                + "isContinued = " + NullableToString(isContinued) + "; "
                + "}";
        }

        public override bool Equals(object obj)
        {
            if (obj is RxMission_MissionResultsRequest)
                return this.Equals((RxMission_MissionResultsRequest)obj);

            return false;
        }

        /// <summary>
        /// Compares all nine fields by value through object.Equals. Derived requests call this
        /// overload from their own Equals to cover the shared part.
        /// </summary>
        public bool Equals(RxMission_MissionResultsRequest other)
        {
            if (!object.Equals(this.ticket, other.ticket)) return false;
            if (!object.Equals(this.result, other.result)) return false;
            if (!object.Equals(this.disableRewards, other.disableRewards)) return false;
            if (!object.Equals(this.progress, other.progress)) return false;
            if (!object.Equals(this.duration, other.duration)) return false;
            if (!object.Equals(this.finalStage, other.finalStage)) return false;
            if (!object.Equals(this.isAutoplayEnabled, other.isAutoplayEnabled)) return false;
            if (!object.Equals(this.isAttackOrderSet, other.isAttackOrderSet)) return false;
            if (!object.Equals(this.isContinued, other.isContinued)) return false;

            return true;
        }

        public override int GetHashCode()
        {
            // Same 17 and 23 fold as the other messages, over all nine fields. Derived requests
            // start from this value and keep folding in their own fields.
            int hash = 17;

            hash = hash * 23 + NullableGetHashCode(this.ticket);
            hash = hash * 23 + NullableGetHashCode(this.result);
            hash = hash * 23 + NullableGetHashCode(this.disableRewards);
            hash = hash * 23 + NullableGetHashCode(this.progress);
            hash = hash * 23 + NullableGetHashCode(this.duration);
            hash = hash * 23 + NullableGetHashCode(this.finalStage);
            hash = hash * 23 + NullableGetHashCode(this.isAutoplayEnabled);
            hash = hash * 23 + NullableGetHashCode(this.isAttackOrderSet);
            hash = hash * 23 + NullableGetHashCode(this.isContinued);

            return hash;
        }

        #endregion
    }
}
