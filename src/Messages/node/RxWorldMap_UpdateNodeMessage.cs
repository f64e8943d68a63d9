/*
 * Pairs a nested RxWorldMap_NodeIDInfo with a string. It writes the info's fixed bytes first and
 * the string after, and reads them back the same way. The info object is filled in place while the
 * string is replaced. Equality and hashing cover both fields.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.node
{
    /// <summary>
    /// Tells the client that a node changed. It names the node and carries the node's new data as
    /// JSON.
    /// </summary>
    public class RxWorldMap_UpdateNodeMessage : RxNetMessageBase, IEquatable<RxWorldMap_UpdateNodeMessage>
    {
        public const ushort messageId = 55045;

        public const bool fixedSize = false;
        public override bool IsFixedSize { get { return fixedSize; } }
        public override int GetBinarySize(DateTime __referenceDate)
        {
            // The trailing 32 is the fixed size of nodeIDInfo; only the JSON string varies.
            return GetSize_String(this.nodeJsonData) + 32;
        }

        /// <summary>
        /// Declared after GetBinarySize but still initialised with the message, so FromBinary can
        /// fill it in place; nodeJsonData stays null until it is set or read.
        /// </summary>
        public RxWorldMap_NodeIDInfo nodeIDInfo = new RxWorldMap_NodeIDInfo();
        public string nodeJsonData;

        public override ushort Id { get { return messageId; } }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            // The fixed-size info goes first so the string's variable bytes come last, and
            // FromBinary relies on this same order.
            this.nodeIDInfo.ToBinary(__data, __referenceDate);
            Write_String(__data, this.nodeJsonData);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            this.nodeIDInfo.FromBinary(__data, __referenceDate);
            this.nodeJsonData = Read_String(__data);
        }

        public override string ToString()
        {
            return "{ nodeIDInfo = " + NullableToString(this.nodeIDInfo) + "; nodeJsonData = " + NullableToString(this.nodeJsonData) + "; }";
        }

        public override bool Equals(object obj)
        {
            if (obj is RxWorldMap_UpdateNodeMessage)
                return Equals((RxWorldMap_UpdateNodeMessage)obj);
            return false;
        }

        public bool Equals(RxWorldMap_UpdateNodeMessage other)
        {
            if (!Object.Equals(this.nodeIDInfo, other.nodeIDInfo)) { return false; }
            // The JSON is compared as a plain string, so text that differs only in spacing or key
            // order counts as different.
            if (!Object.Equals(this.nodeJsonData, other.nodeJsonData)) { return false; }
            return true;
        }

        public override int GetHashCode()
        {
            int hash = 17;

            // Two fields give (17*23 + info hash) * 23 + JSON hash.
            hash = hash * 23 + NullableGetHashCode(this.nodeIDInfo);
            hash = hash * 23 + NullableGetHashCode(this.nodeJsonData);
            return hash;
        }
    };
}
