/*
 * Carries a single hero key as a fixed-size network message with id 27261, writing and reading
 * only that key through the base class's RxGukey helpers.
 */
using System;
using System.IO;

using Engine.Network;

using Messages.message;

namespace Messages.hero {
	public class RxHero_AscendRequest : RxNetMessageBase, IEquatable<RxHero_AscendRequest> {
		
		public override int GetBinarySize( DateTime __referenceDate ) {
			return binarySize;
		}
		
		/// <summary>
		/// The 16 bytes are the whole payload: one RxGukey, with nothing else written by ToBinary.
		/// </summary>
		public const int binarySize = 16;
		public RxGukey heroId = default(RxGukey);		
		public const ushort messageId = 27261;

		public override ushort Id {
			get {
				return messageId;
			}
		}

		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
			Write_RxGukey(__data, heroId);
		}

		public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
			heroId = Read_RxGukey(__data);
		}

		public const bool fixedSize = true;
		public override bool IsFixedSize {
			get {
				return true;
			}
		}
		public override string ToString() {
			return "{ " +
				"heroId = " + NullableToString(heroId) + "; " +
			"}";
		}
		
		public override bool Equals(object obj) {
			if (obj is RxHero_AscendRequest) {
				return Equals((RxHero_AscendRequest) obj);
			}
			return false;
		}
		
		public bool Equals(RxHero_AscendRequest other) {
			if (!object.Equals(heroId, other.heroId)) { return false; }
			return true;
		}
		
		/// <summary>
		/// Starts at 17 and folds in the key with the multiply-by-23 step shared by the other
		/// messages here, so equal keys give equal hashes.
		/// </summary>
		public override int GetHashCode() {
			int hash = 17;
			hash = hash * 23 + NullableGetHashCode(heroId);
			return hash;
		}
	} // end clas
} // end namespace
