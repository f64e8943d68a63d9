/*
 * Extends the RxServerResponse base with one embedded RxWorldMap_AddRegionMessage. The base fields
 * are encoded first, and the region message follows in its own layout. Size, writing, reading,
 * ToString, equality and hashing all follow that base-then-region order.
 */
using Engine.Network;
using System.IO;
using Messages.message;

namespace Messages.worldmap
{
    public class RxWorldMap_SpendRiftScrollResponse : Messages.message.RxServerResponse, System.IEquatable<RxWorldMap_SpendRiftScrollResponse>
    {
        public const ushort messageId = 31047;
        public const bool fixedSize = false;

        /// <summary>
        /// Created with the response so FromBinary can decode into it in place; reading does not
        /// replace this instance.
        /// </summary>
        public Messages.region.RxWorldMap_AddRegionMessage addedRegionMessage = new Messages.region.RxWorldMap_AddRegionMessage();

        public RxWorldMap_SpendRiftScrollResponse() : base()
        { }

        public override bool IsFixedSize
        {
            get { return fixedSize; }
        }

        public override int GetBinarySize(System.DateTime __referenceDate)
        {
            // Must match what ToBinary writes: the base part plus the nested message's own size
            // for the same reference date.
            return base.GetBinarySize (__referenceDate) + addedRegionMessage.GetBinarySize (__referenceDate);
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
            // Base first, then the region message. FromBinary reads in the same order, so the two
            // methods must change together.
            base.ToBinary (__data, __referenceDate);
            addedRegionMessage.ToBinary (__data, __referenceDate);
        }

        public override void FromBinary(BinaryReader __data, System.DateTime __referenceDate)
        {
            base.FromBinary (__data, __referenceDate);
            addedRegionMessage.FromBinary (__data, __referenceDate);
        }

        public override string ToString()
        {
            return "{ " + base.ToString()
                + "addedRegionMessage = " + RxNetMessageBase.NullableToString(addedRegionMessage)
                + "; " + "}";
        }

        public override bool Equals(object obj)
        {
            if (obj is RxWorldMap_SpendRiftScrollResponse)
            {
                return this.Equals((RxWorldMap_SpendRiftScrollResponse)obj);
            }
            else
            {
                return false;
            }
        }

        public bool Equals(RxWorldMap_SpendRiftScrollResponse other)
        {
            if (!base.Equals(other))
            {
                return false;
            }

            // object.Equals calls the nested message's Equals(object).
            if (!object.Equals(this.addedRegionMessage, other.addedRegionMessage))
            {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            int hash = base.GetHashCode();
            // Worked example: a base hash of 5 and a region hash of 2 give 5 * 23 + 2 = 117.
            hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(addedRegionMessage);
            return hash;
        }

    }
}
