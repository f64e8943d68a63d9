/*
 * Defines message 19485, which adds a hero event region to the world map and holds one
 * RxWorldMap_HeroEventRegion. Every serialization call is passed straight through to that region,
 * so the message contributes no bytes of its own.
 */
using System;
using System.IO;
using Engine.Network;
using Messages.region;

namespace Messages.worldmap
{
    public class RxWorldMap_AddHeroEventRegionMessage : RxNetMessageBase, IEquatable<RxWorldMap_AddHeroEventRegionMessage>
    {
        /// <summary>
        /// Created up front because FromBinary reads into it in place; replacing it with null makes
        /// sizing, writing and reading throw.
        /// </summary>
        public RxWorldMap_HeroEventRegion heroEventRegion = new RxWorldMap_HeroEventRegion();

        public const ushort messageId = 19485;
        public override ushort Id { get { return messageId; } }

        public const bool fixedSize = false;
        public override bool IsFixedSize { get { return fixedSize; } }

        public override int GetBinarySize(DateTime __referenceDate)
        {
            return heroEventRegion.GetBinarySize(__referenceDate);
        }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            heroEventRegion.ToBinary(__data, __referenceDate);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            // Fills the existing region object, so its previous field values are overwritten.
            heroEventRegion.FromBinary(__data, __referenceDate);
        }

        public override string ToString()
        {
            return "{ " +
               "heroEventRegion = " + RxNetMessageBase.NullableToString(heroEventRegion) + "; " +
               "}";
        }
        public override bool Equals(object obj)
        {
            if (obj is RxWorldMap_AddHeroEventRegionMessage)
                return Equals((RxWorldMap_AddHeroEventRegionMessage)obj);
            return false;
        }
        public bool Equals(RxWorldMap_AddHeroEventRegionMessage other)
        {
            // Uses the region's own Equals override through object.Equals, so the result follows
            // that type's field comparison.
            if (!object.Equals(heroEventRegion, other.heroEventRegion))
                return false;
            return true;
        }

        public override int GetHashCode()
        {
            // The result is 17 * 23 plus the region's hash, that is, 391 + h.
            int hash = 17;
            hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(heroEventRegion);
            return hash;
        }
    }
}
