/*
 * Results request for a tournament battle, id 22856: the 33-byte body of
 * RxMission_MissionResultsRequest followed by a string array of opponent telemetry entries. Each
 * override runs the base version first, so the shared fields always precede the strings.
 */
namespace Messages.mission
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Engine.Network;

    public class RxMission_TournamentBattleResultsRequest :
        RxMission_MissionResultsRequest,
        IEquatable<RxMission_TournamentBattleResultsRequest>
    {
        public const ushort messageId = 22856;
        public const bool fixedSize = false;

        public override bool IsFixedSize { get { return false; } }

        public override int GetBinarySize(DateTime __referenceDate)
        {
            // 33 is the base request's fixed body. The string-array helper adds the variable part,
            // which depends on the entries.
            return GetSize_String_array(tournamentOppTelemetryStrings) +
                33; // RxMission_MissionResultsRequest: 16 + 1 + 1 + 4 + 4 + 4 + 1 + 1 + 1
        }

        public override ushort Id { get { return messageId; } }

        /// <summary>
        /// Empty by default so a request without telemetry can still be sized and written.
        /// FromBinary replaces it.
        /// </summary>
        public List<string> tournamentOppTelemetryStrings = new List<string>();

        public RxMission_TournamentBattleResultsRequest() { }

        #region implement RxNetMessageBase

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            base.ToBinary(__data, __referenceDate);
            Write_String_array(__data, tournamentOppTelemetryStrings);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            base.FromBinary(__data, __referenceDate);
            // Read after the base fields, matching ToBinary, where the strings are written after
            // the shared 33 bytes.
            tournamentOppTelemetryStrings = Read_String_array(__data);
        }

        #endregion

        #region implement RxMessage

        public override string ToString()
        {
            return (
                "{ " +
                base.ToString() +
                "tournamentOppTelemetryStrings = " + NullableToString(tournamentOppTelemetryStrings) + "; " +
                "}"
                );
        }

        public override bool Equals(object obj)
        {
            if (obj is RxMission_TournamentBattleResultsRequest)
                return this.Equals((RxMission_TournamentBattleResultsRequest)obj);

            return false;
        }

        public bool Equals(RxMission_TournamentBattleResultsRequest other)
        {
            // Binds to the base overload taking RxMission_MissionResultsRequest, so the shared
            // fields are checked before the strings.
            if (!base.Equals(other)) return false;
            if (!RxNetMessageBase.Equals(this.tournamentOppTelemetryStrings, other.tournamentOppTelemetryStrings)) return false;

            return true;
        }

        public override int GetHashCode()
        {
            // Continues the base fold over the shared fields by adding the string list.
            int hash = base.GetHashCode();

            hash = hash * 23 + NullableGetHashCode(this.tournamentOppTelemetryStrings);

            return hash;
        }

        #endregion
    }
}
