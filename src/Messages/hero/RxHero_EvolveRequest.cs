/*
 * Asks to evolve one target hero using a list of other hero keys, sent under message id 46914 as
 * the key list followed by the target key.
 */
using System;
using System.IO;
using System.Collections.Generic;

using Engine.Network;

using Messages.message;

namespace Messages.hero {
	public class RxHero_EvolveRequest : RxNetMessageBase, IEquatable<RxHero_EvolveRequest> {
		
		public override int GetBinarySize( DateTime __referenceDate ) {
			// The list's size comes from GetSize_RxGukey_array; the extra 16 is targetHeroId.
			return GetSize_RxGukey_array(heroIds) + 16;
		}
		
		public RxGukey targetHeroId = default(RxGukey);		
		/// <summary>
		/// Starts empty so a new request can be sized and written without setting it; FromBinary
		/// replaces it with the list read from the stream.
		/// </summary>
		public List<RxGukey> heroIds = new List<RxGukey>();		
		public const ushort messageId = 46914;

		public override ushort Id {
			get {
				return messageId;
			}
		}

		/// <summary>
		/// The list is written before targetHeroId, opposite to declaration order, and FromBinary
		/// reads in that same list-then-key order.
		/// </summary>
		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
			Write_RxGukey_array(__data, heroIds);
			Write_RxGukey(__data, targetHeroId);
		}

		public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
			heroIds = Read_RxGukey_array(__data);
			targetHeroId = Read_RxGukey(__data);
		}

		public const bool fixedSize = false;
		public override bool IsFixedSize {
			get {
				return false;
			}
		}
		public override string ToString() {
			return "{ " +
				"targetHeroId = " + NullableToString(targetHeroId) + "; " +
				"heroIds = " + NullableToString<RxGukey>(heroIds) + "; " +
			"}";
		}
		
		public override bool Equals(object obj) {
			if (obj is RxHero_EvolveRequest) {
				return Equals((RxHero_EvolveRequest) obj);
			}
			return false;
		}
		
		public bool Equals(RxHero_EvolveRequest other) {
			if (!object.Equals(targetHeroId, other.targetHeroId)) { return false; }
			if (!RxNetMessageBase.Equals(heroIds, other.heroIds)) { return false; }
			return true;
		}
		
		public override int GetHashCode() {
			int hash = 17;
			hash = hash * 23 + NullableGetHashCode(targetHeroId);
			hash = hash * 23 + NullableGetHashCode(heroIds);
			return hash;
		}
	} // end clas
} // end namespace
