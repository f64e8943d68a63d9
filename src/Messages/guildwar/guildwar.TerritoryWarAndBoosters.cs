/*
 * Defines guild war messages for a territory, a whole war, the war start and end notices, and a
 * booster request with its server response, and each one serializes itself to and from a binary
 * stream. All follow one contract: GetBinarySize adds a fixed byte count for fixed-width fields to
 * the measured size of each string, date, list and nested message; ToBinary writes fields in its
 * own wire order; FromBinary reads them back in that same order. Nesting carries the data: a war
 * writes its territory list, and the booster response writes its base fields and then the whole
 * request. The same __referenceDate is passed through size, write and read for every date and
 * nested list. Equals, GetHashCode and ToString follow declaration order, not wire order.
 */
namespace Messages.guildwar {
    /// <summary>
    /// Message data for a guild war territory.
    /// </summary>
    public class RxGuildWar_Territory : Engine.Network.RxNetMessageBase, System.IEquatable<RxGuildWar_Territory> {
        /// <summary>
        /// How many banners does each node drop each tick?
        /// </summary>
        public System.Int32 bannersPerTick;
        /// <summary>
        /// The unique ID of the territory.
        /// </summary>
        public System.String territoryID;
        /// <summary>
        /// The unique ID of the node type.
        /// </summary>
        public System.String nodeTypeID;
        /// <summary>
        /// The time the territory last ticked.
        /// </summary>
        public System.DateTime lastTickTime;
        /// <summary>
        /// List of nodes in this territory.
        /// </summary>
        public System.Collections.Generic.List<Messages.guildwar.RxGuildWar_Node> nodes = new System.Collections.Generic.List<Messages.guildwar.RxGuildWar_Node>();
        /// <summary>
        /// GuildID that owns this territory.
        /// </summary>
        public RxGukey controllingGuildID;
        /// <summary>
        /// Home Guild ID for the territory.
        /// </summary>
        public RxGukey homeGuildID;
        /// <summary>
        /// Whether or not the fort's been built in this territory.
        /// </summary>
        public System.Boolean fortBuilt;
        /// <summary>
        /// On the wire this is the second field, right after nodeTypeID. It is one of the int32
        /// fields covered by the fixed 45 bytes in GetBinarySize.
        /// </summary>
        public System.Int32 fortifyFreeArtifactPoints;
        /// <summary>
        /// Starts as an empty list so a new instance can be sized and written at once. FromBinary
        /// replaces the reference with the list it reads, so code holding the old list will not see
        /// decoded bounties.
        /// </summary>
        public System.Collections.Generic.List<Messages.guildwar.RxGuildWar_Bounty> bounties = new System.Collections.Generic.List<Messages.guildwar.RxGuildWar_Bounty>();
        /// <summary>
        /// Written between lastTickTime and homeGuildID on the wire. Like the other int32 fields,
        /// it adds nothing to the variable part of the size.
        /// </summary>
        public System.Int32 bountyFreeArtifactPoints;
        /// <summary>
        /// False because two strings, a date and two lists vary in encoded length, so the size has
        /// to be computed for each instance.
        /// </summary>
        public const bool fixedSize = false;
        public override bool IsFixedSize {
            get {
                return fixedSize;
            }
        }
        /// <summary>
        /// The fixed 45 bytes cover the fields written at a fixed width: three int32 fields,
        /// fortBuilt, and the two RxGukey ids. The booster request counts 32 bytes for two RxGukey
        /// values, so 45 leaves 13 bytes here: 12 for the int32 fields and 1 for the boolean. Any
        /// field that is added or removed must change this constant or a per-field term below.
        /// </summary>
        public override System.Int32 GetBinarySize(System.DateTime __referenceDate) {
            System.Int32 __size = 45;
            __size += Engine.Network.RxNetMessageBase.GetSize_String(this.territoryID);
            __size += Engine.Network.RxNetMessageBase.GetSize_String(this.nodeTypeID);
            // The date's encoded size depends on __referenceDate, so this must be given the same
            // reference date that ToBinary later uses. Otherwise the computed size and the written
            // bytes can differ.
            __size += Engine.Network.RxNetMessageBase.GetSize_RxDate(lastTickTime, __referenceDate);
            // The reference date is passed on so that each list is measured against the same date
            // it will be written with.
            __size += Engine.Network.RxNetMessageBase.GetSize_object_array<Messages.guildwar.RxGuildWar_Node>(this.nodes, __referenceDate);
            __size += Engine.Network.RxNetMessageBase.GetSize_object_array<Messages.guildwar.RxGuildWar_Bounty>(this.bounties, __referenceDate);
            return __size;
        }
        /// <summary>
        /// The wire order differs from declaration order, and FromBinary must match it field for
        /// field. Swapping two writes here without swapping the matching reads shifts every later
        /// field and corrupts the decode. Any peer that decodes this message must use the same
        /// order.
        /// </summary>
        public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate) {
            Engine.Network.RxNetMessageBase.Write_String(__data, this.nodeTypeID);
            Engine.Network.RxNetMessageBase.Write_int32(__data, this.fortifyFreeArtifactPoints);
            Engine.Network.RxNetMessageBase.Write_RxGukey(__data, this.controllingGuildID);
            Engine.Network.RxNetMessageBase.Write_boolean(__data, this.fortBuilt);
            Engine.Network.RxNetMessageBase.Write_String(__data, this.territoryID);
            // Nodes sit in the middle of the stream, so the reader has to decode the whole node
            // list before it can reach bannersPerTick.
            Engine.Network.RxNetMessageBase.Write_object_array<Messages.guildwar.RxGuildWar_Node>(__data, this.nodes, __referenceDate);
            Engine.Network.RxNetMessageBase.Write_int32(__data, this.bannersPerTick);
            Engine.Network.RxNetMessageBase.Write_RxDate(__data, this.lastTickTime, __referenceDate);
            Engine.Network.RxNetMessageBase.Write_int32(__data, this.bountyFreeArtifactPoints);
            Engine.Network.RxNetMessageBase.Write_RxGukey(__data, this.homeGuildID);
            Engine.Network.RxNetMessageBase.Write_object_array<Messages.guildwar.RxGuildWar_Bounty>(__data, this.bounties, __referenceDate);
        }
        /// <summary>
        /// Assigns each field in the exact order ToBinary wrote it. If a read throws partway
        /// through, the fields before it have already been overwritten and the later ones keep
        /// their old values, so the object is left half decoded.
        /// </summary>
        public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate) {
            this.nodeTypeID = Engine.Network.RxNetMessageBase.Read_String(__data);
            this.fortifyFreeArtifactPoints = Engine.Network.RxNetMessageBase.Read_int32(__data);
            this.controllingGuildID = Engine.Network.RxNetMessageBase.Read_RxGukey(__data);
            this.fortBuilt = Engine.Network.RxNetMessageBase.Read_boolean(__data);
            this.territoryID = Engine.Network.RxNetMessageBase.Read_String(__data);
            // Replaces the nodes list with a newly read one instead of filling the existing list.
            this.nodes = Engine.Network.RxNetMessageBase.Read_object_array<Messages.guildwar.RxGuildWar_Node>(__data, __referenceDate);
            this.bannersPerTick = Engine.Network.RxNetMessageBase.Read_int32(__data);
            this.lastTickTime = Engine.Network.RxNetMessageBase.Read_RxDate(__data, __referenceDate);
            this.bountyFreeArtifactPoints = Engine.Network.RxNetMessageBase.Read_int32(__data);
            this.homeGuildID = Engine.Network.RxNetMessageBase.Read_RxGukey(__data);
            this.bounties = Engine.Network.RxNetMessageBase.Read_object_array<Messages.guildwar.RxGuildWar_Bounty>(__data, __referenceDate);
        }
        /// <summary>
        /// Lists fields in declaration order, not wire order, in the form "{ name = value; ... }".
        /// Each value goes through NullableToString, so null strings and lists can be printed.
        /// </summary>
        public override string ToString() {
            return "{ " + "bannersPerTick = " + Engine.Network.RxNetMessageBase.NullableToString(this.bannersPerTick) + "; " + "territoryID = " + Engine.Network.RxNetMessageBase.NullableToString(this.territoryID) + "; " + "nodeTypeID = " + Engine.Network.RxNetMessageBase.NullableToString(this.nodeTypeID) + "; " + "lastTickTime = " + Engine.Network.RxNetMessageBase.NullableToString(this.lastTickTime) + "; " + "controllingGuildID = " + Engine.Network.RxNetMessageBase.NullableToString(this.controllingGuildID) + "; " + "homeGuildID = " + Engine.Network.RxNetMessageBase.NullableToString(this.homeGuildID) + "; " + "nodes = " + Engine.Network.RxNetMessageBase.NullableToString(this.nodes) + "; " + "fortBuilt = " + Engine.Network.RxNetMessageBase.NullableToString(this.fortBuilt) + "; " + "bounties = " + Engine.Network.RxNetMessageBase.NullableToString(this.bounties) + "; " + "fortifyFreeArtifactPoints = " + Engine.Network.RxNetMessageBase.NullableToString(this.fortifyFreeArtifactPoints) + "; " + "bountyFreeArtifactPoints = " + Engine.Network.RxNetMessageBase.NullableToString(this.bountyFreeArtifactPoints) + "; " + "}";
        }
        /// <summary>
        /// A null obj or an object of another type fails the is test and returns false. Otherwise
        /// the call moves to the typed overload.
        /// </summary>
        public override bool Equals(object obj) {
            if (obj is RxGuildWar_Territory == false) {
                return false;
            }
            return Equals((RxGuildWar_Territory)obj);
        }
        /// <summary>
        /// The fields are compared in declaration order, not wire order. The two list fields are
        /// compared item by item.
        /// </summary>
        public bool Equals(RxGuildWar_Territory other) {
            // System.Object.Equals boxes value fields and compares them by value. For two strings
            // it returns true when both are null and false when only one is.
            if (!System.Object.Equals(this.bannersPerTick, other.bannersPerTick)) {
                return false;
            }
            if (!System.Object.Equals(this.territoryID, other.territoryID)) {
                return false;
            }
            if (!System.Object.Equals(this.nodeTypeID, other.nodeTypeID)) {
                return false;
            }
            if (!System.Object.Equals(this.lastTickTime, other.lastTickTime)) {
                return false;
            }
            if (!System.Object.Equals(this.controllingGuildID, other.controllingGuildID)) {
                return false;
            }
            if (!System.Object.Equals(this.homeGuildID, other.homeGuildID)) {
                return false;
            }
            // Lists go through the static helper instead of Object.Equals because List<T> does not
            // override Equals, so two separately decoded lists would never compare equal by
            // reference.
            if (!Engine.Network.RxNetMessageBase.Equals(this.nodes, other.nodes)) {
                return false;
            }
            if (!System.Object.Equals(this.fortBuilt, other.fortBuilt)) {
                return false;
            }
            if (!Engine.Network.RxNetMessageBase.Equals(this.bounties, other.bounties)) {
                return false;
            }
            if (!System.Object.Equals(this.fortifyFreeArtifactPoints, other.fortifyFreeArtifactPoints)) {
                return false;
            }
            if (!System.Object.Equals(this.bountyFreeArtifactPoints, other.bountyFreeArtifactPoints)) {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Folds each field's hash in declaration order as seed = seed * 23 + hash. With a first
        /// field hash of 1, the seed becomes 17 * 23 + 1 = 392, and the next step is 392 * 23 plus
        /// the second hash. Because the order matters, swapping two fields changes the result.
        /// Overflow wraps silently in the default unchecked context.
        /// </summary>
        public override System.Int32 GetHashCode() {
            System.Int32 seed = 17;
            seed = seed * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.bannersPerTick);
            seed = seed * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.territoryID);
            seed = seed * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.nodeTypeID);
            seed = seed * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.lastTickTime);
            seed = seed * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.controllingGuildID);
            seed = seed * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.homeGuildID);
            seed = seed * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.nodes);
            seed = seed * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.fortBuilt);
            seed = seed * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.bounties);
            seed = seed * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.fortifyFreeArtifactPoints);
            seed = seed * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.bountyFreeArtifactPoints);
            return seed;
        }
    }
    /// <summary>
    /// Information about an active war.
    /// </summary>
    public class RxGuildWar_War : Engine.Network.RxNetMessageBase, System.IEquatable<RxGuildWar_War> {
        /// <summary>
        /// The war's only RxGukey. It falls within the fixed 18 bytes of GetBinarySize and is
        /// written fifth on the wire.
        /// </summary>
        public RxGukey activityID;
        /// <summary>
        /// The schedule that's currently running.
        /// </summary>
        public System.String scheduleID;
        /// <summary>
        /// The map that will be used for the war.
        /// </summary>
        public System.String warMapID;
        /// <summary>
        /// The time of the last tick.
        /// </summary>
        public System.DateTime lastTickTime;
        /// <summary>
        /// Written after warMapID and read back as a new list that replaces this one.
        /// </summary>
        public System.Collections.Generic.List<Messages.guildwar.RxGuildWar_GuildInfo> guilds = new System.Collections.Generic.List<Messages.guildwar.RxGuildWar_GuildInfo>();
        /// <summary>
        /// Each element is a full territory message with its own node and bounty lists, so the
        /// war's encoded size grows with every territory and every item nested inside it.
        /// </summary>
        public System.Collections.Generic.List<Messages.guildwar.RxGuildWar_Territory> territories = new System.Collections.Generic.List<Messages.guildwar.RxGuildWar_Territory>();
        /// <summary>
        /// Written first on the wire, so a reader decodes every player entry before any scalar
        /// field of the war.
        /// </summary>
        public System.Collections.Generic.List<Messages.guildwar.RxGuildWar_PlayerInfo> players = new System.Collections.Generic.List<Messages.guildwar.RxGuildWar_PlayerInfo>();
        /// <summary>
        /// Determines whether or not the rewards have been granted yet for this war.
        /// </summary>
        public System.Boolean endingRewardsProcessed;
        /// <summary>
        /// A variable-length string, so GetBinarySize measures it separately rather than counting
        /// it in the fixed 18 bytes.
        /// </summary>
        public System.String warTierID;
        /// <summary>
        /// Written second on the wire, right after the player list. It is one of the two booleans
        /// in the fixed byte count.
        /// </summary>
        public System.Boolean startTelemetrySent;
        /// <summary>
        /// False because the strings, the date and three lists all vary in size.
        /// </summary>
        public const bool fixedSize = false;
        public override bool IsFixedSize {
            get {
                return fixedSize;
            }
        }
        /// <summary>
        /// Using the 16 bytes per RxGukey from the booster request's 32 for two, the fixed 18 bytes
        /// are 16 for activityID plus 1 byte each for endingRewardsProcessed and
        /// startTelemetrySent. Everything else is measured below.
        /// </summary>
        public override System.Int32 GetBinarySize(System.DateTime __referenceDate) {
            System.Int32 __size = 18;
            __size += Engine.Network.RxNetMessageBase.GetSize_String(this.scheduleID);
            __size += Engine.Network.RxNetMessageBase.GetSize_String(this.warMapID);
            __size += Engine.Network.RxNetMessageBase.GetSize_RxDate(lastTickTime, __referenceDate);
            __size += Engine.Network.RxNetMessageBase.GetSize_object_array<Messages.guildwar.RxGuildWar_GuildInfo>(this.guilds, __referenceDate);
            // Each territory is sized with its own fixed 45 bytes plus its strings, date and
            // lists. This one term can therefore outweigh the rest of the war.
            __size += Engine.Network.RxNetMessageBase.GetSize_object_array<Messages.guildwar.RxGuildWar_Territory>(this.territories, __referenceDate);
            __size += Engine.Network.RxNetMessageBase.GetSize_object_array<Messages.guildwar.RxGuildWar_PlayerInfo>(this.players, __referenceDate);
            __size += Engine.Network.RxNetMessageBase.GetSize_String(this.warTierID);
            return __size;
        }
        /// <summary>
        /// The wire order is players, startTelemetrySent, warTierID, scheduleID, activityID,
        /// warMapID, guilds, endingRewardsProcessed, territories, lastTickTime. FromBinary must
        /// mirror it exactly.
        /// </summary>
        public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate) {
            Engine.Network.RxNetMessageBase.Write_object_array<Messages.guildwar.RxGuildWar_PlayerInfo>(__data, this.players, __referenceDate);
            Engine.Network.RxNetMessageBase.Write_boolean(__data, this.startTelemetrySent);
            Engine.Network.RxNetMessageBase.Write_String(__data, this.warTierID);
            Engine.Network.RxNetMessageBase.Write_String(__data, this.scheduleID);
            Engine.Network.RxNetMessageBase.Write_RxGukey(__data, this.activityID);
            Engine.Network.RxNetMessageBase.Write_String(__data, this.warMapID);
            Engine.Network.RxNetMessageBase.Write_object_array<Messages.guildwar.RxGuildWar_GuildInfo>(__data, this.guilds, __referenceDate);
            Engine.Network.RxNetMessageBase.Write_boolean(__data, this.endingRewardsProcessed);
            Engine.Network.RxNetMessageBase.Write_object_array<Messages.guildwar.RxGuildWar_Territory>(__data, this.territories, __referenceDate);
            // lastTickTime is written last, so its encoding, which depends on the reference date,
            // comes after all the nested territory data.
            Engine.Network.RxNetMessageBase.Write_RxDate(__data, this.lastTickTime, __referenceDate);
        }
        /// <summary>
        /// Reads fields in the same order ToBinary wrote them. Each list is replaced by a new one,
        /// and a failure partway through leaves the fields read so far overwritten.
        /// </summary>
        public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate) {
            this.players = Engine.Network.RxNetMessageBase.Read_object_array<Messages.guildwar.RxGuildWar_PlayerInfo>(__data, __referenceDate);
            this.startTelemetrySent = Engine.Network.RxNetMessageBase.Read_boolean(__data);
            this.warTierID = Engine.Network.RxNetMessageBase.Read_String(__data);
            this.scheduleID = Engine.Network.RxNetMessageBase.Read_String(__data);
            this.activityID = Engine.Network.RxNetMessageBase.Read_RxGukey(__data);
            this.warMapID = Engine.Network.RxNetMessageBase.Read_String(__data);
            this.guilds = Engine.Network.RxNetMessageBase.Read_object_array<Messages.guildwar.RxGuildWar_GuildInfo>(__data, __referenceDate);
            this.endingRewardsProcessed = Engine.Network.RxNetMessageBase.Read_boolean(__data);
            this.territories = Engine.Network.RxNetMessageBase.Read_object_array<Messages.guildwar.RxGuildWar_Territory>(__data, __referenceDate);
            this.lastTickTime = Engine.Network.RxNetMessageBase.Read_RxDate(__data, __referenceDate);
        }
        /// <summary>
        /// Prints every nested guild, territory and player through NullableToString, so the text
        /// can grow large for a war with many territories.
        /// </summary>
        public override string ToString() {
            return "{ " + "activityID = " + Engine.Network.RxNetMessageBase.NullableToString(this.activityID) + "; " + "scheduleID = " + Engine.Network.RxNetMessageBase.NullableToString(this.scheduleID) + "; " + "warMapID = " + Engine.Network.RxNetMessageBase.NullableToString(this.warMapID) + "; " + "lastTickTime = " + Engine.Network.RxNetMessageBase.NullableToString(this.lastTickTime) + "; " + "guilds = " + Engine.Network.RxNetMessageBase.NullableToString(this.guilds) + "; " + "territories = " + Engine.Network.RxNetMessageBase.NullableToString(this.territories) + "; " + "players = " + Engine.Network.RxNetMessageBase.NullableToString(this.players) + "; " + "endingRewardsProcessed = " + Engine.Network.RxNetMessageBase.NullableToString(this.endingRewardsProcessed) + "; " + "warTierID = " + Engine.Network.RxNetMessageBase.NullableToString(this.warTierID) + "; " + "startTelemetrySent = " + Engine.Network.RxNetMessageBase.NullableToString(this.startTelemetrySent) + "; " + "}";
        }
        public override bool Equals(object obj) {
            if (obj is RxGuildWar_War == false) {
                return false;
            }
            return Equals((RxGuildWar_War)obj);
        }
        /// <summary>
        /// The list fields are compared item by item, the same as in the territory message.
        /// </summary>
        public bool Equals(RxGuildWar_War other) {
            // The first mismatch returns false at once, so the costly list comparisons that follow
            // run only when all the scalar fields before them match.
            if (!System.Object.Equals(this.activityID, other.activityID)) {
                return false;
            }
            if (!System.Object.Equals(this.scheduleID, other.scheduleID)) {
                return false;
            }
            if (!System.Object.Equals(this.warMapID, other.warMapID)) {
                return false;
            }
            if (!System.Object.Equals(this.lastTickTime, other.lastTickTime)) {
                return false;
            }
            if (!Engine.Network.RxNetMessageBase.Equals(this.guilds, other.guilds)) {
                return false;
            }
            if (!Engine.Network.RxNetMessageBase.Equals(this.territories, other.territories)) {
                return false;
            }
            if (!Engine.Network.RxNetMessageBase.Equals(this.players, other.players)) {
                return false;
            }
            if (!System.Object.Equals(this.endingRewardsProcessed, other.endingRewardsProcessed)) {
                return false;
            }
            if (!System.Object.Equals(this.warTierID, other.warTierID)) {
                return false;
            }
            if (!System.Object.Equals(this.startTelemetrySent, other.startTelemetrySent)) {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Uses the same 17 and 23 folding as the territory, in declaration order. The three lists
        /// feed their hashes in through NullableGetHashCode.
        /// </summary>
        public override System.Int32 GetHashCode() {
            System.Int32 seed = 17;
            seed = seed * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.activityID);
            seed = seed * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.scheduleID);
            seed = seed * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.warMapID);
            seed = seed * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.lastTickTime);
            seed = seed * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.guilds);
            seed = seed * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.territories);
            seed = seed * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.players);
            seed = seed * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.endingRewardsProcessed);
            seed = seed * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.warTierID);
            seed = seed * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.startTelemetrySent);
            return seed;
        }
    }
    /// <summary>
    /// A war-ended notice holding a war id string, a list of guild info entries and a tier string.
    /// Unlike the territory and war types, it overrides Id with a message id of its own. It has the
    /// same fields as the war-started notice but writes them in a different order.
    /// </summary>
    public class RxGuildWar_WarEnded : Engine.Network.RxNetMessageBase, System.IEquatable<RxGuildWar_WarEnded> {
        /// <summary>
        /// Being const, this value is built into any code that reads messageId directly, not only
        /// into callers that go through Id.
        /// </summary>
        public const System.UInt16 messageId = 47980;
        public override System.UInt16 Id {
            get {
                return messageId;
            }
        }
        public System.String guildwarID;
        /// <summary>
        /// Starts empty and is replaced by FromBinary. On the wire it comes first, ahead of both
        /// strings.
        /// </summary>
        public System.Collections.Generic.List<Messages.guildwar.RxGuildWar_GuildInfo> guilds = new System.Collections.Generic.List<Messages.guildwar.RxGuildWar_GuildInfo>();
        public System.String warTier;
        public const bool fixedSize = false;
        public override bool IsFixedSize {
            get {
                return fixedSize;
            }
        }
        /// <summary>
        /// Starts at 0 because no field here has a fixed width. The size is the two string sizes
        /// plus the guild list size.
        /// </summary>
        public override System.Int32 GetBinarySize(System.DateTime __referenceDate) {
            System.Int32 __size = 0;
            __size += Engine.Network.RxNetMessageBase.GetSize_String(this.guildwarID);
            __size += Engine.Network.RxNetMessageBase.GetSize_object_array<Messages.guildwar.RxGuildWar_GuildInfo>(this.guilds, __referenceDate);
            __size += Engine.Network.RxNetMessageBase.GetSize_String(this.warTier);
            return __size;
        }
        /// <summary>
        /// The wire order is guilds, guildwarID, warTier. The war-started notice writes the same
        /// fields as warTier, guilds, guildwarID, so the two payloads cannot be decoded with each
        /// other's FromBinary.
        /// </summary>
        public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate) {
            Engine.Network.RxNetMessageBase.Write_object_array<Messages.guildwar.RxGuildWar_GuildInfo>(__data, this.guilds, __referenceDate);
            Engine.Network.RxNetMessageBase.Write_String(__data, this.guildwarID);
            Engine.Network.RxNetMessageBase.Write_String(__data, this.warTier);
        }
        /// <summary>
        /// Reads the fields back in the order ToBinary wrote them, and the guild list is replaced
        /// by the one read from the stream.
        /// </summary>
        public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate) {
            this.guilds = Engine.Network.RxNetMessageBase.Read_object_array<Messages.guildwar.RxGuildWar_GuildInfo>(__data, __referenceDate);
            this.guildwarID = Engine.Network.RxNetMessageBase.Read_String(__data);
            this.warTier = Engine.Network.RxNetMessageBase.Read_String(__data);
        }
        public override string ToString() {
            return "{ " + "guildwarID = " + Engine.Network.RxNetMessageBase.NullableToString(this.guildwarID) + "; " + "guilds = " + Engine.Network.RxNetMessageBase.NullableToString(this.guilds) + "; " + "warTier = " + Engine.Network.RxNetMessageBase.NullableToString(this.warTier) + "; " + "}";
        }
        public override bool Equals(object obj) {
            if (obj is RxGuildWar_WarEnded == false) {
                return false;
            }
            return Equals((RxGuildWar_WarEnded)obj);
        }
        /// <summary>
        /// Compares the id string, then the guild list through the list helper, then the tier
        /// string, and stops at the first difference.
        /// </summary>
        public bool Equals(RxGuildWar_WarEnded other) {
            if (!System.Object.Equals(this.guildwarID, other.guildwarID)) {
                return false;
            }
            if (!Engine.Network.RxNetMessageBase.Equals(this.guilds, other.guilds)) {
                return false;
            }
            if (!System.Object.Equals(this.warTier, other.warTier)) {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Folds the three fields in declaration order with the same 17 and 23 scheme.
        /// </summary>
        public override System.Int32 GetHashCode() {
            System.Int32 seed = 17;
            seed = seed * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.guildwarID);
            seed = seed * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.guilds);
            seed = seed * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.warTier);
            return seed;
        }
    }
    /// <summary>
    /// A war-started notice with the same three fields as the war-ended notice. It has its own
    /// message id and a different wire order, with warTier written first.
    /// </summary>
    public class RxGuildWar_WarStarted : Engine.Network.RxNetMessageBase, System.IEquatable<RxGuildWar_WarStarted> {
        /// <summary>
        /// Returned by Id. As a const, it is compiled into any code that uses it directly.
        /// </summary>
        public const System.UInt16 messageId = 50831;
        public override System.UInt16 Id {
            get {
                return messageId;
            }
        }
        public System.String guildwarID;
        public System.Collections.Generic.List<Messages.guildwar.RxGuildWar_GuildInfo> guilds = new System.Collections.Generic.List<Messages.guildwar.RxGuildWar_GuildInfo>();
        public System.String warTier;
        public const bool fixedSize = false;
        public override bool IsFixedSize {
            get {
                return fixedSize;
            }
        }
        /// <summary>
        /// Starts at 0 because every field has a variable length.
        /// </summary>
        public override System.Int32 GetBinarySize(System.DateTime __referenceDate) {
            System.Int32 __size = 0;
            __size += Engine.Network.RxNetMessageBase.GetSize_String(this.guildwarID);
            __size += Engine.Network.RxNetMessageBase.GetSize_object_array<Messages.guildwar.RxGuildWar_GuildInfo>(this.guilds, __referenceDate);
            __size += Engine.Network.RxNetMessageBase.GetSize_String(this.warTier);
            return __size;
        }
        /// <summary>
        /// The wire order is warTier, guilds, guildwarID, which is the reverse of the declaration
        /// order. FromBinary must keep this order.
        /// </summary>
        public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate) {
            Engine.Network.RxNetMessageBase.Write_String(__data, this.warTier);
            Engine.Network.RxNetMessageBase.Write_object_array<Messages.guildwar.RxGuildWar_GuildInfo>(__data, this.guilds, __referenceDate);
            Engine.Network.RxNetMessageBase.Write_String(__data, this.guildwarID);
        }
        /// <summary>
        /// Reads the fields in the same order ToBinary wrote them, and replaces the guild list with
        /// the decoded one.
        /// </summary>
        public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate) {
            this.warTier = Engine.Network.RxNetMessageBase.Read_String(__data);
            this.guilds = Engine.Network.RxNetMessageBase.Read_object_array<Messages.guildwar.RxGuildWar_GuildInfo>(__data, __referenceDate);
            this.guildwarID = Engine.Network.RxNetMessageBase.Read_String(__data);
        }
        public override string ToString() {
            return "{ " + "guildwarID = " + Engine.Network.RxNetMessageBase.NullableToString(this.guildwarID) + "; " + "guilds = " + Engine.Network.RxNetMessageBase.NullableToString(this.guilds) + "; " + "warTier = " + Engine.Network.RxNetMessageBase.NullableToString(this.warTier) + "; " + "}";
        }
        public override bool Equals(object obj) {
            if (obj is RxGuildWar_WarStarted == false) {
                return false;
            }
            return Equals((RxGuildWar_WarStarted)obj);
        }
        /// <summary>
        /// Uses the same field-by-field comparison as the war-ended notice, and the first
        /// difference returns false.
        /// </summary>
        public bool Equals(RxGuildWar_WarStarted other) {
            if (!System.Object.Equals(this.guildwarID, other.guildwarID)) {
                return false;
            }
            if (!Engine.Network.RxNetMessageBase.Equals(this.guilds, other.guilds)) {
                return false;
            }
            if (!System.Object.Equals(this.warTier, other.warTier)) {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Folds the fields in declaration order, so this hash does not depend on the wire order
        /// that differs from the war-ended notice.
        /// </summary>
        public override System.Int32 GetHashCode() {
            System.Int32 seed = 17;
            seed = seed * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.guildwarID);
            seed = seed * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.guilds);
            seed = seed * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.warTier);
            return seed;
        }
    }
    /// <summary>
    /// A booster request that names a player and a guild by RxGukey and carries the perk to add. It
    /// has its own message id, and the booster response embeds it in full.
    /// </summary>
    public class RxGuildWarServer_ApplyBoosterRequest : Engine.Network.RxNetMessageBase, System.IEquatable<RxGuildWarServer_ApplyBoosterRequest> {
        public RxGukey playerID;
        public RxGukey guildID;
        /// <summary>
        /// Created non-null because GetBinarySize, ToBinary and FromBinary all call methods on it
        /// without a null check. Setting it to null would make each of them throw a
        /// NullReferenceException. FromBinary decodes into this existing instance instead of
        /// replacing it.
        /// </summary>
        public Messages.account.RxAccount_Perk perkToAdd = new Messages.account.RxAccount_Perk();
        /// <summary>
        /// Declared after the fields, but declaration order does not affect the wire format, which
        /// ToBinary alone determines.
        /// </summary>
        public const System.UInt16 messageId = 50766;
        public override System.UInt16 Id {
            get {
                return messageId;
            }
        }
        public const bool fixedSize = false;
        public override bool IsFixedSize {
            get {
                return fixedSize;
            }
        }
        /// <summary>
        /// The fixed 32 bytes cover playerID and guildID. The perk reports its own size with the
        /// same reference date.
        /// </summary>
        public override System.Int32 GetBinarySize(System.DateTime __referenceDate) {
            System.Int32 __size = 32;
            __size += this.perkToAdd.GetBinarySize(__referenceDate);
            return __size;
        }
        /// <summary>
        /// The perk is written first with no length written here, so the reader relies on the
        /// perk's FromBinary consuming exactly what its ToBinary produced before the two keys are
        /// read.
        /// </summary>
        public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate) {
            this.perkToAdd.ToBinary(__data, __referenceDate);
            Engine.Network.RxNetMessageBase.Write_RxGukey(__data, this.playerID);
            Engine.Network.RxNetMessageBase.Write_RxGukey(__data, this.guildID);
        }
        /// <summary>
        /// Decodes the perk in place and then the two keys, in the same order ToBinary used.
        /// </summary>
        public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate) {
            this.perkToAdd.FromBinary(__data, __referenceDate);
            this.playerID = Engine.Network.RxNetMessageBase.Read_RxGukey(__data);
            this.guildID = Engine.Network.RxNetMessageBase.Read_RxGukey(__data);
        }
        public override string ToString() {
            return "{ " + "playerID = " + Engine.Network.RxNetMessageBase.NullableToString(this.playerID) + "; " + "guildID = " + Engine.Network.RxNetMessageBase.NullableToString(this.guildID) + "; " + "perkToAdd = " + Engine.Network.RxNetMessageBase.NullableToString(this.perkToAdd) + "; " + "}";
        }
        public override bool Equals(object obj) {
            if (obj is RxGuildWarServer_ApplyBoosterRequest == false) {
                return false;
            }
            return Equals((RxGuildWarServer_ApplyBoosterRequest)obj);
        }
        /// <summary>
        /// The perk is compared through System.Object.Equals, which delegates to RxAccount_Perk's
        /// own Equals once both values are non-null.
        /// </summary>
        public bool Equals(RxGuildWarServer_ApplyBoosterRequest other) {
            if (!System.Object.Equals(this.playerID, other.playerID)) {
                return false;
            }
            if (!System.Object.Equals(this.guildID, other.guildID)) {
                return false;
            }
            if (!System.Object.Equals(this.perkToAdd, other.perkToAdd)) {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Folds playerID, guildID and the perk's hash in declaration order, starting from 17.
        /// </summary>
        public override System.Int32 GetHashCode() {
            System.Int32 seed = 17;
            seed = seed * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.playerID);
            seed = seed * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.guildID);
            seed = seed * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.perkToAdd);
            return seed;
        }
    }
    /// <summary>
    /// The server's answer to a booster request. It adds the full request, sent back to the caller,
    /// to the fields serialized by RxServerResponse.
    /// </summary>
    public class RxGuildWarServer_ApplyBoosterResponse : Messages.message.RxServerResponse, System.IEquatable<RxGuildWarServer_ApplyBoosterResponse> {
        public const System.UInt16 messageId = 26704;
        public override System.UInt16 Id {
            get {
                return messageId;
            }
        }
        /// <summary>
        /// Created non-null because every serialization method calls into it directly. FromBinary
        /// fills this instance instead of replacing it.
        /// </summary>
        public RxGuildWarServer_ApplyBoosterRequest originalRequest = new RxGuildWarServer_ApplyBoosterRequest();
        public const bool fixedSize = false;
        public override bool IsFixedSize {
            get {
                return fixedSize;
            }
        }
        /// <summary>
        /// The total is the base response size plus the request's own 32 fixed bytes and its perk
        /// size.
        /// </summary>
        public override System.Int32 GetBinarySize(System.DateTime __referenceDate) {
            System.Int32 __size = base.GetBinarySize(__referenceDate);
            __size += this.originalRequest.GetBinarySize(__referenceDate);
            return __size;
        }
        /// <summary>
        /// The base response fields are written first and then the request. FromBinary keeps the
        /// same order, so the base fields must come first on both sides.
        /// </summary>
        public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate) {
            base.ToBinary(__data, __referenceDate);
            this.originalRequest.ToBinary(__data, __referenceDate);
        }
        /// <summary>
        /// Reads the base response fields and then the embedded request, in the same order ToBinary
        /// wrote them.
        /// </summary>
        public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate) {
            base.FromBinary(__data, __referenceDate);
            this.originalRequest.FromBinary(__data, __referenceDate);
        }
        /// <summary>
        /// Puts the base class's text inside this message's braces, ahead of the request dump.
        /// </summary>
        public override string ToString() {
            return "{ " + base.ToString() + "originalRequest = " + Engine.Network.RxNetMessageBase.NullableToString(this.originalRequest) + "; " + "}";
        }
        public override bool Equals(object obj) {
            if (obj is RxGuildWarServer_ApplyBoosterResponse == false) {
                return false;
            }
            return Equals((RxGuildWarServer_ApplyBoosterResponse)obj);
        }
        /// <summary>
        /// Compares the base response fields first, and only then the embedded request.
        /// </summary>
        public bool Equals(RxGuildWarServer_ApplyBoosterResponse other) {
            if (!base.Equals(other)) {
                return false;
            }
            if (!System.Object.Equals(this.originalRequest, other.originalRequest)) {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Starts from the base class hash instead of 17, then applies one more step of the 23 fold
        /// for the request.
        /// </summary>
        public override System.Int32 GetHashCode() {
            System.Int32 seed = base.GetHashCode();
            seed = seed * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.originalRequest);
            return seed;
        }
    }
}
