/*
 * Response carrying only the RxServerResponse fields, identified by messageId 40345. Sizing,
 * serialization, equality and hashing all forward to the base class, so only the Id tells it apart
 * from other responses with the same layout.
 */
using System;
using System.IO;
using Engine.Network;
using Messages;
using Messages.currency;
using Messages.message;
namespace Messages.currency
{
	public class RxCurrency_RefillGuildWarEnergyResponse : Messages.message.RxServerResponse, System.IEquatable<RxCurrency_RefillGuildWarEnergyResponse>
	{
        public const ushort messageId = 40345;
        public const bool fixedSize = false;


		public RxCurrency_RefillGuildWarEnergyResponse()
		{
		}
		public override bool IsFixedSize
		{
			get
			{
				return RxCurrency_RefillGuildWarEnergyResponse.fixedSize;
			}
		}
		public override int GetBinarySize(DateTime __referenceDate)
		{
			return 0 + base.GetBinarySize(__referenceDate);
		}
		public override ushort Id
		{
			get
			{
				return RxCurrency_RefillGuildWarEnergyResponse.messageId;
			}
		}
		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
		{
			// Only the base fields are written, so FromBinary has to read only base fields, which
			// it does by forwarding to the base as well.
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
			return obj is RxCurrency_RefillGuildWarEnergyResponse && this.Equals((RxCurrency_RefillGuildWarEnergyResponse)obj);
		}
		public bool Equals(RxCurrency_RefillGuildWarEnergyResponse other)
		{
			return base.Equals(other);
		}
		public override int GetHashCode()
		{
			// Returns the base hash unchanged, which stays consistent with Equals.
			int hash = base.GetHashCode();
			return hash;
		}
	}
}
