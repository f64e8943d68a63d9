/*
 * A response made only of the server-response base fields. All serialization, sizing and
 * comparison delegate to the base, and this class adds nothing but its message id.
 */
using System;
using System.IO;
using UnityEngine;
using Engine.Network;

namespace Messages.hero
{
	public class RxHero_ReportHeroRatingResponse : Messages.message.RxServerResponse, IEquatable<RxHero_ReportHeroRatingResponse>
	{
		public const ushort messageId = 11993;
		
		/// <summary>
		/// False because the length depends on whatever the base response holds.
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
		
		public RxHero_ReportHeroRatingResponse() { }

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
			if (obj is RxHero_ReportHeroRatingResponse) return Equals((RxHero_ReportHeroRatingResponse)obj);
			return false;
		}

		public bool Equals(RxHero_ReportHeroRatingResponse other)
		{
			// Equality rests entirely on the base comparison, since no fields are added here.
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
