//automatically generated serialization code.
using System;
using System.IO;
using Engine.Network;

namespace Messages.leaderboard {
	/// <summary>
	/// Response message with its own id and no payload; sizing returns zero, both serialization
	/// methods do nothing, and any two instances compare equal.
	/// </summary>
	public class RxLeaderboard_DebugTestCurrencyLeaderboardsResponse : RxNetMessageBase, IEquatable<RxLeaderboard_DebugTestCurrencyLeaderboardsResponse> {
		public const ushort messageId = 46316;
		/// <summary>
		/// Zero-byte body; the message id returned by Id is all that identifies it.
		/// </summary>
		public const int binarySize = 0;
		
		public const bool fixedSize = true;
		public override bool IsFixedSize { get { return fixedSize; } }
		public override int GetBinarySize(DateTime __referenceDate) {
			return binarySize;
		}
		public override ushort Id { get { return messageId;} }
		
		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
		}
		
		/// <summary>
		/// Reads nothing, so no bytes are consumed from the stream.
		/// </summary>
		public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
		}
		
		public override string ToString() {
			return "{ " + 
			"}";
		}
		
		public override bool Equals(object obj) {
			if (obj is RxLeaderboard_DebugTestCurrencyLeaderboardsResponse) {
				return Equals((RxLeaderboard_DebugTestCurrencyLeaderboardsResponse)obj);
			}
			return false;
		}
		
		public bool Equals(RxLeaderboard_DebugTestCurrencyLeaderboardsResponse other) {
			// No fields exist to compare, so the result is always true.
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
