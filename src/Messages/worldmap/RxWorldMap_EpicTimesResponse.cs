/*
 * Carries a list of start times after the fields of its RxServerResponse base. On the wire the
 * base fields come first and the date array follows, so ToBinary and FromBinary must keep that
 * order, and GetBinarySize adds the two parts. Equality and hashing also start with the base and
 * then add the list.
 */
using System.Collections.Generic;
using Engine.Network;
using System.IO;
using Messages.message;

namespace Messages.worldmap
{
    public class RxWorldMap_EpicTimesResponse : Messages.message.RxServerResponse, System.IEquatable<RxWorldMap_EpicTimesResponse>
    {
        public const ushort messageId = 39467;
        /// <summary>
        /// Starts as an empty list, so a freshly built response has a list to add to. FromBinary
        /// replaces this list with a new one instead of filling it.
        /// </summary>
        public List<System.DateTime> startTimes = new List<System.DateTime>();
        public const bool fixedSize = false;

        public RxWorldMap_EpicTimesResponse() : base()
        { }

        public override bool IsFixedSize
        {
            get { return fixedSize; }
        }

        public override int GetBinarySize(System.DateTime __referenceDate)
        {
            return base.GetBinarySize (__referenceDate)
                 + RxNetMessageBase.GetSize_RxDate_array(startTimes);
        }

        public override ushort Id
        {
            get
            {
                return messageId;
            }
        }

        public override void ToBinary(BinaryWriter __data, System.DateTime __referenceDate)
        {
            base.ToBinary (__data, __referenceDate);

            // The reference date is used only by the base part here; the date array helper takes
            // none.
            RxNetMessageBase.Write_RxDate_array(__data, startTimes);
        }

        public override void FromBinary(BinaryReader __data, System.DateTime __referenceDate)
        {
            base.FromBinary (__data, __referenceDate);
            // Assigns the list returned by the reader, so a caller still holding the previous
            // startTimes list does not see the decoded dates.
            startTimes = RxNetMessageBase.Read_RxDate_array(__data);
        }

        public override string ToString()
        {
            return "{ " + base.ToString()
                + "startTimes = " + RxNetMessageBase.NullableToString(startTimes)
                + "; " + "}";
        }

        public override bool Equals(object obj)
        {
            if (obj is RxWorldMap_EpicTimesResponse)
            {
                return this.Equals((RxWorldMap_EpicTimesResponse)obj);
            }
            else
            {
                return false;
            }
        }

        public bool Equals(RxWorldMap_EpicTimesResponse other)
        {
            if (!base.Equals(other))
            {
                return false;
            }

            // The lists are compared item by item.
            if (!RxNetMessageBase.Equals(this.startTimes, other.startTimes))
            {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            int hash = base.GetHashCode();
            // Worked example: if the base hash is 5 and the list hash is 2, the result is 5 * 23 +
            // 2 = 117.
            hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(startTimes);
            return hash;
        }

    }
}
