/*
 * Reports a hero region's key and current node index as a variable-size network message. ToBinary
 * writes the key then the index and FromBinary reads them back in that order, while GetBinarySize
 * adds the string's encoded size to 4 bytes for the int32 index. Equality and hashing both use the
 * two fields.
 */
namespace Messages.worldmap {
	public class RxWorldMap_UpdateHeroRegionProgressMessage : Engine.Network.RxNetMessageBase, System.IEquatable<RxWorldMap_UpdateHeroRegionProgressMessage> {
		public string heroRegionKey;
		public int currentNodeIndex;
		public const ushort messageId = 4279;
		public const bool fixedSize = false;
		public RxWorldMap_UpdateHeroRegionProgressMessage() {
		}
		public override bool IsFixedSize {
			get {
				return false;
			}
		}
		public override int GetBinarySize(System.DateTime __referenceDate) {
			return 4 + Engine.Network.RxNetMessageBase.GetSize_String(this.heroRegionKey);
		}
		public override ushort Id {
			get {
				return messageId;
			}
		}
		public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate) {
			Engine.Network.RxNetMessageBase.Write_String(__data, this.heroRegionKey);
			Engine.Network.RxNetMessageBase.Write_int32(__data, this.currentNodeIndex);
		}
		public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate) {
			this.heroRegionKey = Engine.Network.RxNetMessageBase.Read_String(__data);
			this.currentNodeIndex = Engine.Network.RxNetMessageBase.Read_int32(__data);
		}
		public override string ToString() {
			return "{ heroRegionKey = " + Engine.Network.RxNetMessageBase.NullableToString(this.heroRegionKey) + "; currentNodeIndex = " + Engine.Network.RxNetMessageBase.NullableToString(this.currentNodeIndex) + "; }";
		}
		public override bool Equals(object obj) {
			return obj is RxWorldMap_UpdateHeroRegionProgressMessage && this.Equals((RxWorldMap_UpdateHeroRegionProgressMessage)obj);
		}
		public bool Equals(RxWorldMap_UpdateHeroRegionProgressMessage other) {
			bool differs = !object.Equals(this.heroRegionKey, other.heroRegionKey);
			bool result;
			if (differs) {
				result = false;
			} else {
				// object.Equals boxes both ints and compares their values.
				differs = !object.Equals(this.currentNodeIndex, other.currentNodeIndex);
				result = !differs;
			}
			return result;
		}
		public override int GetHashCode() {
			// If the helper returns h1 for the key and h2 for the index, the result is (17*23 +
			// h1)*23 + h2; for example h1 = 5 and h2 = 2 give (391 + 5)*23 + 2 = 9110.
			int hash = 17;
			hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.heroRegionKey);
			return hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.currentNodeIndex);
		}
	}
}
