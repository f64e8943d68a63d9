/*
 * Defines a server reply with id 9074 whose whole content is the RxServerResponse it extends, and
 * each override forwards to the base. Its size is reported as variable because it comes from the
 * base, not from a constant.
 */
namespace Messages.currency
{
	using System;
	using Engine.Network;
	//////////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// Messages.currency.RxCurrency_RefillTempleKeyResponse
	/// </summary>
	public class RxCurrency_RefillTempleKeyResponse : Messages.message.RxServerResponse, System.IEquatable<RxCurrency_RefillTempleKeyResponse>
	{
		public const bool fixedSize = false;

		public const ushort messageId = 9074;

		public RxCurrency_RefillTempleKeyResponse()
		{
		}

		public override bool IsFixedSize
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Returns exactly the base size, which matches what ToBinary writes, since nothing follows
		/// the base data.
		/// </summary>
		public override int GetBinarySize(System.DateTime __referenceDate)
		{
			int ___size = 0;
			___size += base.GetBinarySize(__referenceDate);
			return ___size;
		}

		public override ushort Id
		{
			get
			{
				return 9074;
			}
		}

		public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate)
		{
			base.ToBinary(__data, __referenceDate);
		}

		/// <summary>
		/// Reading through the base mirrors ToBinary; a field added later must be read after the
		/// base call, in the same order in which it is written.
		/// </summary>
		public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate)
		{
			base.FromBinary(__data, __referenceDate);
		}

		public override string ToString()
		{
			return "{ " + base.ToString() + "}";
		}

		public override bool Equals(object obj)
		{
			if (obj is RxCurrency_RefillTempleKeyResponse)
				return Equals((RxCurrency_RefillTempleKeyResponse)obj);
			else
				return false;
		}

		public bool Equals(RxCurrency_RefillTempleKeyResponse other)
		{
			if (!base.Equals(other))
				return false;

			return true;
		}

		public override int GetHashCode()
		{
			int ___hash = base.GetHashCode();

			return ___hash;
		}
	}
}
