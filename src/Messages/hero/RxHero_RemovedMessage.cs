/*
 * A message whose whole payload is one RxGukey, uniqueID. It is written and read as a single key,
 * for a constant 16 bytes.
 */
using System;
using System.IO;
using UnityEngine;
using Engine.Network;

namespace Messages.hero
{
	public class RxHero_RemovedMessage : RxNetMessageBase, IEquatable<RxHero_RemovedMessage>
	{
		public RxGukey uniqueID;
		
		public const ushort messageId = 321;
		/// <summary>
		/// 16 bytes, the size of one RxGukey. The other constants here build on it: two keys make
		/// 32, and a key plus an Int64 makes 24.
		/// </summary>
		public const int binarySize = 16;
		
		public const bool fixedSize = true;

		public override bool IsFixedSize
		{
			get { return fixedSize; }
		}

		public override int GetBinarySize(DateTime __referenceDate)
		{
			return binarySize;
		}

		public override UInt16 Id
		{
			get { return messageId; }
		}
		
		public RxHero_RemovedMessage() { }

		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
		{
			Write_RxGukey(__data, uniqueID);
		}
		public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
		{
			uniqueID = Read_RxGukey(__data);
		}

		public override string ToString()
		{
			return "{ uniqueID = " + NullableToString(uniqueID) +
			"; }";
		}

		public override bool Equals(object obj)
		{
			if (obj is RxHero_RemovedMessage) return Equals((RxHero_RemovedMessage)obj);
			return false;
		}

		public bool Equals(RxHero_RemovedMessage other)
		{
			// object.Equals treats two null keys as equal, and a null key as unequal to a set one.
			if(!object.Equals(uniqueID, other.uniqueID)) return false;
			return true;
		}

		public override int GetHashCode()
		{
			unchecked {
				// Seed 17, then hash * 23 + key hash. The unchecked block lets the multiply wrap
				// rather than throw.
				int hash = 17;
				hash = hash * 23 + NullableGetHashCode(uniqueID);
				return hash;
			}
		}
	}
}
