/*
 * A response message that adds no fields to its server-response base. Every size, write, read,
 * equality and hash step passes straight through to the base, and the class only supplies its own
 * message id.
 */
using System;
using System.IO;
using UnityEngine;
using Engine.Network;

namespace Messages.hero
{
	public class RxHero_LoadReserveBarracksResponse : Messages.message.RxServerResponse, IEquatable<RxHero_LoadReserveBarracksResponse>
	{
		public const ushort messageId = 6907;
		
		/// <summary>
		/// False because the payload length is whatever the base response reports at run time, not
		/// a constant of this class.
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
		
		public RxHero_LoadReserveBarracksResponse() { }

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
			// Wraps the base text in braces, giving "{ " followed by the base text and "}".
			return "{ " + base.ToString() + "}";
		}

		public override bool Equals(object obj)
		{
			if (obj is RxHero_LoadReserveBarracksResponse) return Equals((RxHero_LoadReserveBarracksResponse)obj);
			return false;
		}

		/// <summary>
		/// Only base fields exist to compare. Equals(object) checks the exact type before reaching
		/// this overload.
		/// </summary>
		public bool Equals(RxHero_LoadReserveBarracksResponse other)
		{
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
