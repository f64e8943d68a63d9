/*
 * Request with no payload, identified only by messageId 27309. Nothing is written or read, the
 * size is a fixed zero, every instance equals every other and each hashes to 17.
 */
using System;
using System.IO;
using Engine.Network;
using Messages;
using Messages.currency;
namespace Messages.currency
{
	public class RxCurrency_RefillGuildWarEnergyRequest : RxNetMessageBase, System.IEquatable<RxCurrency_RefillGuildWarEnergyRequest>
	{
        public const ushort messageId = 27309;
        public const int binarySize = 0;
        public const bool fixedSize = true;


		public RxCurrency_RefillGuildWarEnergyRequest()
		{
		}
		public override bool IsFixedSize
		{
			get
			{
				return RxCurrency_RefillGuildWarEnergyRequest.fixedSize;
			}
		}
		public override int GetBinarySize(DateTime __referenceDate)
		{
			return RxCurrency_RefillGuildWarEnergyRequest.binarySize;
		}
		public override ushort Id
		{
			get
			{
				return RxCurrency_RefillGuildWarEnergyRequest.messageId;
			}
		}
		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
		{
		}
		public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
		{
		}
		public override string ToString()
		{
			return "{ }";
		}
		public override bool Equals(object obj)
		{
			return obj is RxCurrency_RefillGuildWarEnergyRequest && this.Equals((RxCurrency_RefillGuildWarEnergyRequest)obj);
		}
		public bool Equals(RxCurrency_RefillGuildWarEnergyRequest other)
		{
			// Every instance equals every other, because there is no state to compare.
			return true;
		}
		public override int GetHashCode()
		{
			int hash = 17;
			return hash;
		}
	}
}
