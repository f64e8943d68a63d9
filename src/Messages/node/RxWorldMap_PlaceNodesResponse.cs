/*
 * Adds only an id to the shared server response. Size, writing, reading, equality and hashing all
 * defer to RxServerResponse, so the bytes on the wire are the base response's bytes alone.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.node
{
    /// <summary>
    /// Reply to RxWorldMap_PlaceNodesRequest. It adds no fields to the base response.
    /// </summary>
    public class RxWorldMap_PlaceNodesResponse : Messages.message.RxServerResponse, IEquatable<RxWorldMap_PlaceNodesResponse>
    {
        public const ushort messageId = 7411;

        public const bool fixedSize = false;
        public override bool IsFixedSize { get { return fixedSize; } }
        public override int GetBinarySize(DateTime __referenceDate)
        {
            // Being variable size, the total is whatever the base response reports for its own
            // fields.
            return base.GetBinarySize(__referenceDate);
        }

        public override ushort Id { get { return messageId; } }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            base.ToBinary(__data, __referenceDate);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            base.FromBinary(__data, __referenceDate);
        }

        public override string ToString()
        {
            // Wraps the base text in braces with no space before the closing one, so a base string
            // X prints as "{ X}".
            return "{ " + base.ToString() + "}";
        }

        public override bool Equals(object obj)
        {
            if (obj is RxWorldMap_PlaceNodesResponse)
                return Equals((RxWorldMap_PlaceNodesResponse)obj);
            return false;
        }

        public bool Equals(RxWorldMap_PlaceNodesResponse other)
        {
            if (!base.Equals(other)) { return false; }
            return true;
        }

        public override int GetHashCode()
        {
            // Returns the base hash unchanged, which keeps it consistent with Equals deferring
            // wholly to the base.
            int hash = base.GetHashCode();
            return hash;
        }
    };
}
