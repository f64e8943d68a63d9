//automatically generated serialization code.
using System;
using System.IO;
using Engine.Network;

namespace Messages.leaderboard {
	/// <summary>
	/// Groups leaderboard string and integer constants under a message type that has no instance
	/// data; its serialization writes and reads nothing, and all instances compare equal with a
	/// fixed hash.
	/// </summary>
	public class RxLeaderboard_Constants : RxNetMessageBase, IEquatable<RxLeaderboard_Constants> {
		/// <summary>
		/// Period names are plain strings; the daily, weekly, bi-weekly, monthly and all-time
		/// values are declared interleaved with the report modes.
		/// </summary>
		public const string LEADERBOARD_PERIOD_MONTHLY = "monthly";
		/// <summary>
		/// Report mode names; MIN, MAX, SUM and SET are the four declared here.
		/// </summary>
		public const string LEADERBOARD_REPORT_MODE_MIN = "MIN";
		public const string LEADERBOARD_REPORT_MODE_MAX = "MAX";
		public const string LEADERBOARD_GLOBAL_REGION_KEY = "global";
		public const string LEADERBOARD_PERIOD_DAILY = "daily";
		public const string LEADERBOARD_PERIOD_BIWEEKLY = "bi-weekly";
		/// <summary>
		/// The paired start and end values 0 and 1 are int constants, separate from the string
		/// period names.
		/// </summary>
		public const int LEADERBOARD_DUMMY_TIMESTAMP_LIFETIME_END = 1;
		public const string LEADERBOARD_PERIOD_LIFETIME = "all-time";
		public const string LEADERBOARD_REPORT_MODE_SUM = "SUM";
		public const int LEADERBOARD_DUMMY_TIMESTAMP_LIFETIME_START = 0;
		public const string LEADERBOARD_REPORT_MODE_SET = "SET";
		public const string LEADERBOARD_PERIOD_WEEKLY = "weekly";
		/// <summary>
		/// No fields, so the encoded size is zero.
		/// </summary>
		public const int binarySize = 0;
		
		public const bool fixedSize = true;
		public override bool IsFixedSize { get { return fixedSize; } }
		public override int GetBinarySize(DateTime __referenceDate) {
			return binarySize;
		}
		
		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
		}
		
		public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
		}
		
		public override string ToString() {
			return "{ " + 
			"}";
		}
		
		public override bool Equals(object obj) {
			if (obj is RxLeaderboard_Constants) {
				return Equals((RxLeaderboard_Constants)obj);
			}
			return false;
		}
		
		public bool Equals(RxLeaderboard_Constants other) {
			return true;
		}
		
		public override int GetHashCode() {
			unchecked {
				int __hash = 17;
				return __hash;
			}
		}
	}
}
