/*
 * Carries one co-op dungeon region's progress as a variable-size network message: a region key,
 * floors attempted and defeated, a leader key and a list of participant keys. ToBinary and
 * FromBinary walk the fields in one shared order that differs from declaration order, and
 * GetBinarySize predicts how many bytes that output takes. Equals, GetHashCode and ToString cover
 * all five fields, so two messages are equal only when every field matches.
 */
namespace Messages.worldmap {
	public class RxWorldMap_UpdateCoopDungeonRegionProgressMessage : Engine.Network.RxNetMessageBase, System.IEquatable<RxWorldMap_UpdateCoopDungeonRegionProgressMessage> {
		public string coopRegionKey;
		public int floorsAttempted;
		public int floorsDefeated;
		public RxGukey leader;
		public const ushort messageId = 15966;
		public const bool fixedSize = false;
		/// <summary>
		/// Starts as an empty list, but FromBinary assigns the list read from the stream instead of
		/// filling this one, so any reference kept to the old list does not see the decoded data.
		/// </summary>
		public System.Collections.Generic.List<RxGukey> participants = new System.Collections.Generic.List<RxGukey>();
		public RxWorldMap_UpdateCoopDungeonRegionProgressMessage() {
		}
		public override bool IsFixedSize {
			get {
				return false;
			}
		}
		public override int GetBinarySize(System.DateTime __referenceDate) {
			// 24 is the fixed-width part (the two int32 counts and the leader key), while the
			// string and the participant list add sizes that depend on their contents.
			return 24 + Engine.Network.RxNetMessageBase.GetSize_String(this.coopRegionKey) + Engine.Network.RxNetMessageBase.GetSize_RxGukey_array(this.participants);
		}
		public override ushort Id {
			get {
				return messageId;
			}
		}
		public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate) {
			// Wire order is floorsAttempted, coopRegionKey, leader, floorsDefeated, participants;
			// FromBinary must read in this same order or every later field is decoded from the
			// wrong bytes.
			Engine.Network.RxNetMessageBase.Write_int32(__data, this.floorsAttempted);
			Engine.Network.RxNetMessageBase.Write_String(__data, this.coopRegionKey);
			Engine.Network.RxNetMessageBase.Write_RxGukey(__data, this.leader);
			Engine.Network.RxNetMessageBase.Write_int32(__data, this.floorsDefeated);
			Engine.Network.RxNetMessageBase.Write_RxGukey_array(__data, this.participants);
		}
		public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate) {
			this.floorsAttempted = Engine.Network.RxNetMessageBase.Read_int32(__data);
			this.coopRegionKey = Engine.Network.RxNetMessageBase.Read_String(__data);
			this.leader = Engine.Network.RxNetMessageBase.Read_RxGukey(__data);
			this.floorsDefeated = Engine.Network.RxNetMessageBase.Read_int32(__data);
			this.participants = Engine.Network.RxNetMessageBase.Read_RxGukey_array(__data);
		}
		public override string ToString() {
			return "{ coopRegionKey = " + Engine.Network.RxNetMessageBase.NullableToString(this.coopRegionKey) + "; floorsAttempted = " + Engine.Network.RxNetMessageBase.NullableToString(this.floorsAttempted) + "; floorsDefeated = " + Engine.Network.RxNetMessageBase.NullableToString(this.floorsDefeated) + "; participants = " + Engine.Network.RxNetMessageBase.NullableToString<RxGukey>(this.participants) + "; leader = " + Engine.Network.RxNetMessageBase.NullableToString(this.leader) + "; }";
		}
		public override bool Equals(object obj) {
			return obj is RxWorldMap_UpdateCoopDungeonRegionProgressMessage && this.Equals((RxWorldMap_UpdateCoopDungeonRegionProgressMessage)obj);
		}
		public bool Equals(RxWorldMap_UpdateCoopDungeonRegionProgressMessage other) {
			bool differs = !object.Equals(this.coopRegionKey, other.coopRegionKey);
			bool result;
			if (differs) {
				result = false;
			} else {
				differs = !object.Equals(this.floorsAttempted, other.floorsAttempted);
				if (differs) {
					result = false;
				} else {
					differs = !object.Equals(this.floorsDefeated, other.floorsDefeated);
					if (differs) {
						result = false;
					} else {
						// The list goes through the base class helper rather than object.Equals,
						// which on two List instances would only compare references.
						differs = !Engine.Network.RxNetMessageBase.Equals(this.participants, other.participants);
						if (differs) {
							result = false;
						} else {
							differs = !object.Equals(this.leader, other.leader);
							result = !differs;
						}
					}
				}
			}
			return result;
		}
		public override int GetHashCode() {
			// Seed 17 and multiplier 23 fold in the same five fields Equals compares, so equal
			// messages get equal hashes; the arithmetic wraps on overflow in the default unchecked
			// context.
			int hash = 17;
			hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.coopRegionKey);
			hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.floorsAttempted);
			hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.floorsDefeated);
			hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.participants);
			return hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.leader);
		}
	}
}
