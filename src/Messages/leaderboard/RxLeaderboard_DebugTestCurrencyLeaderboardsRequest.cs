//automatically generated serialization code.
using System;
using System.IO;
using Engine.Network;

namespace Messages.leaderboard {
	/// <summary>
	/// Request message with its own id and an empty payload: zero bytes are written or read, and
	/// all instances are equal with a constant hash.
	/// </summary>
	public class RxLeaderboard_DebugTestCurrencyLeaderboardsRequest : RxNetMessageBase, IEquatable<RxLeaderboard_DebugTestCurrencyLeaderboardsRequest> {
		public const ushort messageId = 65417;
		/// <summary>
		/// The body is empty; Id supplies the message id that identifies the message.
		/// </summary>
		public const int binarySize = 0;
		
		public const bool fixedSize = true;
		public override bool IsFixedSize { get { return fixedSize; } }
		public override int GetBinarySize(DateTime __referenceDate) {
			return binarySize;
		}
		public override ushort Id { get { return messageId;} }
		
		/// <summary>
		/// Nothing to write; FromBinary reads nothing, so the stream position is left unchanged.
		/// </summary>
		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
		}
		
		public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
		}
		
		public override string ToString() {
			return "{ " + 
			"}";
		}
		
		public override bool Equals(object obj) {
			if (obj is RxLeaderboard_DebugTestCurrencyLeaderboardsRequest) {
				return Equals((RxLeaderboard_DebugTestCurrencyLeaderboardsRequest)obj);
			}
			return false;
		}
		
		public bool Equals(RxLeaderboard_DebugTestCurrencyLeaderboardsRequest other) {
			return true;
		}
		
		public override int GetHashCode() {
			unchecked {
				// Constant seed, since every instance is equal to every other.
				int __hash = 17;
				return __hash;
			}
		}
	}
}
