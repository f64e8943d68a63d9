/*
 * Returns the hero after a stat ascension as base server-response fields followed by one
 * RxItem_HeroItem, under message id 24736.
 */
using System;
using System.IO;

using Engine.Network;

using Messages.message;

namespace Messages.hero {
	public class RxHero_AscendStatResponse : RxServerResponse, IEquatable<RxHero_AscendStatResponse> {
		
		/// <summary>
		/// Not a fixed size, because the hero item's own GetBinarySize is added to the base part on
		/// each call.
		/// </summary>
		public override int GetBinarySize( DateTime __referenceDate ) {
			return base.GetBinarySize(__referenceDate) + hero.GetBinarySize(__referenceDate);
		}
		
		public RxItem_HeroItem hero = new RxItem_HeroItem();		
		public const ushort messageId = 24736;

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
			if (obj is RxHero_AscendStatResponse) {
				return Equals((RxHero_AscendStatResponse) obj);
			}
			return false;
		}
		
		/// <summary>
		/// Checks the base response fields first, then compares hero through object.Equals, which
		/// defers to the hero item's Equals when hero is not null.
		/// </summary>
		public bool Equals(RxHero_AscendStatResponse other) {
			if (!base.Equals(other)) { return false; }
			if (!object.Equals(hero, other.hero)) { return false; }
			return true;
		}
		
		/// <summary>
		/// Seeds from the base hash instead of 17 so the inherited fields also affect the result.
		/// </summary>
		public override int GetHashCode() {
			int hash = base.GetHashCode();
			hash = hash * 23 + NullableGetHashCode(hero);
			return hash;
		}
	} // end clas
} // end namespace
