/*
 * Defines a voucher entry as an inventory item, adding sender details, a voucher type, a quantity,
 * an item payload kept as a JSON string, an expiry time, display strings, level values,
 * recurring-delivery counters and a guild-war participant list. ToBinary writes the inherited
 * inventory fields first and then these fields in one fixed order. FromBinary has to read them
 * back in exactly that order, with the same reference date that the date helpers take.
 * GetBinarySize predicts the written length so a buffer can be sized before writing. Equals,
 * GetHashCode and ToString all cover the same seventeen fields declared here on top of the base.
 */
using System;
using System.IO;
using Engine.Network;
using Messages.account;
using Messages.item;
using System.Collections.Generic;

namespace Messages.voucher
{
    public class RxItem_VoucherItem : RxItem_InventoryItem, IEquatable<RxItem_VoucherItem>
    {
        public string senderAccountName;
        public RxGukey senderAccountGukey;
        public RxVoucher_VoucherType voucherType;
        /// <summary>
        /// A newly constructed item starts with a quantity of 1, and FromBinary overwrites it with
        /// the value read from the stream.
        /// </summary>
        public int itemQuantity = 1;
        public string serializedItemJSON;
        public DateTime expirationTime;
        public string iconName;
        public string subjectStringID;
        public int accountLevel;
        public string offerDisplayID;
        public int vipLevel;
        /// <summary>
        /// This counter and numRecurringDeliveries below are each sent as a plain int32, and this
        /// class never checks one against the other.
        /// </summary>
        public int numRecurringDeliveriesDelivered;
        public int numRecurringDeliveries;
        public int leaderboardLevel;
        /// <summary>
        /// The flag goes on the wire as its own boolean, apart from the list below, and nothing
        /// here derives one from the other, so a sender has to set both.
        /// </summary>
        public bool hasGuildWarParticipants;
        /// <summary>
        /// The list starts empty rather than null, but FromBinary assigns a new list from the
        /// reader, so any reference held to the old list no longer reflects this item.
        /// </summary>
        public List<string> guildWarParticipants = new List<string>();
        public int sourceID;

        /// <summary>
        /// Not fixed size, because the strings, the date and the participant list vary in length.
        /// </summary>
        public const bool fixedSize = false;
        public override bool IsFixedSize { get { return fixedSize; } }

        public override int GetBinarySize(DateTime __referenceDate)
        {
            // Each string, the date and the list are sized by their helpers, and the constant 67
            // stands for the bytes that those helper calls do not count; it has to stay in step
            // with what ToBinary writes.
            return RxNetMessageBase.GetSize_String(senderAccountName) +
                   RxNetMessageBase.GetSize_String(serializedItemJSON) +
                   RxNetMessageBase.GetSize_RxDate(expirationTime, __referenceDate) +
                   RxNetMessageBase.GetSize_String(iconName) +
                   RxNetMessageBase.GetSize_String(subjectStringID) +
                   RxNetMessageBase.GetSize_String(offerDisplayID) +
                   RxNetMessageBase.GetSize_String_array(guildWarParticipants) +
                   67;
        }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            // Inherited inventory fields go first, which is why FromBinary calls base.FromBinary
            // before reading anything declared here.
            base.ToBinary(__data, __referenceDate);
            // The wire order here differs from the declaration order, and FromBinary mirrors it
            // line for line; moving or adding a field on one side without the other shifts every
            // later read.
            RxNetMessageBase.Write_String(__data, subjectStringID);
            RxNetMessageBase.Write_RxDate(__data, expirationTime, __referenceDate);
            RxNetMessageBase.Write_String(__data, offerDisplayID);
            RxNetMessageBase.Write_int32(__data, leaderboardLevel);
            RxNetMessageBase.Write_String(__data, serializedItemJSON);
            RxNetMessageBase.Write_int32(__data, numRecurringDeliveries);
            RxNetMessageBase.Write_String(__data, senderAccountName);
            RxNetMessageBase.Write_String(__data, iconName);
            RxNetMessageBase.Write_String_array(__data, guildWarParticipants);
            RxNetMessageBase.Write_int32(__data, accountLevel);
            // The enum is written as a single byte, so only voucher type values from 0 to 255
            // survive a round trip.
            RxNetMessageBase.Write_uint8(__data, (byte)voucherType);
            RxNetMessageBase.Write_int32(__data, sourceID);
            RxNetMessageBase.Write_RxGukey(__data, senderAccountGukey);
            RxNetMessageBase.Write_boolean(__data, hasGuildWarParticipants);
            RxNetMessageBase.Write_int32(__data, itemQuantity);
            RxNetMessageBase.Write_int32(__data, vipLevel);
            RxNetMessageBase.Write_int32(__data, numRecurringDeliveriesDelivered);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            base.FromBinary(__data, __referenceDate);
            subjectStringID = RxNetMessageBase.Read_String(__data);
            expirationTime = RxNetMessageBase.Read_RxDate(__data, __referenceDate);
            offerDisplayID = RxNetMessageBase.Read_String(__data);
            leaderboardLevel = RxNetMessageBase.Read_int32(__data);
            serializedItemJSON = RxNetMessageBase.Read_String(__data);
            numRecurringDeliveries = RxNetMessageBase.Read_int32(__data);
            senderAccountName = RxNetMessageBase.Read_String(__data);
            iconName = RxNetMessageBase.Read_String(__data);
            // Replaces the participant list with the one read from the stream instead of filling
            // the existing list.
            guildWarParticipants = RxNetMessageBase.Read_String_array(__data);
            accountLevel = RxNetMessageBase.Read_int32(__data);
            // Casts the byte back to the enum without checking that the value is defined, so an
            // unknown byte arrives as an unnamed enum value.
            voucherType = (RxVoucher_VoucherType)RxNetMessageBase.Read_uint8(__data);
            sourceID = RxNetMessageBase.Read_int32(__data);
            senderAccountGukey = RxNetMessageBase.Read_RxGukey(__data);
            hasGuildWarParticipants = RxNetMessageBase.Read_boolean(__data);
            itemQuantity = RxNetMessageBase.Read_int32(__data);
            vipLevel = RxNetMessageBase.Read_int32(__data);
            numRecurringDeliveriesDelivered = RxNetMessageBase.Read_int32(__data);
        }

        public override string ToString()
        {
            // Builds "{ " plus the base text and then "name = value; " for each field, closing
            // with "}", which gives a readable dump for logs.
            return "{ " + base.ToString() +
               "senderAccountName = " + RxNetMessageBase.NullableToString(senderAccountName) + "; " +
               "senderAccountGukey = " + RxNetMessageBase.NullableToString(senderAccountGukey) + "; " +
               "voucherType = " + RxNetMessageBase.NullableToString(voucherType) + "; " +
               "itemQuantity = " + RxNetMessageBase.NullableToString(itemQuantity) + "; " +
               "serializedItemJSON = " + RxNetMessageBase.NullableToString(serializedItemJSON) + "; " +
               "expirationTime = " + RxNetMessageBase.NullableToString(expirationTime) + "; " +
               "iconName = " + RxNetMessageBase.NullableToString(iconName) + "; " +
               "subjectStringID = " + RxNetMessageBase.NullableToString(subjectStringID) + "; " +
               "accountLevel = " + RxNetMessageBase.NullableToString(accountLevel) + "; " +
               "offerDisplayID = " + RxNetMessageBase.NullableToString(offerDisplayID) + "; " +
               "vipLevel = " + RxNetMessageBase.NullableToString(vipLevel) + "; " +
               "numRecurringDeliveriesDelivered = " + RxNetMessageBase.NullableToString(numRecurringDeliveriesDelivered) + "; " +
               "numRecurringDeliveries = " + RxNetMessageBase.NullableToString(numRecurringDeliveries) + "; " +
               "leaderboardLevel = " + RxNetMessageBase.NullableToString(leaderboardLevel) + "; " +
               "hasGuildWarParticipants = " + RxNetMessageBase.NullableToString(hasGuildWarParticipants) + "; " +
               "guildWarParticipants = " + RxNetMessageBase.NullableToString(guildWarParticipants) + "; " +
               "sourceID = " + RxNetMessageBase.NullableToString(sourceID) + "; " +
               "}";
        }
        /// <summary>
        /// A null or any other type fails the is test and yields false; a match goes on to the
        /// typed comparison below.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is RxItem_VoucherItem)
                return Equals((RxItem_VoucherItem)obj);
            return false;
        }
        /// <summary>
        /// Equal only when the base inventory fields and every field here match. The list is
        /// compared item by item.
        /// </summary>
        public bool Equals(RxItem_VoucherItem other)
        {
            // The inherited fields are checked first, so a difference there ends the comparison
            // before any voucher field is looked at.
            if (!base.Equals(other))
                return false;
            if (!object.Equals(senderAccountName, other.senderAccountName))
                return false;
            if (!object.Equals(senderAccountGukey, other.senderAccountGukey))
                return false;
            if (!object.Equals(voucherType, other.voucherType))
                return false;
            if (!object.Equals(itemQuantity, other.itemQuantity))
                return false;
            if (!object.Equals(serializedItemJSON, other.serializedItemJSON))
                return false;
            // DateTime equality compares ticks only, so two expiry times with the same ticks but a
            // different Kind count as equal.
            if (!object.Equals(expirationTime, other.expirationTime))
                return false;
            if (!object.Equals(iconName, other.iconName))
                return false;
            if (!object.Equals(subjectStringID, other.subjectStringID))
                return false;
            if (!object.Equals(accountLevel, other.accountLevel))
                return false;
            if (!object.Equals(offerDisplayID, other.offerDisplayID))
                return false;
            if (!object.Equals(vipLevel, other.vipLevel))
                return false;
            if (!object.Equals(numRecurringDeliveriesDelivered, other.numRecurringDeliveriesDelivered))
                return false;
            if (!object.Equals(numRecurringDeliveries, other.numRecurringDeliveries))
                return false;
            if (!object.Equals(leaderboardLevel, other.leaderboardLevel))
                return false;
            if (!object.Equals(hasGuildWarParticipants, other.hasGuildWarParticipants))
                return false;
            // The list goes through the helper because object.Equals on two List instances would
            // only compare references.
            if (!RxNetMessageBase.Equals(guildWarParticipants, other.guildWarParticipants))
                return false;
            if (!object.Equals(sourceID, other.sourceID))
                return false;
            return true;
        }

        public override int GetHashCode()
        {
            // Seeds the hash from the base so that inherited fields are part of it too.
            int hash = base.GetHashCode();
            // Each step multiplies by 23 and adds the next field's hash, so the order of these
            // lines changes the result, and in the default unchecked context the arithmetic wraps
            // on overflow instead of throwing.
            hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(senderAccountName);
            hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(senderAccountGukey);
            hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(voucherType);
            hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(itemQuantity);
            hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(serializedItemJSON);
            hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(expirationTime);
            hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(iconName);
            hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(subjectStringID);
            hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(accountLevel);
            hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(offerDisplayID);
            hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(vipLevel);
            hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(numRecurringDeliveriesDelivered);
            hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(numRecurringDeliveries);
            hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(leaderboardLevel);
            hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(hasGuildWarParticipants);
            hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(guildWarParticipants);
            hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(sourceID);
            return hash;
        }
    }
}
