/*
 * Wraps a single RxWorldMap_WorldMap and adds no bytes of its own. Size, writing and reading all
 * go straight to map, so the encoded form of this object is exactly the encoded map. It declares
 * no message id and appears as the loginData field of RxWorldMap_LoginDataResponse.
 */
using Engine.Network;
using System.IO;
using Messages.message;

namespace Messages.worldmap
{
    public class RxWorldMap_LoginData : Engine.Network.RxNetMessageBase, System.IEquatable<RxWorldMap_LoginData>
    {
        
        public const bool fixedSize = false;

        public Messages.worldmap.RxWorldMap_WorldMap map = new Messages.worldmap.RxWorldMap_WorldMap();

        public RxWorldMap_LoginData() : base()
        { }

        public override bool IsFixedSize
        {
            get { return fixedSize; }
        }

        public override int GetBinarySize(System.DateTime __referenceDate)
        {
            return map.GetBinarySize (__referenceDate);
        }

        public override void ToBinary(BinaryWriter __data, System.DateTime __referenceDate)
        {
            map.ToBinary (__data, __referenceDate);
        }

        public override void FromBinary(BinaryReader __data, System.DateTime __referenceDate)
        {
            // Decodes into the existing map instance in place; this method does not replace the
            // field.
            map.FromBinary (__data, __referenceDate);
        }

        public override string ToString()
        {
            return "{ "
                + "map = " + RxNetMessageBase.NullableToString(map)
                + "; " + "}";
        }

        public override bool Equals(object obj)
        {
            if (obj is RxWorldMap_LoginData)
            {
                return this.Equals((RxWorldMap_LoginData)obj);
            }
            else
            {
                return false;
            }
        }

        public bool Equals(RxWorldMap_LoginData other)
        {

            if (!object.Equals(this.map, other.map))
            {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            int hash = 17;
            // Starts from the constant 17 instead of base.GetHashCode(), to match Equals, which
            // compares only map; a map hash of 3 gives 17 * 23 + 3 = 394.
            hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(map);
            return hash;
        }

    }
}
