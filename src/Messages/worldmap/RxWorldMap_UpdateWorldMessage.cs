/*
 * Wraps a whole world-map snapshot as a variable-size network message; size, serialization, text
 * form, equality and hashing all pass straight through to the nested map object.
 */
namespace Messages.worldmap {
	public class RxWorldMap_UpdateWorldMessage : Engine.Network.RxNetMessageBase, System.IEquatable<RxWorldMap_UpdateWorldMessage> {
		public const ushort messageId = 55273;
		public const bool fixedSize = false;
		/// <summary>
		/// Allocated up front because FromBinary decodes into this object rather than assigning it,
		/// and GetBinarySize and ToBinary dereference it as well.
		/// </summary>
		public RxWorldMap_WorldMap map = new RxWorldMap_WorldMap();
		public RxWorldMap_UpdateWorldMessage() {
		}
		public override bool IsFixedSize {
			get {
				return false;
			}
		}
		public override int GetBinarySize(System.DateTime __referenceDate) {
			return this.map.GetBinarySize(__referenceDate);
		}
		public override ushort Id {
			get {
				return messageId;
			}
		}
		public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate) {
			this.map.ToBinary(__data, __referenceDate);
		}
		public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate) {
			this.map.FromBinary(__data, __referenceDate);
		}
		public override string ToString() {
			return "{ map = " + Engine.Network.RxNetMessageBase.NullableToString(this.map) + "; }";
		}
		public override bool Equals(object obj) {
			return obj is RxWorldMap_UpdateWorldMessage && this.Equals((RxWorldMap_UpdateWorldMessage)obj);
		}
		public bool Equals(RxWorldMap_UpdateWorldMessage other) {
			// Two messages are equal only if their nested maps are equal by the map type's own
			// Equals; no other field takes part.
			return object.Equals(this.map, other.map);
		}
		public override int GetHashCode() {
			int hash = 17;
			return hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.map);
		}
	}
}
