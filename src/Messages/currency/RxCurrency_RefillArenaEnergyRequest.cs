/*
 * Request with no payload, identified only by messageId 11076. ToBinary writes nothing, FromBinary
 * reads nothing, and the size is a fixed zero. Every instance equals every other.
 */
using System;
using System.IO;
using Engine.Network;
using Messages;
using Messages.currency;
namespace Messages.currency
{
	public class RxCurrency_RefillArenaEnergyRequest : RxNetMessageBase, System.IEquatable<RxCurrency_RefillArenaEnergyRequest>
	{
        public const ushort messageId = 11076;
        public const int binarySize = 0;
        public const bool fixedSize = true;


		public RxCurrency_RefillArenaEnergyRequest()
		{
		}
		public override bool IsFixedSize
		{
			get
			{
				return RxCurrency_RefillArenaEnergyRequest.fixedSize;
			}
		}
		public override int GetBinarySize(DateTime __referenceDate)
		{
			return RxCurrency_RefillArenaEnergyRequest.binarySize;
		}
		public override ushort Id
		{
			get
			{
				return RxCurrency_RefillArenaEnergyRequest.messageId;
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
			return obj is RxCurrency_RefillArenaEnergyRequest && this.Equals((RxCurrency_RefillArenaEnergyRequest)obj);
		}
		public bool Equals(RxCurrency_RefillArenaEnergyRequest other)
		{
			// Every instance equals every other and each hashes to 17, because there is no state
			// that could differ.
			return true;
		}
		public override int GetHashCode()
		{
			int hash = 17;
			return hash;
		}
	}
}
