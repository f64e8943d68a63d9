/*
 * The server's answer to a key lookup: the inherited response fields, then the key–value pair,
 * then a one-byte result code. Sizing, writing and reading all go base, then kvPair, then
 * getResult, and the reader depends on that order.
 */
using System;
using System.IO;
using UnityEngine;
using Engine.Network;

namespace Messages.datasilo
{
    public class RxDataSilo_GetValueForKeyResponse : Messages.message.RxServerResponse, IEquatable<RxDataSilo_GetValueForKeyResponse>
    {
        public const ushort messageId = 31566;
        public const bool fixedSize = false;

        /// <summary>
        /// Created up front so FromBinary can fill it in place; the pair itself writes its value
        /// before its key.
        /// </summary>
        public RxDataSilo_KeyValuePair kvPair = new RxDataSilo_KeyValuePair();
        /// <summary>
        /// An enum sent as a single byte, so only values from 0 to 255 survive the round trip.
        /// </summary>
        public RxDataSilo_Result getResult;

        // Computed
        public override bool IsFixedSize {
            get {
                return fixedSize;
            }
        }

        public override int GetBinarySize(DateTime __referenceDate)
        {
	        	int size = base.GetBinarySize(__referenceDate);

	        	  // fixedSize is false, so execution always adds the pair size and the result
	        	  // byte.
	        	  if (fixedSize) {
	        	      return size;
	        	  }

	        size += kvPair.GetBinarySize(__referenceDate);
        	      // One byte for getResult; with a base size of 6 and a pair of 12, the total is
        	      // 19.
        	      size += sizeof(byte); // getResult

        	  	  return size;
        }

        public override ushort Id {
            get {
                return messageId;
            }
        }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
        	  base.ToBinary(__data, __referenceDate);

	      kvPair.ToBinary(__data, __referenceDate);
        	      // Narrowed to a byte; an enum value above 255 would lose its high bits here.
        	      Write_uint8(__data, (byte)getResult);

        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
        	  base.FromBinary(__data, __referenceDate);
        	  
	        kvPair.FromBinary(__data, __referenceDate);
        	      // Any byte read here becomes an enum value, even one with no named member.
        	      getResult = (RxDataSilo_Result)Read_uint8(__data);

        }

        public override string ToString()
        {
            return ("{ "
            + base.ToString()
            + "kvPair = " + NullableToString(kvPair) + "; "
            + "getResult = " + NullableToString(getResult) + "; "
            + "}");
        }

        // Equals Overrides
        public override bool Equals(object obj)
        {
            if (obj is RxDataSilo_GetValueForKeyResponse) {
                return Equals((RxDataSilo_GetValueForKeyResponse)obj);
            }

            return false;
        }

        /// <summary>
        /// The inherited fields, the pair and the result code must all match.
        /// </summary>
        public bool Equals(RxDataSilo_GetValueForKeyResponse other)
        {
            if (!base.Equals(other)) {
                return false;
            }

            if (!object.Equals(kvPair, other.kvPair)) {
                return false;
            }

            if (!object.Equals(getResult, other.getResult)) {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            int hash = base.GetHashCode();

            hash = (hash * 23) + NullableGetHashCode(kvPair);
            hash = (hash * 23) + NullableGetHashCode(getResult);

            return hash;
        }
    }
}
