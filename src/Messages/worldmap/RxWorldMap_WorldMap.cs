/*
 * Serializes the player's full map as ten sections in one fixed order: eight region lists, then
 * the single mine region, then the temple progress list. Sizing sums the same ten parts, ToBinary
 * writes them and FromBinary reads them back. FromBinary replaces each list with a newly read one
 * but fills the existing mine region in place. Equality walks the sections in that order and stops
 * at the first mismatch, and hashing folds all ten. A new section must go into sizing, both
 * serializers, text, equality and hashing at the same position.
 */
using Engine.Network;
using System.IO;
using System.Collections.Generic;
using Messages.mine;
using Messages.region;

namespace Messages.worldmap
{
    /// <summary>
    /// The player's whole world map: one list per kind of region, the mine region (flagged null
    /// when there is none) and the progress through each temple. It overrides no Id here, so it is
    /// sent nested inside another message.
    /// </summary>
    public class RxWorldMap_WorldMap : Engine.Network.RxNetMessageBase, System.IEquatable<RxWorldMap_WorldMap>
    {

        /// <summary>
        /// False because every section is a list or a nested region whose size depends on its
        /// contents.
        /// </summary>
        public const bool fixedSize = false;

        /// <summary>
        /// Four other lists share the RxWorldMap_ServerRegion element type with this one. Swapping
        /// two of them in ToBinary or FromBinary would still compile, but the read values would
        /// land in the wrong list.
        /// </summary>
        public List<RxWorldMap_ServerRegion> regions = new List<RxWorldMap_ServerRegion>();
        public List<RxWorldMap_ServerRegion> epicRegions = new List<RxWorldMap_ServerRegion>();
        public List<RxWorldMap_HeroEventRegion> heroEventRegions = new List<RxWorldMap_HeroEventRegion>();
        public List<RxWorldMap_ServerRegion> scrollRegions = new List<RxWorldMap_ServerRegion>();
        public List<RxWorldMap_ServerRegion> dailyRegions = new List<RxWorldMap_ServerRegion>();
        public List<RxWorldMap_CoopRegion> coopRegions = new List<RxWorldMap_CoopRegion>();
        public List<RxWorldMap_ServerRegion> guildTempleRegions = new List<RxWorldMap_ServerRegion>();
        public List<RxWorldMap_ServerStoryRegion> storyRegions = new List<RxWorldMap_ServerStoryRegion>();
        /// <summary>
        /// Initialised here because FromBinary fills it in place and GetBinarySize and ToBinary
        /// call it directly. Unlike the lists, it must be non-null for all three.
        /// </summary>
        public RxWorldMap_ServerMineRegion mineRegion = new RxWorldMap_ServerMineRegion();
        /// <summary>
        /// The last section on the wire, read after the mine region.
        /// </summary>
        public List<RxWorldMap_TempleProgress> templeProgress = new List<RxWorldMap_TempleProgress>();

        /// <summary>
        /// Field initialisers start every list empty and the mine region as a fresh object, so a
        /// new map can be sized and written without setting any field.
        /// </summary>
        public RxWorldMap_WorldMap() : base()
        { }

        public override bool IsFixedSize
        {
            get { return fixedSize; }
        }

        /// <summary>
        /// Sums the ten parts in the same order they are written. For a new map that is nine
        /// empty-list sizes from the helper plus the fresh mine region's own size.
        /// </summary>
        public override int GetBinarySize(System.DateTime __referenceDate)
        {
            return RxNetMessageBase.GetSize_object_array<RxWorldMap_ServerRegion>(regions, __referenceDate)
                 + RxNetMessageBase.GetSize_object_array<RxWorldMap_ServerRegion>(epicRegions, __referenceDate)
                 + RxNetMessageBase.GetSize_object_array<RxWorldMap_HeroEventRegion>(heroEventRegions, __referenceDate)
                 + RxNetMessageBase.GetSize_object_array<RxWorldMap_ServerRegion>(scrollRegions, __referenceDate)
                 + RxNetMessageBase.GetSize_object_array<RxWorldMap_ServerRegion>(dailyRegions, __referenceDate)
                 + RxNetMessageBase.GetSize_object_array<RxWorldMap_CoopRegion>(coopRegions, __referenceDate)
                 + RxNetMessageBase.GetSize_object_array<RxWorldMap_ServerRegion>(guildTempleRegions, __referenceDate)
                 + RxNetMessageBase.GetSize_object_array<RxWorldMap_ServerStoryRegion>(storyRegions, __referenceDate)
                 + mineRegion.GetBinarySize(__referenceDate)
                 + RxNetMessageBase.GetSize_object_array<RxWorldMap_TempleProgress>(templeProgress, __referenceDate);
        }

        public override void ToBinary(BinaryWriter __data, System.DateTime __referenceDate)
        {
            RxNetMessageBase.Write_object_array<RxWorldMap_ServerRegion>(__data, regions, __referenceDate);
            RxNetMessageBase.Write_object_array<RxWorldMap_ServerRegion>(__data, epicRegions, __referenceDate);
            RxNetMessageBase.Write_object_array<RxWorldMap_HeroEventRegion>(__data, heroEventRegions, __referenceDate);
            RxNetMessageBase.Write_object_array<RxWorldMap_ServerRegion>(__data, scrollRegions, __referenceDate);
            RxNetMessageBase.Write_object_array<RxWorldMap_ServerRegion>(__data, dailyRegions, __referenceDate);
            RxNetMessageBase.Write_object_array<RxWorldMap_CoopRegion>(__data, coopRegions, __referenceDate);
            RxNetMessageBase.Write_object_array<RxWorldMap_ServerRegion>(__data, guildTempleRegions, __referenceDate);
            RxNetMessageBase.Write_object_array<RxWorldMap_ServerStoryRegion>(__data, storyRegions, __referenceDate);
            // The mine region is written through its own ToBinary between the story list and the
            // temple progress, matching its position in FromBinary.
            mineRegion.ToBinary(__data, __referenceDate);
            RxNetMessageBase.Write_object_array<RxWorldMap_TempleProgress>(__data, templeProgress, __referenceDate);
        }

        public override void FromBinary(BinaryReader __data, System.DateTime __referenceDate)
        {
            // Each list is replaced by the one the helper returns, so lists held elsewhere keep
            // their old contents.
            regions = RxNetMessageBase.Read_object_array<RxWorldMap_ServerRegion>(__data, __referenceDate);
            epicRegions = RxNetMessageBase.Read_object_array<RxWorldMap_ServerRegion>(__data, __referenceDate);
            heroEventRegions = RxNetMessageBase.Read_object_array<RxWorldMap_HeroEventRegion>(__data, __referenceDate);
            scrollRegions = RxNetMessageBase.Read_object_array<RxWorldMap_ServerRegion>(__data, __referenceDate);
            dailyRegions = RxNetMessageBase.Read_object_array<RxWorldMap_ServerRegion>(__data, __referenceDate);
            coopRegions = RxNetMessageBase.Read_object_array<RxWorldMap_CoopRegion>(__data, __referenceDate);
            guildTempleRegions = RxNetMessageBase.Read_object_array<RxWorldMap_ServerRegion>(__data, __referenceDate);
            storyRegions = RxNetMessageBase.Read_object_array<RxWorldMap_ServerStoryRegion>(__data, __referenceDate);
            // Fills the existing mineRegion in place, so it must not be null when reading.
            mineRegion.FromBinary(__data, __referenceDate);
            // If a read throws partway, the earlier sections are already replaced and this one
            // keeps its old value.
            templeProgress = RxNetMessageBase.Read_object_array<RxWorldMap_TempleProgress>(__data, __referenceDate);
        }

        public override string ToString()
        {
            // Names every section in write order with "; " after each, and wraps the whole as "{
            // ... }".
            return "{ "
                + "regions = " + RxNetMessageBase.NullableToString<RxWorldMap_ServerRegion>(regions)
                + "; " + "epicRegions = " + RxNetMessageBase.NullableToString<RxWorldMap_ServerRegion>(epicRegions)
                + "; " + "heroEventRegions = " + RxNetMessageBase.NullableToString<RxWorldMap_HeroEventRegion>(heroEventRegions)
                + "; " + "scrollRegions = " + RxNetMessageBase.NullableToString<RxWorldMap_ServerRegion>(scrollRegions)
                + "; " + "dailyRegions = " + RxNetMessageBase.NullableToString<RxWorldMap_ServerRegion>(dailyRegions)
                + "; " + "coopRegions = " + RxNetMessageBase.NullableToString<RxWorldMap_CoopRegion>(coopRegions)
                + "; " + "guildTempleRegions = " + RxNetMessageBase.NullableToString<RxWorldMap_ServerRegion>(guildTempleRegions)
                + "; " + "storyRegions = " + RxNetMessageBase.NullableToString<RxWorldMap_ServerStoryRegion>(storyRegions)
                + "; " + "mineRegion = " + RxNetMessageBase.NullableToString(mineRegion)
                + "; " + "templeProgress = " + RxNetMessageBase.NullableToString<RxWorldMap_TempleProgress>(templeProgress)
                + "; " + "}";
        }

        public override bool Equals(object obj)
        {
            // A null obj or an object of any other type fails the is test and gives false.
            if (obj is RxWorldMap_WorldMap)
            {
                return this.Equals((RxWorldMap_WorldMap)obj);
            }
            else
            {
                return false;
            }
        }

        public bool Equals(RxWorldMap_WorldMap other)
        {

            // Sections are checked in write order and the first mismatch returns false, so later
            // sections are not compared.
            if (!RxNetMessageBase.Equals(this.regions, other.regions))
            {
                return false;
            }
            if (!RxNetMessageBase.Equals(this.epicRegions, other.epicRegions))
            {
                return false;
            }
            if (!RxNetMessageBase.Equals(this.heroEventRegions, other.heroEventRegions))
            {
                return false;
            }
            if (!RxNetMessageBase.Equals(this.scrollRegions, other.scrollRegions))
            {
                return false;
            }
            if (!RxNetMessageBase.Equals(this.dailyRegions, other.dailyRegions))
            {
                return false;
            }
            if (!RxNetMessageBase.Equals(this.coopRegions, other.coopRegions))
            {
                return false;
            }
            if (!RxNetMessageBase.Equals(this.guildTempleRegions, other.guildTempleRegions))
            {
                return false;
            }
            if (!RxNetMessageBase.Equals(this.storyRegions, other.storyRegions))
            {
                return false;
            }
            // The mine region uses object.Equals instead of the list helper. That is true for two
            // nulls or the same object, false when only one is null, and otherwise calls the
            // region's own Equals.
            if (!object.Equals(this.mineRegion, other.mineRegion))
            {
                return false;
            }
            if (!RxNetMessageBase.Equals(this.templeProgress, other.templeProgress))
            {
                return false;
            }

            // Reached only when all ten sections matched.
            return true;
        }

        public override int GetHashCode()
        {
            // Folds the ten sections as hash * 23 + section hash in write order. For example,
            // hashes 1 and 2 for the first two sections give (17*23+1)*23+2 = 9,018 before the
            // third is added. Overflow wraps in C#'s default unchecked context, which only changes
            // the hash value.
            int hash = 17;
            hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(regions);
            hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(epicRegions);
            hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(heroEventRegions);
            hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(scrollRegions);
            hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(dailyRegions);
            hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(coopRegions);
            hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(guildTempleRegions);
            hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(storyRegions);
            // The mine region goes through the same helper as the lists, at its write-order
            // position.
            hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(mineRegion);
            hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(templeProgress);
            return hash;
        }

    }
}
