/*
 * Results request for a RxMission_PathOfTheAncientsBattleResultsRequest battle, id 37256. It
 * reuses the 33-byte body of RxMission_MissionResultsRequest and appends a variable-length array
 * of per-hero results, each a 20-byte RxPathOfTheAncients_HeroBattleResultsData. Every override
 * calls the base first, so the shared fields lead on the wire.
 */
namespace Messages.mission
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Engine.Network;

    public class RxMission_PathOfTheAncientsBattleResultsRequest :
        RxMission_MissionResultsRequest,
        IEquatable<RxMission_PathOfTheAncientsBattleResultsRequest>
    {
        public const ushort messageId = 37256;
        public const bool fixedSize = false;

        public override bool IsFixedSize { get { return false; } }

        public override int GetBinarySize(DateTime __referenceDate)
        {
            // The literal 33 is the base request's body size. If that layout changes, this figure
            // must change with it.
            return GetSize_object_array(heroResults, __referenceDate) +
                33; // RxMission_MissionResultsRequest: 16 + 1 + 1 + 4 + 4 + 4 + 1 + 1 + 1
        }

        /// <summary>
        /// Reports this class's own id instead of the base 53171, while the body still starts with
        /// the base layout.
        /// </summary>
        public override ushort Id { get { return messageId; } }

        public List<RxPathOfTheAncients_HeroBattleResultsData> heroResults = new List<RxPathOfTheAncients_HeroBattleResultsData>();

        public RxMission_PathOfTheAncientsBattleResultsRequest() { }

        #region implement RxNetMessageBase

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            base.ToBinary(__data, __referenceDate);
            Write_object_array(__data, heroResults, __referenceDate);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            base.FromBinary(__data, __referenceDate);
            // Read after the base fields, matching ToBinary, where the array follows the shared 33
            // bytes. The old list is replaced, not appended to.
            heroResults = Read_object_array<RxPathOfTheAncients_HeroBattleResultsData>(__data, __referenceDate);
        }

        #endregion

        #region implement RxMessage

        public override string ToString()
        {
            return (
                "{ " +
                base.ToString() +
                "heroResults = " + NullableToString(heroResults) + "; " +
                "}"
                );
        }

        public override bool Equals(object obj)
        {
            if (obj is RxMission_PathOfTheAncientsBattleResultsRequest)
                return this.Equals((RxMission_PathOfTheAncientsBattleResultsRequest)obj);

            return false;
        }

        public bool Equals(RxMission_PathOfTheAncientsBattleResultsRequest other)
        {
            // Resolves to the base overload taking RxMission_MissionResultsRequest, so the nine
            // shared fields are compared before the hero list.
            if (!base.Equals(other)) return false;
            if (!RxNetMessageBase.Equals(this.heroResults, other.heroResults)) return false;

            return true;
        }

        public override int GetHashCode()
        {
            // base.GetHashCode runs the base fold from 17 over the shared fields, and then the
            // hero list is folded in.
            int hash = base.GetHashCode();

            hash = hash * 23 + NullableGetHashCode(this.heroResults);

            return hash;
        }

        #endregion
    }
}
