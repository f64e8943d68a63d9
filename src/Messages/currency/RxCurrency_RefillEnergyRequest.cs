/*
 * Request with no payload, identified only by messageId 14089. ToBinary writes nothing and
 * FromBinary reads nothing, so GetBinarySize can return the constant zero and fixedSize is true.
 * Every instance equals every other and each hashes to 17.
 */
using System;
using System.IO;
using Engine.Network;
using Messages;
using Messages.currency;
namespace Messages.currency
{
    public class RxCurrency_RefillEnergyRequest : Engine.Network.RxNetMessageBase, System.IEquatable<RxCurrency_RefillEnergyRequest>
    {
        public const ushort messageId = 14089;
        /// <summary>
        /// Zero because there are no instance fields. This is what allows fixedSize to be true.
        /// </summary>
        public const int binarySize = 0;
        public const bool fixedSize = true;
        public RxCurrency_RefillEnergyRequest()
        {
        }
        public override bool IsFixedSize
        {
            get
            {
                return RxCurrency_RefillEnergyRequest.fixedSize;
            }
        }
        public override int GetBinarySize(System.DateTime __referenceDate)
        {
            return RxCurrency_RefillEnergyRequest.binarySize;
        }
        public override ushort Id
        {
            get
            {
                return RxCurrency_RefillEnergyRequest.messageId;
            }
        }
        public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate)
        {
        }
        public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate)
        {
        }
        public override string ToString()
        {
            return "{ }";
        }
        public override bool Equals(object obj)
        {
            return obj is RxCurrency_RefillEnergyRequest && this.Equals((RxCurrency_RefillEnergyRequest)obj);
        }
        public bool Equals(RxCurrency_RefillEnergyRequest other)
        {
            // With no state, any two instances compare equal, matching the constant hash of 17.
            return true;
        }
        public override int GetHashCode()
        {
            int hash = 17;
            return hash;
        }
    }
}
