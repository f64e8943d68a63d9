/*
 * Carries one server region together with a one-byte rift region type. The region is written first
 * and the type byte after it, which is the reverse of their declaration order. FromBinary reads in
 * that same order, so changing the order on only one side would misread the stream. There is no
 * base payload, so sizing, comparing and hashing cover only these two fields.
 */
using System;
using System.IO;
using Engine.Network;
using Messages.@base;

namespace Messages.region
{
    public class RxWorldMap_AddRegionMessage : RxNetMessageBase, IEquatable<RxWorldMap_AddRegionMessage>
    {
        public RxWorldMap_RiftRegionType type;
        public const UInt16 messageId = 49661;
        public const Boolean fixedSize = false;
        public RxWorldMap_ServerRegion region = new RxWorldMap_ServerRegion();
        public override Boolean IsFixedSize
        {
            get
            {
                return RxWorldMap_AddRegionMessage.fixedSize;
            }
        }
        public override int GetBinarySize(DateTime __referenceDate)
        {
            // The region's own size plus 1 for the type, which is written as a single uint8.
            return this.region.GetBinarySize(__referenceDate) + 1;
        }
        public override UInt16 Id
        {
            get
            {
                return RxWorldMap_AddRegionMessage.messageId;
            }
        }
        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            this.region.ToBinary(__data, __referenceDate);
            Write_uint8(__data, (Byte)this.type);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            this.region.FromBinary(__data, __referenceDate);
            // The byte is cast back without a range check, so a value outside the enum's named
            // members still yields an enum value.
            this.type = (RxWorldMap_RiftRegionType)(Read_uint8(__data));
        }
        public override String ToString()
        {
            return "{ region = " + NullableToString(this.region) + "; type = " + NullableToString(this.type) + "; }";
        }

        public override Boolean Equals(object obj)
        {
            if(obj is RxWorldMap_AddRegionMessage)
                return this.Equals((RxWorldMap_AddRegionMessage)obj);

            return false;
        }

        public Boolean Equals(RxWorldMap_AddRegionMessage other)
        {
            if(!Object.Equals(this.region, other.region))
                return false;

            if(!Object.Equals(this.type, other.type))
                return false;

            return true;
        }

        public override int GetHashCode()
        {
            // Starts from 17 rather than from a base hash, because Equals here compares only this
            // class's two fields.
            int hash = 17;

            hash = hash * 23 + NullableGetHashCode(this.region);
            hash = hash * 23 + NullableGetHashCode(this.type);

            return hash;
        }
    }

} // Messages.region
