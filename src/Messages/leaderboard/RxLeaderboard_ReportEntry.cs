#region Header
// ###########################
// ###### Generated Code #####
// ###########################
// # Includes serialization for class: Messages.leaderboard.RxLeaderboard_ReportEntry
// # Compression enabled: False
// ###########################
#endregion
using System;
using System.IO;
using System.Collections.Generic;

namespace Messages.leaderboard {
    /// <summary>
    /// Describes one score report: the leaderboard name, a list of period names, a key, an integer
    /// score, a mode string and a flag named sendAO. All six fields are sized, written and read in
    /// declaration order, and the period list is handled by the string-array helpers. Lists of
    /// these entries travel inside RxLeaderboard_ReportScoreList.
    /// </summary>
    public class RxLeaderboard_ReportEntry : Engine.Network.RxNetMessageBase, IEquatable<RxLeaderboard_ReportEntry> {

        public string leaderboard;
        /// <summary>
        /// Starts empty, and FromBinary replaces it with the list Read_String_array returns, so one
        /// entry can name several periods.
        /// </summary>
        public List<string> period = new List<string>();
        public string key;
        public int score;
        public string mode;
        public bool sendAO;

        public const bool fixedSize = false;
        public override bool IsFixedSize { get { return fixedSize; } }

        /// <summary>
        /// Three strings, one string array, 4 bytes for score and 1 for sendAO. With leaderboard,
        /// key and mode reported at 5, 3 and 6 bytes and the array at 12, the total is 5 + 12 + 3 +
        /// 4 + 6 + 1 = 31.
        /// </summary>
        public override int GetBinarySize (System.DateTime __referenceDate) {
            int size = 0;
            size += Engine.Network.RxNetMessageBase.GetSize_String (this.leaderboard);
            size += Engine.Network.RxNetMessageBase.GetSize_String_array (period);
            size += Engine.Network.RxNetMessageBase.GetSize_String (key);
            size += 4;
            size += Engine.Network.RxNetMessageBase.GetSize_String(mode);
            size += 1;
            return size;
        }

        /// <summary>
        /// The order is leaderboard, period, key, score, mode, sendAO, and FromBinary reads the
        /// same sequence.
        /// </summary>
        public override void ToBinary (BinaryWriter __data, System.DateTime __referenceDate) {
            Engine.Network.RxNetMessageBase.Write_String (__data, this.leaderboard);
            Engine.Network.RxNetMessageBase.Write_String_array (__data, period);
            Engine.Network.RxNetMessageBase.Write_String (__data, key);
            Engine.Network.RxNetMessageBase.Write_int32 (__data, score);
            Engine.Network.RxNetMessageBase.Write_String (__data, mode);
            Engine.Network.RxNetMessageBase.Write_boolean (__data, sendAO);
        }

        /// <summary>
        /// Each read continues where the previous one stopped, so the array read has to consume
        /// exactly what Write_String_array produced.
        /// </summary>
        public override void FromBinary (BinaryReader __data, System.DateTime __referenceDate) {
            this.leaderboard = Engine.Network.RxNetMessageBase.Read_String (__data);
            period = Engine.Network.RxNetMessageBase.Read_String_array (__data);
            key = Engine.Network.RxNetMessageBase.Read_String (__data);
            score = Engine.Network.RxNetMessageBase.Read_int32 (__data);
            mode = Engine.Network.RxNetMessageBase.Read_String (__data);
            sendAO = Engine.Network.RxNetMessageBase.Read_boolean (__data);
        }
        public override string ToString () {
            return "{ " +
                "leaderboard = " + Engine.Network.RxNetMessageBase.NullableToString(this.leaderboard) + "; " +
                "period = " + Engine.Network.RxNetMessageBase.NullableToString(period) + "; " +
                "key = " + Engine.Network.RxNetMessageBase.NullableToString(key) + "; " +
                "score = " + Engine.Network.RxNetMessageBase.NullableToString(score) + "; " +
                "mode = " + Engine.Network.RxNetMessageBase.NullableToString(mode) + "; " +
                "sendAO = " + Engine.Network.RxNetMessageBase.NullableToString(sendAO) + "; " +
                "}";
        }

        public override bool Equals(object obj) {
            if (obj is RxLeaderboard_ReportEntry) {
                return Equals((RxLeaderboard_ReportEntry)obj);
            }
            return false;
        }

        /// <summary>
        /// The period list goes through the RxNetMessageBase.Equals helper, while the scalar fields
        /// use Object.Equals.
        /// </summary>
        public bool Equals (RxLeaderboard_ReportEntry other) {
            if (!Object.Equals(this.leaderboard, other.leaderboard)) return false;
            if (!Engine.Network.RxNetMessageBase.Equals(this.period, other.period)) return false;
            if (!Object.Equals(this.key, other.key)) return false;
            if (!Object.Equals(this.score, other.score)) return false;
            if (!Object.Equals(this.mode, other.mode)) return false;
            if (!Object.Equals(this.sendAO, other.sendAO)) return false;
            return true;
        }

        /// <summary>
        /// Hashes all six fields in Equals order with the shared 17 and 23 scheme.
        /// </summary>
        public override int GetHashCode() {
            int hash = 17;
            unchecked {
                hash = (hash * 23) + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.leaderboard);
                hash = (hash * 23) + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.period);
                hash = (hash * 23) + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.key);
                hash = (hash * 23) + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.score);
                hash = (hash * 23) + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.mode);
                hash = (hash * 23) + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.sendAO);
            }
            return hash;
        }
    }
}
