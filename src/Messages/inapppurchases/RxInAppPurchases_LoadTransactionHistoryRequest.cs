/*
 * Request with no payload, told apart from other messages only by its Id. ToBinary and FromBinary
 * do nothing, the size is zero, every instance equals every other and each hashes to 17.
 */
using System;
using System.IO;
using Engine.Network;
namespace Messages.inapppurchases
{
	public class RxInAppPurchases_LoadTransactionHistoryRequest : RxNetMessageBase, System.IEquatable<RxInAppPurchases_LoadTransactionHistoryRequest>
	{
		public const ushort messageId = 59633;

		/// <summary>
		/// Zero bytes, matching the empty ToBinary, so GetBinarySize returns 0 for every instance.
		/// </summary>
		public const int binarySize = 0;

		public const bool fixedSize = true;
		public RxInAppPurchases_LoadTransactionHistoryRequest()
		{
		}

		public override bool IsFixedSize
		{
			get
			{
				return fixedSize;
			}
		}
		public override int GetBinarySize(DateTime __referenceDate)
		{
			return binarySize;
		}
		

		public override ushort Id
		{
			get
			{
				return messageId;
			}
		}

		/// <summary>
		/// Writes nothing; only the Id, 59633, marks what kind of request this is.
		/// </summary>
		public override void ToBinary (BinaryWriter __data, System.DateTime __referenceDate)
		{
		}

		public override void FromBinary (BinaryReader __data, DateTime __referenceDate)
		{
		}

		public override string ToString()
		{
			return "{ }";
		}

		public override bool Equals(object obj)
		{
			if (obj is Messages.inapppurchases.RxInAppPurchases_LoadTransactionHistoryRequest)
			{
				return this.Equals((Messages.inapppurchases.RxInAppPurchases_LoadTransactionHistoryRequest) obj);
			}
			return false;
		}

		public bool Equals(RxInAppPurchases_LoadTransactionHistoryRequest other)
		{
			// Returns true without reading other, so a null argument also counts as equal here.
			return true;
		}

		public override int GetHashCode()
		{
			// A constant hash, consistent with all instances being equal.
			int hash = 17;
			return hash;
		}

	}
}
