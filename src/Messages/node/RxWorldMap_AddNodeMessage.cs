/*
 * Declares a zero-byte message whose serializers neither write nor read anything, so every
 * instance is interchangeable with every other.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.node
{
    /// <summary>
    /// Has no fields. Only its message ID tells it apart on the wire.
    /// </summary>
    public class RxWorldMap_AddNodeMessage : RxNetMessageBase, IEquatable<RxWorldMap_AddNodeMessage>
    {
        public const ushort messageId = 8887;

        /// <summary>
        /// Zero matches the empty ToBinary and FromBinary. Adding a field would need this size,
        /// both serializers, equality and hashing changed together.
        /// </summary>
        public const int binarySize = 0;
        public const bool fixedSize = true;
        public override bool IsFixedSize { get { return fixedSize; } }
        public override int GetBinarySize(DateTime __referenceDate)
        {
            return binarySize;
        }

        public override ushort Id { get { return messageId; } }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
        }

        public override string ToString()
        {
            return "{ }";
        }

        public override bool Equals(object obj)
        {
            if (obj is RxWorldMap_AddNodeMessage)
                return Equals((RxWorldMap_AddNodeMessage)obj);
            return false;
        }

        /// <summary>
        /// With no fields to compare, any two instances are equal, which is why GetHashCode returns
        /// the constant 17 for all of them.
        /// </summary>
        public bool Equals(RxWorldMap_AddNodeMessage other)
        {
            return true;
        }

        public override int GetHashCode()
        {
            int hash = 17;
            return hash;
        }
    };
}
