//automatically generated serialization code.
using System;
using System.IO;
using Engine.Network;

namespace Messages.leaderboard {
	/// <summary>
	/// Describes one leaderboard entry to delete, named by leaderboard, period and key strings plus
	/// a flag, and encodes it for the network layer. It declares no message id and is carried as an
	/// element of RxLeaderboard_DeleteEntryList; its wire order matches its declaration order.
	/// </summary>
	public class RxLeaderboard_DeleteEntry : RxNetMessageBase, IEquatable<RxLeaderboard_DeleteEntry> {
		public string leaderboard;
		public string period;
		public string key;
		public bool sendAO;
		
		public const bool fixedSize = false;
		public override bool IsFixedSize { get { return fixedSize; } }
		/// <summary>
		/// Three variable-length strings plus 1 byte for the bool; strings encoding to 5, 3 and 4
		/// bytes give 5 + 3 + 4 + 1 = 13.
		/// </summary>
		public override int GetBinarySize(DateTime __referenceDate) {
			return GetSize_String(leaderboard) + 
			GetSize_String(period) + 
			GetSize_String(key) + 
			1;
		}
		
		/// <summary>
		/// Writes leaderboard, period, key, then sendAO; FromBinary reads in the same order.
		/// </summary>
		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
			Write_String(__data, leaderboard);
			Write_String(__data, period);
			Write_String(__data, key);
			Write_boolean(__data, sendAO);
		}
		
		/// <summary>
		/// Each read advances the stream, so this order must stay in step with ToBinary.
		/// </summary>
		public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
			leaderboard = Read_String(__data);
			period = Read_String(__data);
			key = Read_String(__data);
			sendAO = Read_boolean(__data);
		}
		
		public override string ToString() {
			return "{ " + 
				"leaderboard = " + NullableToString(leaderboard) + "; " + 
				"period = " + NullableToString(period) + "; " + 
				"key = " + NullableToString(key) + "; " + 
				"sendAO = " + NullableToString(sendAO) + "; " + 
			"}";
		}
		
		public override bool Equals(object obj) {
			if (obj is RxLeaderboard_DeleteEntry) {
				return Equals((RxLeaderboard_DeleteEntry)obj);
			}
			return false;
		}
		
		/// <summary>
		/// object.Equals treats two null strings as equal and a null against a value as different.
		/// </summary>
		public bool Equals(RxLeaderboard_DeleteEntry other) {
			if (!object.Equals(leaderboard, other.leaderboard)) { return false; }
			if (!object.Equals(period, other.period)) { return false; }
			if (!object.Equals(key, other.key)) { return false; }
			if (!object.Equals(sendAO, other.sendAO)) { return false; }
			return true;
		}
		
		public override int GetHashCode() {
			unchecked {
				int __hash = 17;
				// Each field is folded in with multiply-by-23 steps from seed 17; the unchecked
				// block lets the value wrap around.
				__hash = __hash * 23 + NullableGetHashCode(leaderboard);
				__hash = __hash * 23 + NullableGetHashCode(period);
				__hash = __hash * 23 + NullableGetHashCode(key);
				__hash = __hash * 23 + NullableGetHashCode(sendAO);
				return __hash;
			}
		}
	}
}
