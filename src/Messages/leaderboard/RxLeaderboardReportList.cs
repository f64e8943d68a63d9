/*
 * Wraps a list of RxLeaderboardReport messages as a single message whose whole payload is that
 * list. Size, write and read all go through the object-array helpers, with the reference date
 * passed down for the elements. Equality and hashing depend on the list alone.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Engine.Network;

namespace Messages.leaderboard {
	public class RxLeaderboardReportList : RxNetMessageBase, IEquatable<RxLeaderboardReportList> {
		public const bool fixedSize = false;

		public List<RxLeaderboardReport> reports = new List<RxLeaderboardReport>();

		public RxLeaderboardReportList () {
		}

		public override bool IsFixedSize {
			get { return RxLeaderboardReportList.fixedSize; }
		}

		public override int GetBinarySize (System.DateTime __referenceDate) {
			// There are no fixed-width fields here, hence the trailing 0; all bytes come from the
			// array helper.
			return 0
				+ GetSize_object_array (reports, __referenceDate)

				+ 0;
		}

		public override void ToBinary (BinaryWriter __data, System.DateTime __referenceDate) {
			Write_object_array (__data, reports, __referenceDate);
		}

		public override void FromBinary (BinaryReader __data, System.DateTime __referenceDate) {
			// Replaces the list instance instead of filling the existing one.
			reports = Read_object_array <RxLeaderboardReport>(__data, __referenceDate);
		}

		public override string ToString() {
			return "{ " 
				+ "reports = " + NullableToString(reports) + "; " 
			+ "}";
		}
		
		public override bool Equals(object obj) {
			if(obj is RxLeaderboardReportList) {
				return Equals((RxLeaderboardReportList) obj);
			}
			
			return false;
		}
		
		public bool Equals(RxLeaderboardReportList other) {
			if(!RxNetMessageBase.Equals(reports, other.reports)) { return false; }
			return true;
		}
		
		public override int GetHashCode() {
			int result = 17;
			result = result * 23 + NullableGetHashCode(reports);
			return result;
		}
	}
}
