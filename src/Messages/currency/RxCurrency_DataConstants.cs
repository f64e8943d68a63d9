/*
 * Holds the CURRENCY_KEY string constant in a message type that has no fields. It writes and reads
 * nothing, reports a fixed size of zero, treats all instances as equal and hashes each one to 17.
 */
using System;
using System.IO;
using Engine.Network;
using Messages;
using Messages.currency;
namespace Messages.currency
{
    public class RxCurrency_DataConstants : Engine.Network.RxNetMessageBase, System.IEquatable<RxCurrency_DataConstants>
    {
        // Currency data constants
        public const string CURRENCY_KEY = "currency_key";
        
        /// <summary>
        /// Zero because there are no instance fields, which is why fixedSize can be true.
        /// </summary>
        public const int binarySize = 0;
        public const bool fixedSize = true;


		public RxCurrency_DataConstants()
		{
		}
		public override bool IsFixedSize
		{
			get
			{
				return RxCurrency_DataConstants.fixedSize;
			}
		}
		public override int GetBinarySize( System.DateTime __referenceDate)
		{
			return RxCurrency_DataConstants.binarySize;
		}
		public override void ToBinary( System.IO.BinaryWriter __data, System.DateTime __referenceDate)
		{
		}
		public override void FromBinary( System.IO.BinaryReader __data, System.DateTime __referenceDate)
		{
		}
		public override string ToString()
		{
			return "{ }";
		}
		public override bool Equals(object obj)
		{
			return obj is RxCurrency_DataConstants && this.Equals((RxCurrency_DataConstants)obj);
		}
		public bool Equals(RxCurrency_DataConstants other)
		{
			// Nothing to compare, so any two instances are equal, in line with the constant hash.
			return true;
		}
		public override int GetHashCode()
		{
			int hash = 17;
			return hash;
		}
	}
}
