/*
 * Holds two string constants for guild offer identifiers on a message type that has no payload.
 * Its binarySize is 0, and ToBinary and FromBinary do nothing. Every instance equals every other
 * and has hash 17, so the class carries data only through its constants.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.guild {
	// Rx Data Constants
	public class RxGuild_DataConstants: RxNetMessageBase, IEquatable<RxGuild_DataConstants> {

		/// <summary>
		/// These are const fields, so callers read them without creating an instance, and each
		/// value is copied into calling code at compile time.
		/// </summary>
		public const	string	GUILD_CHANGE_NAME_OFFER_ID = "guild_change_name";
		public const	string	GUILD_CREATE_OFFER_ID = "guild_create";

		// Constants
		public	const		int		binarySize = 0;
		public	const		bool		fixedSize = true;

		public RxGuild_DataConstants():base() {
		}

		public override bool IsFixedSize { get { return true; }}

		public override int GetBinarySize(DateTime __referenceDate) {
			return binarySize;
		}

		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
		}

		public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
		}

		public override string ToString() {
			string ret = "{";
			ret += " }";
			return ret;
		}

		public override bool Equals(object obj) {
			if(obj is RxGuild_DataConstants)
				return this.Equals((RxGuild_DataConstants)obj);
			return false;
		}

		public bool Equals(RxGuild_DataConstants other) {
			// With no fields to compare, any two instances are equal.
			return true;
		}

		public override int GetHashCode() {
			int hash = 17;
			return hash;
		}
	}
}
