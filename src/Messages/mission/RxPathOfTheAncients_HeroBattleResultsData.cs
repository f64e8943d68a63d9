/*
 * Per-hero result inside a RxMission_PathOfTheAncientsBattleResultsRequest: a hero key and the
 * fraction of health left, as a fixed 20-byte record. It is written and read as an element of that
 * request's object array, with the key first and the float second.
 */
namespace Messages.mission
{
    using System;
    using System.IO;
    using Engine.Network;

    public class RxPathOfTheAncients_HeroBattleResultsData : RxNetMessageBase, IEquatable<RxPathOfTheAncients_HeroBattleResultsData>
    {
        /// <summary>
        /// 16 bytes for the RxGukey and 4 for the float. There is no length prefix or date, so the
        /// size never depends on the reference date.
        /// </summary>
        public const int binarySize = 20; // 16 + 4
        public const bool fixedSize = true;

        public RxGukey heroID;
        public float healthFractionRemaining;

        public RxPathOfTheAncients_HeroBattleResultsData() { }

        #region implement RxNetMessageBase

        public override bool IsFixedSize { get { return true; } }

        public override int GetBinarySize(DateTime __referenceDate)
        {
            return binarySize;
        }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            // Key before float; FromBinary reads them back in the same order.
            Write_RxGukey(__data, heroID);
            Write_float(__data, healthFractionRemaining);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            heroID = Read_RxGukey(__data);
            healthFractionRemaining = Read_float(__data);
        }

        #endregion

        #region implement RxMessage

        public override string ToString()
        {
            return "{ "
                + "heroID = " + NullableToString(heroID) + "; "
                + "healthFractionRemaining = " + NullableToString(healthFractionRemaining) + "; "
                + "}";
        }

        public override bool Equals(object obj)
        {
            if (obj is RxPathOfTheAncients_HeroBattleResultsData)
                return this.Equals((RxPathOfTheAncients_HeroBattleResultsData)obj);

            return false;
        }

        public bool Equals(RxPathOfTheAncients_HeroBattleResultsData other)
        {
            if (!object.Equals(this.heroID, other.heroID)) return false;
            // object.Equals boxes the floats and uses float.Equals, under which NaN equals NaN,
            // unlike with the == operator.
            if (!object.Equals(this.healthFractionRemaining, other.healthFractionRemaining)) return false;

            return true;
        }

        public override int GetHashCode()
        {
            // The 17 and 23 fold over the two fields. Equal records give equal hashes because both
            // fields compare and hash by value.
            int hash = 17;

            hash = hash * 23 + NullableGetHashCode(this.heroID);
            hash = hash * 23 + NullableGetHashCode(this.healthFractionRemaining);

            return hash;
        }

        #endregion
    }
}
