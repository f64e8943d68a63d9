/*
 * Carries the server's reply to spending a temple key: the inherited response fields followed by
 * one node identifier block. GetBinarySize, ToBinary and FromBinary all handle the base part first
 * and then nodeIDInfo, so the node data always follows the inherited response bytes on the wire.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.dailydungeon
{
    public class RxWorldMap_SpendTempleKeyResponse : Messages.message.RxServerResponse, IEquatable<RxWorldMap_SpendTempleKeyResponse>
    {
        public const ushort messageId = 54137;
        public const bool fixedSize = false;

        /// <summary>
        /// Created up front so ToBinary and FromBinary can call straight into it without a null
        /// check.
        /// </summary>
        public Messages.node.RxWorldMap_NodeIDInfo nodeIDInfo = new Messages.node.RxWorldMap_NodeIDInfo();

        // Computed
        public override bool IsFixedSize {
            get {
                return fixedSize;
            }
        }

        public override int GetBinarySize(DateTime __referenceDate)
        {
        	  int size = base.GetBinarySize(__referenceDate);

        	  // fixedSize is the constant false, so this early return is never taken and the size
        	  // always includes the node part.
        	  if (fixedSize) {
        	      return size;
        	  }

	        // The node part is counted as a flat 32 bytes whatever nodeIDInfo holds, so a base
	        // size of 10 gives 42.
	        size += 32;

	        return size;
        }

        public override ushort Id {
            get {
                return 54137;
            }
        }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
        	  base.ToBinary(__data, __referenceDate);

	        nodeIDInfo.ToBinary(__data, __referenceDate);
        }

        /// <summary>
        /// Must read in the same order ToBinary writes, base first, or the node info would be
        /// parsed from the response header bytes.
        /// </summary>
        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
        	  base.FromBinary(__data, __referenceDate);
        	  
	        nodeIDInfo.FromBinary(__data, __referenceDate);
        }

        public override string ToString()
        {
            return ("{ "
            + base.ToString()
            + "nodeIDInfo = " + NullableToString(nodeIDInfo) + "; "
            + "}");
        }

        // Equals Overrides
        public override bool Equals(object obj)
        {
            if (obj is RxWorldMap_SpendTempleKeyResponse) {
                return Equals((RxWorldMap_SpendTempleKeyResponse)obj);
            }

            return false;
        }

        /// <summary>
        /// Both the inherited response fields and nodeIDInfo must match; a difference in either
        /// returns false at once.
        /// </summary>
        public bool Equals(RxWorldMap_SpendTempleKeyResponse other)
        {
            if (!base.Equals(other)) {
                return false;
            }

            if (!object.Equals(nodeIDInfo, other.nodeIDInfo)) {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            int hash = base.GetHashCode();

            // Starts from the inherited hash and folds in nodeIDInfo with the same multiply-by-23
            // step the other messages use.
            hash = (hash * 23) + NullableGetHashCode(nodeIDInfo);

            return hash;
        }
    }
}
