/*
 * Request with no payload, identified only by messageId 18036. ToBinary and FromBinary touch no
 * bytes, GetBinarySize always returns zero, every instance equals every other, and each hashes to
 * 17. The Id alone tells this request apart from the other refill requests, which are laid out the
 * same way.
 */
using System;
using System.IO;
using Engine.Network;
using Messages;
using Messages.currency;
namespace Messages.currency
{
    public class RxCurrency_RefillCoopDungeonEnergyRequest : Engine.Network.RxNetMessageBase, System.IEquatable<RxCurrency_RefillCoopDungeonEnergyRequest>
    {
        public const ushort messageId = 18036;
        /// <summary>
        /// binarySize 0 and fixedSize true go together: with no fields the body is always empty, so
        /// the size never depends on the instance.
        /// </summary>
        public const int binarySize = 0;
        public const bool fixedSize = true;
        public RxCurrency_RefillCoopDungeonEnergyRequest()
        {
        }
        public override bool IsFixedSize
        {
            get
            {
                return RxCurrency_RefillCoopDungeonEnergyRequest.fixedSize;
            }
        }
        public override int GetBinarySize(System.DateTime __referenceDate)
        {
            return RxCurrency_RefillCoopDungeonEnergyRequest.binarySize;
        }
        public override ushort Id
        {
            get
            {
                return RxCurrency_RefillCoopDungeonEnergyRequest.messageId;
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
            return obj is RxCurrency_RefillCoopDungeonEnergyRequest && this.Equals((RxCurrency_RefillCoopDungeonEnergyRequest)obj);
        }
        public bool Equals(RxCurrency_RefillCoopDungeonEnergyRequest other)
        {
            // True for any instance, which is consistent with the constant hash.
            return true;
        }
        public override int GetHashCode()
        {
            int hash = 17;
            return hash;
        }
    }
}
