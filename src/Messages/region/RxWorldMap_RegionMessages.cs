/*
 * Defines the world-map region network payloads: requests, responses and notifications keyed by an
 * RxGukey region id, plus two region-state records. Each class overrides the RxNetMessageBase
 * serialization hooks. GetBinarySize reports the byte count, ToBinary writes fields through the
 * base Write_* helpers, and FromBinary reads them back with the matching Read_* helpers in the
 * same order. Wire order is set by those two methods, not by field declaration order, so the two
 * must change together. Classes built on RxServerResponse or RxWorldMap_BaseServerRegion write
 * their base part first and then append their own fields. Equals, GetHashCode and ToString cover
 * the same fields for comparison and logging.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Engine.Network;
using Messages.message;
using Messages.task;

namespace Messages.region
{
    /// <summary>
    /// Notification that carries only a region key; its whole payload is one RxGukey.
    /// </summary>
    public class RxWorldMap_OpenRiftDialogMessage : RxNetMessageBase, IEquatable<RxWorldMap_OpenRiftDialogMessage>
    {
        public RxGukey regionID;

        /// <summary>
        /// The value returned by Id; the ids in this file are distinct from one another, so that
        /// each payload can be told apart.
        /// </summary>
        public const ushort messageId = 36997;

        public RxWorldMap_OpenRiftDialogMessage()
        {
        }

        public override bool IsFixedSize { get { return fixedSize; } }
        /// <summary>
        /// The size is the constant below, so it does not depend on the reference date or on the
        /// field's value.
        /// </summary>
        public override int GetBinarySize(DateTime __referenceDate) { return binarySize; }
        public override UInt16 Id { get { return messageId; } }

        /// <summary>
        /// 16 bytes is the whole body, the regionID key alone; the same 16 is what the
        /// variable-size classes here add for one RxGukey.
        /// </summary>
        public const int binarySize = 16;
        public const bool fixedSize = true;

        /// <summary>
        /// The single key is the entire body, so ToBinary and FromBinary need no ordering beyond
        /// this one call.
        /// </summary>
        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            Write_RxGukey(__data, regionID);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            regionID = Read_RxGukey(__data);
        }

        /// <summary>
        /// Produces text such as "{ regionID = &lt;key&gt;; }", with NullableToString handling an
        /// unset key.
        /// </summary>
        public override string ToString()
        {
            return "{ regionID = " + NullableToString(regionID) + "; }";
        }

        public override bool Equals(object obj)
        {
            // Any other type, including null, falls through to false; a matching type goes to the
            // typed overload below.
            if (obj is RxWorldMap_OpenRiftDialogMessage) {
                return Equals((RxWorldMap_OpenRiftDialogMessage)obj);
            }
            return false;
        }

        public bool Equals(RxWorldMap_OpenRiftDialogMessage other)
        {
            // object.Equals handles the case where both keys are null or only one is, before it
            // calls the key's own Equals.
            if (!object.Equals(this.regionID, other.regionID)) {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            // Seed 17 and multiplier 23 fold each field in turn: with one field, the result is 17
            // * 23 + h = 391 + h, where h is the key's hash from NullableGetHashCode.
            int result = 17;
            result = (result * 23) + NullableGetHashCode(regionID);
            return result;
        }
    }
}

namespace Messages.region
{
    /// <summary>
    /// Client request to put several regions at map locations; the size varies with the lengths of
    /// both lists.
    /// </summary>
    public class RxWorldMap_PlaceRegionsRequest : RxNetMessageBase, IEquatable<RxWorldMap_PlaceRegionsRequest>
    {
        /// <summary>
        /// Starts as an empty list so that sizing and writing work on a fresh instance; FromBinary
        /// replaces it with a new list that it reads.
        /// </summary>
        public List<RxGukey> regionIDs = new List<RxGukey>();
        public List<int> locations = new List<int>();
        /// <summary>
        /// allowMove is the one fixed-size field; it takes the trailing 1 byte in GetBinarySize.
        /// </summary>
        public bool allowMove;

        public const ushort messageId = 5346;

        public RxWorldMap_PlaceRegionsRequest()
        {
        }

        public override bool IsFixedSize { get { return fixedSize; } }
        public override int GetBinarySize(DateTime __referenceDate) 
        { 
            // The size is the encoded size of each array plus 1 for the boolean; for example, if
            // the two arrays take 20 and 30 bytes, the body is 51 bytes.
            return GetSize_RxGukey_array(regionIDs) +
                GetSize_int32_array(locations) +
                1;
        }
        public override UInt16 Id { get { return messageId; } }

        public const bool fixedSize = false;

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            // The wire order is locations, then regionIDs, then allowMove, which differs from the
            // declaration order; FromBinary reads in exactly this order, so reordering either side
            // alone corrupts decoding.
            Write_int32_array(__data, locations);
            Write_RxGukey_array(__data, regionIDs);
            Write_boolean(__data, allowMove);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            // The read order mirrors ToBinary: the int array comes first, then the key array, then
            // the flag.
            locations = Read_int32_array(__data);
            regionIDs = Read_RxGukey_array(__data);
            allowMove = Read_boolean(__data);
        }

        public override string ToString()
        {
            return "{ regionIDs = " + NullableToString(regionIDs) + "; locations = " + NullableToString(locations) + "; allowMove = " + NullableToString(allowMove) + "; }";
        }

        public override bool Equals(object obj)
        {
            if (obj is RxWorldMap_PlaceRegionsRequest) {
                return Equals((RxWorldMap_PlaceRegionsRequest)obj);
            }
            return false;
        }

        public bool Equals(RxWorldMap_PlaceRegionsRequest other)
        {
            // The list fields go through RxNetMessageBase.Equals rather than object.Equals, which
            // for List<T> would compare only references.
            if (!RxNetMessageBase.Equals(this.regionIDs, other.regionIDs)) {
                return false;
            }
            if (!RxNetMessageBase.Equals(this.locations, other.locations)) {
                return false;
            }
            if (!object.Equals(this.allowMove, other.allowMove)) {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            // Fields are folded in declaration order; swapping lines changes the hash values but
            // not the rule that equal messages give equal hashes.
            int result = 17;
            result = (result * 23) + NullableGetHashCode(regionIDs);
            result = (result * 23) + NullableGetHashCode(locations);
            result = (result * 23) + NullableGetHashCode(allowMove);
            return result;
        }
    }
}

namespace Messages.region
{
    /// <summary>
    /// Server reply to the placement request, made of two lists; its size varies with both list
    /// lengths.
    /// </summary>
    public class RxWorldMap_PlaceRegionsResponse : RxNetMessageBase, IEquatable<RxWorldMap_PlaceRegionsResponse>
    {
        public List<int> locations = new List<int>();
        public List<sbyte> success = new List<sbyte>();

        public const ushort messageId = 2812;

        public RxWorldMap_PlaceRegionsResponse()
        {
        }

        public override bool IsFixedSize { get { return fixedSize; } }
        public override int GetBinarySize(DateTime __referenceDate) 
        { 
            // There are no fixed-size fields, so the size is just the sum of the two encoded
            // arrays.
            return GetSize_int32_array(locations) +
                GetSize_int8_array(success);
        }
        public override UInt16 Id { get { return messageId; } }

        public const bool fixedSize = false;

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            // The wire order puts success before locations, the reverse of the declaration order;
            // FromBinary follows it.
            Write_int8_array(__data, success);
            Write_int32_array(__data, locations);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            // Reads success first to match ToBinary; each call replaces the list with a newly read
            // one.
            success = Read_int8_array(__data);
            locations = Read_int32_array(__data);
        }

        public override string ToString()
        {
            return "{ locations = " + NullableToString(locations) + "; success = " + NullableToString(success) + "; }";
        }

        public override bool Equals(object obj)
        {
            if (obj is RxWorldMap_PlaceRegionsResponse) {
                return Equals((RxWorldMap_PlaceRegionsResponse)obj);
            }
            return false;
        }

        public bool Equals(RxWorldMap_PlaceRegionsResponse other)
        {
            // Both lists are compared through the base helper, in the same order as in the hash.
            if (!RxNetMessageBase.Equals(this.locations, other.locations)) {
                return false;
            }
            if (!RxNetMessageBase.Equals(this.success, other.success)) {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            int result = 17;
            result = (result * 23) + NullableGetHashCode(locations);
            result = (result * 23) + NullableGetHashCode(success);
            return result;
        }
    }
}

namespace Messages.region
{
    /// <summary>
    /// Request that names a single region by key; its layout is identical to the other single-key
    /// messages and only the id differs.
    /// </summary>
    public class RxWorldMap_PurchaseSpeedUpExploreRequest : RxNetMessageBase, IEquatable<RxWorldMap_PurchaseSpeedUpExploreRequest>
    {
        public RxGukey regionID;

        public const ushort messageId = 1191;

        public RxWorldMap_PurchaseSpeedUpExploreRequest()
        {
        }

        public override bool IsFixedSize { get { return fixedSize; } }
        /// <summary>
        /// A fixed 16 bytes for the one RxGukey, taken from the constant rather than computed.
        /// </summary>
        public override int GetBinarySize(DateTime __referenceDate) { return binarySize; }
        public override UInt16 Id { get { return messageId; } }

        public const int binarySize = 16;
        public const bool fixedSize = true;

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            Write_RxGukey(__data, regionID);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            regionID = Read_RxGukey(__data);
        }

        public override string ToString()
        {
            return "{ regionID = " + NullableToString(regionID) + "; }";
        }

        public override bool Equals(object obj)
        {
            if (obj is RxWorldMap_PurchaseSpeedUpExploreRequest) {
                return Equals((RxWorldMap_PurchaseSpeedUpExploreRequest)obj);
            }
            return false;
        }

        public bool Equals(RxWorldMap_PurchaseSpeedUpExploreRequest other)
        {
            if (!object.Equals(this.regionID, other.regionID)) {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            int result = 17;
            result = (result * 23) + NullableGetHashCode(regionID);
            return result;
        }
    }
}

namespace Messages.region
{
    /// <summary>
    /// Response with no fields of its own; sizing, serialization, text and equality all come from
    /// RxServerResponse.
    /// </summary>
    public class RxWorldMap_PurchaseSpeedUpExploreResponse : RxServerResponse, IEquatable<RxWorldMap_PurchaseSpeedUpExploreResponse>
    {
        public const ushort messageId = 34477;

        public RxWorldMap_PurchaseSpeedUpExploreResponse()
        {
        }

        public override bool IsFixedSize { get { return fixedSize; } }
        /// <summary>
        /// Delegates to the base without adding anything, because this class writes nothing beyond
        /// the base part.
        /// </summary>
        public override int GetBinarySize(DateTime __referenceDate) { return base.GetBinarySize(__referenceDate); }
        public override UInt16 Id { get { return messageId; } }

        /// <summary>
        /// It is marked variable-size, so its length is taken from GetBinarySize rather than from a
        /// constant.
        /// </summary>
        public const bool fixedSize = false;

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            // Only the base fields reach the wire; FromBinary reads exactly the same.
            base.ToBinary(__data, __referenceDate);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            base.FromBinary(__data, __referenceDate);
        }

        public override string ToString()
        {
            // Wraps the base text in braces, for example "{ <base text>}".
            return "{ " + base.ToString() + "}";
        }

        public override bool Equals(object obj)
        {
            if (obj is RxWorldMap_PurchaseSpeedUpExploreResponse) {
                return Equals((RxWorldMap_PurchaseSpeedUpExploreResponse)obj);
            }
            return false;
        }

        public bool Equals(RxWorldMap_PurchaseSpeedUpExploreResponse other)
        {
            // With no fields of its own, equality reduces entirely to the base comparison.
            if (!base.Equals(other)) {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            // Returns the base hash unchanged, which keeps it consistent with Equals, since Equals
            // also checks only the base.
            int result = base.GetHashCode();
            return result;
        }
    }
}

namespace Messages.region
{
    /// <summary>
    /// Notification that carries one region key, with the same 16-byte fixed layout as the other
    /// single-key messages.
    /// </summary>
    public class RxWorldMap_RegionExploredMessage : RxNetMessageBase, IEquatable<RxWorldMap_RegionExploredMessage>
    {
        public RxGukey regionID;

        public const ushort messageId = 36823;

        public RxWorldMap_RegionExploredMessage()
        {
        }

        public override bool IsFixedSize { get { return fixedSize; } }
        public override int GetBinarySize(DateTime __referenceDate) { return binarySize; }
        public override UInt16 Id { get { return messageId; } }

        /// <summary>
        /// 16 bytes: the regionID key and nothing else.
        /// </summary>
        public const int binarySize = 16;
        public const bool fixedSize = true;

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            Write_RxGukey(__data, regionID);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            regionID = Read_RxGukey(__data);
        }

        public override string ToString()
        {
            return "{ regionID = " + NullableToString(regionID) + "; }";
        }

        public override bool Equals(object obj)
        {
            if (obj is RxWorldMap_RegionExploredMessage) {
                return Equals((RxWorldMap_RegionExploredMessage)obj);
            }
            return false;
        }

        public bool Equals(RxWorldMap_RegionExploredMessage other)
        {
            if (!object.Equals(this.regionID, other.regionID)) {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            int result = 17;
            result = (result * 23) + NullableGetHashCode(regionID);
            return result;
        }
    }
}

namespace Messages.region
{
    /// <summary>
    /// Notification that carries a region key, an int location and a flag, all fixed-width, so the
    /// size is constant.
    /// </summary>
    public class RxWorldMap_RemoveRegionMessage : RxNetMessageBase, IEquatable<RxWorldMap_RemoveRegionMessage>
    {
        public RxGukey regionID;
        public int riftLocation;
        public bool cleared;

        public const ushort messageId = 63457;

        public RxWorldMap_RemoveRegionMessage()
        {
        }

        public override bool IsFixedSize { get { return fixedSize; } }
        public override int GetBinarySize(DateTime __referenceDate) { return binarySize; }
        public override UInt16 Id { get { return messageId; } }

        /// <summary>
        /// 21 = 16 for regionID + 1 for cleared + 4 for riftLocation.
        /// </summary>
        public const int binarySize = 21;
        public const bool fixedSize = true;

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            // The wire order is regionID, cleared, riftLocation; the flag comes before the int
            // even though it is declared after it.
            Write_RxGukey(__data, regionID);
            Write_boolean(__data, cleared);
            Write_int32(__data, riftLocation);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            // This must match ToBinary's order: key, then the one-byte flag, then the 4-byte int.
            regionID = Read_RxGukey(__data);
            cleared = Read_boolean(__data);
            riftLocation = Read_int32(__data);
        }

        public override string ToString()
        {
            return "{ regionID = " + NullableToString(regionID) + "; riftLocation = " + NullableToString(riftLocation) + "; cleared = " + NullableToString(cleared) + "; }";
        }

        public override bool Equals(object obj)
        {
            if (obj is RxWorldMap_RemoveRegionMessage) {
                return Equals((RxWorldMap_RemoveRegionMessage)obj);
            }
            return false;
        }

        public bool Equals(RxWorldMap_RemoveRegionMessage other)
        {
            if (!object.Equals(this.regionID, other.regionID)) {
                return false;
            }
            // The value-type fields are boxed by object.Equals and compared by value, so two
            // messages with the same numbers and flag are equal.
            if (!object.Equals(this.riftLocation, other.riftLocation)) {
                return false;
            }
            if (!object.Equals(this.cleared, other.cleared)) {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            int result = 17;
            result = (result * 23) + NullableGetHashCode(regionID);
            result = (result * 23) + NullableGetHashCode(riftLocation);
            result = (result * 23) + NullableGetHashCode(cleared);
            return result;
        }
    }
}

namespace Messages.region
{
    /// <summary>
    /// Region-state record that extends RxWorldMap_BaseServerRegion with two timed tasks, two
    /// timestamps and a zone number. It declares no message id of its own.
    /// </summary>
    public class RxWorldMap_ServerRegion : RxWorldMap_BaseServerRegion, IEquatable<RxWorldMap_ServerRegion>
    {
        /// <summary>
        /// Both task fields are created up front, because GetBinarySize, ToBinary and FromBinary
        /// call methods on them directly; setting either to null makes those calls throw.
        /// </summary>
        public RxWorldMap_TimedTask explorationTask = new RxWorldMap_TimedTask();
        public int requestedZone;
        public DateTime startTime;
        public RxWorldMap_TimedTask expirationTask = new RxWorldMap_TimedTask();
        public DateTime endTime;

        public RxWorldMap_ServerRegion()
        {
        }

        public override bool IsFixedSize { get { return fixedSize; } }
        public override int GetBinarySize(DateTime __referenceDate) 
        { 
            // The size is the base part + both nested tasks + both encoded dates + 4 for the
            // requestedZone int32. Dates and tasks are sized with __referenceDate, so the same
            // reference date should be passed here and to ToBinary.
            return base.GetBinarySize(__referenceDate) +
                explorationTask.GetBinarySize(__referenceDate) +
                expirationTask.GetBinarySize(__referenceDate) +
                GetSize_RxDate(startTime, __referenceDate) +
                GetSize_RxDate(endTime, __referenceDate) + 
                4;
        }

        public const bool fixedSize = false;

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            // The wire order is: base, explorationTask, startTime, expirationTask, endTime,
            // requestedZone. Each task is followed by its timestamp, and the zone goes last even
            // though it is declared second.
            base.ToBinary(__data, __referenceDate);
            explorationTask.ToBinary(__data, __referenceDate);
            Write_RxDate(__data, startTime, __referenceDate);
            expirationTask.ToBinary(__data, __referenceDate);
            Write_RxDate(__data, endTime, __referenceDate);
            // requestedZone is the trailing 4-byte value that the + 4 in GetBinarySize accounts
            // for.
            Write_int32(__data, requestedZone);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            base.FromBinary(__data, __referenceDate);
            // The nested tasks are filled in place on the existing instances rather than replaced,
            // so the object references the constructor made are kept.
            explorationTask.FromBinary(__data, __referenceDate);
            // Every date is decoded against the same __referenceDate as in ToBinary.
            startTime = Read_RxDate(__data, __referenceDate);
            expirationTask.FromBinary(__data, __referenceDate);
            endTime = Read_RxDate(__data, __referenceDate);
            requestedZone = Read_int32(__data);
        }

        public override string ToString()
        {
            return "{ " + base.ToString() + "explorationTask = " + NullableToString(explorationTask) + "; expirationTask = " + NullableToString(expirationTask) + "; requestedZone = " + NullableToString(requestedZone) + "; startTime = " + NullableToString(startTime) + "; endTime = " + NullableToString(endTime) + "; }";
        }

        public override bool Equals(object obj)
        {
            if (obj is RxWorldMap_ServerRegion) {
                return Equals((RxWorldMap_ServerRegion)obj);
            }
            return false;
        }

        public bool Equals(RxWorldMap_ServerRegion other)
        {
            // The base fields are compared first, and any mismatch there ends the check before the
            // fields added here are compared.
            if (!base.Equals(other)) {
                return false;
            }
            if (!object.Equals(this.explorationTask, other.explorationTask)) {
                return false;
            }
            if (!object.Equals(this.expirationTask, other.expirationTask)) {
                return false;
            }
            if (!object.Equals(this.requestedZone, other.requestedZone)) {
                return false;
            }
            if (!object.Equals(this.startTime, other.startTime)) {
                return false;
            }
            if (!object.Equals(this.endTime, other.endTime)) {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            // Seeds the fold with the base hash instead of 17, so that the base fields contribute
            // as well.
            int result = base.GetHashCode();
            result = (result * 23) + NullableGetHashCode(explorationTask);
            result = (result * 23) + NullableGetHashCode(expirationTask);
            result = (result * 23) + NullableGetHashCode(requestedZone);
            result = (result * 23) + NullableGetHashCode(startTime);
            result = (result * 23) + NullableGetHashCode(endTime);
            return result;
        }
    }
}

namespace Messages.region
{
    /// <summary>
    /// Story-region record that extends RxWorldMap_BaseServerRegion with difficulty strings and a
    /// node counter. It has no message id of its own.
    /// </summary>
    public class RxWorldMap_ServerStoryRegion : RxWorldMap_BaseServerRegion, IEquatable<RxWorldMap_ServerStoryRegion>
    {
        /// <summary>
        /// Starts as an empty list so that a fresh instance can be sized and written; FromBinary
        /// replaces it.
        /// </summary>
        public List<string> completedDifficulties = new List<string>();
        /// <summary>
        /// A string that is not initialized, so it stays null until it is set or read; it is still
        /// sized and written through GetSize_String and Write_String.
        /// </summary>
        public string currentDifficulty;
        public int highestNode;

        public RxWorldMap_ServerStoryRegion()
        {
        }

        public override bool IsFixedSize { get { return fixedSize; } }
        public override int GetBinarySize(DateTime __referenceDate) 
        { 
            // The size is the base part + the current-difficulty string + the string array + 4 for
            // highestNode.
            return base.GetBinarySize(__referenceDate) +
                GetSize_String(currentDifficulty) +
                GetSize_String_array(completedDifficulties) + 
                4;
        }

        public const bool fixedSize = false;

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            // The wire order is base, currentDifficulty, highestNode, completedDifficulties; the
            // int sits between the string and the string array.
            base.ToBinary(__data, __referenceDate);
            Write_String(__data, currentDifficulty);
            Write_int32(__data, highestNode);
            Write_String_array(__data, completedDifficulties);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            // Decodes in the same sequence as ToBinary, with the base part first.
            base.FromBinary(__data, __referenceDate);
            currentDifficulty = Read_String(__data);
            highestNode = Read_int32(__data);
            completedDifficulties = Read_String_array(__data);
        }

        public override string ToString()
        {
            return "{ " + base.ToString() + "currentDifficulty = " + NullableToString(currentDifficulty) + "; completedDifficulties = " + NullableToString(completedDifficulties) + "; highestNode = " + NullableToString(highestNode) + "; }";
        }

        public override bool Equals(object obj)
        {
            if (obj is RxWorldMap_ServerStoryRegion) {
                return Equals((RxWorldMap_ServerStoryRegion)obj);
            }
            return false;
        }

        public bool Equals(RxWorldMap_ServerStoryRegion other)
        {
            if (!base.Equals(other)) {
                return false;
            }
            // object.Equals compares the strings by value, and two null strings count as equal.
            if (!object.Equals(this.currentDifficulty, other.currentDifficulty)) {
                return false;
            }
            // The list of strings goes through the base helper, as the other list fields in this
            // file do.
            if (!RxNetMessageBase.Equals(this.completedDifficulties, other.completedDifficulties)) {
                return false;
            }
            if (!object.Equals(this.highestNode, other.highestNode)) {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            // Starts from the base hash, then folds in the three story fields in their declaration
            // order.
            int result = base.GetHashCode();
            result = (result * 23) + NullableGetHashCode(currentDifficulty);
            result = (result * 23) + NullableGetHashCode(completedDifficulties);
            result = (result * 23) + NullableGetHashCode(highestNode);
            return result;
        }
    }
}

namespace Messages.region
{
    /// <summary>
    /// Request that pairs a region key with an int level; both are fixed-width, so the size is a
    /// constant.
    /// </summary>
    public class RxWorldMap_SetRegionLevelRequest : RxNetMessageBase, IEquatable<RxWorldMap_SetRegionLevelRequest>
    {
        public RxGukey regionID;
        public int regionLevel;

        public const ushort messageId = 51715;

        public RxWorldMap_SetRegionLevelRequest()
        {
        }

        public override bool IsFixedSize { get { return fixedSize; } }
        public override int GetBinarySize(DateTime __referenceDate) { return binarySize; }
        public override UInt16 Id { get { return messageId; } }

        /// <summary>
        /// 20 = 4 for regionLevel + 16 for regionID.
        /// </summary>
        public const int binarySize = 20;
        public const bool fixedSize = true;

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            // The level is written before the key, the reverse of the declaration order, and
            // FromBinary reads it in that same reversed order.
            Write_int32(__data, regionLevel);
            Write_RxGukey(__data, regionID);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            // The int comes first on the wire, so it is read before the key.
            regionLevel = Read_int32(__data);
            regionID = Read_RxGukey(__data);
        }

        public override string ToString()
        {
            return "{ regionID = " + NullableToString(regionID) + "; regionLevel = " + NullableToString(regionLevel) + "; }";
        }

        public override bool Equals(object obj)
        {
            if (obj is RxWorldMap_SetRegionLevelRequest) {
                return Equals((RxWorldMap_SetRegionLevelRequest)obj);
            }
            return false;
        }

        public bool Equals(RxWorldMap_SetRegionLevelRequest other)
        {
            if (!object.Equals(this.regionID, other.regionID)) {
                return false;
            }
            if (!object.Equals(this.regionLevel, other.regionLevel)) {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            int result = 17;
            result = (result * 23) + NullableGetHashCode(regionID);
            result = (result * 23) + NullableGetHashCode(regionLevel);
            return result;
        }
    }
}

namespace Messages.region
{
    /// <summary>
    /// Response that adds one region key after the RxServerResponse part.
    /// </summary>
    public class RxWorldMap_SetRegionLevelResponse : RxServerResponse, IEquatable<RxWorldMap_SetRegionLevelResponse>
    {
        public RxGukey regionID;

        public const ushort messageId = 15477;

        public RxWorldMap_SetRegionLevelResponse()
        {
        }

        public override bool IsFixedSize { get { return fixedSize; } }
        /// <summary>
        /// The base size plus 16 for the appended regionID; because it depends on the base, the
        /// class reports a variable size.
        /// </summary>
        public override int GetBinarySize(DateTime __referenceDate) { return base.GetBinarySize(__referenceDate) + 16; }
        public override UInt16 Id { get { return messageId; } }

        public const bool fixedSize = false;

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            // The base part goes first and the key is appended after it; FromBinary reads it back
            // in the same order.
            base.ToBinary(__data, __referenceDate);
            Write_RxGukey(__data, regionID);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            base.FromBinary(__data, __referenceDate);
            regionID = Read_RxGukey(__data);
        }

        public override string ToString()
        {
            // The base text comes first, then the key, for example "{ <base text>regionID = <key>;
            // }".
            return "{ " + base.ToString() + "regionID = " + NullableToString(regionID) + "; }";
        }

        public override bool Equals(object obj)
        {
            if (obj is RxWorldMap_SetRegionLevelResponse) {
                return Equals((RxWorldMap_SetRegionLevelResponse)obj);
            }
            return false;
        }

        public bool Equals(RxWorldMap_SetRegionLevelResponse other)
        {
            // The base part must match before the appended key is compared.
            if (!base.Equals(other)) {
                return false;
            }
            if (!object.Equals(this.regionID, other.regionID)) {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            // The key is folded onto the base hash with the same multiplier of 23 used elsewhere.
            int result = base.GetHashCode();
            result = (result * 23) + NullableGetHashCode(regionID);
            return result;
        }
    }
}

namespace Messages.region
{
    /// <summary>
    /// Notification that carries a region key and a variable-length list of keys.
    /// </summary>
    public class RxWorldMap_UpdateLastUsedTeamMessage : RxNetMessageBase, IEquatable<RxWorldMap_UpdateLastUsedTeamMessage>
    {
        public RxGukey regionID;
        /// <summary>
        /// Starts empty, so a message with no team still writes a valid zero-length array;
        /// FromBinary replaces the list.
        /// </summary>
        public List<RxGukey> lastUsedTeam = new List<RxGukey>();

        public const ushort messageId = 9604;

        public RxWorldMap_UpdateLastUsedTeamMessage()
        {
        }

        public override bool IsFixedSize { get { return fixedSize; } }
        public override int GetBinarySize(DateTime __referenceDate) 
        { 
            // 16 for the fixed regionID plus the encoded size of the key array; for example, an
            // array encoded in 36 bytes gives a body of 52.
            return GetSize_RxGukey_array(lastUsedTeam) + 16;
        }
        public override UInt16 Id { get { return messageId; } }

        public const bool fixedSize = false;

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            // The fixed key goes first and the variable array after it, and FromBinary reads them
            // in the same order.
            Write_RxGukey(__data, regionID);
            Write_RxGukey_array(__data, lastUsedTeam);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            regionID = Read_RxGukey(__data);
            lastUsedTeam = Read_RxGukey_array(__data);
        }

        public override string ToString()
        {
            return "{ regionID = " + NullableToString(regionID) + "; lastUsedTeam = " + NullableToString(lastUsedTeam) + "; }";
        }

        public override bool Equals(object obj)
        {
            if (obj is RxWorldMap_UpdateLastUsedTeamMessage) {
                return Equals((RxWorldMap_UpdateLastUsedTeamMessage)obj);
            }
            return false;
        }

        public bool Equals(RxWorldMap_UpdateLastUsedTeamMessage other)
        {
            if (!object.Equals(this.regionID, other.regionID)) {
                return false;
            }
            // The team list is compared through the base helper rather than by reference.
            if (!RxNetMessageBase.Equals(this.lastUsedTeam, other.lastUsedTeam)) {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            // Folds in the key and then the list: 17 * 23 + h1 = 391 + h1, then (391 + h1) * 23 +
            // h2.
            int result = 17;
            result = (result * 23) + NullableGetHashCode(regionID);
            result = (result * 23) + NullableGetHashCode(lastUsedTeam);
            return result;
        }
    }
}
