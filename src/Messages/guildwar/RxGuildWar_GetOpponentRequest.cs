/*
 * A request message carrying a single node key, used to ask for an opponent in a guild war. It has
 * a fixed 16-byte body and message id 42957, and it is equal to another request exactly when their
 * node keys match.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Engine.Network;

namespace Messages.guildwar
{
	public class RxGuildWar_GetOpponentRequest : RxNetMessageBase, IEquatable<RxGuildWar_GetOpponentRequest>
	{
		public RxGukey nodeID;	
	
		public RxGuildWar_GetOpponentRequest()
		{
		}

		public override bool IsFixedSize { get { return fixedSize; } }
		/// <summary>
		/// 16 bytes is the encoded size of the one RxGukey field, so a buffer can be sized without
		/// inspecting the instance.
		/// </summary>
		public const int binarySize = 16;
		public const ushort messageId = 42957;
		public const bool fixedSize = true;
        /// <summary>
        /// Returns the same value as the messageId constant, so the two must be kept in step if
        /// either changes.
        /// </summary>
        public override UInt16 Id { get { return 42957; } }
		#region Binary
		public override int GetBinarySize(DateTime __referenceDate)
		{
			return binarySize;
		}

		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
		{
			Write_RxGukey(__data, nodeID);
		}

		public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
		{
			nodeID = Read_RxGukey(__data);
		}
		#endregion	
	
		#region Equals
		public override string ToString()
		{ return "{ nodeID = " + NullableToString(nodeID) + "; }"; }

		public override bool Equals(object obj)
		{
			if (obj is RxGuildWar_GetOpponentRequest) {
				return Equals((RxGuildWar_GetOpponentRequest)obj);
			}
			return false;
		}

		public bool Equals(RxGuildWar_GetOpponentRequest other)
		{
			if (!Object.Equals(nodeID, other.nodeID)) {
				return false;
			}
			return true;
		}

		public override int GetHashCode()
		{
			int hash = 17;
			// Hashes only nodeID, mirroring Equals.
			hash = hash * 23 + NullableGetHashCode(nodeID);
			return hash;
		}
		#endregion
	}
}
