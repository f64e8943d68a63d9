/*
 * Wraps a single temple progress record as a variable-size network message, with every member
 * delegating to that nested object: its size, write, read, text form, equality and hash.
 */
namespace Messages.worldmap {
	public class RxWorldMap_UpdateTempleProgressMessage : Engine.Network.RxNetMessageBase, System.IEquatable<RxWorldMap_UpdateTempleProgressMessage> {
		public const ushort messageId = 34741;
		public const bool fixedSize = false;
		/// <summary>
		/// Never reassigned by this class: FromBinary fills this instance in place, so it must be
		/// non-null before a read.
		/// </summary>
		public RxWorldMap_TempleProgress progress = new RxWorldMap_TempleProgress();
		public RxWorldMap_UpdateTempleProgressMessage() {
		}
		public override bool IsFixedSize {
			get {
				return false;
			}
		}
		public override int GetBinarySize(System.DateTime __referenceDate) {
			return this.progress.GetBinarySize(__referenceDate);
		}
		public override ushort Id {
			get {
				return messageId;
			}
		}
		public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate) {
			this.progress.ToBinary(__data, __referenceDate);
		}
		public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate) {
			this.progress.FromBinary(__data, __referenceDate);
		}
		public override string ToString() {
			return "{ progress = " + Engine.Network.RxNetMessageBase.NullableToString(this.progress) + "; }";
		}
		public override bool Equals(object obj) {
			return obj is RxWorldMap_UpdateTempleProgressMessage && this.Equals((RxWorldMap_UpdateTempleProgressMessage)obj);
		}
		public bool Equals(RxWorldMap_UpdateTempleProgressMessage other) {
			return object.Equals(this.progress, other.progress);
		}
		public override int GetHashCode() {
			int hash = 17;
			// Same 17/23 scheme as the other messages, reduced to one field, giving 391 plus the
			// progress hash.
			return hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.progress);
		}
	}
}
