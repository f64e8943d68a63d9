/*
 * Results request for quest missions, id 30500, with exactly the same 33-byte body as
 * RxMission_MissionResultsRequest. Every override only defers to the base, so on the wire the two
 * messages differ only in the id they report.
 */
namespace Messages.mission
{
    using System;
    using Engine.Network;
    using System.IO;

    public class RxMission_QuestMissionResultsRequest : RxMission_MissionResultsRequest, IEquatable<RxMission_QuestMissionResultsRequest>
    {
        public const ushort messageId = 30500;
        /// <summary>
        /// Matches the base size because no fields are added; ToBinary writes nothing beyond the
        /// base.
        /// </summary>
        public const int binarySize = 33; // RxMission_MissionResultsRequest: 16 + 1 + 1 + 4 + 4 + 4 + 1 + 1 + 1
        public const bool fixedSize = true;

        public override bool IsFixedSize { get { return true; } }

        public override int GetBinarySize(DateTime __referenceDate)
        {
            return binarySize;
        }

        public override ushort Id { get { return messageId; } }

        public RxMission_QuestMissionResultsRequest() { }

        #region implement RxNetMessageBase

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            base.ToBinary(__data, __referenceDate);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            base.FromBinary(__data, __referenceDate);
        }

        #endregion

        #region implement RxMessage

        public override string ToString()
        {
            // Wraps the base text in another pair of braces, so the output nests one level deeper
            // than the base request's.
            return "{ " + 
                base.ToString() +
                "}";
        }

        public override bool Equals(object obj)
        {
            if (obj is RxMission_QuestMissionResultsRequest)
                return this.Equals((RxMission_QuestMissionResultsRequest)obj);

            return false;
        }

        public bool Equals(RxMission_QuestMissionResultsRequest other)
        {
            // Uses the base overload for RxMission_MissionResultsRequest, comparing the nine
            // shared fields.
            if (!base.Equals(other)) return false;
   
            return true;
        }

        public override int GetHashCode()
        {
            int hash = base.GetHashCode();

            return hash;
        }

        #endregion
    }
}
