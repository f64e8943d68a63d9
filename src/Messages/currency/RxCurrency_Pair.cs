/*
 * One currency entry: a string key and a 64-bit amount, written key first and amount second and
 * read back in the same order. RxCurrency_Data serializes a list of these as its only content.
 */
using System;
using System.IO;
using Engine.Network;
using Messages;
using Messages.currency;
namespace Messages.currency
{
	public class RxCurrency_Pair : RxNetMessageBase, System.IEquatable<RxCurrency_Pair>
	{
		public string currencyKey;
		/// <summary>
		/// A long, so amounts beyond int range fit. It is written and read as an int64.
		/// </summary>
		public long currencyAmount;
		public const bool fixedSize = false;
		public RxCurrency_Pair()
		{
		}
		public override bool IsFixedSize
		{
			get
			{
				return RxCurrency_Pair.fixedSize;
			}
		}
		public override int GetBinarySize(DateTime __referenceDate)
		{
			// 8 is the width of the int64 amount. For example, a key whose string size is S gives
			// S + 8 bytes.
			return 0 + RxNetMessageBase.GetSize_String(this.currencyKey) + 8;
		}
		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
		{
			RxNetMessageBase.Write_String(__data, this.currencyKey);
			RxNetMessageBase.Write_int64(__data, this.currencyAmount);
		}
		public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
		{
			this.currencyKey = RxNetMessageBase.Read_String(__data);
			this.currencyAmount = RxNetMessageBase.Read_int64(__data);
		}
		public override string ToString()
		{
			return "{ currencyKey = " + RxNetMessageBase.NullableToString(this.currencyKey) + "; currencyAmount = " + RxNetMessageBase.NullableToString(this.currencyAmount) + "; }";
		}
		public override bool Equals(object obj)
		{
			return obj is RxCurrency_Pair && this.Equals((RxCurrency_Pair)obj);
		}
		public bool Equals(RxCurrency_Pair other)
		{
			return object.Equals(this.currencyKey, other.currencyKey) && object.Equals(this.currencyAmount, other.currencyAmount);
		}
		public override int GetHashCode()
		{
			int hash = 17;
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.currencyKey);
			return hash * 23 + RxNetMessageBase.NullableGetHashCode(this.currencyAmount);
		}
	}
}
