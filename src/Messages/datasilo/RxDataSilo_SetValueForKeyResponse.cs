/*
 * The server's answer to a set-value request: the inherited response fields followed by one
 * result-code byte. The base part always comes first in sizing, writing and reading, and the
 * result byte comes last.
 */
using System;
using System.IO;
using UnityEngine;
using Engine.Network;

namespace Messages.datasilo
{
    public class RxDataSilo_SetValueForKeyResponse : Messages.message.RxServerResponse, IEquatable<RxDataSilo_SetValueForKeyResponse>
    {
        public const ushort messageId = 17141;
        public const bool fixedSize = false;

        /// <summary>
        /// An enum carried in one byte; any byte read back becomes an enum value, even one with no
        /// named member.
        /// </summary>
        public RxDataSilo_Result setResult;

        // Computed
        public override bool IsFixedSize {
            get {
                return fixedSize;
            }
        }

        public override int GetBinarySize(DateTime __referenceDate)
        {
        	  int size = base.GetBinarySize(__referenceDate);

        	  // fixedSize is false, so the single result byte is always added, giving base size
        	  // plus 1.
        	  if (fixedSize) {
        	      return size;
        	  }

	        size += sizeof(byte); // setResult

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

	        // Narrowed to a byte, so only enum values from 0 to 255 round-trip unchanged.
	        Write_uint8(__data, (byte)setResult);

        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
        	  base.FromBinary(__data, __referenceDate);
        	  
	        // Read after the base fields, matching the write order in ToBinary.
	        setResult = (RxDataSilo_Result)Read_uint8(__data);

        }

        public override string ToString()
        {
            return ("{ "
            + base.ToString()
            + "setResult = " + NullableToString(setResult) + "; "
            + "}");
        }

        // Equals Overrides
        public override bool Equals(object obj)
        {
            if (obj is RxDataSilo_SetValueForKeyResponse) {
                return Equals((RxDataSilo_SetValueForKeyResponse)obj);
            }

            return false;
        }

        /// <summary>
        /// Requires the inherited response fields to match and then the result code.
        /// </summary>
        public bool Equals(RxDataSilo_SetValueForKeyResponse other)
        {
            if (!base.Equals(other)) {
                return false;
            }

            if (!object.Equals(setResult, other.setResult)) {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            int hash = base.GetHashCode();

            // Folds the result code into the inherited hash with the same multiply-by-23 step.
            hash = (hash * 23) + NullableGetHashCode(setResult);

            return hash;
        }
    }
}
