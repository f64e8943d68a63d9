//automatically generated serialization code.
using System;
using System.IO;
using System.Collections.Generic;
using Engine.Network;

namespace Messages.leaderboard {
	/// <summary>
	/// Replies to a rank request by extending RxServerResponse with one entity's rank and a list of
	/// ranks. Every operation handles the base part first, then entityRank, then ranks, so the wire
	/// layout is the base response followed by the two rank fields.
	/// </summary>
	public class RxLeaderboard_GetRankResponse : Messages.message.RxServerResponse, IEquatable<RxLeaderboard_GetRankResponse> {
		public const ushort messageId = 34926;
		
		/// <summary>
		/// Created up front because FromBinary fills this existing object in place rather than
		/// replacing it.
		/// </summary>
		public RxLeaderboardRank entityRank =  new RxLeaderboardRank();
		/// <summary>
		/// Starts empty; FromBinary replaces it with a newly read list.
		/// </summary>
		public List<RxLeaderboardRank> ranks =  new List<RxLeaderboardRank>();
		
		public const bool fixedSize = false;
		public override bool IsFixedSize { get { return fixedSize; } }
		/// <summary>
		/// Adds the entity rank's own size and the list size to the base size; all three depend on
		/// content.
		/// </summary>
		public override int GetBinarySize(DateTime __referenceDate) {
			return base.GetBinarySize(__referenceDate) + 
			entityRank.GetBinarySize(__referenceDate) + 
			GetSize_object_array<RxLeaderboardRank>(ranks, __referenceDate);
		}
		public override ushort Id { get { return messageId;} }
		
		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
			base.ToBinary(__data, __referenceDate);
			entityRank.ToBinary(__data, __referenceDate);
			Write_object_array<RxLeaderboardRank>(__data, ranks, __referenceDate);
		}
		
		/// <summary>
		/// Base fields are read first because ToBinary wrote them first; the entity rank and the
		/// list follow.
		/// </summary>
		public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
			base.FromBinary(__data, __referenceDate);
			entityRank.FromBinary(__data, __referenceDate);
			ranks = Read_object_array<RxLeaderboardRank>(__data, __referenceDate);
		}
		
		public override string ToString() {
			return "{ " +  base.ToString() +
				"entityRank = " + NullableToString(entityRank) + "; " + 
				"ranks = " + NullableToString(ranks) + "; " + 
			"}";
		}
		
		public override bool Equals(object obj) {
			if (obj is RxLeaderboard_GetRankResponse) {
				return Equals((RxLeaderboard_GetRankResponse)obj);
			}
			return false;
		}
		
		public bool Equals(RxLeaderboard_GetRankResponse other) {
			if (!base.Equals(other)) { return false; }
			// entityRank goes through object.Equals, which defers to the instance's Equals; the
			// list goes through the base helper.
			if (!object.Equals(entityRank, other.entityRank)) { return false; }
			if (!RxNetMessageBase.Equals(ranks, other.ranks)) { return false; }
			return true;
		}
		
		public override int GetHashCode() {
			unchecked {
				// Seeds with the base hash so the response fields affect the result, then folds in
				// the two rank fields.
				int __hash = base.GetHashCode();
				__hash = __hash * 23 + NullableGetHashCode(entityRank);
				__hash = __hash * 23 + NullableGetHashCode(ranks);
				return __hash;
			}
		}
	}
}
