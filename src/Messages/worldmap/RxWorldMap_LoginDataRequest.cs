/*
 * Defines a request with an empty payload. It writes and reads nothing, reports a fixed size of
 * zero bytes, and differs from other messages only by its message id. Because it has no fields,
 * any two instances are equal and all share the hash 17.
 */
using Engine.Network;
using System.IO;

namespace Messages.worldmap
{
    public class RxWorldMap_LoginDataRequest : Engine.Network.RxNetMessageBase, System.IEquatable<RxWorldMap_LoginDataRequest>
    {
        public const ushort messageId = 44506;
        /// <summary>
        /// Zero bytes together with fixedSize true means the payload is empty whatever reference
        /// date is passed.
        /// </summary>
        public const int binarySize = 0;
        public const bool fixedSize = true;

        public RxWorldMap_LoginDataRequest() : base()
        { }

        public override bool IsFixedSize
        {
            get { return fixedSize; }
        }

        public override int GetBinarySize(System.DateTime __referenceDate)
        {
            return binarySize;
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
        }

        public override void FromBinary(BinaryReader __data, System.DateTime __referenceDate)
        {
        }

        public override string ToString()
        {
            return "{ "
                + "}";
        }

        public override bool Equals(object obj)
        {
            if (obj is RxWorldMap_LoginDataRequest)
            {
                return this.Equals((RxWorldMap_LoginDataRequest)obj);
            }
            else
            {
                return false;
            }
        }

        public bool Equals(RxWorldMap_LoginDataRequest other)
        {
            // With no fields to compare, every instance of this type equals every other, which
            // keeps Equals consistent with the constant hash below.
            return true;
        }

        public override int GetHashCode()
        {
            int hash = 17;
            return hash;
        }

    }
}
