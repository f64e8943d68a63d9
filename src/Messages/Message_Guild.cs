/*
 * Defines the guild network messages, each as a class that turns its public fields into bytes and
 * back using the Write_/Read_/GetSize_ helpers it inherits. Every class supplies a wire Id, a byte
 * size and a fixed-size flag, plus ToBinary and FromBinary, which must handle the same fields in
 * the same order. Each class also gives value equality, hashing and a debug ToString. Classes
 * holding only their own fields derive from RxNetMessageBase. Those deriving from
 * message.RxServerResponse write and read the base's fields before their own, so both ends agree
 * on that prefix. The reference date is never used by the fields declared here; it is only handed
 * to base, nested and array serializers.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Engine.Network;

namespace Messages
{
    namespace guild
    {
        /// <summary>
        /// Carries one membership status encoded as a single byte, so its size never depends on
        /// content and IsFixedSize can report true.
        /// </summary>
        public class RxGuild_GuildMembershipChangedMessage : RxNetMessageBase, IEquatable<RxGuild_GuildMembershipChangedMessage>
        {
            /// <summary>
            /// ToBinary casts this enum to byte, so only values that fit in one byte come back
            /// unchanged after a round trip.
            /// </summary>
            public RxGuild_MembershipChangedStatus membershipChangedStatus;

            /// <summary>
            /// The Id property repeats this number as a literal rather than reading the constant,
            /// so changing one means changing the other by hand.
            /// </summary>
            public const UInt16 messageId = 62504;
            /// <summary>
            /// One byte, matching the single Write_uint8 in ToBinary; if a field is added, both
            /// this constant and the fixed-size flags must be revisited.
            /// </summary>
            public const int binarySize = 1;
            public const bool fixedSize = true;

            public RxGuild_GuildMembershipChangedMessage(){}

            public override bool IsFixedSize {get{return true;}}
            public override int GetBinarySize(DateTime __referenceDate)
            {
                return binarySize;
            }
            public override UInt16 Id {get{return 62504;}}

            public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
            {
                Write_uint8(__data, (byte)membershipChangedStatus);
            }
            public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
            {
                // The byte is cast back with no range check, so a value the enum does not define
                // is kept as an undefined enum value rather than rejected.
                membershipChangedStatus = (RxGuild_MembershipChangedStatus)Read_uint8(__data);
            }

            public override string ToString()
            {
                return ("{ membershipChangedStatus = " + NullableToString(membershipChangedStatus)
                        + "; }");
            }
            /// <summary>
            /// The is test fails for null and for unrelated types, so both give false; an instance
            /// of a derived type passes and is compared on this class's field only.
            /// </summary>
            public override bool Equals(object obj)
            {
                if (obj is RxGuild_GuildMembershipChangedMessage)
                {
                    return Equals((RxGuild_GuildMembershipChangedMessage)obj);
                }
                return false;
            }
            public bool Equals(RxGuild_GuildMembershipChangedMessage other)
            {
                // Only the status decides equality, and GetHashCode hashes that same field, so
                // equal messages always hash alike.
                if (!Equals(membershipChangedStatus,other.membershipChangedStatus)) {return false;}

                return true;
            }
            public override int GetHashCode()
            {
                // unchecked lets the multiply-add wrap on overflow instead of throwing; with a
                // field hash of h the result is 17 * 23 + h, that is 391 + h.
                unchecked
                {
                    int __result = 17;
                    __result = __result * 23 + NullableGetHashCode(membershipChangedStatus);
                    return __result;
                }
            }
        }
    }
    namespace guild
    {
        /// <summary>
        /// Carries the guild's XP total as one int32, so every instance is exactly four bytes on
        /// the wire.
        /// </summary>
        public class RxGuild_GuildXPUpdateMessage : RxNetMessageBase, IEquatable<RxGuild_GuildXPUpdateMessage>
        {
            public int guildXPTotal;

            public const UInt16 messageId = 47320;
            /// <summary>
            /// Four bytes for the single Write_int32 in ToBinary.
            /// </summary>
            public const int binarySize = 4;
            public const bool fixedSize = true;

            public RxGuild_GuildXPUpdateMessage(){}

            public override bool IsFixedSize {get{return true;}}
            public override int GetBinarySize(DateTime __referenceDate)
            {
                return binarySize;
            }
            /// <summary>
            /// Hard-coded to the same value as messageId; the two must be kept equal by hand.
            /// </summary>
            public override UInt16 Id {get{return 47320;}}

            public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
            {
                Write_int32(__data,guildXPTotal);
            }
            public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
            {
                // Reads back exactly the four bytes ToBinary wrote, so the stream is left
                // positioned just after this message's payload.
                guildXPTotal = Read_int32(__data);
            }

            public override string ToString()
            {
                return ("{ guildXPTotal = " + NullableToString(guildXPTotal)
                        + "; }");
            }
            public override bool Equals(object obj)
            {
                if (obj is RxGuild_GuildXPUpdateMessage)
                {
                    return Equals((RxGuild_GuildXPUpdateMessage)obj);
                }
                return false;
            }
            public bool Equals(RxGuild_GuildXPUpdateMessage other)
            {
                if (!Equals(guildXPTotal,other.guildXPTotal)) {return false;}

                return true;
            }
            public override int GetHashCode()
            {
                unchecked
                {
                    int __result = 17;
                    // Worked example: if the field's hash is 5, the result is 17 * 23 + 5 = 396.
                    __result = __result * 23 + NullableGetHashCode(guildXPTotal);
                    return __result;
                }
            }
        }
    }
    namespace guild
    {
        /// <summary>
        /// Carries one guild ID string; the size depends on that string, so the message is
        /// variable-sized.
        /// </summary>
        public class RxGuild_JoinGuildRequest : RxNetMessageBase, IEquatable<RxGuild_JoinGuildRequest>
        {
            public string guildID;

            public const UInt16 messageId = 13327;
            public const bool fixedSize = false;

            public RxGuild_JoinGuildRequest(){}

            public override bool IsFixedSize {get{return false;}}
            public override int GetBinarySize(DateTime __referenceDate)
            {
                // The size is computed from the current guildID, so it is valid only once the
                // field holds the value that ToBinary will write.
                return GetSize_String(guildID);
            }
            public override UInt16 Id {get{return 13327;}}

            public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
            {
                Write_String(__data, guildID);
            }
            public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
            {
                // Replaces guildID with whatever string the stream holds; nothing here validates
                // it.
                guildID = Read_String(__data);
            }

            public override string ToString()
            {
                return ("{ guildID = " + NullableToString(guildID)
                        + "; }");
            }
            public override bool Equals(object obj)
            {
                if (obj is RxGuild_JoinGuildRequest)
                {
                    return Equals((RxGuild_JoinGuildRequest)obj);
                }
                return false;
            }
            public bool Equals(RxGuild_JoinGuildRequest other)
            {
                if (!Equals(guildID,other.guildID)) {return false;}

                return true;
            }
            public override int GetHashCode()
            {
                unchecked
                {
                    int __result = 17;
                    __result = __result * 23 + NullableGetHashCode(guildID);
                    return __result;
                }
            }
        }
    }
    namespace guild
    {
        /// <summary>
        /// Adds no fields of its own. Size, bytes, text, equality and hash all come from
        /// message.RxServerResponse, so on the wire it differs from other responses only by its Id.
        /// </summary>
        public class RxGuild_JoinGuildResponse : message.RxServerResponse, IEquatable<RxGuild_JoinGuildResponse>
        {

            public const UInt16 messageId = 30484;
            public const bool fixedSize = false;

            public RxGuild_JoinGuildResponse(){}

            public override bool IsFixedSize {get{return false;}}
            public override int GetBinarySize(DateTime __referenceDate)
            {
                return base.GetBinarySize(__referenceDate);
            }
            /// <summary>
            /// Reads the messageId constant, so unlike the fixed-size messages above there is no
            /// second literal to keep in sync.
            /// </summary>
            public override UInt16 Id {get{return messageId;}}

            public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
            {
                base.ToBinary(__data,__referenceDate);
            }
            public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
            {
                base.FromBinary(__data,__referenceDate);
            }

            public override string ToString()
            {
                return ("{ " + base.ToString()
                        + "}");
            }
            public override bool Equals(object obj)
            {
                if (obj is RxGuild_JoinGuildResponse)
                {
                    return Equals((RxGuild_JoinGuildResponse)obj);
                }
                return false;
            }
            public bool Equals(RxGuild_JoinGuildResponse other)
            {
                // Equality is decided entirely by the base response's comparison.
                if (!base.Equals(other)) {return false;}

                return true;
            }
            public override int GetHashCode()
            {
                unchecked
                {
                    // The hash is the base's hash unchanged, which matches an equality that
                    // compares only base fields.
                    int __result = base.GetHashCode();
                    return __result;
                }
            }
        }
    }
    namespace guild
    {
        /// <summary>
        /// Reports a guild XP change together with a reward definition; the reward part has no
        /// fixed length, so the whole message is variable-sized.
        /// </summary>
        public class RxGuild_LevelUpMessage : RxNetMessageBase, IEquatable<RxGuild_LevelUpMessage>
        {
            public int previousGuildXp;
            public int newGuildXp;
            /// <summary>
            /// Created up front, and FromBinary fills this object in place rather than replacing
            /// it, so a decoded message reuses the same reward instance.
            /// </summary>
            public reward.RxReward_RewardDefinition rewards = new reward.RxReward_RewardDefinition();

            public const UInt16 messageId = 30617;
            public const bool fixedSize = false;

            public RxGuild_LevelUpMessage(){}

            public override bool IsFixedSize {get{return false;}}
            public override int GetBinarySize(DateTime __referenceDate)
            {
                // The 8 covers the two int32 XP fields; for example, if rewards needs 20 bytes,
                // the message needs 28.
                return rewards.GetBinarySize(__referenceDate) + 8;
            }
            public override UInt16 Id {get{return messageId;}}

            public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
            {
                // The wire order is rewards, then previousGuildXp, then newGuildXp, which differs
                // from the declaration order; FromBinary reads in the same order, and any change
                // has to alter both methods together.
                rewards.ToBinary(__data,__referenceDate);
                Write_int32(__data,previousGuildXp);
                Write_int32(__data,newGuildXp);
            }
            public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
            {
                // Fills the existing rewards object before the two XP values are read, mirroring
                // the order in ToBinary.
                rewards.FromBinary(__data,__referenceDate);
                previousGuildXp = Read_int32(__data);
                newGuildXp = Read_int32(__data);
            }

            public override string ToString()
            {
                return ("{ previousGuildXp = " + NullableToString(previousGuildXp)
                        + "; newGuildXp = " + NullableToString(newGuildXp)
                        + "; rewards = " + NullableToString(rewards)
                        + "; }");
            }
            public override bool Equals(object obj)
            {
                if (obj is RxGuild_LevelUpMessage)
                {
                    return Equals((RxGuild_LevelUpMessage)obj);
                }
                return false;
            }
            public bool Equals(RxGuild_LevelUpMessage other)
            {
                if (!Equals(previousGuildXp,other.previousGuildXp)) {return false;}
                if (!Equals(newGuildXp,other.newGuildXp)) {return false;}
                // Rewards are compared through their own equality, so two level-ups with the same
                // XP values but different rewards are not equal.
                if (!Equals(rewards,other.rewards)) {return false;}

                return true;
            }
            public override int GetHashCode()
            {
                unchecked
                {
                    // Each field is folded in as result * 23 + hash in a fixed order; reordering
                    // these steps changes every hash value but not equality.
                    int __result = 17;
                    __result = __result * 23 + NullableGetHashCode(previousGuildXp);
                    __result = __result * 23 + NullableGetHashCode(newGuildXp);
                    __result = __result * 23 + NullableGetHashCode(rewards);
                    return __result;
                }
            }
        }
    }
    namespace guild
    {
        /// <summary>
        /// Carries a list of grade changes written as an object array; its size depends on how many
        /// entries there are and on each entry's encoded size.
        /// </summary>
        public class RxGuild_ManageGuildMembersGradeRequest : RxNetMessageBase, IEquatable<RxGuild_ManageGuildMembersGradeRequest>
        {
            /// <summary>
            /// Starts as an empty list so callers can add changes straight away.
            /// </summary>
            public List<RxGuildGradeChange> changes = new List<RxGuildGradeChange>();

            public const UInt16 messageId = 16934;
            public const bool fixedSize = false;

            public RxGuild_ManageGuildMembersGradeRequest(){}

            public override bool IsFixedSize {get{return false;}}
            public override int GetBinarySize(DateTime __referenceDate)
            {
                // Delegates the sizing to GetSize_object_array, which receives the reference date
                // because each element's own size may depend on it.
                return GetSize_object_array(changes, __referenceDate);
            }
            public override UInt16 Id {get{return messageId;}}

            public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
            {
                Write_object_array(__data,changes,__referenceDate);
            }
            public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
            {
                // Assigns a new list read from the stream, so any reference to the previous list
                // held elsewhere does not see the decoded changes.
                changes = Read_object_array<RxGuildGradeChange>(__data, __referenceDate);
            }

            public override string ToString()
            {
                return ("{ changes = " + NullableToString(changes)
                        + "; }");
            }
            public override bool Equals(object obj)
            {
                if (obj is RxGuild_ManageGuildMembersGradeRequest)
                {
                    return Equals((RxGuild_ManageGuildMembersGradeRequest)obj);
                }
                return false;
            }
            public bool Equals(RxGuild_ManageGuildMembersGradeRequest other)
            {
                if (!Equals(changes,other.changes)) {return false;}

                return true;
            }
            public override int GetHashCode()
            {
                unchecked
                {
                    int __result = 17;
                    __result = __result * 23 + NullableGetHashCode(changes);
                    return __result;
                }
            }
        }
    }
    namespace guild
    {
        /// <summary>
        /// Extends the base server response with the list of grade changes that were allowed,
        /// written after the base fields.
        /// </summary>
        public class RxGuild_ManageGuildMembersGradeResponse : message.RxServerResponse, IEquatable<RxGuild_ManageGuildMembersGradeResponse>
        {
            public List<RxGuildGradeChange> changesAllowed = new List<RxGuildGradeChange>();

            public const UInt16 messageId = 10405;
            public const bool fixedSize = false;

            public RxGuild_ManageGuildMembersGradeResponse(){}

            public override bool IsFixedSize {get{return false;}}
            public override int GetBinarySize(DateTime __referenceDate)
            {
                // Base size plus array size, in the same order that ToBinary writes them.
                return base.GetBinarySize(__referenceDate) + GetSize_object_array(changesAllowed, __referenceDate);
            }
            public override UInt16 Id {get{return messageId;}}

            public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
            {
                // The base fields go first and FromBinary reads them first; swapping the order in
                // only one of the two methods would shift every later byte.
                base.ToBinary(__data,__referenceDate);
                Write_object_array(__data,changesAllowed,__referenceDate);
            }
            public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
            {
                base.FromBinary(__data,__referenceDate);
                changesAllowed = Read_object_array<RxGuildGradeChange>(__data, __referenceDate);
            }

            public override string ToString()
            {
                return ("{ " + base.ToString()
                        + "changesAllowed = " + NullableToString(changesAllowed)
                        + "; }");
            }
            public override bool Equals(object obj)
            {
                if (obj is RxGuild_ManageGuildMembersGradeResponse)
                {
                    return Equals((RxGuild_ManageGuildMembersGradeResponse)obj);
                }
                return false;
            }
            public bool Equals(RxGuild_ManageGuildMembersGradeResponse other)
            {
                if (!base.Equals(other)) {return false;}
                if (!Equals(changesAllowed,other.changesAllowed)) {return false;}

                return true;
            }
            public override int GetHashCode()
            {
                unchecked
                {
                    // Seeded with the base hash instead of 17, so base fields and changesAllowed
                    // both affect the result.
                    int __result = base.GetHashCode();
                    __result = __result * 23 + NullableGetHashCode(changesAllowed);
                    return __result;
                }
            }
        }
    }
    namespace guild
    {
        /// <summary>
        /// Carries an accept-or-reject flag plus the player IDs it applies to.
        /// </summary>
        public class RxGuild_ManageGuildRequestsRequest : RxNetMessageBase, IEquatable<RxGuild_ManageGuildRequestsRequest>
        {
            public bool accept;
            public List<string> playerIDs = new List<string>();

            public const UInt16 messageId = 14886;
            public const bool fixedSize = false;

            public RxGuild_ManageGuildRequestsRequest(){}

            public override bool IsFixedSize {get{return false;}}
            public override int GetBinarySize(DateTime __referenceDate)
            {
                // The + 1 counts the accept flag, which ToBinary writes before the string array.
                return GetSize_String_array(playerIDs) + 1;
            }
            public override UInt16 Id {get{return messageId;}}

            public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
            {
                // The flag is written first and FromBinary reads it first; the array follows in
                // both.
                Write_boolean(__data, accept);
                Write_String_array(__data, playerIDs);
            }
            public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
            {
                accept = Read_boolean(__data);
                playerIDs = Read_String_array(__data);
            }

            public override string ToString()
            {
                return ("{ accept = " + NullableToString(accept)
                        + "; playerIDs = " + NullableToString(playerIDs)
                        + "; }");
            }
            public override bool Equals(object obj)
            {
                if (obj is RxGuild_ManageGuildRequestsRequest)
                {
                    return Equals((RxGuild_ManageGuildRequestsRequest)obj);
                }
                return false;
            }
            public bool Equals(RxGuild_ManageGuildRequestsRequest other)
            {
                if (!Equals(accept,other.accept)) {return false;}
                // Both the flag and the ID list must match for two requests to be equal.
                if (!Equals(playerIDs,other.playerIDs)) {return false;}

                return true;
            }
            public override int GetHashCode()
            {
                unchecked
                {
                    int __result = 17;
                    __result = __result * 23 + NullableGetHashCode(accept);
                    __result = __result * 23 + NullableGetHashCode(playerIDs);
                    return __result;
                }
            }
        }
    }
    namespace guild
    {
        /// <summary>
        /// Extends the base server response with the IDs of the players the request affected.
        /// </summary>
        public class RxGuild_ManageGuildRequestsResponse : message.RxServerResponse, IEquatable<RxGuild_ManageGuildRequestsResponse>
        {
            public List<string> playerIDsAffected = new List<string>();

            public const UInt16 messageId = 6752;
            public const bool fixedSize = false;

            public RxGuild_ManageGuildRequestsResponse(){}

            public override bool IsFixedSize {get{return false;}}
            public override int GetBinarySize(DateTime __referenceDate)
            {
                // Base size plus the encoded size of the ID array, in the same order as the
                // writes.
                return base.GetBinarySize(__referenceDate) + GetSize_String_array(playerIDsAffected);
            }
            public override UInt16 Id {get{return messageId;}}

            public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
            {
                // The base fields come first, then the string array; FromBinary reads them in the
                // same order.
                base.ToBinary(__data,__referenceDate);
                Write_String_array(__data, playerIDsAffected);
            }
            public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
            {
                base.FromBinary(__data,__referenceDate);
                // Replaces the list with the one decoded from the stream.
                playerIDsAffected = Read_String_array(__data);
            }

            public override string ToString()
            {
                return ("{ " + base.ToString()
                        + "playerIDsAffected = " + NullableToString(playerIDsAffected)
                        + "; }");
            }
            public override bool Equals(object obj)
            {
                if (obj is RxGuild_ManageGuildRequestsResponse)
                {
                    return Equals((RxGuild_ManageGuildRequestsResponse)obj);
                }
                return false;
            }
            public bool Equals(RxGuild_ManageGuildRequestsResponse other)
            {
                if (!base.Equals(other)) {return false;}
                if (!Equals(playerIDsAffected,other.playerIDsAffected)) {return false;}

                return true;
            }
            public override int GetHashCode()
            {
                unchecked
                {
                    int __result = base.GetHashCode();
                    // Combines the base hash with the ID list's hash, mirroring the two checks in
                    // Equals.
                    __result = __result * 23 + NullableGetHashCode(playerIDsAffected);
                    return __result;
                }
            }
        }
    }
    namespace guild
    {
        /// <summary>
        /// Carries only the list of player IDs to remove, so its size is exactly the encoded size
        /// of that string array.
        /// </summary>
        public class RxGuild_RemoveGuildMembersRequest : RxNetMessageBase, IEquatable<RxGuild_RemoveGuildMembersRequest>
        {
            /// <summary>
            /// Starts empty so IDs can be added before sending.
            /// </summary>
            public List<string> playerIDs = new List<string>();

            public const UInt16 messageId = 22320;
            public const bool fixedSize = false;

            public RxGuild_RemoveGuildMembersRequest(){}

            public override bool IsFixedSize {get{return false;}}
            public override int GetBinarySize(DateTime __referenceDate)
            {
                return GetSize_String_array(playerIDs);
            }
            public override UInt16 Id {get{return messageId;}}

            public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
            {
                Write_String_array(__data, playerIDs);
            }
            public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
            {
                // The decoded array replaces the list instance rather than being merged into it.
                playerIDs = Read_String_array(__data);
            }

            public override string ToString()
            {
                return ("{ playerIDs = " + NullableToString(playerIDs)
                        + "; }");
            }
            public override bool Equals(object obj)
            {
                if (obj is RxGuild_RemoveGuildMembersRequest)
                {
                    return Equals((RxGuild_RemoveGuildMembersRequest)obj);
                }
                return false;
            }
            public bool Equals(RxGuild_RemoveGuildMembersRequest other)
            {
                if (!Equals(playerIDs,other.playerIDs)) {return false;}

                return true;
            }
            public override int GetHashCode()
            {
                unchecked
                {
                    int __result = 17;
                    __result = __result * 23 + NullableGetHashCode(playerIDs);
                    return __result;
                }
            }
        }
    }
    namespace guild
    {
        /// <summary>
        /// Extends the base server response with the IDs of the players who were removed.
        /// </summary>
        public class RxGuild_RemoveGuildMembersResponse : message.RxServerResponse, IEquatable<RxGuild_RemoveGuildMembersResponse>
        {
            public List<string> playerIDsRemoved = new List<string>();

            public const UInt16 messageId = 41270;
            public const bool fixedSize = false;

            public RxGuild_RemoveGuildMembersResponse(){}

            public override bool IsFixedSize {get{return false;}}
            public override int GetBinarySize(DateTime __referenceDate)
            {
                // Base size plus the array size, consistent with ToBinary writing the base first.
                return base.GetBinarySize(__referenceDate) + GetSize_String_array(playerIDsRemoved);
            }
            public override UInt16 Id {get{return messageId;}}

            public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
            {
                base.ToBinary(__data,__referenceDate);
                Write_String_array(__data, playerIDsRemoved);
            }
            public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
            {
                base.FromBinary(__data,__referenceDate);
                // Reads the base part before the ID array, mirroring ToBinary.
                playerIDsRemoved = Read_String_array(__data);
            }

            public override string ToString()
            {
                return ("{ " + base.ToString()
                        + "playerIDsRemoved = " + NullableToString(playerIDsRemoved)
                        + "; }");
            }
            public override bool Equals(object obj)
            {
                if (obj is RxGuild_RemoveGuildMembersResponse)
                {
                    return Equals((RxGuild_RemoveGuildMembersResponse)obj);
                }
                return false;
            }
            public bool Equals(RxGuild_RemoveGuildMembersResponse other)
            {
                if (!base.Equals(other)) {return false;}
                if (!Equals(playerIDsRemoved,other.playerIDsRemoved)) {return false;}

                return true;
            }
            public override int GetHashCode()
            {
                unchecked
                {
                    // Starts from the base hash so base fields and the removed IDs both
                    // contribute.
                    int __result = base.GetHashCode();
                    __result = __result * 23 + NullableGetHashCode(playerIDsRemoved);
                    return __result;
                }
            }
        }
    }
    namespace guild
    {
        /// <summary>
        /// Carries one announcement string; as with the other single-string requests, its size
        /// follows the string.
        /// </summary>
        public class RxGuild_SetAnnouncementRequest : RxNetMessageBase, IEquatable<RxGuild_SetAnnouncementRequest>
        {
            public string announcement;

            public const UInt16 messageId = 15905;
            public const bool fixedSize = false;

            public RxGuild_SetAnnouncementRequest(){}

            public override bool IsFixedSize {get{return false;}}
            public override int GetBinarySize(DateTime __referenceDate)
            {
                // Must be called after the announcement is set, since the size is taken from the
                // current value.
                return GetSize_String(announcement);
            }
            public override UInt16 Id {get{return messageId;}}

            public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
            {
                Write_String(__data, announcement);
            }
            public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
            {
                // Overwrites the announcement with the decoded string.
                announcement = Read_String(__data);
            }

            public override string ToString()
            {
                return ("{ announcement = " + NullableToString(announcement)
                        + "; }");
            }
            public override bool Equals(object obj)
            {
                if (obj is RxGuild_SetAnnouncementRequest)
                {
                    return Equals((RxGuild_SetAnnouncementRequest)obj);
                }
                return false;
            }
            public bool Equals(RxGuild_SetAnnouncementRequest other)
            {
                if (!Equals(announcement,other.announcement)) {return false;}

                return true;
            }
            public override int GetHashCode()
            {
                unchecked
                {
                    int __result = 17;
                    __result = __result * 23 + NullableGetHashCode(announcement);
                    return __result;
                }
            }
        }
    }
    namespace guild
    {
        /// <summary>
        /// Adds no fields; everything delegates to the base server response, so only the Id sets it
        /// apart.
        /// </summary>
        public class RxGuild_SetAnnouncementResponse : message.RxServerResponse, IEquatable<RxGuild_SetAnnouncementResponse>
        {

            public const UInt16 messageId = 60568;
            public const bool fixedSize = false;

            public RxGuild_SetAnnouncementResponse(){}

            public override bool IsFixedSize {get{return false;}}
            public override int GetBinarySize(DateTime __referenceDate)
            {
                return base.GetBinarySize(__referenceDate);
            }
            /// <summary>
            /// Reads the messageId constant, so the Id and the constant cannot drift apart.
            /// </summary>
            public override UInt16 Id {get{return messageId;}}

            public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
            {
                base.ToBinary(__data,__referenceDate);
            }
            public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
            {
                base.FromBinary(__data,__referenceDate);
            }

            public override string ToString()
            {
                return ("{ " + base.ToString()
                        + "}");
            }
            public override bool Equals(object obj)
            {
                if (obj is RxGuild_SetAnnouncementResponse)
                {
                    return Equals((RxGuild_SetAnnouncementResponse)obj);
                }
                return false;
            }
            public bool Equals(RxGuild_SetAnnouncementResponse other)
            {
                if (!base.Equals(other)) {return false;}

                return true;
            }
            public override int GetHashCode()
            {
                unchecked
                {
                    // The hash is the base's hash, consistent with an equality that checks only
                    // base fields.
                    int __result = base.GetHashCode();
                    return __result;
                }
            }
        }
    }
    namespace guild
    {
        /// <summary>
        /// Carries one emblem ID string, sized and written like the other single-string requests.
        /// </summary>
        public class RxGuild_SetEmblemRequest : RxNetMessageBase, IEquatable<RxGuild_SetEmblemRequest>
        {
            public string emblemID;

            public const UInt16 messageId = 35557;
            public const bool fixedSize = false;

            public RxGuild_SetEmblemRequest(){}

            public override bool IsFixedSize {get{return false;}}
            public override int GetBinarySize(DateTime __referenceDate)
            {
                // Size follows the current emblemID value.
                return GetSize_String(emblemID);
            }
            public override UInt16 Id {get{return messageId;}}

            public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
            {
                Write_String(__data, emblemID);
            }
            public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
            {
                // Overwrites emblemID with the decoded string.
                emblemID = Read_String(__data);
            }

            public override string ToString()
            {
                return ("{ emblemID = " + NullableToString(emblemID)
                        + "; }");
            }
            public override bool Equals(object obj)
            {
                if (obj is RxGuild_SetEmblemRequest)
                {
                    return Equals((RxGuild_SetEmblemRequest)obj);
                }
                return false;
            }
            public bool Equals(RxGuild_SetEmblemRequest other)
            {
                if (!Equals(emblemID,other.emblemID)) {return false;}

                return true;
            }
            public override int GetHashCode()
            {
                unchecked
                {
                    int __result = 17;
                    __result = __result * 23 + NullableGetHashCode(emblemID);
                    return __result;
                }
            }
        }
    }
    namespace guild
    {
        /// <summary>
        /// Adds no fields of its own; size, bytes, equality and hash are those of the base server
        /// response.
        /// </summary>
        public class RxGuild_SetEmblemResponse : message.RxServerResponse, IEquatable<RxGuild_SetEmblemResponse>
        {

            public const UInt16 messageId = 27760;
            public const bool fixedSize = false;

            public RxGuild_SetEmblemResponse(){}

            public override bool IsFixedSize {get{return false;}}
            public override int GetBinarySize(DateTime __referenceDate)
            {
                return base.GetBinarySize(__referenceDate);
            }
            public override UInt16 Id {get{return messageId;}}

            public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
            {
                base.ToBinary(__data,__referenceDate);
            }
            public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
            {
                base.FromBinary(__data,__referenceDate);
            }

            public override string ToString()
            {
                return ("{ " + base.ToString()
                        + "}");
            }
            public override bool Equals(object obj)
            {
                if (obj is RxGuild_SetEmblemResponse)
                {
                    return Equals((RxGuild_SetEmblemResponse)obj);
                }
                return false;
            }
            public bool Equals(RxGuild_SetEmblemResponse other)
            {
                // Equality rests entirely on the base comparison.
                if (!base.Equals(other)) {return false;}

                return true;
            }
            public override int GetHashCode()
            {
                unchecked
                {
                    int __result = base.GetHashCode();
                    return __result;
                }
            }
        }
    }
    namespace guild
    {
        /// <summary>
        /// Carries one motto string; the size, the write and the read all go through the string
        /// helpers.
        /// </summary>
        public class RxGuild_SetMottoRequest : RxNetMessageBase, IEquatable<RxGuild_SetMottoRequest>
        {
            public string motto;

            public const UInt16 messageId = 48253;
            public const bool fixedSize = false;

            public RxGuild_SetMottoRequest(){}

            public override bool IsFixedSize {get{return false;}}
            public override int GetBinarySize(DateTime __referenceDate)
            {
                // Computed from the current motto, so set the field before asking for the size.
                return GetSize_String(motto);
            }
            public override UInt16 Id {get{return messageId;}}

            public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
            {
                Write_String(__data, motto);
            }
            public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
            {
                // Overwrites motto with the decoded string.
                motto = Read_String(__data);
            }

            public override string ToString()
            {
                return ("{ motto = " + NullableToString(motto)
                        + "; }");
            }
            public override bool Equals(object obj)
            {
                if (obj is RxGuild_SetMottoRequest)
                {
                    return Equals((RxGuild_SetMottoRequest)obj);
                }
                return false;
            }
            public bool Equals(RxGuild_SetMottoRequest other)
            {
                if (!Equals(motto,other.motto)) {return false;}

                return true;
            }
            public override int GetHashCode()
            {
                unchecked
                {
                    int __result = 17;
                    // With a single field this is 17 * 23 + hash(motto), so equal mottos give
                    // equal hashes.
                    __result = __result * 23 + NullableGetHashCode(motto);
                    return __result;
                }
            }
        }
    }
}
