/*
 * Sends a story's key, the difficulty it was completed at and a nested story region as a
 * variable-size network message. The two strings are written first and the nested region last, and
 * FromBinary reads in the same sequence. GetBinarySize is just the sum of the three parts because
 * this class has no fixed-width fields of its own. Equality, hashing and ToString cover all three
 * fields.
 */
using Messages.region;

namespace Messages.worldmap {
	public class RxWorldMap_UpdateStoryProgressMessage : Engine.Network.RxNetMessageBase, System.IEquatable<RxWorldMap_UpdateStoryProgressMessage> {
		public string storyKey;
		public string completedDifficulty;
		public const ushort messageId = 64046;
		public const bool fixedSize = false;
		/// <summary>
		/// Created at construction because FromBinary decodes into this existing instance instead
		/// of assigning a new one; a null here would make FromBinary, ToBinary and GetBinarySize
		/// throw.
		/// </summary>
		public RxWorldMap_ServerStoryRegion storyRegion = new RxWorldMap_ServerStoryRegion();
		public RxWorldMap_UpdateStoryProgressMessage() {
		}
		public override bool IsFixedSize {
			get {
				return false;
			}
		}
		public override int GetBinarySize(System.DateTime __referenceDate) {
			return Engine.Network.RxNetMessageBase.GetSize_String(this.storyKey) + this.storyRegion.GetBinarySize(__referenceDate) + Engine.Network.RxNetMessageBase.GetSize_String(this.completedDifficulty);
		}
		public override ushort Id {
			get {
				return messageId;
			}
		}
		/// <summary>
		/// Wire order is storyKey, completedDifficulty, storyRegion, not the order ToString and
		/// Equals use; only the ToBinary and FromBinary pair has to agree.
		/// </summary>
		public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate) {
			Engine.Network.RxNetMessageBase.Write_String(__data, this.storyKey);
			Engine.Network.RxNetMessageBase.Write_String(__data, this.completedDifficulty);
			this.storyRegion.ToBinary(__data, __referenceDate);
		}
		public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate) {
			this.storyKey = Engine.Network.RxNetMessageBase.Read_String(__data);
			this.completedDifficulty = Engine.Network.RxNetMessageBase.Read_String(__data);
			this.storyRegion.FromBinary(__data, __referenceDate);
		}
		public override string ToString() {
			return "{ storyKey = " + Engine.Network.RxNetMessageBase.NullableToString(this.storyKey) + "; storyRegion = " + Engine.Network.RxNetMessageBase.NullableToString(this.storyRegion) + "; completedDifficulty = " + Engine.Network.RxNetMessageBase.NullableToString(this.completedDifficulty) + "; }";
		}
		public override bool Equals(object obj) {
			return obj is RxWorldMap_UpdateStoryProgressMessage && this.Equals((RxWorldMap_UpdateStoryProgressMessage)obj);
		}
		public bool Equals(RxWorldMap_UpdateStoryProgressMessage other) {
			bool differs = !object.Equals(this.storyKey, other.storyKey);
			bool result;
			if (differs) {
				result = false;
			} else {
				// Whether this compares contents or references depends on the nested region type's
				// own Equals.
				differs = !object.Equals(this.storyRegion, other.storyRegion);
				if (differs) {
					result = false;
				} else {
					differs = !object.Equals(this.completedDifficulty, other.completedDifficulty);
					result = !differs;
				}
			}
			return result;
		}
		public override int GetHashCode() {
			int hash = 17;
			hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.storyKey);
			hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.storyRegion);
			return hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.completedDifficulty);
		}
	}
}
