/*
 * An empty request for every data silo entry. The message id alone carries the meaning, so it
 * writes and reads no body bytes, and all instances compare equal with the same hash.
 */
using System;
using System.IO;
using UnityEngine;
using Engine.Network;

namespace Messages.datasilo
{
    public class RxDataSilo_GetAllDataRequest : RxNetMessageBase, IEquatable<RxDataSilo_GetAllDataRequest>
    {
        public const ushort messageId = 38273;
        /// <summary>
        /// The payload is zero bytes; because fixedSize is true, GetBinarySize returns this
        /// constant directly.
        /// </summary>
        public const int binarySize = sizeof(byte) * 0;
        public const bool fixedSize = true;

        // Computed
        public override bool IsFixedSize {
            get {
                return fixedSize;
            }
        }

        public override int GetBinarySize(DateTime __referenceDate)
        {
        	  return binarySize;
        }

        public override ushort Id {
            get {
                return 38273;
            }
        }

        /// <summary>
        /// Has no body and writes nothing.
        /// </summary>
        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
        }

        public override string ToString()
        {
            return ("{ "
            + "}");
        }

        // Equals Overrides
        public override bool Equals(object obj)
        {
            if (obj is RxDataSilo_GetAllDataRequest) {
                return Equals((RxDataSilo_GetAllDataRequest)obj);
            }

            return false;
        }

        /// <summary>
        /// With no fields, any two instances of this type are equal.
        /// </summary>
        public bool Equals(RxDataSilo_GetAllDataRequest other)
        {
            return true;
        }

        public override int GetHashCode()
        {
            // A constant hash agrees with Equals treating all instances as equal.
            int hash = 17;

            return hash;
        }
    }
}
