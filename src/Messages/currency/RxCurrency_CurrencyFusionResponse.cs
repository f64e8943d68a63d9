/*
 * Response to a currency fusion that adds no fields of its own. Size, serialization, equality and
 * hashing all defer to RxServerResponse, and only the Id (45773) sets it apart from other
 * responses. fixedSize is false because the size comes from the base part.
 */
using System;
using System.IO;
using Engine.Network;
using Messages;
using Messages.currency;
using Messages.message;
namespace Messages.currency
{
    public class RxCurrency_CurrencyFusionResponse : Messages.message.RxServerResponse, System.IEquatable<RxCurrency_CurrencyFusionResponse>
    {
        public const ushort messageId = 45773;
        public const bool fixedSize = false;


		public RxCurrency_CurrencyFusionResponse()
		{
		}
		public override bool IsFixedSize
		{
			get
			{
				return RxCurrency_CurrencyFusionResponse.fixedSize;
			}
		}
		public override int GetBinarySize(System.DateTime __referenceDate)
		{
			// The leading 0 adds nothing; the whole size is the base response's size.
			return 0 + base.GetBinarySize(__referenceDate);
		}
		public override ushort Id
		{
			get
			{
				return RxCurrency_CurrencyFusionResponse.messageId;
			}
		}
		public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate)
		{
			base.ToBinary(__data, __referenceDate);
		}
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
			return obj is RxCurrency_CurrencyFusionResponse && this.Equals((RxCurrency_CurrencyFusionResponse)obj);
		}
		public bool Equals(RxCurrency_CurrencyFusionResponse other)
		{
			return base.Equals(other);
		}
		public override int GetHashCode()
		{
			// Uses the base hash unchanged, which stays consistent with Equals, since Equals also
			// compares only base state.
			int hash = base.GetHashCode();
			return hash;
		}
	}
}
