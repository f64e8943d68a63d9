/*
 * A reply with no fields of its own. Its size, binary form, equality and hash all come from
 * RxServerResponse. Only its Id, from messageId, distinguishes it from other replies that carry
 * just the base part.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.hero
{
	public class RxHero_GetHeroForPlayerResponse : Messages.message.RxServerResponse, IEquatable<RxHero_GetHeroForPlayerResponse>
	{
		public const ushort messageId = 36477;
		
		/// <summary>
		/// The size is whatever the base reports, so the message cannot claim a fixed size.
		/// IsFixedSize returns this constant.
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
		
		public RxHero_GetHeroForPlayerResponse() { }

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
			if (obj is RxHero_GetHeroForPlayerResponse) return Equals((RxHero_GetHeroForPlayerResponse)obj);
			return false;
		}

		public bool Equals(RxHero_GetHeroForPlayerResponse other)
		{
			if (!base.Equals(other)) return false;
			return true;
		}

		public override int GetHashCode()
		{
			unchecked {
				// Adding a field later means mixing it in here with hash * 23, as the other
				// replies do.
				int hash = base.GetHashCode();
				return hash;
			}
		}
	}
}
