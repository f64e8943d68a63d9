//automatically generated serialization code.
using System;
using System.IO;
using Engine.Network;

namespace Messages.leaderboard {
	/// <summary>
	/// Asks for leaderboard ranks, naming the leaderboard and entity plus a timestamp, limit and
	/// period offset, under its own message id. The wire order puts the 64-bit timestamp first,
	/// then the two strings, then the two 32-bit integers; FromBinary mirrors that order, while
	/// Equals, hashing and ToString use declaration order.
	/// </summary>
	public class RxLeaderboard_GetRankRequest : RxNetMessageBase, IEquatable<RxLeaderboard_GetRankRequest> {
		public const ushort messageId = 56692;
		
		public string leaderboardID;
		public string entityID;
		public long leaderboardTimestamp;
		public int limit;
		public int periodOffset;
		
		public const bool fixedSize = false;
		public override bool IsFixedSize { get { return fixedSize; } }
		/// <summary>
		/// Two variable-length strings plus 16 fixed bytes: 8 for the int64 timestamp and 4 each
		/// for limit and periodOffset.
		/// </summary>
		public override int GetBinarySize(DateTime __referenceDate) {
			return GetSize_String(leaderboardID) + 
			GetSize_String(entityID) + 
			16;
		}
		public override ushort Id { get { return messageId;} }
		
		/// <summary>
		/// The timestamp is written before the strings even though it is declared after them; keep
		/// this order in step with FromBinary.
		/// </summary>
		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
			Write_int64(__data, leaderboardTimestamp);
			Write_String(__data, leaderboardID);
			Write_String(__data, entityID);
			Write_int32(__data, limit);
			Write_int32(__data, periodOffset);
		}
		
		/// <summary>
		/// Reads the int64 first, matching ToBinary; reading the strings first would misread the
		/// timestamp bytes as string data.
		/// </summary>
		public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
			leaderboardTimestamp = Read_int64(__data);
			leaderboardID = Read_String(__data);
			entityID = Read_String(__data);
			limit = Read_int32(__data);
			periodOffset = Read_int32(__data);
		}
		
		public override string ToString() {
			return "{ " + 
				"leaderboardID = " + NullableToString(leaderboardID) + "; " + 
				"entityID = " + NullableToString(entityID) + "; " + 
				"leaderboardTimestamp = " + NullableToString(leaderboardTimestamp) + "; " + 
				"limit = " + NullableToString(limit) + "; " + 
				"periodOffset = " + NullableToString(periodOffset) + "; " + 
			"}";
		}
		
		public override bool Equals(object obj) {
			if (obj is RxLeaderboard_GetRankRequest) {
				return Equals((RxLeaderboard_GetRankRequest)obj);
			}
			return false;
		}
		
		/// <summary>
		/// Every field must match; the long and int values are boxed and compared by value.
		/// </summary>
		public bool Equals(RxLeaderboard_GetRankRequest other) {
			if (!object.Equals(leaderboardID, other.leaderboardID)) { return false; }
			if (!object.Equals(entityID, other.entityID)) { return false; }
			if (!object.Equals(leaderboardTimestamp, other.leaderboardTimestamp)) { return false; }
			if (!object.Equals(limit, other.limit)) { return false; }
			if (!object.Equals(periodOffset, other.periodOffset)) { return false; }
			return true;
		}
		
		public override int GetHashCode() {
			unchecked {
				int __hash = 17;
				// Same 17/23 fold as the other messages, over all five fields in declaration
				// order.
				__hash = __hash * 23 + NullableGetHashCode(leaderboardID);
				__hash = __hash * 23 + NullableGetHashCode(entityID);
				__hash = __hash * 23 + NullableGetHashCode(leaderboardTimestamp);
				__hash = __hash * 23 + NullableGetHashCode(limit);
				__hash = __hash * 23 + NullableGetHashCode(periodOffset);
				return __hash;
			}
		}
	}
}
