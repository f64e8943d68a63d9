/*
 * Defines a request with no payload: it writes and reads no bytes, so on the wire it differs from
 * other messages only by its message id.
 */
using System;
using System.IO;
using UnityEngine;
using Engine.Network;

namespace Messages.hero
{
	public class RxHero_LoadReserveBarracksRequest : RxNetMessageBase, IEquatable<RxHero_LoadReserveBarracksRequest>
	{
		public const ushort messageId = 10589;
		/// <summary>
		/// Zero because there are no fields, and GetBinarySize returns this constant for every
		/// instance.
		/// </summary>
		public const int binarySize = 0;
		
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
		
		public RxHero_LoadReserveBarracksRequest() { }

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
			if (obj is RxHero_LoadReserveBarracksRequest) return Equals((RxHero_LoadReserveBarracksRequest)obj);
			return false;
		}

		/// <summary>
		/// With no fields to compare, any two instances are equal. GetHashCode therefore returns
		/// the constant 17, so that all equal instances hash alike.
		/// </summary>
		public bool Equals(RxHero_LoadReserveBarracksRequest other)
		{
			return true;
		}

		public override int GetHashCode()
		{
			unchecked {
				int hash = 17;
				return hash;
			}
		}
	}
}
