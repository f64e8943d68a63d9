/*
 * A response that carries only the base server-response fields. Sizing, serialization, text,
 * equality and hashing all defer to the base class, and this type contributes just its message id.
 */
using System;
using System.IO;
using UnityEngine;
using Engine.Network;

namespace Messages.hero
{
	public class RxHero_LockHeroResponse : Messages.message.RxServerResponse, IEquatable<RxHero_LockHeroResponse>
	{
		public const ushort messageId = 6422;
		
		/// <summary>
		/// Not fixed, because the size comes from base.GetBinarySize rather than a constant here.
		/// </summary>
		public const bool fixedSize = false;

		public override bool IsFixedSize
		{
			get { return fixedSize; }
		}

		public override int GetBinarySize(DateTime __referenceDate)
		{
			return base.GetBinarySize(__referenceDate);
		}

		public override UInt16 Id
		{
			get { return messageId; }
		}
		
		public RxHero_LockHeroResponse() { }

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
			return "{ " + base.ToString() + "}";
		}

		public override bool Equals(object obj)
		{
			if (obj is RxHero_LockHeroResponse) return Equals((RxHero_LockHeroResponse)obj);
			return false;
		}

		public bool Equals(RxHero_LockHeroResponse other)
		{
			// There are no extra fields, so equality is decided entirely by the base comparison.
			if (!base.Equals(other)) return false;
			return true;
		}

		public override int GetHashCode()
		{
			unchecked {
				int hash = base.GetHashCode();
				return hash;
			}
		}
	}
}
