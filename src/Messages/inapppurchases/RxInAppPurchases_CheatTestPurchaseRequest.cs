/*
 * Carries a test purchase made up of transaction, product and store offer ids, a platform string
 * and a purchase context, and converts it to and from bytes. ToBinary writes storeOfferID,
 * productID, transactionId, the context as one byte, then platform. FromBinary reads in that same
 * order, which matches neither the declaration order nor the ToString order. GetBinarySize adds
 * the four strings' sizes to one byte for the context.
 */
using System;
using System.IO;
using Engine.Network;
namespace Messages.inapppurchases
{
	public class RxInAppPurchases_CheatTestPurchaseRequest : RxNetMessageBase, System.IEquatable<RxInAppPurchases_CheatTestPurchaseRequest>
	{
		public const ushort messageId = 55751;

		public string transactionId;

		public string productID;

		public string storeOfferID;
		
		public string platform;

		/// <summary>
		/// Stored on the wire as a single byte, so only values from 0 to 255 survive a round trip
		/// unchanged.
		/// </summary>
		public Messages.store.RxStore_PurchaseContext context;

		
		public const bool fixedSize = false;
		public RxInAppPurchases_CheatTestPurchaseRequest()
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
			// The trailing 1 is the context byte. For example, strings sized 10, 8, 12 and 6 give
			// 37.
			return RxNetMessageBase.GetSize_String(this.transactionId) + RxNetMessageBase.GetSize_String(this.productID) + RxNetMessageBase.GetSize_String(this.storeOfferID) + RxNetMessageBase.GetSize_String(this.platform) + 1;
		}
		

		public override ushort Id
		{
			get
			{
				return messageId;
			}
		}

		public override void ToBinary (BinaryWriter __data, System.DateTime __referenceDate)
		{
			// The strings are not written in declaration order; FromBinary's reads must keep this
			// exact sequence.
			RxNetMessageBase.Write_String(__data, this.storeOfferID);
			RxNetMessageBase.Write_String(__data, this.productID);
			RxNetMessageBase.Write_String(__data, this.transactionId);
			// The (byte) cast keeps only the low eight bits of the enum's value.
			RxNetMessageBase.Write_uint8(__data, (byte)this.context);
			RxNetMessageBase.Write_String(__data, this.platform);
		}

		public override void FromBinary (BinaryReader __data, DateTime __referenceDate)
		{
			this.storeOfferID = RxNetMessageBase.Read_String(__data);
			this.productID = RxNetMessageBase.Read_String(__data);
			this.transactionId = RxNetMessageBase.Read_String(__data);
			// Casting back accepts any byte, including values that match no named
			// RxStore_PurchaseContext member; no range check is made here.
			this.context = (Messages.store.RxStore_PurchaseContext)RxNetMessageBase.Read_uint8(__data);
			this.platform = RxNetMessageBase.Read_String(__data);
		}

		public override string ToString()
		{
			return "{ transactionId = " + RxNetMessageBase.NullableToString(this.transactionId) + "; productID = " + RxNetMessageBase.NullableToString(this.productID) + "; storeOfferID = " + RxNetMessageBase.NullableToString(this.storeOfferID) + "; platform = " + RxNetMessageBase.NullableToString(this.platform) + "; context = " + RxNetMessageBase.NullableToString(this.context) + "; }";
		}

		public override bool Equals(object obj)
		{
			if (obj is Messages.inapppurchases.RxInAppPurchases_CheatTestPurchaseRequest)
			{
				return this.Equals((Messages.inapppurchases.RxInAppPurchases_CheatTestPurchaseRequest) obj);
			}
			return false;
		}

		public bool Equals(RxInAppPurchases_CheatTestPurchaseRequest other)
		{
			// other is read without a null check, so a null argument throws; string fields compare
			// by value through object.Equals.
			if (!object.Equals(this.transactionId, other.transactionId))
				return false;
			if (!object.Equals(this.productID, other.productID))
				return false;
			if (!object.Equals(this.storeOfferID, other.storeOfferID))
				return false;
			if (!object.Equals(this.platform, other.platform))
				return false;
			// object.Equals boxes both enum values and compares them by value.
			if (!object.Equals(this.context, other.context))
				return false;
			return true;
		}

		public override int GetHashCode()
		{
			// Uses the 17 seed and multiplier 23, mixing the fields in declaration order.
			int hash = 17;
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.transactionId);
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.productID);
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.storeOfferID);
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.platform);
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.context);
			return hash;
		}

	}
}
