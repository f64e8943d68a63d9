//automatically generated serialization code.
using System;
using System.IO;
using System.Collections.Generic;
using Engine.Network;

namespace Messages.leaderboard {
	/// <summary>
	/// Wraps a list of delete entries for transport; sizing, writing and reading all go through the
	/// base class's object-array helpers, which receive the reference date along with the list.
	/// </summary>
	public class RxLeaderboard_DeleteEntryList : RxNetMessageBase, IEquatable<RxLeaderboard_DeleteEntryList> {
		/// <summary>
		/// Starts empty so an unfilled list can still be sized and written; FromBinary assigns a
		/// freshly read list in its place.
		/// </summary>
		public List<RxLeaderboard_DeleteEntry> data =  new List<RxLeaderboard_DeleteEntry>();
		
		public const bool fixedSize = false;
		public override bool IsFixedSize { get { return fixedSize; } }
		public override int GetBinarySize(DateTime __referenceDate) {
			// The total depends on each element's encoded strings, so it is computed on every
			// call.
			return GetSize_object_array<RxLeaderboard_DeleteEntry>(data, __referenceDate);
		}
		
		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
			Write_object_array<RxLeaderboard_DeleteEntry>(__data, data, __referenceDate);
		}
		
		public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
			data = Read_object_array<RxLeaderboard_DeleteEntry>(__data, __referenceDate);
		}
		
		public override string ToString() {
			return "{ " + 
				"data = " + NullableToString(data) + "; " + 
			"}";
		}
		
		public override bool Equals(object obj) {
			if (obj is RxLeaderboard_DeleteEntryList) {
				return Equals((RxLeaderboard_DeleteEntryList)obj);
			}
			return false;
		}
		
		public bool Equals(RxLeaderboard_DeleteEntryList other) {
			// Compares through the base helper rather than object.Equals, which would compare list
			// references only.
			if (!RxNetMessageBase.Equals(data, other.data)) { return false; }
			return true;
		}
		
		public override int GetHashCode() {
			unchecked {
				int __hash = 17;
				__hash = __hash * 23 + NullableGetHashCode(data);
				return __hash;
			}
		}
	}
}
