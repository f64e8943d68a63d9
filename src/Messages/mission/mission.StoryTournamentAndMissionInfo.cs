/*
 * Defines the binary messages and nested records used to begin quest, story and tournament
 * missions, continue a mission, and report hero damage and loot. Every class overrides
 * GetBinarySize, ToBinary and FromBinary from RxNetMessageBase. A sender writes the fields in a
 * fixed order and a receiver must read them back in exactly that order, because nothing in the
 * stream names a field. The three begin responses derive from RxServerResponse and write three
 * parts in order: the base response part, a one-byte fail reason, and a nested
 * RxMission_MissionInfo, which writes its RxMission_Ticket first. Equals and GetHashCode cover
 * every field that is serialized.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Engine.Network;

namespace Messages.mission
{
    /// <summary>
    ///  beginQuestMission Response
    /// </summary>
    public class RxMission_BeginQuestMissionResponse : Messages.message.RxServerResponse, IEquatable<RxMission_BeginQuestMissionResponse>
    {
        /// <summary>
        /// Returned through the Id override, so code holding only an RxNetMessageBase can still
        /// tell which message this instance is.
        /// </summary>
        public const ushort messageId = 0x2A2F;
        public override ushort Id { get { return messageId; } }
        /// <summary>
        /// False because the total depends on the base response part and on the strings inside
        /// missionInfo, so GetBinarySize must measure each instance.
        /// </summary>
        public const bool fixedSize = false;
        public override bool IsFixedSize { get { return fixedSize; } }

        /// <summary>
        /// Starts as an empty instance so that sizing, writing and reading can call into it
        /// directly. FromBinary fills this same object in place and does not replace it, so any
        /// outside reference to it sees the values read.
        /// </summary>
        public RxMission_MissionInfo missionInfo = new RxMission_MissionInfo();
        /// <summary>
        /// Travels as a single byte, so only enum values from 0 to 255 survive a write and read
        /// round trip. 0 is the value before anything is read.
        /// </summary>
        public RxMission_FailReasonCode failReasonCode = 0;

        public RxMission_BeginQuestMissionResponse()
        {
        }

        public override int GetBinarySize(DateTime __referenceDate)
        {
            // Adds the base response size, the mission info size (ticket plus two strings) and 1
            // byte for the fail reason. Because this is a plain sum, its order does not need to
            // follow the write order.
            int __result = base.GetBinarySize(__referenceDate) + missionInfo.GetBinarySize(__referenceDate);
            __result += 1; // failReasonCode
            return __result;
        }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            // The base part is written first, then the fail reason byte, then mission info, and
            // FromBinary reads in the same sequence. Moving any one of these steps without the
            // matching step there would shift every later field onto the wrong bytes.
            base.ToBinary(__data, __referenceDate);
            Write_uint8(__data, (Byte)failReasonCode);
            missionInfo.ToBinary(__data, __referenceDate);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            base.FromBinary(__data, __referenceDate);
            // The byte is cast straight to the enum with no range check, so a byte matching no
            // named member still becomes an enum value.
            failReasonCode = (RxMission_FailReasonCode)Read_uint8(__data);
            missionInfo.FromBinary(__data, __referenceDate);
        }

        public override string ToString()
        {
            string __result = "{ ";
            // The base response text is appended with no separator, and only then are this class's
            // own fields added.
            __result += String.Format("{0}", base.ToString());
            __result += String.Format("missionInfo = {0}; ", NullableToString(missionInfo));
            __result += String.Format("failReasonCode = {0}; ", NullableToString(failReasonCode));
            __result += "}";
            return __result;
        }

        public override bool Equals(System.Object obj)
        {
            // A null obj fails the is test, so null returns false here and never reaches the typed
            // overload.
            if (obj is RxMission_BeginQuestMissionResponse)
            {
                return Equals((RxMission_BeginQuestMissionResponse)obj);
            }
            else
            {
                return false;
            }
        }

        public bool Equals(RxMission_BeginQuestMissionResponse other)
        {
            // Base fields are compared first, and a mismatch there returns before the nested
            // mission info is looked at.
            if (!base.Equals(other))
            {
                return false;
            }
            // object.Equals calls the Equals override of the mission info, so two separate
            // instances with equal ticket, name and XML string count as equal.
            if (!object.Equals(missionInfo, other.missionInfo))
            {
                return false;
            }
            // Both enum values are boxed, and the comparison is by underlying value.
            if (!object.Equals(failReasonCode, other.failReasonCode))
            {
                return false;
            }
            return true;
        }

        public override int GetHashCode()
        {
            // Seeds the hash with the base hash and folds in each field with multiplier 23. For
            // example, base 5, mission info 2 and reason 1 give (5*23+2)*23+1 = 2692. Under the
            // default unchecked context, large products wrap instead of throwing.
            int hash = base.GetHashCode();
            hash = hash * 23 + NullableGetHashCode(missionInfo);
            hash = hash * 23 + NullableGetHashCode(failReasonCode);
            return hash;
        }
    }

    /// <summary>
    ///  beginStoryMission Request
    /// </summary>
    public class RxMission_BeginStoryMissionRequest : Engine.Network.RxNetMessageBase, IEquatable<RxMission_BeginStoryMissionRequest>
    {
        /// <summary>
        /// This request derives straight from RxNetMessageBase, so it has no base response part to
        /// size or write.
        /// </summary>
        public const ushort messageId = 0x1156;
        public override ushort Id { get { return messageId; } }
        public const bool fixedSize = false;
        public override bool IsFixedSize { get { return fixedSize; } }

        /// <summary>
        /// Both ID lists start empty rather than null, so a request built with the default
        /// constructor can be sized and written as two empty arrays.
        /// </summary>
        public List<RxGukey> characterIDs = new List<RxGukey>();
        /// <summary>
        /// An RxGukey always counts as 16 bytes in GetBinarySize. The same width appears as the
        /// fixed size of the continue request, whose only field is one key.
        /// </summary>
        public RxGukey airshipID = default;
        public List<RxGukey> allyIDs = new List<RxGukey>();
        /// <summary>
        /// The two string keys default to null. How null is measured and written is left to the
        /// shared string helpers, which must agree with Read_String for a round trip to work.
        /// </summary>
        public string regionKey = default;
        public string nodeKey = default;

        public RxMission_BeginStoryMissionRequest()
        {
        }

        public override int GetBinarySize(DateTime __referenceDate)
        {
            // The sizes are summed in a different order from the one ToBinary writes. Only the
            // total matters, but every written field must be counted exactly once.
            int __result = 0;
            __result += RxNetMessageBase.GetSize_String(regionKey); // regionKey
            __result += RxNetMessageBase.GetSize_String(nodeKey); // nodeKey
            __result += RxNetMessageBase.GetSize_RxGukey_array(characterIDs); // characterIDs
            __result += RxNetMessageBase.GetSize_RxGukey_array(allyIDs); // allyIDs
            __result += 16; // airshipID
            return __result;
        }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            // The stream order is characterIDs, airshipID, allyIDs, regionKey, nodeKey, which is
            // not the order of declaration. FromBinary reads in this same sequence, so the two
            // methods must change together.
            Write_RxGukey_array(__data, characterIDs);
            Write_RxGukey(__data, airshipID);
            Write_RxGukey_array(__data, allyIDs);
            Write_String(__data, regionKey);
            Write_String(__data, nodeKey);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            // Each list field is reassigned to whatever list the helper returns, so the list
            // created by the field initializer is not kept.
            characterIDs = Read_RxGukey_array(__data);
            airshipID = Read_RxGukey(__data);
            allyIDs = Read_RxGukey_array(__data);
            regionKey = Read_String(__data);
            nodeKey = Read_String(__data);
        }

        public override string ToString()
        {
            string __result = "{ ";
            // ToString lists the fields in declaration-independent display order. This order has
            // no effect on the stream.
            __result += String.Format("regionKey = {0}; ", NullableToString(regionKey));
            __result += String.Format("nodeKey = {0}; ", NullableToString(nodeKey));
            __result += String.Format("characterIDs = {0}; ", NullableToString<RxGukey>(characterIDs));
            __result += String.Format("allyIDs = {0}; ", NullableToString<RxGukey>(allyIDs));
            __result += String.Format("airshipID = {0}; ", NullableToString(airshipID));
            __result += "}";
            return __result;
        }

        public override bool Equals(System.Object obj)
        {
            if (obj is RxMission_BeginStoryMissionRequest)
            {
                return Equals((RxMission_BeginStoryMissionRequest)obj);
            }
            else
            {
                return false;
            }
        }

        public bool Equals(RxMission_BeginStoryMissionRequest other)
        {
            // Fields are checked one by one, and the first mismatch returns false. Strings
            // compared through object.Equals use an ordinal, case-sensitive comparison.
            if (!object.Equals(regionKey, other.regionKey))
            {
                return false;
            }
            if (!object.Equals(nodeKey, other.nodeKey))
            {
                return false;
            }
            // This compares the lists item by item.
            if (!RxNetMessageBase.Equals(characterIDs, other.characterIDs))
            {
                return false;
            }
            // The ally list is checked after the character list. Equal contents in a different
            // order still count as a mismatch if the helper compares position by position, as the
            // item-by-item rule implies.
            if (!RxNetMessageBase.Equals(allyIDs, other.allyIDs))
            {
                return false;
            }
            // The key is boxed and compared through RxGukey's own Equals.
            if (!object.Equals(airshipID, other.airshipID))
            {
                return false;
            }
            return true;
        }

        public override int GetHashCode()
        {
            // Seeds with 17 and folds in each field with multiplier 23. For example, if all five
            // field hashes were 0, the result would be 17*23^5 = 109417831, which still fits in an
            // int without wrapping.
            int hash = 17;
            hash = hash * 23 + NullableGetHashCode(regionKey);
            hash = hash * 23 + NullableGetHashCode(nodeKey);
            // List hashes come from NullableGetHashCode. For hashing to stay consistent with the
            // item-by-item Equals, that hash must depend only on the list items and not on the
            // list object itself.
            hash = hash * 23 + NullableGetHashCode(characterIDs);
            hash = hash * 23 + NullableGetHashCode(allyIDs);
            hash = hash * 23 + NullableGetHashCode(airshipID);
            return hash;
        }
    }

    /// <summary>
    ///  beginStoryMission Response
    /// </summary>
    public class RxMission_BeginStoryMissionResponse : Messages.message.RxServerResponse, IEquatable<RxMission_BeginStoryMissionResponse>
    {
        /// <summary>
        /// The layout is identical to the quest and tournament begin responses, so this identifier
        /// alone tells the three apart.
        /// </summary>
        public const ushort messageId = 0xE5C9;
        public override ushort Id { get { return messageId; } }
        public const bool fixedSize = false;
        public override bool IsFixedSize { get { return fixedSize; } }

        /// <summary>
        /// Filled in place by FromBinary, the same way as in the quest response.
        /// </summary>
        public RxMission_MissionInfo missionInfo = new RxMission_MissionInfo();
        public RxMission_FailReasonCode failReasonCode = 0;

        public RxMission_BeginStoryMissionResponse()
        {
        }

        public override int GetBinarySize(DateTime __referenceDate)
        {
            // Same sum as the quest response: base part, mission info, and one reason byte.
            int __result = base.GetBinarySize(__referenceDate) + missionInfo.GetBinarySize(__referenceDate);
            __result += 1; // failReasonCode
            return __result;
        }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            // Keeps the order base, reason byte, mission info. A reader that treats the three
            // begin responses alike depends on them sharing this order.
            base.ToBinary(__data, __referenceDate);
            Write_uint8(__data, (Byte)failReasonCode);
            missionInfo.ToBinary(__data, __referenceDate);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            base.FromBinary(__data, __referenceDate);
            // As in the quest response, any byte value is accepted as an enum value without
            // checking.
            failReasonCode = (RxMission_FailReasonCode)Read_uint8(__data);
            missionInfo.FromBinary(__data, __referenceDate);
        }

        public override string ToString()
        {
            string __result = "{ ";
            __result += String.Format("{0}", base.ToString());
            __result += String.Format("missionInfo = {0}; ", NullableToString(missionInfo));
            __result += String.Format("failReasonCode = {0}; ", NullableToString(failReasonCode));
            __result += "}";
            return __result;
        }

        public override bool Equals(System.Object obj)
        {
            if (obj is RxMission_BeginStoryMissionResponse)
            {
                return Equals((RxMission_BeginStoryMissionResponse)obj);
            }
            else
            {
                return false;
            }
        }

        public bool Equals(RxMission_BeginStoryMissionResponse other)
        {
            // A mismatch in the base part ends the comparison before the nested fields are
            // checked.
            if (!base.Equals(other))
            {
                return false;
            }
            if (!object.Equals(missionInfo, other.missionInfo))
            {
                return false;
            }
            if (!object.Equals(failReasonCode, other.failReasonCode))
            {
                return false;
            }
            return true;
        }

        public override int GetHashCode()
        {
            // Combines the base hash with the two fields in the same way as the quest response.
            int hash = base.GetHashCode();
            hash = hash * 23 + NullableGetHashCode(missionInfo);
            hash = hash * 23 + NullableGetHashCode(failReasonCode);
            return hash;
        }
    }

    /// <summary>
    ///  beginTournamentBattle Request
    /// </summary>
    public class RxMission_BeginTournamentBattleRequest : Engine.Network.RxNetMessageBase, IEquatable<RxMission_BeginTournamentBattleRequest>
    {
        /// <summary>
        /// Identifier for the tournament begin request. Its field layout differs from the story
        /// request, so the two cannot be read with the same code.
        /// </summary>
        public const ushort messageId = 0xAF0B;
        public override ushort Id { get { return messageId; } }
        public const bool fixedSize = false;
        public override bool IsFixedSize { get { return fixedSize; } }

        /// <summary>
        /// Starts empty rather than null, so a default request writes an empty key array.
        /// </summary>
        public List<RxGukey> characterIDs = new List<RxGukey>();
        public RxGukey airshipID = default;
        /// <summary>
        /// Defaults to 1, not 0, so a request built without setting this field sends 1. It is sized
        /// and written as a full 4-byte int32, not as a flag byte.
        /// </summary>
        public int opponentFound = 1;

        public RxMission_BeginTournamentBattleRequest()
        {
        }

        public override int GetBinarySize(DateTime __referenceDate)
        {
            int __result = 0;
            // The key array has a variable size, and 16 + 4 bytes are added for the fixed fields.
            // With the array measuring N bytes, the total is N + 20.
            __result += RxNetMessageBase.GetSize_RxGukey_array(characterIDs); // characterIDs
            __result += 16; // airshipID
            __result += 4; // opponentFound
            return __result;
        }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            // Unlike in the story request, airshipID is written before the character list here.
            // FromBinary follows the same order, so the two requests cannot share one reader.
            Write_RxGukey(__data, airshipID);
            Write_RxGukey_array(__data, characterIDs);
            Write_int32(__data, opponentFound);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            // Reads in exactly the order ToBinary writes: key, key array, int32.
            airshipID = Read_RxGukey(__data);
            characterIDs = Read_RxGukey_array(__data);
            opponentFound = Read_int32(__data);
        }

        public override string ToString()
        {
            string __result = "{ ";
            __result += String.Format("characterIDs = {0}; ", NullableToString<RxGukey>(characterIDs));
            __result += String.Format("airshipID = {0}; ", NullableToString(airshipID));
            __result += String.Format("opponentFound = {0}; ", NullableToString(opponentFound));
            __result += "}";
            return __result;
        }

        public override bool Equals(System.Object obj)
        {
            if (obj is RxMission_BeginTournamentBattleRequest)
            {
                return Equals((RxMission_BeginTournamentBattleRequest)obj);
            }
            else
            {
                return false;
            }
        }

        public bool Equals(RxMission_BeginTournamentBattleRequest other)
        {
            // The lists are compared item by item, as in the story request.
            if (!RxNetMessageBase.Equals(characterIDs, other.characterIDs))
            {
                return false;
            }
            if (!object.Equals(airshipID, other.airshipID))
            {
                return false;
            }
            // The int32 values are boxed and compared by value.
            if (!object.Equals(opponentFound, other.opponentFound))
            {
                return false;
            }
            return true;
        }

        public override int GetHashCode()
        {
            // Seed 17 and multiplier 23 as elsewhere. The fields are folded in the same order that
            // Equals compares them.
            int hash = 17;
            hash = hash * 23 + NullableGetHashCode(characterIDs);
            hash = hash * 23 + NullableGetHashCode(airshipID);
            hash = hash * 23 + NullableGetHashCode(opponentFound);
            return hash;
        }
    }

    /// <summary>
    ///  beginTournamentBattle Response
    /// </summary>
    public class RxMission_BeginTournamentBattleResponse : Messages.message.RxServerResponse, IEquatable<RxMission_BeginTournamentBattleResponse>
    {
        /// <summary>
        /// Shares its layout with the other two begin responses. Only this identifier differs.
        /// </summary>
        public const ushort messageId = 0x5121;
        public override ushort Id { get { return messageId; } }
        public const bool fixedSize = false;
        public override bool IsFixedSize { get { return fixedSize; } }

        /// <summary>
        /// Filled in place by FromBinary rather than replaced.
        /// </summary>
        public RxMission_MissionInfo missionInfo = new RxMission_MissionInfo();
        public RxMission_FailReasonCode failReasonCode = 0;

        public RxMission_BeginTournamentBattleResponse()
        {
        }

        public override int GetBinarySize(DateTime __referenceDate)
        {
            // Same three-part sum as the other begin responses.
            int __result = base.GetBinarySize(__referenceDate) + missionInfo.GetBinarySize(__referenceDate);
            __result += 1; // failReasonCode
            return __result;
        }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            // Base part, reason byte, mission info, in the same order that FromBinary reads them.
            base.ToBinary(__data, __referenceDate);
            Write_uint8(__data, (Byte)failReasonCode);
            missionInfo.ToBinary(__data, __referenceDate);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            base.FromBinary(__data, __referenceDate);
            // The byte is cast to the enum with no range check.
            failReasonCode = (RxMission_FailReasonCode)Read_uint8(__data);
            missionInfo.FromBinary(__data, __referenceDate);
        }

        public override string ToString()
        {
            string __result = "{ ";
            __result += String.Format("{0}", base.ToString());
            __result += String.Format("missionInfo = {0}; ", NullableToString(missionInfo));
            __result += String.Format("failReasonCode = {0}; ", NullableToString(failReasonCode));
            __result += "}";
            return __result;
        }

        public override bool Equals(System.Object obj)
        {
            if (obj is RxMission_BeginTournamentBattleResponse)
            {
                return Equals((RxMission_BeginTournamentBattleResponse)obj);
            }
            else
            {
                return false;
            }
        }

        public bool Equals(RxMission_BeginTournamentBattleResponse other)
        {
            // The base part is compared first. Only when it matches are mission info and reason
            // checked.
            if (!base.Equals(other))
            {
                return false;
            }
            if (!object.Equals(missionInfo, other.missionInfo))
            {
                return false;
            }
            if (!object.Equals(failReasonCode, other.failReasonCode))
            {
                return false;
            }
            return true;
        }

        public override int GetHashCode()
        {
            // Seeds with the base hash, so two responses that differ only in base fields usually
            // hash differently.
            int hash = base.GetHashCode();
            hash = hash * 23 + NullableGetHashCode(missionInfo);
            hash = hash * 23 + NullableGetHashCode(failReasonCode);
            return hash;
        }
    }

    /// <summary>
    ///    Mission completion status values.
    /// </summary>
    public class RxMission_CompletionStatus : Engine.Network.RxNetMessageBase, IEquatable<RxMission_CompletionStatus>
    {
        /// <summary>
        /// The class has no instance fields, only string constants, so it has a fixed size of zero
        /// and reading or writing it touches no bytes.
        /// </summary>
        public const bool fixedSize = true;
        public override bool IsFixedSize { get { return fixedSize; } }

        public const int binarySize = 0;

        /// <summary>
        /// One-character status codes. "a", "d" and "0" are the only values declared in this class.
        /// </summary>
        public const string ATTEMPTED_MISSION = "a";
        public const string DEFEATED_MISSION = "d";
        public const string NO_STATUS = "0";

        public RxMission_CompletionStatus()
        {
        }

        public override int GetBinarySize(DateTime __referenceDate)
        {
            // Always 0, since there is nothing to write.
            return binarySize;
        }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
        }

        public override string ToString()
        {
            string __result = "{ ";
            __result += "}";
            return __result;
        }

        public override bool Equals(System.Object obj)
        {
            if (obj is RxMission_CompletionStatus)
            {
                return Equals((RxMission_CompletionStatus)obj);
            }
            else
            {
                return false;
            }
        }

        public bool Equals(RxMission_CompletionStatus other)
        {
            // With no instance fields, every two instances are equal. GetHashCode returns the
            // constant 17 to stay consistent with that.
            return true;
        }

        public override int GetHashCode()
        {
            int hash = 17;
            return hash;
        }
    }

    /// <summary>
    ///    Data constants.
    /// </summary>
    public class RxMission_DataConstants : Engine.Network.RxNetMessageBase, IEquatable<RxMission_DataConstants>
    {
        /// <summary>
        /// Like the completion status, this class only holds constants, so its fixed size is zero.
        /// </summary>
        public const bool fixedSize = true;
        public override bool IsFixedSize { get { return fixedSize; } }

        public const int binarySize = 0;

        /// <summary>
        /// A string constant used as an identifier. It is not part of any stream, because the class
        /// writes nothing.
        /// </summary>
        public const string CONTINUE_OFFER_ID = "mission_continue";

        public RxMission_DataConstants()
        {
        }

        public override int GetBinarySize(DateTime __referenceDate)
        {
            return binarySize;
        }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
        }

        public override string ToString()
        {
            string __result = "{ ";
            __result += "}";
            return __result;
        }

        public override bool Equals(System.Object obj)
        {
            if (obj is RxMission_DataConstants)
            {
                return Equals((RxMission_DataConstants)obj);
            }
            else
            {
                return false;
            }
        }

        public bool Equals(RxMission_DataConstants other)
        {
            // With no fields to compare, any two instances count as equal.
            return true;
        }

        public override int GetHashCode()
        {
            int hash = 17;
            return hash;
        }
    }

    /// <summary>
    ///  heroDamage struct
    /// </summary>
    public class RxMission_HeroDamage : Engine.Network.RxNetMessageBase, IEquatable<RxMission_HeroDamage>
    {
        public const bool fixedSize = true;
        public override bool IsFixedSize { get { return fixedSize; } }

        /// <summary>
        /// 32 = 16 bytes for heroID + 8 for damage + 8 for healing. Because it is fixed,
        /// GetBinarySize needs no work per instance, but changing any field's type means updating
        /// this constant by hand.
        /// </summary>
        public const int binarySize = 32;

        public RxGukey heroID = default;
        /// <summary>
        /// Both totals are signed 64-bit values. Nothing here limits them to non-negative numbers.
        /// </summary>
        public Int64 damage = default;
        public Int64 healing = default;

        public RxMission_HeroDamage()
        {
        }

        public override int GetBinarySize(DateTime __referenceDate)
        {
            return binarySize;
        }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            // The stream order matches the order of declaration: key, then damage, then healing.
            // FromBinary reads in the same sequence.
            Write_RxGukey(__data, heroID);
            Write_int64(__data, damage);
            Write_int64(__data, healing);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            // Each read consumes exactly the bytes counted in binarySize: 16, 8 and 8.
            heroID = Read_RxGukey(__data);
            damage = Read_int64(__data);
            healing = Read_int64(__data);
        }

        public override string ToString()
        {
            string __result = "{ ";
            __result += String.Format("heroID = {0}; ", NullableToString(heroID));
            __result += String.Format("damage = {0}; ", NullableToString(damage));
            __result += String.Format("healing = {0}; ", NullableToString(healing));
            __result += "}";
            return __result;
        }

        public override bool Equals(System.Object obj)
        {
            if (obj is RxMission_HeroDamage)
            {
                return Equals((RxMission_HeroDamage)obj);
            }
            else
            {
                return false;
            }
        }

        public bool Equals(RxMission_HeroDamage other)
        {
            // Compares the key first, then the two totals as boxed longs by value.
            if (!object.Equals(heroID, other.heroID))
            {
                return false;
            }
            if (!object.Equals(damage, other.damage))
            {
                return false;
            }
            if (!object.Equals(healing, other.healing))
            {
                return false;
            }
            return true;
        }

        public override int GetHashCode()
        {
            // For example, if all three field hashes were 0, the result would be 17*23^3 = 206839.
            int hash = 17;
            hash = hash * 23 + NullableGetHashCode(heroID);
            hash = hash * 23 + NullableGetHashCode(damage);
            hash = hash * 23 + NullableGetHashCode(healing);
            return hash;
        }
    }

    /// <summary>
    ///  missionContinue Request
    /// </summary>
    public class RxMission_MissionContinueRequest : Engine.Network.RxNetMessageBase, IEquatable<RxMission_MissionContinueRequest>
    {
        /// <summary>
        /// Identifier for the continue request. This request has a fixed size.
        /// </summary>
        public const ushort messageId = 0x4785;
        public override ushort Id { get { return messageId; } }
        public const bool fixedSize = true;
        public override bool IsFixedSize { get { return fixedSize; } }

        /// <summary>
        /// Exactly one RxGukey of 16 bytes. There is no base response part because the class
        /// derives directly from RxNetMessageBase.
        /// </summary>
        public const int binarySize = 16;

        /// <summary>
        /// The only field and the whole body of the message.
        /// </summary>
        public RxGukey ticket = default;

        public RxMission_MissionContinueRequest()
        {
        }

        public override int GetBinarySize(DateTime __referenceDate)
        {
            return binarySize;
        }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            // Writes the 16 bytes that binarySize declares, with nothing before or after them.
            Write_RxGukey(__data, ticket);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            ticket = Read_RxGukey(__data);
        }

        public override string ToString()
        {
            string __result = "{ ";
            __result += String.Format("ticket = {0}; ", NullableToString(ticket));
            __result += "}";
            return __result;
        }

        public override bool Equals(System.Object obj)
        {
            if (obj is RxMission_MissionContinueRequest)
            {
                return Equals((RxMission_MissionContinueRequest)obj);
            }
            else
            {
                return false;
            }
        }

        public bool Equals(RxMission_MissionContinueRequest other)
        {
            if (!object.Equals(ticket, other.ticket))
            {
                return false;
            }
            return true;
        }

        public override int GetHashCode()
        {
            int hash = 17;
            hash = hash * 23 + NullableGetHashCode(ticket);
            return hash;
        }
    }

    /// <summary>
    ///  missionContinue Response
    /// </summary>
    public class RxMission_MissionContinueResponse : Messages.message.RxServerResponse, IEquatable<RxMission_MissionContinueResponse>
    {
        /// <summary>
        /// Identifier for the continue response, which carries no mission info.
        /// </summary>
        public const ushort messageId = 0xEFD8;
        public override ushort Id { get { return messageId; } }
        /// <summary>
        /// The size comes from the base response part plus one byte, so it is computed for each
        /// instance instead of taken from a constant.
        /// </summary>
        public const bool fixedSize = false;
        public override bool IsFixedSize { get { return fixedSize; } }

        public RxMission_FailReasonCode failReasonCode = 0;

        public RxMission_MissionContinueResponse()
        {
        }

        public override int GetBinarySize(DateTime __referenceDate)
        {
            // With the base part measuring B bytes, the total is B + 1. Unlike the begin
            // responses, nothing follows the reason byte.
            int __result = base.GetBinarySize(__referenceDate);
            __result += 1; // failReasonCode
            return __result;
        }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            // Base part first, then the reason byte. FromBinary reads them in that same order.
            base.ToBinary(__data, __referenceDate);
            Write_uint8(__data, (Byte)failReasonCode);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            base.FromBinary(__data, __referenceDate);
            // Any byte value is accepted as an enum value without a range check.
            failReasonCode = (RxMission_FailReasonCode)Read_uint8(__data);
        }

        public override string ToString()
        {
            string __result = "{ ";
            __result += String.Format("{0}", base.ToString());
            __result += String.Format("failReasonCode = {0}; ", NullableToString(failReasonCode));
            __result += "}";
            return __result;
        }

        public override bool Equals(System.Object obj)
        {
            if (obj is RxMission_MissionContinueResponse)
            {
                return Equals((RxMission_MissionContinueResponse)obj);
            }
            else
            {
                return false;
            }
        }

        public bool Equals(RxMission_MissionContinueResponse other)
        {
            // A base mismatch returns false before the reason is compared.
            if (!base.Equals(other))
            {
                return false;
            }
            if (!object.Equals(failReasonCode, other.failReasonCode))
            {
                return false;
            }
            return true;
        }

        public override int GetHashCode()
        {
            // Seeds with the base hash and folds in the one remaining field.
            int hash = base.GetHashCode();
            hash = hash * 23 + NullableGetHashCode(failReasonCode);
            return hash;
        }
    }

    /// <summary>
    ///  missionDamageSummary struct
    /// </summary>
    public class RxMission_MissionDamageSummary : Engine.Network.RxNetMessageBase, IEquatable<RxMission_MissionDamageSummary>
    {
        /// <summary>
        /// Each list can hold any number of 32-byte hero records, so the total size varies.
        /// </summary>
        public const bool fixedSize = false;
        public override bool IsFixedSize { get { return fixedSize; } }

        /// <summary>
        /// One list per team. Both start empty, so a default summary writes two empty arrays.
        /// </summary>
        public List<RxMission_HeroDamage> team1HeroDamage = new List<RxMission_HeroDamage>();
        public List<RxMission_HeroDamage> team2HeroDamage = new List<RxMission_HeroDamage>();

        public RxMission_MissionDamageSummary()
        {
        }

        public override int GetBinarySize(DateTime __referenceDate)
        {
            int __result = 0;
            // The object-array helpers receive the reference date. The key-array helpers in the
            // requests do not take it.
            __result += RxNetMessageBase.GetSize_object_array<RxMission_HeroDamage>(team1HeroDamage, __referenceDate); // team1HeroDamage
            __result += RxNetMessageBase.GetSize_object_array<RxMission_HeroDamage>(team2HeroDamage, __referenceDate); // team2HeroDamage
            return __result;
        }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            // Team 1 is written before team 2, and FromBinary reads them in that order. Swapping
            // the two lines in just one method would exchange the teams' data.
            Write_object_array<RxMission_HeroDamage>(__data, team1HeroDamage, __referenceDate);
            Write_object_array<RxMission_HeroDamage>(__data, team2HeroDamage, __referenceDate);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            // Each field is reassigned to the list the helper reads, which replaces the initial
            // empty list.
            team1HeroDamage = Read_object_array<RxMission_HeroDamage>(__data, __referenceDate);
            team2HeroDamage = Read_object_array<RxMission_HeroDamage>(__data, __referenceDate);
        }

        public override string ToString()
        {
            string __result = "{ ";
            __result += String.Format("team1HeroDamage = {0}; ", NullableToString<RxMission_HeroDamage>(team1HeroDamage));
            __result += String.Format("team2HeroDamage = {0}; ", NullableToString<RxMission_HeroDamage>(team2HeroDamage));
            __result += "}";
            return __result;
        }

        public override bool Equals(System.Object obj)
        {
            if (obj is RxMission_MissionDamageSummary)
            {
                return Equals((RxMission_MissionDamageSummary)obj);
            }
            else
            {
                return false;
            }
        }

        public bool Equals(RxMission_MissionDamageSummary other)
        {
            // The two lists are compared item by item.
            if (!RxNetMessageBase.Equals(team1HeroDamage, other.team1HeroDamage))
            {
                return false;
            }
            if (!RxNetMessageBase.Equals(team2HeroDamage, other.team2HeroDamage))
            {
                return false;
            }
            return true;
        }

        public override int GetHashCode()
        {
            int hash = 17;
            // Team order matters for the hash as well: swapping the two lists generally changes
            // the result.
            hash = hash * 23 + NullableGetHashCode(team1HeroDamage);
            hash = hash * 23 + NullableGetHashCode(team2HeroDamage);
            return hash;
        }
    }

    /// <summary>
    ///  missionInfo struct
    /// </summary>
    public class RxMission_MissionInfo : Engine.Network.RxNetMessageBase, IEquatable<RxMission_MissionInfo>
    {
        /// <summary>
        /// Variable size because of the two strings and whatever the ticket measures.
        /// </summary>
        public const bool fixedSize = false;
        public override bool IsFixedSize { get { return fixedSize; } }

        /// <summary>
        /// Created at construction. FromBinary calls FromBinary on this same ticket object, so it
        /// is refilled rather than replaced.
        /// </summary>
        public RxMission_Ticket ticket = new RxMission_Ticket();
        public string missionName = default;
        /// <summary>
        /// Kept as an opaque string. Nothing in this class parses or checks its contents.
        /// </summary>
        public string missionXMLString = default;

        public RxMission_MissionInfo()
        {
        }

        public override int GetBinarySize(DateTime __referenceDate)
        {
            int __result = 0;
            // The ticket's own size is added first, followed by the two strings. Only the total is
            // used.
            __result += ticket.GetBinarySize(__referenceDate);
            __result += RxNetMessageBase.GetSize_String(missionName); // missionName
            __result += RxNetMessageBase.GetSize_String(missionXMLString); // missionXMLString
            return __result;
        }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            ticket.ToBinary(__data, __referenceDate);
            // In the stream, the XML string comes before the name, which is the reverse of
            // declaration and ToString order. FromBinary also reads the XML string first, so
            // changing only one side would swap the two values between fields.
            Write_String(__data, missionXMLString);
            Write_String(__data, missionName);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            // The ticket comes first in the stream and is read into the existing object before the
            // strings.
            ticket.FromBinary(__data, __referenceDate);
            missionXMLString = Read_String(__data);
            missionName = Read_String(__data);
        }

        public override string ToString()
        {
            string __result = "{ ";
            __result += String.Format("ticket = {0}; ", NullableToString(ticket));
            __result += String.Format("missionName = {0}; ", NullableToString(missionName));
            __result += String.Format("missionXMLString = {0}; ", NullableToString(missionXMLString));
            __result += "}";
            return __result;
        }

        public override bool Equals(System.Object obj)
        {
            if (obj is RxMission_MissionInfo)
            {
                return Equals((RxMission_MissionInfo)obj);
            }
            else
            {
                return false;
            }
        }

        public bool Equals(RxMission_MissionInfo other)
        {
            // Compared through the ticket's Equals override via object.Equals, so equal contents
            // count as a match even between separate objects.
            if (!object.Equals(ticket, other.ticket))
            {
                return false;
            }
            if (!object.Equals(missionName, other.missionName))
            {
                return false;
            }
            if (!object.Equals(missionXMLString, other.missionXMLString))
            {
                return false;
            }
            return true;
        }

        public override int GetHashCode()
        {
            // Seed 17, multiplier 23, with fields folded in the same order that Equals checks
            // them.
            int hash = 17;
            hash = hash * 23 + NullableGetHashCode(ticket);
            hash = hash * 23 + NullableGetHashCode(missionName);
            hash = hash * 23 + NullableGetHashCode(missionXMLString);
            return hash;
        }
    }

    /// <summary>
    ///  missionLootTableReward struct
    /// </summary>
    public class RxMission_MissionLootTableReward : Engine.Network.RxNetMessageBase, IEquatable<RxMission_MissionLootTableReward>
    {
        /// <summary>
        /// Not fixed because of the three strings, even though the quantity is always 4 bytes.
        /// </summary>
        public const bool fixedSize = false;
        public override bool IsFixedSize { get { return fixedSize; } }

        /// <summary>
        /// A signed 32-bit count. Nothing here stops it from being zero or negative.
        /// </summary>
        public Int32 quantity = default;
        /// <summary>
        /// All three keys are always sized, written and read, whichever of them a given reward
        /// actually uses.
        /// </summary>
        public string currencyKey = default;
        public string heroKey = default;
        public string itemKey = default;

        public RxMission_MissionLootTableReward()
        {
        }

        public override int GetBinarySize(DateTime __referenceDate)
        {
            int __result = 0;
            // 4 bytes for the quantity plus three variable strings. With string sizes a, b and c,
            // the total is 4 + a + b + c.
            __result += 4; // quantity
            __result += RxNetMessageBase.GetSize_String(currencyKey); // currencyKey
            __result += RxNetMessageBase.GetSize_String(heroKey); // heroKey
            __result += RxNetMessageBase.GetSize_String(itemKey); // itemKey
            return __result;
        }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            // Here the stream order equals declaration order: quantity, currencyKey, heroKey,
            // itemKey. FromBinary matches it.
            Write_int32(__data, quantity);
            Write_String(__data, currencyKey);
            Write_String(__data, heroKey);
            Write_String(__data, itemKey);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            // The int32 is read first, so the strings start 4 bytes into this record.
            quantity = Read_int32(__data);
            currencyKey = Read_String(__data);
            heroKey = Read_String(__data);
            itemKey = Read_String(__data);
        }

        public override string ToString()
        {
            string __result = "{ ";
            __result += String.Format("quantity = {0}; ", NullableToString(quantity));
            __result += String.Format("currencyKey = {0}; ", NullableToString(currencyKey));
            __result += String.Format("heroKey = {0}; ", NullableToString(heroKey));
            __result += String.Format("itemKey = {0}; ", NullableToString(itemKey));
            __result += "}";
            return __result;
        }

        public override bool Equals(System.Object obj)
        {
            if (obj is RxMission_MissionLootTableReward)
            {
                return Equals((RxMission_MissionLootTableReward)obj);
            }
            else
            {
                return false;
            }
        }

        public bool Equals(RxMission_MissionLootTableReward other)
        {
            // The quantity is compared as a boxed int, and then each key string is compared
            // ordinally.
            if (!object.Equals(quantity, other.quantity))
            {
                return false;
            }
            if (!object.Equals(currencyKey, other.currencyKey))
            {
                return false;
            }
            if (!object.Equals(heroKey, other.heroKey))
            {
                return false;
            }
            if (!object.Equals(itemKey, other.itemKey))
            {
                return false;
            }
            return true;
        }

        public override int GetHashCode()
        {
            // For example, if all four field hashes were 0, the result would be 17*23^4 = 4757297,
            // which still fits in an int.
            int hash = 17;
            hash = hash * 23 + NullableGetHashCode(quantity);
            hash = hash * 23 + NullableGetHashCode(currencyKey);
            hash = hash * 23 + NullableGetHashCode(heroKey);
            hash = hash * 23 + NullableGetHashCode(itemKey);
            return hash;
        }
    }

}
