//automatically generated serialization code.
using System;
using System.IO;
using Engine.Network;

namespace Messages.leaderboard {
	/// <summary>
	/// Declares leaderboard identifier strings as constants under a message type with no instance
	/// data, so its size is zero, serialization is empty and all instances are equal.
	/// </summary>
	public class RxLeaderboard_Definitions : RxNetMessageBase, IEquatable<RxLeaderboard_Definitions> {
		/// <summary>
		/// The three hero-rating constants differ only in their low, mid and high prefix.
		/// </summary>
		public const string GLOBAL_HIGH_HERO_RATINGS = "global_high_hero_ratings";
		public const string GLOBAL_MID_HERO_RATINGS = "global_mid_hero_ratings";
		public const string GLOBAL_GUILD_WAR_RATING_LEADERBOARD_ID = "global_guildwar_rating";
		/// <summary>
		/// The SUFFIX constants use hyphens, while the ID and rating constants use underscores.
		/// </summary>
		public const string GUILD_TOTAL_XP_SUFFIX = "guild-leaderboard-xp";
		public const string GUILD_RATING_LEADERBOARD_SUFFIX = "personal-guild-rating";
		public const string GLOBAL_GUILD_CONQUEST_LEADERBOARD_ID = "global_guild_leaderboard_conquest";
		public const string GLOBAL_GUILD_RATING_LEADERBOARD_ID = "global_guild_rating";
		public const string GUILD_CONQUEST_LEADERBOARD_SUFFIX = "guild-leaderboard-temple-progression";
		public const string ARENA_GLOBAL_LEADERBOARD_ID = "global_arena";
		public const string GLOBAL_LOW_HERO_RATINGS = "global_low_hero_ratings";
		/// <summary>
		/// No fields to encode, so the binary size is zero.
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
			if (obj is RxLeaderboard_Definitions) {
				return Equals((RxLeaderboard_Definitions)obj);
			}
			return false;
		}
		
		public bool Equals(RxLeaderboard_Definitions other) {
			// No fields can differ, so any two instances are equal.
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
