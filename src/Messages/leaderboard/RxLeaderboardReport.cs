/*
 * Holds one leaderboard score report as a network message: a leaderboard name, a list of period
 * strings, a key, an int score, a mode and a flag, written to and read from a binary stream field
 * by field. GetBinarySize must agree with what ToBinary writes, and FromBinary must read the same
 * fields in the same order, or every later field in the stream is misread. Equality and hashing
 * cover all six fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Engine.Network;

namespace Messages.leaderboard {
	public class RxLeaderboardReport : RxNetMessageBase, IEquatable<RxLeaderboardReport> {
		public const bool fixedSize = false;

		public string leaderboard;
		/// <summary>
		/// Starts as an empty list, but FromBinary replaces it with whatever Read_String_array
		/// returns.
		/// </summary>
		public List<string> period = new List<string>();
		public string key;
		public int score;
		public string mode;
		public bool sendAO;

		public RxLeaderboardReport () {
		}

		public override bool IsFixedSize {
			get { return RxLeaderboardReport.fixedSize; }
		}

		public override int GetBinarySize (System.DateTime __referenceDate) {
			// The strings and the list are sized by helpers; the trailing 5 covers score and
			// sendAO, the two fixed-width fields that get no helper call here.
			return 0
				+ GetSize_String (leaderboard)
				+ GetSize_String_array (period)
				+ GetSize_String (key)
				+ GetSize_String (mode)

				+ 5;
		}

		public override void ToBinary (BinaryWriter __data, System.DateTime __referenceDate) {
			// Wire order is leaderboard, period, key, score, mode, sendAO, and FromBinary below
			// mirrors it exactly.
			Write_String (__data, leaderboard);
			Write_String_array (__data, period);
			Write_String (__data, key);
			Write_int32 (__data, score);
			Write_String (__data, mode);
			Write_boolean (__data, sendAO);
		}

		public override void FromBinary (BinaryReader __data, System.DateTime __referenceDate) {
			leaderboard = Read_String (__data);
			period = Read_String_array (__data);
			key = Read_String (__data);
			score = Read_int32 (__data);
			mode = Read_String (__data);
			sendAO = Read_boolean (__data);
		}

		public override string ToString() {
			return "{ " 
				+ "leaderboard = " + NullableToString(leaderboard) + "; " 
				+ "period = " + NullableToString(period) + "; " 
				+ "key = " + NullableToString(key) + "; " 
				+ "score = " + NullableToString(score) + "; " 
				+ "mode = " + NullableToString(mode) + "; " 
				+ "sendAO = " + NullableToString(sendAO) + "; " 
			+ "}";
		}
		
		public override bool Equals(object obj) {
			if(obj is RxLeaderboardReport) {
				return Equals((RxLeaderboardReport) obj);
			}
			
			return false;
		}
		
		public bool Equals(RxLeaderboardReport other) {
			if(!object.Equals(leaderboard, other.leaderboard)) { return false; }
			// The list goes through RxNetMessageBase.Equals rather than object.Equals, which for a
			// List would compare only references.
			if(!RxNetMessageBase.Equals(period, other.period)) { return false; }
			if(!object.Equals(key, other.key)) { return false; }
			if(!object.Equals(score, other.score)) { return false; }
			if(!object.Equals(mode, other.mode)) { return false; }
			if(!object.Equals(sendAO, other.sendAO)) { return false; }
			return true;
		}
		
		public override int GetHashCode() {
			// Each field folds in as result*23+hash in declaration order, so two reports whose
			// values are swapped between fields generally hash differently.
			int result = 17;
			result = result * 23 + NullableGetHashCode(leaderboard);
			result = result * 23 + NullableGetHashCode(period);
			result = result * 23 + NullableGetHashCode(key);
			result = result * 23 + NullableGetHashCode(score);
			result = result * 23 + NullableGetHashCode(mode);
			result = result * 23 + NullableGetHashCode(sendAO);
			return result;
		}
	}
}
