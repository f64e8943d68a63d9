/*
 * A reply with no fields of its own. Size, write, read, equality and hash all defer to
 * RxServerResponse, so its payload is exactly the base part. Its Id value is what sets it apart
 * from other replies that also carry only the base fields.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.hero
{
	/// <summary>
	/// Reply to the evolve request. It carries only the RxServerResponse fields.
	/// </summary>
	public class RxHero_EvolveResponse : Messages.message.RxServerResponse, IEquatable<RxHero_EvolveResponse>
	{
		public const ushort messageId = 50912;
		
		/// <summary>
		/// Marked as variable-size because the size comes entirely from the base, and IsFixedSize
		/// returns this constant.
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
		
		public RxHero_EvolveResponse() { }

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
			if (obj is RxHero_EvolveResponse) return Equals((RxHero_EvolveResponse)obj);
			return false;
		}

		public bool Equals(RxHero_EvolveResponse other)
		{
			if (!base.Equals(other)) return false;
			return true;
		}

		public override int GetHashCode()
		{
			// The unchecked block has no arithmetic to guard yet. It becomes relevant once fields
			// are mixed in with multiplication.
			unchecked {
				int hash = base.GetHashCode();
				return hash;
			}
		}
	}
}
