/*
 * Defines message 56003, which adds a guild temple region to the world map. The region is held as
 * an RxWorldMap_ServerRegion, and sizing, writing and reading all pass straight through to it, so
 * the message bytes are exactly that region's encoding.
 */
using System;
using System.IO;
using Engine.Network;
using Messages.region;

namespace Messages.worldmap
{
    public class RxWorldMap_AddGuildTempleRegionMessage : RxNetMessageBase, IEquatable<RxWorldMap_AddGuildTempleRegionMessage>
    {
        /// <summary>
        /// Created up front because FromBinary fills this instance in place; a null here would make
        /// sizing, writing and reading throw.
        /// </summary>
        public RxWorldMap_ServerRegion guildTempleRegion = new RxWorldMap_ServerRegion();

        public const ushort messageId = 56003;
        public override ushort Id { get { return messageId; } }

        public const bool fixedSize = false;
        public override bool IsFixedSize { get { return fixedSize; } }

        public override int GetBinarySize(DateTime __referenceDate)
        {
            return guildTempleRegion.GetBinarySize(__referenceDate);
        }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            guildTempleRegion.ToBinary(__data, __referenceDate);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            // Reads into the existing region object, overwriting its fields rather than allocating
            // a new one.
            guildTempleRegion.FromBinary(__data, __referenceDate);
        }

        public override string ToString()
        {
            return "{ " +
               "guildTempleRegion = " + RxNetMessageBase.NullableToString(guildTempleRegion) + "; " +
               "}";
        }
        public override bool Equals(object obj)
        {
            if (obj is RxWorldMap_AddGuildTempleRegionMessage)
                return Equals((RxWorldMap_AddGuildTempleRegionMessage)obj);
            return false;
        }
        public bool Equals(RxWorldMap_AddGuildTempleRegionMessage other)
        {
            // Equality rests entirely on the region's own Equals override, via object.Equals.
            if (!object.Equals(guildTempleRegion, other.guildTempleRegion))
                return false;
            return true;
        }

        public override int GetHashCode()
        {
            // One field mixed into the seed, giving 391 plus the region's hash.
            int hash = 17;
            hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(guildTempleRegion);
            return hash;
        }
    }
}
