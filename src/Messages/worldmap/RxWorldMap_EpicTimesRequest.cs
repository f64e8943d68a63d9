/*
 * Defines message 36961, a request with no payload whose name points to epic times on the world
 * map. Nothing is written or read, the size is always 0, and all instances compare equal and share
 * the hash 17.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.worldmap
{
    public class RxWorldMap_EpicTimesRequest : RxNetMessageBase, IEquatable<RxWorldMap_EpicTimesRequest>
    {
        public const ushort messageId = 36961;
        public override ushort Id { get { return messageId; } }

        /// <summary>
        /// Zero bytes and fixed size, so sending this request transmits only its message ID.
        /// </summary>
        public const int binarySize = 0;
        public const bool fixedSize = true;
        public override bool IsFixedSize { get { return fixedSize; } }

        public override int GetBinarySize(DateTime __referenceDate)
        {
            return binarySize;
        }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
        }

        public override string ToString()
        {
            return "{ " +
               "}";
        }
        public override bool Equals(object obj)
        {
            if (obj is RxWorldMap_EpicTimesRequest)
                return Equals((RxWorldMap_EpicTimesRequest)obj);
            return false;
        }
        public bool Equals(RxWorldMap_EpicTimesRequest other)
        {
            // There are no fields to compare, so every instance of this type equals every other;
            // Equals(object) has already rejected null and other types.
            return true;
        }

        public override int GetHashCode()
        {
            // The hash is a constant 17, which matches every instance being equal.
            int hash = 17;
            return hash;
        }
    }
}
