/*
 * Holds a string constant alongside a message body with no fields. Nothing is written or read, the
 * size is zero, all instances compare equal and hash to 17. Unlike the request types beside it, it
 * overrides no Id.
 */
using System;
using System.IO;
using Engine.Network;
namespace Messages.inapppurchases
{
	public class RxInAppPurchases_Constants : RxNetMessageBase, System.IEquatable<RxInAppPurchases_Constants>
	{

		/// <summary>
		/// A compile-time const, so any assembly that uses it copies the value in at build time and
		/// must be rebuilt if it changes.
		/// </summary>
		public const string PRODUCT_ID_CSV_SUFFIX = "ProductID";

		public const int binarySize = 0;

		public const bool fixedSize = true;
		public RxInAppPurchases_Constants()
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
		

		/// <summary>
		/// Empty because the constant is not instance data and never goes on the wire.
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
			if (obj is Messages.inapppurchases.RxInAppPurchases_Constants)
			{
				return this.Equals((Messages.inapppurchases.RxInAppPurchases_Constants) obj);
			}
			return false;
		}

		/// <summary>
		/// Always true, even for null, since there is no field to compare.
		/// </summary>
		public bool Equals(RxInAppPurchases_Constants other)
		{
			return true;
		}

		public override int GetHashCode()
		{
			int hash = 17;
			return hash;
		}

	}
}
