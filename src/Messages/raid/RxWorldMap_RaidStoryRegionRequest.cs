/*
 * Defines a raid request bound to a story node. It inherits every field and the full encoding of
 * the plain raid-region request and appends a nodeKey string. It has its own message ID, so it
 * stays distinguishable from the base request.
 */
using System;
using System.IO;
using Engine.Network;

// Generated Code

namespace Messages.raid
{
    /// <summary>
    /// Because it derives from the plain request, every overridden method first delegates to base
    /// and then handles nodeKey. Id returns 63919 instead of the base 35570.
    /// </summary>
    public class RxWorldMap_RaidStoryRegionRequest : RxWorldMap_RaidRegionRequest, IEquatable<RxWorldMap_RaidStoryRegionRequest>
    {
        public const ushort messageId = 63919;
        public const bool fixedSize = false;

        public override bool IsFixedSize
        {
            get { return fixedSize; }
        }

        public override int GetBinarySize(DateTime __referenceDate)
        {
            // The base size covers all the inherited fields, and the string size is added for
            // nodeKey.
            return base.GetBinarySize(__referenceDate) + GetSize_String(nodeKey);
        }

        public string nodeKey;

        public override ushort Id
        {
            get { return messageId; }
        }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            base.ToBinary(__data, __referenceDate);
            // nodeKey is appended after all the base fields, so FromBinary reads it only once the
            // base decode has finished.
            Write_String(__data, (nodeKey));

        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            base.FromBinary(__data, __referenceDate);
            nodeKey = Read_String(__data);
        }

        public override string ToString()
        {
            return "{ " + base.ToString() + "nodeKey = " + NullableToString(nodeKey) + "; " + "}";
        }


        public override bool Equals(object obj)
        {
            if (obj is RxWorldMap_RaidStoryRegionRequest)
                return Equals((RxWorldMap_RaidStoryRegionRequest)obj);
            return false;
        }
        public bool Equals(RxWorldMap_RaidStoryRegionRequest other)
        {
            if (!base.Equals(other)) return false;
            if (!object.Equals(nodeKey, other.nodeKey)) return false;
            return true;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hash = base.GetHashCode();
                hash = hash * 23 + NullableGetHashCode(nodeKey);
                return hash;
            }
        }
    }
}
