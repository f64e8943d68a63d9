/*
 * Response carrying only the RxServerResponse fields, identified by messageId 52712. Sizing,
 * writing, reading, text output and hashing all forward to the base class, and fixedSize is false
 * because the size comes from the base part. Equals casts the argument to RxServerResponse before
 * calling the base comparison.
 */
using System;
using System.IO;
using Engine.Network;
using Messages;
using Messages.currency;
using Messages.message;
namespace Messages.currency
{
    public class RxCurrency_RefillCoopDungeonEnergyResponse : Messages.message.RxServerResponse, System.IEquatable<RxCurrency_RefillCoopDungeonEnergyResponse>
    {
        public const ushort messageId = 52712;
        public const bool fixedSize = false;
        public RxCurrency_RefillCoopDungeonEnergyResponse()
        {
        }
        public override bool IsFixedSize
        {
            get
            {
                return RxCurrency_RefillCoopDungeonEnergyResponse.fixedSize;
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
                return RxCurrency_RefillCoopDungeonEnergyResponse.messageId;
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
            return obj is RxCurrency_RefillCoopDungeonEnergyResponse && this.Equals((RxCurrency_RefillCoopDungeonEnergyResponse)obj);
        }
        public bool Equals(RxCurrency_RefillCoopDungeonEnergyResponse other)
        {
            // The cast gives the argument the static type RxServerResponse, so overload resolution
            // selects the base Equals that accepts that type. Only base state is compared.
            return base.Equals((RxServerResponse)other);
        }
        public override int GetHashCode()
        {
            // Reusing the base hash keeps hashing in line with Equals, which also compares only
            // base state.
            int hash = base.GetHashCode();
            return hash;
        }
    }
}
