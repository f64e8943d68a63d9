/*
 * A response with no fields of its own. Each size, read, write, equality and hash step delegates
 * to the server-response base, so the payload is exactly the base payload under this message id.
 */
using System;
using System.IO;
using UnityEngine;
using Engine.Network;

namespace Messages.hero
{
	public class RxHero_RankUpResponse : Messages.message.RxServerResponse, IEquatable<RxHero_RankUpResponse>
	{
		public const ushort messageId = 62548;
		
		/// <summary>
		/// False because the payload size is taken from the base at run time.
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
		
		public RxHero_RankUpResponse() { }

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
			if (obj is RxHero_RankUpResponse) return Equals((RxHero_RankUpResponse)obj);
			return false;
		}

		public bool Equals(RxHero_RankUpResponse other)
		{
			if (!base.Equals(other)) return false;
			return true;
		}

		public override int GetHashCode()
		{
			unchecked {
				// Returns the base hash unchanged, which keeps it consistent with Equals, since
				// Equals compares only base fields.
				int hash = base.GetHashCode();
				return hash;
			}
		}
	}
}
