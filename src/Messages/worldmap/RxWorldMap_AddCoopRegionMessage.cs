/*
 * Defines message 37463, which adds a co-op region to the world map and holds one
 * RxWorldMap_CoopRegion. Sizing, writing and reading are passed straight through to that region,
 * so the message adds no bytes of its own.
 */
using System;
using System.IO;
using Engine.Network;
using Messages.region;

namespace Messages.worldmap
{
    public class RxWorldMap_AddCoopRegionMessage : RxNetMessageBase, IEquatable<RxWorldMap_AddCoopRegionMessage>
    {
        /// <summary>
        /// Created up front because FromBinary reads into this instance in place; setting it to
        /// null makes sizing, writing and reading throw.
        /// </summary>
        public RxWorldMap_CoopRegion coopRegion = new RxWorldMap_CoopRegion();

        public const ushort messageId = 37463;
        public override ushort Id { get { return messageId; } }

        public const bool fixedSize = false;
        public override bool IsFixedSize { get { return fixedSize; } }

        public override int GetBinarySize(DateTime __referenceDate)
        {
            return coopRegion.GetBinarySize(__referenceDate);
        }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            coopRegion.ToBinary(__data, __referenceDate);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            // Overwrites the fields of the existing region object instead of replacing it, so
            // other references to it see the new values.
            coopRegion.FromBinary(__data, __referenceDate);
        }

        public override string ToString()
        {
            return "{ " +
               "coopRegion = " + RxNetMessageBase.NullableToString(coopRegion) + "; " +
               "}";
        }
        public override bool Equals(object obj)
        {
            if (obj is RxWorldMap_AddCoopRegionMessage)
                return Equals((RxWorldMap_AddCoopRegionMessage)obj);
            return false;
        }
        public bool Equals(RxWorldMap_AddCoopRegionMessage other)
        {
            // Defers to the region's own Equals override, so the outcome depends on how that type
            // compares its fields.
            if (!object.Equals(coopRegion, other.coopRegion))
                return false;
            return true;
        }

        public override int GetHashCode()
        {
            // The seed 17 is mixed once with the region's hash: 17 * 23 + h = 391 + h.
            int hash = 17;
            hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(coopRegion);
            return hash;
        }
    }
}
