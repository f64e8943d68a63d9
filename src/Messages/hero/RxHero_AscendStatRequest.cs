/*
 * Asks for one named stat of one hero, sending a variable-length string plus a hero key under
 * message id 31929.
 */
using System;
using System.IO;

using Engine.Network;

using Messages.message;

namespace Messages.hero {
	public class RxHero_AscendStatRequest : RxNetMessageBase, IEquatable<RxHero_AscendStatRequest> {
		
		public override int GetBinarySize( DateTime __referenceDate ) {
			// The string's size comes from GetSize_String, and the constant 16 is the heroId key,
			// matching the 16 bytes the fixed-size messages here count for one RxGukey.
			return GetSize_String(stat) + 16;
		}
		
		public RxGukey heroId = default(RxGukey);		
		public string stat = default(string);		
		public const ushort messageId = 31929;

		public override ushort Id {
			get {
				return messageId;
			}
		}

		/// <summary>
		/// Writes stat before heroId, the reverse of the field declarations; FromBinary reads in
		/// the same order, and changing one method without the other would misread the bytes.
		/// </summary>
		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
			Write_String(__data, stat);
			Write_RxGukey(__data, heroId);
		}

		public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
			stat = Read_String(__data);
			heroId = Read_RxGukey(__data);
		}

		public const bool fixedSize = false;
		public override bool IsFixedSize {
			get {
				return false;
			}
		}
		public override string ToString() {
			return "{ " +
				"heroId = " + NullableToString(heroId) + "; " +
				"stat = " + NullableToString(stat) + "; " +
			"}";
		}
		
		public override bool Equals(object obj) {
			if (obj is RxHero_AscendStatRequest) {
				return Equals((RxHero_AscendStatRequest) obj);
			}
			return false;
		}
		
		public bool Equals(RxHero_AscendStatRequest other) {
			if (!object.Equals(heroId, other.heroId)) { return false; }
			if (!object.Equals(stat, other.stat)) { return false; }
			return true;
		}
		
		public override int GetHashCode() {
			int hash = 17;
			hash = hash * 23 + NullableGetHashCode(heroId);
			hash = hash * 23 + NullableGetHashCode(stat);
			return hash;
		}
	} // end clas
} // end namespace
