/*
 * Response carrying only the RxServerResponse fields. Every override forwards to the base class,
 * and the Id 9364 is what separates it from other responses that share that base layout.
 */
using System;
using System.IO;
using Engine.Network;
using Messages;
using Messages.currency;
using Messages.message;
namespace Messages.currency
{
	public class RxCurrency_RefillArenaEnergyResponse : Messages.message.RxServerResponse, System.IEquatable<RxCurrency_RefillArenaEnergyResponse>
	{
        public const ushort messageId = 9364;
        /// <summary>
        /// False because GetBinarySize takes the base part's size, which this class does not fix.
        /// </summary>
        public const bool fixedSize = false;


		public RxCurrency_RefillArenaEnergyResponse()
		{
		}
		public override bool IsFixedSize
		{
			get
			{
				return RxCurrency_RefillArenaEnergyResponse.fixedSize;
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
				return RxCurrency_RefillArenaEnergyResponse.messageId;
			}
		}
		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
		{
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
			return obj is RxCurrency_RefillArenaEnergyResponse && this.Equals((RxCurrency_RefillArenaEnergyResponse)obj);
		}
		public bool Equals(RxCurrency_RefillArenaEnergyResponse other)
		{
			return base.Equals(other);
		}
		public override int GetHashCode()
		{
			// Returns the base hash unchanged, so it agrees with Equals, which also looks only at
			// base state.
			int hash = base.GetHashCode();
			return hash;
		}
	}
}
