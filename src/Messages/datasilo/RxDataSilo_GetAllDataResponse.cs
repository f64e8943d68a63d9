/*
 * Returns all data silo entries: the inherited response fields followed by one RxDataSilo_Data
 * holding the key–value list. Sizing, writing and reading each process the base part before data,
 * so the list always follows the response header on the wire.
 */
using System;
using System.IO;
using UnityEngine;
using Engine.Network;

namespace Messages.datasilo
{
    public class RxDataSilo_GetAllDataResponse : Messages.message.RxServerResponse, IEquatable<RxDataSilo_GetAllDataResponse>
    {
        public const ushort messageId = 29835;
        public const bool fixedSize = false;

        /// <summary>
        /// Created up front so FromBinary can fill it in place; RxDataSilo_Data.FromBinary replaces
        /// its own list during that read.
        /// </summary>
        public RxDataSilo_Data data = new RxDataSilo_Data();

        // Computed
        public override bool IsFixedSize {
            get {
                return fixedSize;
            }
        }

        public override int GetBinarySize(DateTime __referenceDate)
        {
	        	int size = base.GetBinarySize(__referenceDate);

	        	  // fixedSize is false, so execution always adds the size of the data block.
	        	  if (fixedSize) {
	        	      return size;
	        	  }

	        size += data.GetBinarySize(__referenceDate);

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

	      // Written after the base fields, and FromBinary reads in the same order.
	      data.ToBinary(__data, __referenceDate);

        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
        	  base.FromBinary(__data, __referenceDate);
        	  
	        data.FromBinary(__data, __referenceDate);

        }

        public override string ToString()
        {
            return ("{ "
            + base.ToString()
            + "data = " + NullableToString(data) + "; "
            + "}");
        }

        // Equals Overrides
        public override bool Equals(object obj)
        {
            if (obj is RxDataSilo_GetAllDataResponse) {
                return Equals((RxDataSilo_GetAllDataResponse)obj);
            }

            return false;
        }

        /// <summary>
        /// The inherited fields must match first; data is then compared through
        /// RxDataSilo_Data.Equals, which compares its list.
        /// </summary>
        public bool Equals(RxDataSilo_GetAllDataResponse other)
        {
            if (!base.Equals(other)) {
                return false;
            }

            if (!object.Equals(data, other.data)) {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            int hash = base.GetHashCode();

            // Folds the data block's hash into the inherited hash with the shared multiply-by-23
            // step.
            hash = (hash * 23) + NullableGetHashCode(data);

            return hash;
        }
    }
}
