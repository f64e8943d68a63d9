/*
 * Server reply carrying mission XML as a list of RxTextProperty entries, id 13069. Like the other
 * responses, it writes, reads, sizes, prints, compares and hashes the RxServerResponse base part
 * first and then the one list. On the wire the list therefore always follows the base data.
 */
namespace Messages.mission
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Engine.Network;
    using Messages.@base;
    using Messages.message;

    public class RxMission_MissionXMLsResponse : RxServerResponse, IEquatable<RxMission_MissionXMLsResponse>
    {
        public const ushort messageId = 13069;
        public const bool fixedSize = false;

        public override bool IsFixedSize { get { return false; } }

        public override int GetBinarySize(DateTime __referenceDate)
        {
            // Base size plus the object-array size. The reference date is passed through to the
            // array helper as well.
            return base.GetBinarySize(__referenceDate)
                + GetSize_object_array(missionXMLStringPairs, __referenceDate);
        }

        public override ushort Id { get { return messageId; } }

        /// <summary>
        /// Starts empty so a fresh response can be sized and written. FromBinary swaps in a new
        /// list read from the stream.
        /// </summary>
        public List<RxTextProperty> missionXMLStringPairs = new List<RxTextProperty>();

        public RxMission_MissionXMLsResponse() { }

        #region implement RxNetMessageBase

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            base.ToBinary(__data, __referenceDate);
            Write_object_array(__data, missionXMLStringPairs, __referenceDate);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            base.FromBinary(__data, __referenceDate);
            // The element type is given explicitly so the helper builds RxTextProperty instances
            // for the entries it reads.
            missionXMLStringPairs = Read_object_array<RxTextProperty>(__data, __referenceDate);
        }

        #endregion

        #region implement RxMessage

        public override string ToString()
        {
            return "{ " +
                base.ToString() +
                "missionXMLStringPairs = " + NullableToString(this.missionXMLStringPairs) + "; " +
                "}";
        }

        public override bool Equals(object obj)
        {
            if (obj is RxMission_MissionXMLsResponse)
                return this.Equals((RxMission_MissionXMLsResponse)obj);

            return false;
        }

        public bool Equals(RxMission_MissionXMLsResponse other)
        {
            // The base comparison runs first, so a mismatch in the shared response part ends the
            // check before the list is examined.
            if (!base.Equals(other)) return false;
            if (!RxNetMessageBase.Equals(this.missionXMLStringPairs, other.missionXMLStringPairs)) return false;

            return true;
        }

        public override int GetHashCode()
        {
            int hash = base.GetHashCode();

            hash = hash * 23 + NullableGetHashCode(this.missionXMLStringPairs);

            return hash;
        }

        #endregion
    }
}
