/*
 * Forwards all serialization to its one nested RxWorldMap_NodeIDInfo. The message's bytes are that
 * value's bytes, with nothing before or after them.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.node
{
    /// <summary>
    /// Tells the client that a node was taken off the map. It carries only the node's region and
    /// node keys.
    /// </summary>
    public class RxWorldMap_RemoveNodeMessage : RxNetMessageBase, IEquatable<RxWorldMap_RemoveNodeMessage>
    {
        public const ushort messageId = 26503;

        /// <summary>
        /// The size is the nested NodeIDInfo's 32 bytes and nothing more.
        /// </summary>
        public const int binarySize = 32;
        public const bool fixedSize = true;
        public override bool IsFixedSize { get { return fixedSize; } }
        /// <summary>
        /// Returns the constant without asking nodeIDInfo, so a change to that type's size must be
        /// copied here by hand.
        /// </summary>
        public override int GetBinarySize(DateTime __referenceDate)
        {
            return binarySize;
        }

        /// <summary>
        /// Created with the message because FromBinary fills this object in place; setting it to
        /// null would make both serializers throw.
        /// </summary>
        public RxWorldMap_NodeIDInfo nodeIDInfo = new RxWorldMap_NodeIDInfo();

        public override ushort Id { get { return messageId; } }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            this.nodeIDInfo.ToBinary(__data, __referenceDate);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            this.nodeIDInfo.FromBinary(__data, __referenceDate);
        }

        public override string ToString()
        {
            return "{ nodeIDInfo = " + NullableToString(this.nodeIDInfo) + "; }";
        }

        public override bool Equals(object obj)
        {
            if (obj is RxWorldMap_RemoveNodeMessage)
                return Equals((RxWorldMap_RemoveNodeMessage)obj);
            return false;
        }

        public bool Equals(RxWorldMap_RemoveNodeMessage other)
        {
            // object.Equals defers to RxWorldMap_NodeIDInfo's own Equals when both are non-null,
            // and is true when both are null.
            if (!Object.Equals(this.nodeIDInfo, other.nodeIDInfo)) { return false; }
            return true;
        }

        public override int GetHashCode()
        {
            int hash = 17;

            // The hash is 17 * 23 + the info's hash, that is 391 plus it.
            hash = hash * 23 + NullableGetHashCode(this.nodeIDInfo);
            return hash;
        }
    };
}
