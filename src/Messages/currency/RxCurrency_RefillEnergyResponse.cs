/*
 * Response carrying only the RxServerResponse fields, identified by messageId 7354. Each override
 * forwards to the base class, so the binary layout and equality are exactly those of
 * RxServerResponse. fixedSize is false because the size is taken from the base part.
 */
using System;
using System.IO;
using Engine.Network;
using Messages;
using Messages.currency;
using Messages.message;
namespace Messages.currency
{
    public class RxCurrency_RefillEnergyResponse : Messages.message.RxServerResponse, System.IEquatable<RxCurrency_RefillEnergyResponse>
    {
        public const ushort messageId = 7354;
        /// <summary>
        /// False because GetBinarySize returns the base part's size, which this class does not fix.
        /// </summary>
        public const bool fixedSize = false;
        public RxCurrency_RefillEnergyResponse()
        {
        }
        public override bool IsFixedSize
        {
            get
            {
                return RxCurrency_RefillEnergyResponse.fixedSize;
            }
        }
        public override int GetBinarySize(System.DateTime __referenceDate)
        {
            return 0 + base.GetBinarySize(__referenceDate);
        }
        public override ushort Id
        {
            get
            {
                return RxCurrency_RefillEnergyResponse.messageId;
            }
        }
        public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate)
        {
            // Writing only the base fields means FromBinary must read only the base fields too,
            // which it does by forwarding to the base.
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
            return obj is RxCurrency_RefillEnergyResponse && this.Equals((RxCurrency_RefillEnergyResponse)obj);
        }
        public bool Equals(RxCurrency_RefillEnergyResponse other)
        {
            return base.Equals(other);
        }
        public override int GetHashCode()
        {
            // Returns the base hash unchanged, so it agrees with Equals, which compares only base
            // state.
            int hash = base.GetHashCode();
            return hash;
        }
    }
}
