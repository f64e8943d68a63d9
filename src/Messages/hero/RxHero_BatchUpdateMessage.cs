/*
 * Sends many hero items at once as a single list under message id 44835; size, write and read all
 * go through the base class's generic object-array helpers, so the list is the entire payload.
 */
using System;
using System.IO;
using System.Collections.Generic;

using Engine.Network;

using Messages.message;

namespace Messages.hero {
	public class RxHero_BatchUpdateMessage : RxNetMessageBase, IEquatable<RxHero_BatchUpdateMessage> {
		
		public override int GetBinarySize( DateTime __referenceDate ) {
			return GetSize_object_array<RxItem_HeroItem>(heros, __referenceDate);
		}
		
		/// <summary>
		/// Starts empty rather than null so size and write work on a new message; FromBinary
		/// replaces the list with the one Read_object_array returns rather than filling it.
		/// </summary>
		public List<RxItem_HeroItem> heros = new List<RxItem_HeroItem>();		
		public const ushort messageId = 44835;

		public override ushort Id {
			get {
				return messageId;
			}
		}

		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
			Write_object_array<RxItem_HeroItem>(__data, heros, __referenceDate);
		}

		public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
			heros = Read_object_array<RxItem_HeroItem>(__data, __referenceDate);
		}

		public const bool fixedSize = false;
		public override bool IsFixedSize {
			get {
				return false;
			}
		}
		public override string ToString() {
			return "{ " +
				"heros = " + NullableToString<RxItem_HeroItem>(heros) + "; " +
			"}";
		}
		
		public override bool Equals(object obj) {
			if (obj is RxHero_BatchUpdateMessage) {
				return Equals((RxHero_BatchUpdateMessage) obj);
			}
			return false;
		}
		
		public bool Equals(RxHero_BatchUpdateMessage other) {
			// Uses the RxNetMessageBase.Equals helper for the list, as the other list fields in
			// these messages do.
			if (!RxNetMessageBase.Equals(heros, other.heros)) { return false; }
			return true;
		}
		
		public override int GetHashCode() {
			int hash = 17;
			hash = hash * 23 + NullableGetHashCode(heros);
			return hash;
		}
	} // end clas
} // end namespace
