/*
 * Defines the server-side guild war messages for claiming points, setting bounties and defenses,
 * clearing defense messages, announcing defense events and reporting players who left a guild;
 * each one can size, write, read, print, compare and hash itself. Most server requests wrap a
 * nested request object in originalRequest and add playerID and guildID keys. Responses derive
 * from RxServerResponse and write the base response fields before their own. FromBinary must read
 * fields in exactly the order ToBinary writes them, and that order differs from class to class, so
 * a class's two methods have to change together. GetBinarySize must also match the bytes ToBinary
 * actually writes.
 */
using Engine.Network;
using System;
using System.Collections.Generic;
using System.IO;

namespace Messages.guildwar
{
    /// <summary>
    /// Wraps a nested claim-points request and adds two keys; on the wire it is the nested request,
    /// then playerID, then guildID.
    /// </summary>
    public class RxGuildWarServer_ClaimPointsRequest : RxNetMessageBase, IEquatable<RxGuildWarServer_ClaimPointsRequest>
    {
        /// <summary>
        /// The Id override returns this value as well, so code holding only an RxNetMessageBase
        /// reference sees the same number as code using the constant.
        /// </summary>
        public const ushort messageId = 26766;
        /// <summary>
        /// Kept in step with IsFixedSize. Both are false because the size depends on the nested
        /// request's own GetBinarySize at run time.
        /// </summary>
        public const bool fixedSize = false;
        public RxGukey playerID;
        public RxGukey guildID;
        /// <summary>
        /// Created up front because FromBinary deserializes into this existing object; a null here
        /// would fail on the first read, and ToBinary on a fresh message would fail the same way.
        /// </summary>
        public RxGuildWar_ClaimPointsRequest originalRequest = new RxGuildWar_ClaimPointsRequest();
        public RxGuildWarServer_ClaimPointsRequest() { }
        public override Boolean IsFixedSize { get { return false; } }
        /// <summary>
        /// The 32 added bytes cover the two RxGukey fields, which works out to 16 bytes per key.
        /// For example, a nested request reporting 10 bytes gives a total of 42.
        /// </summary>
        public override int GetBinarySize(DateTime __referenceDate) { return originalRequest.GetBinarySize(__referenceDate) + 32; }
        public override UInt16 Id {  get { return messageId; } }
        /// <summary>
        /// Writes the nested request first and the keys after it. The order must stay in step with
        /// FromBinary, or a reader would treat key bytes as request bytes.
        /// </summary>
        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) { originalRequest.ToBinary(__data, __referenceDate); Write_RxGukey(__data, playerID); Write_RxGukey(__data, guildID); }
        /// <summary>
        /// Reads in the same order ToBinary writes: nested request, playerID, guildID. Swapping any
        /// two steps would assign the keys to the wrong fields or misalign every later read.
        /// </summary>
        public override void FromBinary(BinaryReader __data, DateTime __referenceDate) { originalRequest.FromBinary(__data, __referenceDate); playerID = Read_RxGukey(__data); guildID = Read_RxGukey(__data); }

        /// <summary>
        /// Gives text in the form "{ originalRequest = ...; playerID = ...; guildID = ...; }".
        /// NullableToString is used for each value so that unset fields can still be printed.
        /// </summary>
        public override String ToString() { return "{ originalRequest = " + NullableToString(originalRequest) + "; playerID = " + NullableToString(playerID) + "; guildID = " + NullableToString(guildID) + "; }"; }

        /// <summary>
        /// An object of any other type, including null, returns false; the typed overload does the
        /// field-by-field comparison.
        /// </summary>
        public override Boolean Equals(Object obj) { if (obj is RxGuildWarServer_ClaimPointsRequest) return Equals((RxGuildWarServer_ClaimPointsRequest) obj); return false; }
        public Boolean Equals(RxGuildWarServer_ClaimPointsRequest other) {
            // Object.Equals accepts nulls on either side and otherwise defers to the nested type's
            // own Equals. The first field that differs ends the check.
            if (!Object.Equals(this.originalRequest, other.originalRequest)) return false;
            if (!Object.Equals(this.playerID, other.playerID)) return false;
            if (!Object.Equals(this.guildID, other.guildID)) return false;
            return true;
        }

        /// <summary>
        /// Combines the fields as ((17*23 + h(originalRequest))*23 + h(playerID))*23 + h(guildID).
        /// Because each step multiplies, swapping the values of two fields usually changes the
        /// result.
        /// </summary>
        public override int GetHashCode() {
            // unchecked lets the multiply-and-add wrap around on overflow instead of throwing in a
            // checked build.
            unchecked {
                int hash = 17;
                hash = hash * 23 +NullableGetHashCode(this.originalRequest);
                hash = hash * 23 +NullableGetHashCode(this.playerID);
                hash = hash * 23 +NullableGetHashCode(this.guildID);
                return hash;
            }
        }
    }


    /// <summary>
    /// The reply to a claim-points request: the base response fields followed by a territory id and
    /// the number of points claimed.
    /// </summary>
    public class RxGuildWarServer_ClaimPointsResponse : Messages.message.RxServerResponse, IEquatable<RxGuildWarServer_ClaimPointsResponse>
    {
        public const ushort messageId = 22988;
        public const bool fixedSize = false;
        /// <summary>
        /// Serialized after territoryID, even though it is declared first here.
        /// </summary>
        public int pointsClaimed;
        public String territoryID;
        public RxGuildWarServer_ClaimPointsResponse() { }
        public override Boolean IsFixedSize { get { return false; } }
        /// <summary>
        /// The base response size, plus territoryID as GetSize_String measures it, plus 4 bytes for
        /// the int32 pointsClaimed.
        /// </summary>
        public override int GetBinarySize(DateTime __referenceDate) { return base.GetBinarySize(__referenceDate) + GetSize_String(territoryID) + 4; }
        public override UInt16 Id {  get { return messageId; } }
        /// <summary>
        /// The base fields must go first, because FromBinary hands the stream to base.FromBinary
        /// before reading territoryID and then pointsClaimed.
        /// </summary>
        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) { base.ToBinary(__data, __referenceDate); Write_String(__data, territoryID); Write_int32(__data, pointsClaimed); }
        public override void FromBinary(BinaryReader __data, DateTime __referenceDate) { base.FromBinary(__data, __referenceDate); territoryID = Read_String(__data); pointsClaimed = Read_int32(__data); }

        /// <summary>
        /// base.ToString() is concatenated directly in front of "pointsClaimed" with no separator
        /// between them.
        /// </summary>
        public override String ToString() { return "{ " + base.ToString() + "pointsClaimed = " + NullableToString(pointsClaimed) + "; territoryID = " + NullableToString(territoryID) + "; }"; }

        public override Boolean Equals(Object obj) { if (obj is RxGuildWarServer_ClaimPointsResponse) return Equals((RxGuildWarServer_ClaimPointsResponse) obj); return false; }
        public Boolean Equals(RxGuildWarServer_ClaimPointsResponse other) {
            // The base response fields are compared first; any mismatch there returns false before
            // this class's fields are checked.
            if (!base.Equals(other)) return false;
            if (!Object.Equals(this.pointsClaimed, other.pointsClaimed)) return false;
            if (!Object.Equals(this.territoryID, other.territoryID)) return false;
            return true;
        }

        public override int GetHashCode() {
            unchecked {
                // Seeded from the base hash rather than 17, so the inherited response fields are
                // part of the hash.
                int hash = base.GetHashCode();
                hash = hash * 23 +NullableGetHashCode(this.pointsClaimed);
                hash = hash * 23 +NullableGetHashCode(this.territoryID);
                return hash;
            }
        }
    }


    /// <summary>
    /// Wraps a nested clear-defense-message request and adds two keys. Unlike most messages in this
    /// group, its size is a fixed constant.
    /// </summary>
    public class RxGuildWarServer_ClearDefenseMessageRequest : RxNetMessageBase, IEquatable<RxGuildWarServer_ClearDefenseMessageRequest>
    {
        public const ushort messageId = 34081;
        /// <summary>
        /// true here, matching IsFixedSize and the binarySize constant below.
        /// </summary>
        public const bool fixedSize = true;
        public RxGukey playerID;
        public RxGukey guildID;
        public RxGuildWar_ClearDefenseMessageRequest originalRequest = new RxGuildWar_ClearDefenseMessageRequest();
        public RxGuildWarServer_ClearDefenseMessageRequest() { }
        public override Boolean IsFixedSize { get { return true; } }
        /// <summary>
        /// Returns the constant instead of adding up the parts, so binarySize has to equal the
        /// nested request's bytes plus 32 for the two keys. With 48, that leaves 16 bytes for the
        /// nested request.
        /// </summary>
        public override int GetBinarySize(DateTime __referenceDate) { return binarySize; }
        public override UInt16 Id {  get { return messageId; } }
        /// <summary>
        /// Unlike the claim-points and set-defense wrappers, this class writes guildID before
        /// playerID. FromBinary reads them back in that same order.
        /// </summary>
        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) { originalRequest.ToBinary(__data, __referenceDate); Write_RxGukey(__data, guildID); Write_RxGukey(__data, playerID); }
        public override void FromBinary(BinaryReader __data, DateTime __referenceDate) { originalRequest.FromBinary(__data, __referenceDate); guildID = Read_RxGukey(__data); playerID = Read_RxGukey(__data); }

        /// <summary>
        /// The printed field order does not follow the wire order; it lists playerID before
        /// guildID.
        /// </summary>
        public override String ToString() { return "{ originalRequest = " + NullableToString(originalRequest) + "; playerID = " + NullableToString(playerID) + "; guildID = " + NullableToString(guildID) + "; }"; }

        public override Boolean Equals(Object obj) { if (obj is RxGuildWarServer_ClearDefenseMessageRequest) return Equals((RxGuildWarServer_ClearDefenseMessageRequest) obj); return false; }
        public Boolean Equals(RxGuildWarServer_ClearDefenseMessageRequest other) {
            if (!Object.Equals(this.originalRequest, other.originalRequest)) return false;
            if (!Object.Equals(this.playerID, other.playerID)) return false;
            if (!Object.Equals(this.guildID, other.guildID)) return false;
            return true;
        }

        public override int GetHashCode() {
            unchecked {
                int hash = 17;
                hash = hash * 23 +NullableGetHashCode(this.originalRequest);
                hash = hash * 23 +NullableGetHashCode(this.playerID);
                hash = hash * 23 +NullableGetHashCode(this.guildID);
                return hash;
            }
        }

        /// <summary>
        /// The total byte count ToBinary writes for this message: the nested request plus two
        /// 16-byte keys. It must be updated if a field is added or the nested request's size
        /// changes.
        /// </summary>
        public const int binarySize = 48;
    }


    /// <summary>
    /// Adds no fields of its own. Size, serialization, text, comparison and hash all come from
    /// RxServerResponse, and only its Id sets it apart from other responses.
    /// </summary>
    public class RxGuildWarServer_ClearDefenseMessageResponse : Messages.message.RxServerResponse, IEquatable<RxGuildWarServer_ClearDefenseMessageResponse>
    {
        public const ushort messageId = 35965;
        public const bool fixedSize = false;
        public RxGuildWarServer_ClearDefenseMessageResponse() { }
        public override Boolean IsFixedSize { get { return false; } }
        public override int GetBinarySize(DateTime __referenceDate) { return base.GetBinarySize(__referenceDate); }
        public override UInt16 Id {  get { return messageId; } }
        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) { base.ToBinary(__data, __referenceDate); }
        public override void FromBinary(BinaryReader __data, DateTime __referenceDate) { base.FromBinary(__data, __referenceDate); }

        /// <summary>
        /// Wraps the base text in braces, giving "{ &lt;base text&gt;}".
        /// </summary>
        public override String ToString() { return "{ " + base.ToString() + "}"; }

        public override Boolean Equals(Object obj) { if (obj is RxGuildWarServer_ClearDefenseMessageResponse) return Equals((RxGuildWarServer_ClearDefenseMessageResponse) obj); return false; }
        public Boolean Equals(RxGuildWarServer_ClearDefenseMessageResponse other) {
            // Since there are no fields of its own, equality comes down to the base comparison.
            if (!base.Equals(other)) return false;
            return true;
        }

        public override int GetHashCode() {
            unchecked {
                int hash = base.GetHashCode();
                return hash;
            }
        }
    }


    /// <summary>
    /// Carries a list of defense events with no keys and no response base; the wire form is
    /// whatever the object-array helpers write for that list.
    /// </summary>
    public class RxGuildWarServer_DefenseEventUpdateMessage : RxNetMessageBase, IEquatable<RxGuildWarServer_DefenseEventUpdateMessage>
    {
        public const ushort messageId = 46924;
        public const bool fixedSize = false;
        /// <summary>
        /// Starts as an empty list, so ToBinary and GetBinarySize can run on a message that was
        /// never filled.
        /// </summary>
        public List<RxGuildWar_DefenseEvent> defenseEvents = new List<RxGuildWar_DefenseEvent>();
        public RxGuildWarServer_DefenseEventUpdateMessage() { }
        public override Boolean IsFixedSize { get { return false; } }
        /// <summary>
        /// The size depends on the number and content of the events, and __referenceDate is passed
        /// through to them.
        /// </summary>
        public override int GetBinarySize(DateTime __referenceDate) { return GetSize_object_array(defenseEvents, __referenceDate); }
        public override UInt16 Id {  get { return messageId; } }
        /// <summary>
        /// Passes __referenceDate on so that each event can use it when it writes itself.
        /// </summary>
        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) { Write_object_array(__data, defenseEvents, __referenceDate); }
        /// <summary>
        /// Assigns the list returned by Read_object_array, which replaces the initial list instead
        /// of adding to it.
        /// </summary>
        public override void FromBinary(BinaryReader __data, DateTime __referenceDate) { defenseEvents = Read_object_array<RxGuildWar_DefenseEvent>(__data, __referenceDate); }

        public override String ToString() { return "{ defenseEvents = " + NullableToString(defenseEvents) + "; }"; }

        public override Boolean Equals(Object obj) { if (obj is RxGuildWarServer_DefenseEventUpdateMessage) return Equals((RxGuildWarServer_DefenseEventUpdateMessage) obj); return false; }
        public Boolean Equals(RxGuildWarServer_DefenseEventUpdateMessage other) {
            // The list is compared through RxNetMessageBase.Equals rather than Object.Equals.
            if (!RxNetMessageBase.Equals(this.defenseEvents, other.defenseEvents)) return false;
            return true;
        }

        public override int GetHashCode() {
            unchecked {
                int hash = 17;
                hash = hash * 23 +NullableGetHashCode(this.defenseEvents);
                return hash;
            }
        }
    }


    /// <summary>
    /// Carries the ids of players who left a guild, as strings rather than RxGukey values; the
    /// reference date is not used.
    /// </summary>
    public class RxGuildWarServer_PlayersLeftGuildRequest : RxNetMessageBase, IEquatable<RxGuildWarServer_PlayersLeftGuildRequest>
    {
        public const ushort messageId = 20514;
        public const bool fixedSize = false;
        public List<String> playerIDs = new List<String>();
        public RxGuildWarServer_PlayersLeftGuildRequest() { }
        public override Boolean IsFixedSize { get { return false; } }
        /// <summary>
        /// The size is exactly what GetSize_String_array reports for the list.
        /// </summary>
        public override int GetBinarySize(DateTime __referenceDate) { return GetSize_String_array(playerIDs); }
        public override UInt16 Id {  get { return messageId; } }
        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) { Write_String_array(__data, playerIDs); }
        /// <summary>
        /// Replaces playerIDs with the list returned by Read_String_array.
        /// </summary>
        public override void FromBinary(BinaryReader __data, DateTime __referenceDate) { playerIDs = Read_String_array(__data); }

        public override String ToString() { return "{ playerIDs = " + NullableToString(playerIDs) + "; }"; }

        public override Boolean Equals(Object obj) { if (obj is RxGuildWarServer_PlayersLeftGuildRequest) return Equals((RxGuildWarServer_PlayersLeftGuildRequest) obj); return false; }
        public Boolean Equals(RxGuildWarServer_PlayersLeftGuildRequest other) {
            // Like the defense-event list, this list is compared through RxNetMessageBase.Equals.
            if (!RxNetMessageBase.Equals(this.playerIDs, other.playerIDs)) return false;
            return true;
        }

        public override int GetHashCode() {
            unchecked {
                int hash = 17;
                hash = hash * 23 +NullableGetHashCode(this.playerIDs);
                return hash;
            }
        }
    }


    /// <summary>
    /// Adds no fields of its own. All behaviour comes from RxServerResponse, and only its Id sets
    /// it apart.
    /// </summary>
    public class RxGuildWarServer_PlayersLeftGuildResponse : Messages.message.RxServerResponse, IEquatable<RxGuildWarServer_PlayersLeftGuildResponse>
    {
        public const ushort messageId = 59935;
        public const bool fixedSize = false;
        public RxGuildWarServer_PlayersLeftGuildResponse() { }
        public override Boolean IsFixedSize { get { return false; } }
        public override int GetBinarySize(DateTime __referenceDate) { return base.GetBinarySize(__referenceDate); }
        public override UInt16 Id {  get { return messageId; } }
        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) { base.ToBinary(__data, __referenceDate); }
        public override void FromBinary(BinaryReader __data, DateTime __referenceDate) { base.FromBinary(__data, __referenceDate); }

        public override String ToString() { return "{ " + base.ToString() + "}"; }

        public override Boolean Equals(Object obj) { if (obj is RxGuildWarServer_PlayersLeftGuildResponse) return Equals((RxGuildWarServer_PlayersLeftGuildResponse) obj); return false; }
        public Boolean Equals(RxGuildWarServer_PlayersLeftGuildResponse other) {
            // Equality is exactly the base response comparison.
            if (!base.Equals(other)) return false;
            return true;
        }

        public override int GetHashCode() {
            unchecked {
                int hash = base.GetHashCode();
                return hash;
            }
        }
    }


    /// <summary>
    /// Wraps a nested set-bounty request with two keys. Unlike the other wrappers, it writes the
    /// keys before the nested request.
    /// </summary>
    public class RxGuildWarServer_SetBountyRequest : RxNetMessageBase, IEquatable<RxGuildWarServer_SetBountyRequest>
    {
        public const ushort messageId = 56939;
        public const bool fixedSize = false;
        public RxGukey playerID;
        public RxGukey guildID;
        public RxGuildWar_SetBountyRequest originalRequest = new RxGuildWar_SetBountyRequest();
        public RxGuildWarServer_SetBountyRequest() { }
        public override Boolean IsFixedSize { get { return false; } }
        /// <summary>
        /// 32 bytes for the two 16-byte keys, plus whatever the nested request reports.
        /// </summary>
        public override int GetBinarySize(DateTime __referenceDate) { return originalRequest.GetBinarySize(__referenceDate) + 32; }
        public override UInt16 Id {  get { return messageId; } }
        /// <summary>
        /// The wire order is playerID, guildID, then the nested request. A reader that expects the
        /// claim-points layout would misread this message.
        /// </summary>
        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) { Write_RxGukey(__data, playerID); Write_RxGukey(__data, guildID); originalRequest.ToBinary(__data, __referenceDate); }
        /// <summary>
        /// Mirrors ToBinary: both keys are read first, then the nested request fills the existing
        /// originalRequest.
        /// </summary>
        public override void FromBinary(BinaryReader __data, DateTime __referenceDate) { playerID = Read_RxGukey(__data); guildID = Read_RxGukey(__data); originalRequest.FromBinary(__data, __referenceDate); }

        public override String ToString() { return "{ originalRequest = " + NullableToString(originalRequest) + "; playerID = " + NullableToString(playerID) + "; guildID = " + NullableToString(guildID) + "; }"; }

        public override Boolean Equals(Object obj) { if (obj is RxGuildWarServer_SetBountyRequest) return Equals((RxGuildWarServer_SetBountyRequest) obj); return false; }
        public Boolean Equals(RxGuildWarServer_SetBountyRequest other) {
            if (!Object.Equals(this.originalRequest, other.originalRequest)) return false;
            if (!Object.Equals(this.playerID, other.playerID)) return false;
            if (!Object.Equals(this.guildID, other.guildID)) return false;
            return true;
        }

        public override int GetHashCode() {
            unchecked {
                int hash = 17;
                hash = hash * 23 +NullableGetHashCode(this.originalRequest);
                hash = hash * 23 +NullableGetHashCode(this.playerID);
                hash = hash * 23 +NullableGetHashCode(this.guildID);
                return hash;
            }
        }
    }


    /// <summary>
    /// The reply to a set-bounty request. It carries nodeTypeID and sends back a copy of the nested
    /// request alongside the base response fields.
    /// </summary>
    public class RxGuildWarServer_SetBountyResponse : Messages.message.RxServerResponse, IEquatable<RxGuildWarServer_SetBountyResponse>
    {
        public const ushort messageId = 48781;
        public const bool fixedSize = false;
        public String nodeTypeID;
        /// <summary>
        /// Created up front so FromBinary can fill it in place, as in the request wrappers.
        /// </summary>
        public RxGuildWar_SetBountyRequest originalRequest = new RxGuildWar_SetBountyRequest();
        public RxGuildWarServer_SetBountyResponse() { }
        public override Boolean IsFixedSize { get { return false; } }
        /// <summary>
        /// The base response size, plus the nested request's size, plus nodeTypeID's size.
        /// </summary>
        public override int GetBinarySize(DateTime __referenceDate) { return base.GetBinarySize(__referenceDate) + originalRequest.GetBinarySize(__referenceDate) + GetSize_String(nodeTypeID); }
        public override UInt16 Id {  get { return messageId; } }
        /// <summary>
        /// The wire order is base fields, then nodeTypeID, then the nested request, while ToString
        /// prints originalRequest first. Only ToBinary and FromBinary have to agree with each
        /// other.
        /// </summary>
        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) { base.ToBinary(__data, __referenceDate); Write_String(__data, nodeTypeID); originalRequest.ToBinary(__data, __referenceDate); }
        public override void FromBinary(BinaryReader __data, DateTime __referenceDate) { base.FromBinary(__data, __referenceDate); nodeTypeID = Read_String(__data); originalRequest.FromBinary(__data, __referenceDate); }

        public override String ToString() { return "{ " + base.ToString() + "originalRequest = " + NullableToString(originalRequest) + "; nodeTypeID = " + NullableToString(nodeTypeID) + "; }"; }

        public override Boolean Equals(Object obj) { if (obj is RxGuildWarServer_SetBountyResponse) return Equals((RxGuildWarServer_SetBountyResponse) obj); return false; }
        public Boolean Equals(RxGuildWarServer_SetBountyResponse other) {
            if (!base.Equals(other)) return false;
            // The nested request is compared before nodeTypeID; both must match for the responses
            // to be equal.
            if (!Object.Equals(this.originalRequest, other.originalRequest)) return false;
            if (!Object.Equals(this.nodeTypeID, other.nodeTypeID)) return false;
            return true;
        }

        public override int GetHashCode() {
            unchecked {
                int hash = base.GetHashCode();
                hash = hash * 23 +NullableGetHashCode(this.originalRequest);
                hash = hash * 23 +NullableGetHashCode(this.nodeTypeID);
                return hash;
            }
        }
    }

    
    /// <summary>
    /// Wraps a nested set-defense request with the same layout as the claim-points wrapper: the
    /// nested request, then playerID, then guildID.
    /// </summary>
    public class RxGuildWarServer_SetDefenseRequest : RxNetMessageBase, IEquatable<RxGuildWarServer_SetDefenseRequest>
    {
        public const ushort messageId = 34427;
        public const bool fixedSize = false;
        public RxGukey playerID;
        public RxGukey guildID;
        public RxGuildWar_SetDefenseRequest originalRequest = new RxGuildWar_SetDefenseRequest();
        public RxGuildWarServer_SetDefenseRequest() { }
        public override Boolean IsFixedSize { get { return false; } }
        /// <summary>
        /// The nested request's size plus 32 bytes for the two keys.
        /// </summary>
        public override int GetBinarySize(DateTime __referenceDate) { return originalRequest.GetBinarySize(__referenceDate) + 32; }
        public override UInt16 Id {  get { return messageId; } }
        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) { originalRequest.ToBinary(__data, __referenceDate); Write_RxGukey(__data, playerID); Write_RxGukey(__data, guildID); }
        /// <summary>
        /// Reads the nested request into the existing originalRequest, then playerID, then guildID,
        /// matching ToBinary.
        /// </summary>
        public override void FromBinary(BinaryReader __data, DateTime __referenceDate) { originalRequest.FromBinary(__data, __referenceDate); playerID = Read_RxGukey(__data); guildID = Read_RxGukey(__data); }

        public override String ToString() { return "{ originalRequest = " + NullableToString(originalRequest) + "; playerID = " + NullableToString(playerID) + "; guildID = " + NullableToString(guildID) + "; }"; }

        public override Boolean Equals(Object obj) { if (obj is RxGuildWarServer_SetDefenseRequest) return Equals((RxGuildWarServer_SetDefenseRequest) obj); return false; }
        public Boolean Equals(RxGuildWarServer_SetDefenseRequest other) {
            if (!Object.Equals(this.originalRequest, other.originalRequest)) return false;
            if (!Object.Equals(this.playerID, other.playerID)) return false;
            if (!Object.Equals(this.guildID, other.guildID)) return false;
            return true;
        }

        public override int GetHashCode() {
            unchecked {
                int hash = 17;
                hash = hash * 23 +NullableGetHashCode(this.originalRequest);
                hash = hash * 23 +NullableGetHashCode(this.playerID);
                hash = hash * 23 +NullableGetHashCode(this.guildID);
                return hash;
            }
        }
    }


    /// <summary>
    /// The reply to a set-defense request. It sends back a copy of the nested request after the
    /// base response fields and adds nothing else.
    /// </summary>
    public class RxGuildWarServer_SetDefenseResponse : Messages.message.RxServerResponse, IEquatable<RxGuildWarServer_SetDefenseResponse>
    {
        public const ushort messageId = 63913;
        public const bool fixedSize = false;
        public RxGuildWar_SetDefenseRequest originalRequest = new RxGuildWar_SetDefenseRequest();
        public RxGuildWarServer_SetDefenseResponse() { }
        public override Boolean IsFixedSize { get { return false; } }
        /// <summary>
        /// The base response size plus the nested request's size; there are no other fields.
        /// </summary>
        public override int GetBinarySize(DateTime __referenceDate) { return base.GetBinarySize(__referenceDate) + originalRequest.GetBinarySize(__referenceDate); }
        public override UInt16 Id {  get { return messageId; } }
        /// <summary>
        /// The base fields are written first so that FromBinary can hand the stream to
        /// base.FromBinary before reading the nested request.
        /// </summary>
        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) { base.ToBinary(__data, __referenceDate); originalRequest.ToBinary(__data, __referenceDate); }
        public override void FromBinary(BinaryReader __data, DateTime __referenceDate) { base.FromBinary(__data, __referenceDate); originalRequest.FromBinary(__data, __referenceDate); }

        public override String ToString() { return "{ " + base.ToString() + "originalRequest = " + NullableToString(originalRequest) + "; }"; }

        public override Boolean Equals(Object obj) { if (obj is RxGuildWarServer_SetDefenseResponse) return Equals((RxGuildWarServer_SetDefenseResponse) obj); return false; }
        public Boolean Equals(RxGuildWarServer_SetDefenseResponse other) {
            if (!base.Equals(other)) return false;
            if (!Object.Equals(this.originalRequest, other.originalRequest)) return false;
            return true;
        }

        public override int GetHashCode() {
            unchecked {
                int hash = base.GetHashCode();
                hash = hash * 23 +NullableGetHashCode(this.originalRequest);
                return hash;
            }
        }
    }
}
