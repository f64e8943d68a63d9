/*
 * Client request naming the missions whose XML is wanted, sent under id 54396. The whole body is
 * one string array, so sizing, writing and reading each delegate to the matching string-array
 * helper.
 */
namespace Messages.mission
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Engine.Network;

    public class RxMission_MissionXMLsRequest : RxNetMessageBase, IEquatable<RxMission_MissionXMLsRequest>
    {
        public const ushort messageId = 54396;
        public const bool fixedSize = false;

        public override bool IsFixedSize { get { return false; } }

        public override int GetBinarySize(DateTime __referenceDate)
        {
            // The size depends only on the names list.
            return GetSize_String_array(missionNames);
        }

        public override ushort Id { get { return messageId; } }

        /// <summary>
        /// Initialised empty so a new request can be sized and written before any names are added.
        /// </summary>
        public List<string> missionNames = new List<string>();

        public RxMission_MissionXMLsRequest() { }

        #region implement RxNetMessageBase

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            Write_String_array(__data, missionNames);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            // Replaces the list with the one read from the stream rather than appending, so any
            // names set before the read are discarded.
            missionNames = Read_String_array(__data);
        }

        #endregion

        #region implement RxMessage

        public override string ToString()
        {
            return "{ " +
                "missionNames = " + NullableToString(this.missionNames) + "; " +
                "}";
        }

        public override bool Equals(object obj)
        {
            if (obj is RxMission_MissionXMLsRequest)
                return this.Equals((RxMission_MissionXMLsRequest)obj);

            return false;
        }

        public bool Equals(RxMission_MissionXMLsRequest other)
        {
            if (!RxNetMessageBase.Equals(this.missionNames, other.missionNames)) return false;

            return true;
        }

        public override int GetHashCode()
        {
            int hash = 17;

            hash = hash * 23 + NullableGetHashCode(this.missionNames);

            return hash;
        }

        #endregion
    }
}
