/*
 * Wraps a list of RxCurrency_Pair entries as one message. Sizing, writing and reading are handed
 * to the RxNetMessageBase object-array helpers, which also receive __referenceDate for the
 * elements. Equality and hashing are based on the list.
 */
using System;
using System.IO;
using Engine.Network;
using Messages;
using Messages.currency;
namespace Messages.currency
{
	public class RxCurrency_Data : RxNetMessageBase, System.IEquatable<RxCurrency_Data>
	{
		/// <summary>
		/// Starts as an empty list so that size and write calls have a list before any read.
		/// FromBinary replaces the field with the list that Read_object_array returns, so
		/// references to the old list no longer reflect this message.
		/// </summary>
		public System.Collections.Generic.List<RxCurrency_Pair> currencyPairs = new System.Collections.Generic.List<RxCurrency_Pair>();
        public const bool fixedSize = false;
        public RxCurrency_Data()
		{
		}
		public override bool IsFixedSize
		{
			get
			{
				return RxCurrency_Data.fixedSize;
			}
		}
		public override int GetBinarySize(DateTime __referenceDate)
		{
			// The size depends on how many pairs there are and on each pair's key length, which is
			// why fixedSize is false.
			return 0 + RxNetMessageBase.GetSize_object_array<RxCurrency_Pair>(this.currencyPairs, __referenceDate);
		}
		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
		{
			RxNetMessageBase.Write_object_array<RxCurrency_Pair>(__data, this.currencyPairs, __referenceDate);
		}
		public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
		{
			this.currencyPairs = RxNetMessageBase.Read_object_array<RxCurrency_Pair>(__data, __referenceDate);
		}
		public override string ToString()
		{
			return "{ currencyPairs = " + RxNetMessageBase.NullableToString<RxCurrency_Pair>(this.currencyPairs) + "; }";
		}
		public override bool Equals(object obj)
		{
			return obj is RxCurrency_Data && this.Equals((RxCurrency_Data)obj);
		}
		public bool Equals(RxCurrency_Data other)
		{
			return RxNetMessageBase.Equals(this.currencyPairs, other.currencyPairs);
		}
		public override int GetHashCode()
		{
			int hash = 17;
			return hash * 23 + RxNetMessageBase.NullableGetHashCode(this.currencyPairs);
		}
	}
}
