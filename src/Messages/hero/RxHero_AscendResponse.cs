/*
 * Answers an ascend request with the server response fields from RxServerResponse followed by one
 * serialized RxItem_HeroItem, under message id 48129. Size, writing, reading, text, equality and
 * hashing all handle the base part first and then the hero item, so the wire layout is base
 * fields, then hero.
 */
using System;
using System.IO;

using Engine.Network;

using Messages.message;

namespace Messages.hero {
	public class RxHero_AscendResponse : RxServerResponse, IEquatable<RxHero_AscendResponse> {
		
		public override int GetBinarySize( DateTime __referenceDate ) {
			return base.GetBinarySize(__referenceDate) + hero.GetBinarySize(__referenceDate);
		}
		
		/// <summary>
		/// Starts as an empty item so GetBinarySize and ToBinary can call into it on a fresh
		/// instance; FromBinary fills this same object rather than replacing it.
		/// </summary>
		public RxItem_HeroItem hero = new RxItem_HeroItem();		
		public const ushort messageId = 48129;

		public override ushort Id {
			get {
				return messageId;
			}
		}

		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
			base.ToBinary(__data, __referenceDate);
			hero.ToBinary(__data, __referenceDate);
		}

		public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
			base.FromBinary(__data, __referenceDate);
			hero.FromBinary(__data, __referenceDate);
		}

		public const bool fixedSize = false;
		public override bool IsFixedSize {
			get {
				return false;
			}
		}
		public override string ToString() {
			return "{ " + base.ToString() +
				"hero = " + NullableToString(hero) + "; " +
			"}";
		}
		
		public override bool Equals(object obj) {
			if (obj is RxHero_AscendResponse) {
				return Equals((RxHero_AscendResponse) obj);
			}
			return false;
		}
		
		public bool Equals(RxHero_AscendResponse other) {
			if (!base.Equals(other)) { return false; }
			if (!object.Equals(hero, other.hero)) { return false; }
			return true;
		}
		
		public override int GetHashCode() {
			int hash = base.GetHashCode();
			hash = hash * 23 + NullableGetHashCode(hero);
			return hash;
		}
	} // end clas
} // end namespace
