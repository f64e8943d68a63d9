/*
 * Holds a temple region key and a current node index as a nested structure with no message id of
 * its own. The key is encoded first as a string, and the index follows as a 32-bit integer, so the
 * size is the string's encoded size plus 4. Reading must follow the same order, and equality and
 * hashing cover both fields.
 */
using Engine.Network;
using System.IO;

namespace Messages.worldmap
{
    public class RxWorldMap_TempleProgress : Engine.Network.RxNetMessageBase, System.IEquatable<RxWorldMap_TempleProgress>
    {
        public const bool fixedSize = false;

        public string templeRegionKey;
        /// <summary>
        /// Defaults to 0 until set or read. It is encoded as a 32-bit value of 4 bytes whatever its
        /// magnitude.
        /// </summary>
        public int currentNodeIndex;

        public RxWorldMap_TempleProgress() : base()
        { }

        public override bool IsFixedSize
        {
            get { return fixedSize; }
        }

        public override int GetBinarySize(System.DateTime __referenceDate)
        {
            // The 4 is the fixed width of currentNodeIndex written by Write_int32; only the string
            // part varies with the key.
            return RxNetMessageBase.GetSize_String(templeRegionKey)
                 + 4;
        }

        public override void ToBinary(BinaryWriter __data, System.DateTime __referenceDate)
        {
            RxNetMessageBase.Write_String(__data, templeRegionKey);
            RxNetMessageBase.Write_int32(__data, currentNodeIndex);
        }

        public override void FromBinary(BinaryReader __data, System.DateTime __referenceDate)
        {
            // String first, then int, matching ToBinary. Reading the int first would take bytes of
            // the string as the index.
            templeRegionKey = RxNetMessageBase.Read_String(__data);
            currentNodeIndex = RxNetMessageBase.Read_int32(__data);
        }

        public override string ToString()
        {
            return "{ "
                + "templeRegionKey = " + RxNetMessageBase.NullableToString(templeRegionKey)
                + "; " + "currentNodeIndex = " + RxNetMessageBase.NullableToString(currentNodeIndex)
                + "; " + "}";
        }

        public override bool Equals(object obj)
        {
            if (obj is RxWorldMap_TempleProgress)
            {
                return this.Equals((RxWorldMap_TempleProgress)obj);
            }
            else
            {
                return false;
            }
        }

        public bool Equals(RxWorldMap_TempleProgress other)
        {

            if (!object.Equals(this.templeRegionKey, other.templeRegionKey))
            {
                return false;
            }

            // object.Equals boxes the two ints and compares their values, so 3 equals 3.
            if (!object.Equals(this.currentNodeIndex, other.currentNodeIndex))
            {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            int hash = 17;
            hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(templeRegionKey);
            // Worked example: with hashes 1 for the key and 3 for the index, (17 * 23 + 1) * 23 +
            // 3 = 9019.
            hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(currentNodeIndex);
            return hash;
        }

    }
}
