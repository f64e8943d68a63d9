/*
 * Carries a single string, nodeKey, as its whole payload. The size is the encoded size of that
 * string, ToBinary writes it, and FromBinary reads it back. Equality compares the key by content,
 * and the hash is built from the key alone.
 */
using Engine.Network;
using System.IO;

namespace Messages.worldmap
{
    public class RxWorldMap_NodeCompletedMessage : Engine.Network.RxNetMessageBase, System.IEquatable<RxWorldMap_NodeCompletedMessage>
    {
        public const ushort messageId = 18917;
        public const bool fixedSize = false;

        /// <summary>
        /// Null after construction until the caller or FromBinary sets it.
        /// </summary>
        public string nodeKey;

        public RxWorldMap_NodeCompletedMessage() : base()
        { }

        public override bool IsFixedSize
        {
            get { return fixedSize; }
        }

        public override int GetBinarySize(System.DateTime __referenceDate)
        {
            return RxNetMessageBase.GetSize_String(nodeKey);
        }

        public override ushort Id
        {
            get
            {
                return messageId;
            }
        }

        public override void ToBinary(BinaryWriter __data, System.DateTime __referenceDate)
        {
            RxNetMessageBase.Write_String(__data, nodeKey);
        }

        public override void FromBinary(BinaryReader __data, System.DateTime __referenceDate)
        {
            // Reads back the key written by ToBinary and replaces whatever value the field held
            // before.
            nodeKey = RxNetMessageBase.Read_String(__data);
        }

        public override string ToString()
        {
            return "{ "
                + "nodeKey = " + RxNetMessageBase.NullableToString(nodeKey)
                + "; " + "}";
        }

        public override bool Equals(object obj)
        {
            if (obj is RxWorldMap_NodeCompletedMessage)
            {
                return this.Equals((RxWorldMap_NodeCompletedMessage)obj);
            }
            else
            {
                return false;
            }
        }

        public bool Equals(RxWorldMap_NodeCompletedMessage other)
        {

            // object.Equals compares two strings by content and treats two null keys as equal.
            if (!object.Equals(this.nodeKey, other.nodeKey))
            {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            int hash = 17;
            // Worked example: with a key hash of 10 the result is 17 * 23 + 10 = 401.
            hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(nodeKey);
            return hash;
        }

    }
}
