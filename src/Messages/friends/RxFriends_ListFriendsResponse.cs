/*
 * Carries a server's friends-list reply: the friend entries, two per-day limits, two rollover
 * timestamps and two per-day ID lists. ToBinary and FromBinary walk the fields in one shared wire
 * order, which differs from the declaration order, and GetBinarySize totals the byte sizes of
 * those same fields. Every date and friend entry is sized, written and read with the
 * __referenceDate passed in. Equals, GetHashCode and ToString cover the base class fields plus all
 * seven fields declared here.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Engine.Network;

namespace Messages.friends
{
    public class RxFriends_ListFriendsResponse : Messages.message.RxServerResponse, IEquatable<RxFriends_ListFriendsResponse>
    {
        /// <summary>
        /// Non-null after construction; FromBinary replaces it with the list that Read_object_array
        /// returns.
        /// </summary>
        public List<RxFriends_FriendInfo> friends;
        public int maxNumFriends;
        public int maxHeroUsage;
        public DateTime lastGiftRollover;
        public DateTime lastHeroUsedRollover;
        public List<string> giftsRecipientsForDay;
        public List<string> heroUsedFriendIDsForDay;

        /// <summary>
        /// Returned by Id to identify this message type.
        /// </summary>
        public const ushort messageId = 17899;
        /// <summary>
        /// False because the lists and strings vary in length, so GetBinarySize must be computed
        /// for each instance.
        /// </summary>
        public const bool fixedSize = false;

        public RxFriends_ListFriendsResponse()
        {
            // The lists start empty rather than null, so a new instance can be sized, written,
            // compared and hashed before any field is set.
            friends = new List<RxFriends_FriendInfo>();
            giftsRecipientsForDay = new List<string>();
            heroUsedFriendIDsForDay = new List<string>();
        }

        public override bool IsFixedSize
        {
            get
            {
                return fixedSize;
            }
        }

        public override int GetBinarySize(DateTime __referenceDate)
        {
            int result = 0;
            result += base.GetBinarySize(__referenceDate);
            // Sizes are summed in a different order from ToBinary, which is harmless because only
            // the total is returned.
            result += RxNetMessageBase.GetSize_object_array<RxFriends_FriendInfo>(this.friends, __referenceDate);
            result += RxNetMessageBase.GetSize_RxDate(this.lastGiftRollover, __referenceDate);
            result += RxNetMessageBase.GetSize_String_array(this.giftsRecipientsForDay);
            result += RxNetMessageBase.GetSize_RxDate(this.lastHeroUsedRollover, __referenceDate);
            result += RxNetMessageBase.GetSize_String_array(this.heroUsedFriendIDsForDay);
            // Accounts for maxNumFriends and maxHeroUsage, which ToBinary writes as two 4-byte
            // int32 values.
            result += 8;
            return result;
        }

        public override ushort Id
        {
            get
            {
                return messageId;
            }
        }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            base.ToBinary(__data, __referenceDate);
            // The wire order after the base fields is friends, lastHeroUsedRollover, maxHeroUsage,
            // maxNumFriends, giftsRecipientsForDay, lastGiftRollover, heroUsedFriendIDsForDay.
            // FromBinary reads in exactly this order, so reordering one side alone misaligns every
            // field after the change.
            RxNetMessageBase.Write_object_array<RxFriends_FriendInfo>(__data, this.friends, __referenceDate);
            RxNetMessageBase.Write_RxDate(__data, this.lastHeroUsedRollover, __referenceDate);
            RxNetMessageBase.Write_int32(__data, this.maxHeroUsage);
            RxNetMessageBase.Write_int32(__data, this.maxNumFriends);
            RxNetMessageBase.Write_String_array(__data, this.giftsRecipientsForDay);
            RxNetMessageBase.Write_RxDate(__data, this.lastGiftRollover, __referenceDate);
            RxNetMessageBase.Write_String_array(__data, this.heroUsedFriendIDsForDay);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            base.FromBinary(__data, __referenceDate);
            // Mirrors ToBinary step for step, starting right after the base class fields have been
            // consumed.
            this.friends = RxNetMessageBase.Read_object_array<RxFriends_FriendInfo>(__data, __referenceDate);
            this.lastHeroUsedRollover = RxNetMessageBase.Read_RxDate(__data, __referenceDate);
            this.maxHeroUsage = RxNetMessageBase.Read_int32(__data);
            this.maxNumFriends = RxNetMessageBase.Read_int32(__data);
            this.giftsRecipientsForDay = RxNetMessageBase.Read_String_array(__data);
            this.lastGiftRollover = RxNetMessageBase.Read_RxDate(__data, __referenceDate);
            this.heroUsedFriendIDsForDay = RxNetMessageBase.Read_String_array(__data);
        }

        public override string ToString() 
        { 
            // The fields are listed in display order, which matches neither the declaration order
            // nor the wire order.
            return
                "{ " +
                base.ToString() +
                "maxNumFriends = " + NullableToString(maxNumFriends) + "; " +
                "maxHeroUsage = " + NullableToString(maxHeroUsage) + "; " +
                "friends = " + NullableToString(this.friends) + "; " +
                "lastGiftRollover = " + NullableToString(lastGiftRollover) + "; " +
                "giftsRecipientsForDay = " + NullableToString(giftsRecipientsForDay) + "; " +
                "lastHeroUsedRollover = " + NullableToString(lastHeroUsedRollover) + "; " +
                "heroUsedFriendIDsForDay = " + NullableToString(heroUsedFriendIDsForDay) + "; " +
                "}";
        }

        public override bool Equals(object obj) 
        {
            // A null obj or an object of another type fails the is test, so the result is false.
            if (obj is RxFriends_ListFriendsResponse)
            {
                return Equals((RxFriends_ListFriendsResponse)obj);
            }
                        
            return false;
        }

        public bool Equals(RxFriends_ListFriendsResponse other)
        {      
            // The base class fields are compared first, and the method returns false at the first
            // field that differs.
            if (base.Equals(other) == false)
            {
                return false;
            }
            
            if (object.Equals(this.maxNumFriends, other.maxNumFriends) == false) 
            {
                return false;
            }
            if (object.Equals(this.maxHeroUsage, other.maxHeroUsage) == false) 
            {
                return false;
            }
            // This and the other list checks compare item by item.
            if (RxNetMessageBase.Equals(this.friends, other.friends) == false) 
            {
                return false;
            }
            // DateTime equality compares ticks only, so two dates with the same ticks but a
            // different Kind count as equal.
            if (object.Equals(this.lastGiftRollover, other.lastGiftRollover) == false) 
            {
                return false;
            }
            if (RxNetMessageBase.Equals(this.giftsRecipientsForDay, other.giftsRecipientsForDay) == false) 
            {
                return false;
            }
            if (object.Equals(this.lastHeroUsedRollover, other.lastHeroUsedRollover) == false) 
            {
                return false;
            }
            if (RxNetMessageBase.Equals(this.heroUsedFriendIDsForDay, other.heroUsedFriendIDsForDay) == false) 
            {
                return false;
            }            
            return true; 
        }

        public override int GetHashCode()
        {
            // Combines each field with the multiply-by-23 scheme, for example hash 1 then field
            // hash 5 gives 1 * 23 + 5 = 28. Lists are hashed item by item, which keeps this
            // consistent with Equals.
            int hash = base.GetHashCode();
            hash = hash * 23 + NullableGetHashCode(maxNumFriends);
            hash = hash * 23 + NullableGetHashCode(maxHeroUsage);
            hash = hash * 23 + NullableGetHashCode(friends);
            hash = hash * 23 + NullableGetHashCode(lastGiftRollover);
            hash = hash * 23 + NullableGetHashCode(giftsRecipientsForDay);
            hash = hash * 23 + NullableGetHashCode(lastHeroUsedRollover);
            hash = hash * 23 + NullableGetHashCode(heroUsedFriendIDsForDay);
            return hash;
        }
    }
}
