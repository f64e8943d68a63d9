/*
 * Defines the variable-size session state that RxMultiplayer_MultiplayerSessionReadyResponse
 * embeds. The fields go on the wire in this order: leader key, mission XML, metadata, team array,
 * ready-player key array, nested report id and game start time, and FromBinary reads them back in
 * exactly that order. GetBinarySize sums the same parts but lists the leader key's fixed 16 bytes
 * last, as a constant. The reference date is passed down to the team array and the report id, and
 * it is used for the start time.
 */
namespace Messages.multiplayer
{
    #region RxMultiplayer_State

    /// <summary>
    /// State of a multiplayer session: its leader, mission and launch metadata, the players' teams,
    /// who is ready, the report the state answers and when the game starts. It has no message id.
    /// </summary>
    public class RxMultiplayer_State : Engine.Network.RxNetMessageBase, System.IEquatable<RxMultiplayer_State>
    {

        public RxGukey leaderGukey;

        public string missionXML;

        /// <summary>
        /// JSON text sent by the leader when the session was started.
        /// </summary>
        public string metaData;

        /// <summary>
        /// Sized, written and read through the generic object-array helpers with the reference
        /// date, like the team list of RxHero_HeroLoginDataResponse.
        /// </summary>
        public System.Collections.Generic.List<RxMultiplayer_Team> teams = new System.Collections.Generic.List<RxMultiplayer_Team>();

        /// <summary>
        /// Serialized after teams as an RxGukey array and replaced as a whole by FromBinary.
        /// </summary>
        public System.Collections.Generic.List<RxGukey> readyPlayers = new System.Collections.Generic.List<RxGukey>();

        /// <summary>
        /// Initialized because ToBinary, FromBinary and GetBinarySize call into it directly;
        /// FromBinary overwrites this instance's fields instead of replacing the object.
        /// </summary>
        public RxMultiplayer_ReportID reportID = new RxMultiplayer_ReportID();

        /// <summary>
        /// Written last, through the RxDate helpers that take the reference date; its size comes
        /// from GetSize_RxDate with that same date.
        /// </summary>
        public System.DateTime gameStartTime;

        public const bool fixedSize = false;

        public RxMultiplayer_State() { }

        public override bool IsFixedSize { get { return false; } }
        public override int GetBinarySize(System.DateTime __referenceDate)
        {
            // The trailing 16 is leaderGukey, the one field that has no size call; it matches the
            // 16-byte binarySize of messages that hold a single RxGukey. For example, empty
            // strings, no teams and no ready players give the string and array overheads plus 20
            // for reportID, the date's size and 16.
            return Engine.Network.RxNetMessageBase.GetSize_String(missionXML) + Engine.Network.RxNetMessageBase.GetSize_String(metaData) + Engine.Network.RxNetMessageBase.GetSize_object_array<RxMultiplayer_Team>(teams, __referenceDate) + Engine.Network.RxNetMessageBase.GetSize_RxGukey_array(readyPlayers) + reportID.GetBinarySize(__referenceDate) + Engine.Network.RxNetMessageBase.GetSize_RxDate(gameStartTime, __referenceDate) + 16;
        }

        public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate)
        {
            Engine.Network.RxNetMessageBase.Write_RxGukey(__data, leaderGukey);
            Engine.Network.RxNetMessageBase.Write_String(__data, missionXML);
            Engine.Network.RxNetMessageBase.Write_String(__data, metaData);
            Engine.Network.RxNetMessageBase.Write_object_array<RxMultiplayer_Team>(__data, teams, __referenceDate);
            Engine.Network.RxNetMessageBase.Write_RxGukey_array(__data, readyPlayers);
            reportID.ToBinary(__data, __referenceDate);
            Engine.Network.RxNetMessageBase.Write_RxDate(__data, gameStartTime, __referenceDate);
        }

        public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate)
        {
            // Reads leaderGukey first even though GetBinarySize counts it last; the sum does not
            // depend on order, but the read sequence does.
            leaderGukey = Engine.Network.RxNetMessageBase.Read_RxGukey(__data);
            missionXML = Engine.Network.RxNetMessageBase.Read_String(__data);
            metaData = Engine.Network.RxNetMessageBase.Read_String(__data);
            teams = Engine.Network.RxNetMessageBase.Read_object_array<RxMultiplayer_Team>(__data, __referenceDate);
            readyPlayers = Engine.Network.RxNetMessageBase.Read_RxGukey_array(__data);
            reportID.FromBinary(__data, __referenceDate);
            gameStartTime = Engine.Network.RxNetMessageBase.Read_RxDate(__data, __referenceDate);
        }

        public override string ToString()
        {
            return "{ leaderGukey = " + Engine.Network.RxNetMessageBase.NullableToString(leaderGukey) + "; missionXML = " + Engine.Network.RxNetMessageBase.NullableToString((object)missionXML) + "; metaData = " + Engine.Network.RxNetMessageBase.NullableToString((object)metaData) + "; teams = " + Engine.Network.RxNetMessageBase.NullableToString<RxMultiplayer_Team>(teams) + "; readyPlayers = " + Engine.Network.RxNetMessageBase.NullableToString<RxGukey>(readyPlayers) + "; reportID = " + Engine.Network.RxNetMessageBase.NullableToString(reportID) + "; gameStartTime = " + Engine.Network.RxNetMessageBase.NullableToString(gameStartTime) + "; }";
        }

        public override bool Equals(object obj)
        {
            if (obj is RxMultiplayer_State)
                return Equals((RxMultiplayer_State)obj);
            return false;
        }

        public bool Equals(RxMultiplayer_State other)
        {
            if (!object.Equals(leaderGukey, other.leaderGukey)) return false;
            if (!object.Equals(missionXML, other.missionXML)) return false;
            if (!object.Equals(metaData, other.metaData)) return false;
            if (!Engine.Network.RxNetMessageBase.Equals(teams, other.teams)) return false;
            if (!Engine.Network.RxNetMessageBase.Equals(readyPlayers, other.readyPlayers)) return false;
            if (!object.Equals(reportID, other.reportID)) return false;
            // Compares the two DateTime values by their ticks, so two states differ if their start
            // times differ at all.
            if (!object.Equals(gameStartTime, other.gameStartTime)) return false;
            return true;
        }

        public override int GetHashCode()
        {
            int hash = 17;
            hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(leaderGukey);
            hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(missionXML);
            hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(metaData);
            hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(teams);
            hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(readyPlayers);
            hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(reportID);
            // Seven terms in field order, each multiplied in with 23, starting from 17.
            hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(gameStartTime);
            return hash;
        }

    }
    #endregion
}
