/*
 * Defines the wire messages for updating and removing a team, three holders of telemetry string
 * and number constants, and the request, response and record types used to show timed dialogs and
 * report their status. Every class overrides the same members of RxNetMessageBase, either directly
 * or through RxServerResponse. GetBinarySize gives the byte count, ToBinary writes the fields in a
 * fixed order, and FromBinary reads them back in that same order. The __referenceDate argument is
 * passed down to every nested call, so a date is written and read against one shared reference.
 * Response classes handle the base's fields first and then their own, and their equality and hash
 * build on the base's. The three telemetry classes carry only constants and serialize to zero
 * bytes.
 */
using System.IO;
using System.Collections.Generic;
using Msg = Engine.Network.RxNetMessageBase;

using Messages;
using Messages.quest;
using Messages.team;
using Messages.telemetry;
using Messages.timeddialogs;

namespace Messages.team {
    /// <summary>
    /// Adds no fields, so its bytes, text, equality and hash all come from RxServerResponse. Only
    /// its Id of 28258 tells it apart from another response with the same base state.
    /// </summary>
    public class RxTeam_RemoveTeamResponse : Messages.message.RxServerResponse, System.IEquatable<RxTeam_RemoveTeamResponse> {
    	/// <summary>
    	/// The Id property below returns the literal 28258 rather than reading this constant, so
    	/// both must be changed together or they will disagree.
    	/// </summary>
    	public const ushort messageId = 28258;
        public const bool fixedSize = false;
        public RxTeam_RemoveTeamResponse() {
        }
        
        /// <summary>
        /// This stays false even though the class adds no fields, because its size is whatever the
        /// variable-size base reports.
        /// </summary>
        public override bool IsFixedSize {
            get {
                return false;
            }
        }
        
        /// <summary>
        /// With no fields of its own, its size is exactly the base's size, and ToBinary and
        /// FromBinary below add no bytes either.
        /// </summary>
        public override int GetBinarySize(System.DateTime __referenceDate) {
            return base.GetBinarySize(__referenceDate);
        }
        public override ushort Id {
            get {
                return 28258;
            }
        }
        
        public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate) {
            base.ToBinary(__data, __referenceDate);
        }
        
        public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate) {
            base.FromBinary(__data, __referenceDate);
        }
        
        /// <summary>
        /// Wraps the base's text in braces. It adds no field names because the class has none.
        /// </summary>
        public override string ToString() {
            return "{ " + base.ToString() + "}";
        }
        
        /// <summary>
        /// The is test sends null and instances of other types to false before the typed overload
        /// runs. An instance of a derived class passes the test.
        /// </summary>
        public override bool Equals(object obj) {
            if (obj is RxTeam_RemoveTeamResponse) {
                return Equals((RxTeam_RemoveTeamResponse) obj);
            }
            return false;
        }
        
        /// <summary>
        /// Equality rests entirely on the base comparison, which fits a class whose only state is
        /// inherited.
        /// </summary>
        public bool Equals(RxTeam_RemoveTeamResponse other) {
            if ((base.Equals(other) == false)) {
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// Reuses the base hash unchanged, so two instances that are equal under Equals above also
        /// get equal hashes.
        /// </summary>
        public override int GetHashCode() {
            int result = base.GetHashCode();
            return result;
        }
    }
}
namespace Messages.team {
    /// <summary>
    /// Carries a full team record together with the RxGukey value named teamToBeOverridenID. It
    /// derives straight from RxNetMessageBase and so has no response header before its own fields.
    /// </summary>
    public class RxTeam_UpdateTeamRequest : Engine.Network.RxNetMessageBase, System.IEquatable<RxTeam_UpdateTeamRequest> {
        /// <summary>
        /// Created along with the message, so GetBinarySize and ToBinary can call into it on a new
        /// instance. FromBinary fills this same object in place rather than replacing it.
        /// </summary>
        public Messages.hero.RxTeam_TeamData team = new Messages.hero.RxTeam_TeamData();
        public RxGukey teamToBeOverridenID;
        public const ushort messageId = 56906;
        public const bool fixedSize = false;
        public RxTeam_UpdateTeamRequest() {
        }
        
        public override bool IsFixedSize {
            get {
                return false;
            }
        }
        
        public override int GetBinarySize(System.DateTime __referenceDate) {
            // The constant 16 covers teamToBeOverridenID, the only value ToBinary writes besides
            // team. For example, if team reports 40 bytes, the whole message is 56.
            return (this.team.GetBinarySize(__referenceDate) + 16);
        }
        public override ushort Id {
            get {
                return 56906;
            }
        }
        
        /// <summary>
        /// The key is written before the team. FromBinary reads in this same order, and swapping
        /// either side would read the key's bytes as the start of the team.
        /// </summary>
        public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate) {
            Write_RxGukey(__data, teamToBeOverridenID);
            this.team.ToBinary(__data, __referenceDate);
        }
        
        /// <summary>
        /// Reading into the existing team object means any reference already held to that object
        /// sees the newly read values.
        /// </summary>
        public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate) {
            teamToBeOverridenID = Read_RxGukey(__data);
            this.team.FromBinary(__data, __referenceDate);
        }
        
        public override string ToString() {
            // The text lists team first, which is the reverse of the order on the wire. It is
            // meant for reading only and cannot be parsed back.
            return "{ team = " + Msg.NullableToString(this.team) + "; teamToBeOverridenID = " + Msg.NullableToString(teamToBeOverridenID) + "; }";
        }
        
        public override bool Equals(object obj) {
            if (obj is RxTeam_UpdateTeamRequest) {
                return Equals((RxTeam_UpdateTeamRequest) obj);
            }
            return false;
        }
        
        /// <summary>
        /// object.Equals(a, b) returns true when both are null and otherwise calls a.Equals(b), so
        /// a team that is null on both sides counts as equal.
        /// </summary>
        public bool Equals(RxTeam_UpdateTeamRequest other) {
            if ((object.Equals(this.team, other.team) == false)) {
                return false;
            }
            if ((object.Equals(teamToBeOverridenID, other.teamToBeOverridenID) == false)) {
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// Combines the field hashes as ((17 * 23) + h(team)) * 23 + h(id), which is (391 +
        /// h(team)) * 23 + h(id). Under C#'s default unchecked arithmetic, large products wrap
        /// around instead of throwing.
        /// </summary>
        public override int GetHashCode() {
            int result = 17;
            result = ((result * 23) + Msg.NullableGetHashCode(this.team));
            result = ((result * 23) + Msg.NullableGetHashCode(teamToBeOverridenID));
            return result;
        }
    }
}
namespace Messages.team {
    /// <summary>
    /// Has the same shape as the remove-team response, with no fields and every member deferring to
    /// the base. Here Id returns the messageId constant instead of a repeated literal.
    /// </summary>
    public class RxTeam_UpdateTeamResponse : Messages.message.RxServerResponse, System.IEquatable<RxTeam_UpdateTeamResponse> {
    	public const ushort messageId = 28742;
        public const bool fixedSize = false;
        public RxTeam_UpdateTeamResponse() {
        }
        
        public override bool IsFixedSize {
            get {
                return false;
            }
        }
        
        /// <summary>
        /// The size, the bytes and the equality below are all the base's, since the class adds
        /// nothing to serialize.
        /// </summary>
        public override int GetBinarySize(System.DateTime __referenceDate) {
            return base.GetBinarySize(__referenceDate);
        }
        public override ushort Id {
            get {
                return messageId;
            }
        }
        
        public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate) {
            base.ToBinary(__data, __referenceDate);
        }
        
        public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate) {
            base.FromBinary(__data, __referenceDate);
        }
        
        public override string ToString() {
            return "{ " + base.ToString() + "}";
        }
        
        public override bool Equals(object obj) {
            if (obj is RxTeam_UpdateTeamResponse) {
                return Equals((RxTeam_UpdateTeamResponse) obj);
            }
            return false;
        }
        
        public bool Equals(RxTeam_UpdateTeamResponse other) {
            if ((base.Equals(other) == false)) {
                return false;
            }
            return true;
        }
        
        public override int GetHashCode() {
            int result = base.GetHashCode();
            return result;
        }
    }
}
namespace Messages.telemetry {
    /// <summary>
    /// Groups named telemetry constants. An instance has no state: it serializes to zero bytes,
    /// every instance equals every other, and its hash is always 17.
    /// </summary>
    public class RxTelemetry_Constants : Engine.Network.RxNetMessageBase, System.IEquatable<RxTelemetry_Constants> {
        /// <summary>
        /// A string used where a text value is not available. The two numeric counterparts below
        /// share the value -65535.
        /// </summary>
        public const string STR_NOT_AVAILABLE = "n/a";
        public const string INSTALL_STEP_PATCH_COMPLETED = "patch_completed";
        public const string ITEM_UNEQUIP_OFFER_ID = "item_unequip";
        public const string COOP_DUNGEON_ENERGY_REFILL_OFFER_ID = "coop_dungeon_energy_refill";
        public const string UNEQUIP = "unequip";
        public const string INSTALL_STEP_FIRST_EVER_APP_OPEN = "first_ever_app_open";
        public const string CURRENCY_FUSION_OFFER_ID = "currency_fusion";
        public const string PUSH_NOTIF_KEY = "PUSH_NOTIF_KEY";
        public const string GUILDWAR_ENERGY_REFILL_OFFER_ID = "guildwar_energy_refill";
        public const string HERO_EVENT_ENERGY_REFILL_OFFER_ID = "hero_event_energy_refill";
        public const string ITEM_UPGRADE_OFFER_ID = "item_upgrade";
        public const string INSTALL_STEP_PATCH_REQUESTED = "patch_requested";
        public const string OPTIONAL = "OPTIONAL";
        public const string SPEED_UP_EXPLORE_OFFER_ID = "speed_up_explore";
        public const string SOCKET = "socket";
        public const string INSTALL_STEP_INITIAL_DOWNLOAD_REQUESTED = "initial_download_requested";
        public const string UNSOCKET = "unsocket";
        /// <summary>
        /// Has the same magnitude as INT_NOT_AVAILABLE, so either kind of field can carry the
        /// not-available value as the same number.
        /// </summary>
        public const float FLOAT_NOT_AVAILALBE = -65535f;
        public const string SPEED_UP_RAID_OFFER_ID = "speed_up_raid";
        public const string ENERGY_REFILL_OFFER_ID = "energy_refill";
        public const string ARENA_ENERGY_REFILL_OFFER_ID = "arena_energy_refill";
        public const int INT_NOT_AVAILABLE = -65535;
        public const string INSTALL_STEP_INITIAL_INSTALL = "initial_install";
        public const string EQUIP = "equip";
        public const string INSTALL_STEP_INITIAL_DOWNLOAD_COMPLETE = "initial_download_complete";
        /// <summary>
        /// A size of zero matches the empty ToBinary and FromBinary below, so such an instance adds
        /// no bytes to a stream.
        /// </summary>
        public const int binarySize = 0;
        public const bool fixedSize = true;
        public RxTelemetry_Constants() {
        }
        
        public override bool IsFixedSize {
            get {
                return true;
            }
        }
        
        public override int GetBinarySize(System.DateTime __referenceDate) {
            return binarySize;
        }
        
        /// <summary>
        /// Writes nothing, and the matching FromBinary reads nothing, so the stream position is
        /// unchanged either way.
        /// </summary>
        public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate) {
        }
        
        public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate) {
        }
        
        public override string ToString() {
            return "{ }";
        }
        
        public override bool Equals(object obj) {
            if (obj is RxTelemetry_Constants) {
                return Equals((RxTelemetry_Constants) obj);
            }
            return false;
        }
        
        /// <summary>
        /// Returns true for any argument, including null passed straight to this overload.
        /// </summary>
        public bool Equals(RxTelemetry_Constants other) {
            return true;
        }
        
        /// <summary>
        /// Returns a constant, which stays consistent with Equals treating all instances as equal.
        /// </summary>
        public override int GetHashCode() {
            int result = 17;
            return result;
        }
    }
}
namespace Messages.telemetry {
    /// <summary>
    /// Event names as plain strings, mostly lowercase words run together. CONQUEST_CHECKPOINT sends
    /// "potacheckpoint", so search by the string value, not the constant name, when tracing an
    /// event.
    /// </summary>
    public class RxTelemetry_Events : Engine.Network.RxNetMessageBase, System.IEquatable<RxTelemetry_Events> {
        public const string GUILDWAR_BATTLE = "guildwarbattle";
        public const string RIFT_BATTLE = "riftbattle";
        public const string VOUCHER_REDEEM = "voucherredeem";
        public const string PAYWALL = "paywall";
        public const string QUEST_COMPLETED = "questcompleted";
        public const string INSTALL = "install";
        public const string LAUNCHED_FROM_NOTIF = "launchedfromnotif";
        public const string EXPLORE_START = "explorestart";
        public const string GUILDWAR_END = "guildwarend";
        public const string LOGIN_PROGRESS = "loginprogress";
        public const string INSTALL_ATTRIBUTION = "installattribution";
        public const string POWERUP = "powerup";
        public const string GUILD_MILESTONE = "guildmilestone";
        public const string TREASURE_NODE = "treasurenode";
        public const string GUILDWAR_START = "guildwarstart";
        public const string SUMMON = "summon";
        public const string QUEST_ACCEPTED = "questaccepted";
        public const string ITEM_UPGRADE = "itemupgrade";
        public const string ITEM_EQUIP = "itemequip";
        public const string RIFT_BATTLE_STARTED = "riftbattlestarted";
        public const string GUILD_CONTRIBUTION = "guildcontribution";
        public const string LOGIN_FAILURE = "loginfailure";
        public const string RIFT_COLLECT = "riftcollect";
        public const string MEMORY_WARNING = "memorywarning";
        public const string SESSION_ENDED = "sessionended";
        public const string ECONOMY_SINK = "economysink";
        public const string TOURNAMENT_BATTLE = "tournamentbattle";
        public const string CONQUEST_CHECKPOINT = "potacheckpoint";
        public const string RIFT_SUMMON = "riftsummon";
        public const string FRIENDREFERRAL = "friendreferral";
        public const string EXPLORE_COLLECT = "explorecollect";
        public const string TOURNAMENT_COMPLETED = "tournamentcompleted";
        public const string PURCHASE = "purchase";
        public const string ARENA_BATTLE = "arenabattle";
        public const string ECONOMY_SOURCE = "economysource";
        public const string DEBUG_WIN = "debugwin";
        public const string TUTORIAL_REPORT = "tutorialreport";
        public const string TRANSACTION_PERFORMANCE = "transactionperformance";
        public const string SESSION_STARTED = "sessionstarted";
        public const string ACCOUNT_LEVELUP = "accountlevelup";
        /// <summary>
        /// Serialization, equality and hashing below behave like the constants class: zero bytes,
        /// all instances equal, and a hash of 17.
        /// </summary>
        public const int binarySize = 0;
        public const bool fixedSize = true;
        public RxTelemetry_Events() {
        }
        
        public override bool IsFixedSize {
            get {
                return true;
            }
        }
        
        public override int GetBinarySize(System.DateTime __referenceDate) {
            return binarySize;
        }
        
        public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate) {
        }
        
        public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate) {
        }
        
        public override string ToString() {
            return "{ }";
        }
        
        public override bool Equals(object obj) {
            if (obj is RxTelemetry_Events) {
                return Equals((RxTelemetry_Events) obj);
            }
            return false;
        }
        
        public bool Equals(RxTelemetry_Events other) {
            return true;
        }
        
        public override int GetHashCode() {
            int result = 17;
            return result;
        }
    }
}
namespace Messages.telemetry {
    /// <summary>
    /// Field keys for telemetry payloads. Several values are shorter than their names, such as
    /// TIMESTAMP as "ts", EVENT_ID as "id" and HERO_SKILL1_LEVEL as "s1_lv", so match keys by
    /// value.
    /// </summary>
    public class RxTelemetry_Fields : Engine.Network.RxNetMessageBase, System.IEquatable<RxTelemetry_Fields> {
        public const string LIFETIME_GEMS_PURCHASED = "lifetime_gems_purchased";
        public const string GUILDWAR_TIER = "guildwar_tier";
        public const string TUTORIAL_AB = "tutorial_ab";
        public const string ITEM_STARS = "item_stars";
        public const string GUILD_IDS = "guild_ids";
        public const string EVENT_TYPE = "event_type";
        public const string TRANSACTION_TIME = "transaction_time";
        public const string HERO_STARS = "hero_stars";
        public const string LOGIN_FAILURE_REASON = "login_failure_reason";
        public const string COUNTRY_CODE = "country_code";
        public const string ITEM_QUALITY = "item_quality";
        public const string INSTALL_ATTRIBUTION_NETWORK = "install_attribution_network";
        public const string BUILD_NUMBER = "build_number";
        public const string REGION_ID = "region_id";
        public const string NOTIFICATIONS_ENABLED = "notifications_enabled";
        public const string GUILD_POINT_BALANCE = "guild_point_balance";
        /// <summary>
        /// Unlike the other keys, this one and OPPHEROX_PREFIX end in an underscore, so they read
        /// as prefixes rather than whole keys.
        /// </summary>
        public const string HEROX_PREFIX = "hero_";
        public const string CURRENCY_TYPE = "currency_type";
        public const string NODE_TYPE = "node_type";
        public const string GUILD_MILESTONE_LEVEL = "guild_milestone_level";
        public const string SESSION_BATTLES_WON = "session_battles_won";
        public const string RIFTS_UNEXPLORED = "rifts_unexplored";
        public const string TOURNAMENT_ID = "tournament_id";
        public const string ACCOUNT_LEVEL = "account_level";
        public const string NAT3_COUNT = "nat3_count";
        public const string FIRST_EVER_APP_OPEN = "first_ever_app_open";
        public const string LOGIN_ATTEMPT = "login_attempt";
        public const string CURRENCY_QUANTITY = "currency_quantity";
        public const string TOKEN_BALANCE = "token_balance";
        public const string SESSION_BATTLES_STARTED = "session_battles_started";
        public const string ELAPSED_MS = "elapsed_ms";
        public const string TRANSACTION_SIZE = "transaction_size";
        public const string RIFTS_EXPLORING = "rifts_exploring";
        public const string ITEM_QUANTITY = "item_quantity";
        public const string OS = "os";
        public const string HAS_LOGGED_IN = "has_logged_in";
        public const string BATTLE_TYPE = "battle_type";
        public const string SESSION_ID = "session_id";
        public const string QUEST_TYPE = "quest_type";
        public const string CONTEXT = "context";
        public const string BATTLE_STARTED = "battle_started";
        public const string GUILD_ID = "guild_id";
        public const string GEM_BALANCE = "gem_balance";
        public const string DIALOG_ID = "dialog_id";
        public const string OFFER_ID = "offer_id";
        public const string TUTORIAL_NAME = "tutorial_name";
        public const string RESERVE_BARRACKS_SIZE = "reserve_barracks_size";
        public const string HERO_INVENTORY_USED = "hero_inventory_used";
        public const string EQUIPMENT_INVENTORY_USED = "equipment_inventory_used";
        public const string BATTLE_ENDED = "battle_ended";
        public const string GUILDWAR_ID = "guildwar_id";
        public const string BATTLE_OUTCOME = "battle_outcome";
        public const string SESSION_TIME = "session_time";
        public const string HERO_SKILL1_LEVEL = "s1_lv";
        public const string AIRSHIPS_MAX = "airships_max";
        public const string TOURNAMENT_LOSS = "tournament_loss";
        public const string REFERRED_BY = "referred_by";
        public const string EXPLORE_DURATION_MINUTES = "explore_duration_minutes";
        public const string TUTORIAL_REPORT_STRING = "tutorial_report_string";
        public const string BATTLE_RANK = "battle_rank";
        public const string GUILD_MILESTONE_ID = "guild_milestone_id";
        public const string TIMESTAMP = "ts";
        public const string RIFTS_ACTIVE = "rifts_active";
        public const string LOGIN_STATUS = "login_status";
        public const string OFFER_ITEMS = "offer_items";
        public const string ITEM_LEVEL = "item_level";
        public const string QUEST_KEY = "quest_key";
        public const string DEVICE_TYPE = "device_type";
        public const string KEY_BALANCE = "key_balance";
        public const string GUKEY = "gukey";
        public const string AIRSHIPS_USED = "airships_used";
        public const string SESSION_DURATION = "session_duration";
        public const string ITEM_NAME = "item_name";
        public const string NAT5_COUNT = "nat5_count";
        public const string NOTIF_ID = "notif_id";
        public const string ASSET_NAME = "asset_name";
        public const string SURVIVAL_KEY_BALANCE = "survival_key_balance";
        public const string ACTION_TYPE = "action_type";
        public const string TOURNAMENT_KEY = "tournament_key";
        public const string MEMORY_USED = "memory_used";
        public const string HERO_EVENT_KEY_BALANCE = "hero_event_key_balance";
        public const string MEMORY_AVAILABLE = "memory_available";
        public const string HERO_INVENTORY_SIZE = "hero_inventory_size";
        public const string HERO_NAME = "hero_name";
        public const string TROPHY_BALANCE = "trophy_balance";
        public const string OPPHEROX_PREFIX = "opphero_";
        public const string JEWEL_INVENTORY_SIZE = "jewel_inventory_size";
        public const string ENERGY_BALANCE = "energy_balance";
        public const string SCREEN_ID = "screen_id";
        public const string COOP_DUNGEON_ENERGY_BALANCE = "coop_dungeon_energy_balance";
        public const string HERO_SKILL3_LEVEL = "s3_lv";
        public const string SESSION_BATTLES_LOST = "session_battles_lost";
        public const string ACCOUNT_NAME = "account_name";
        public const string HERO_SKILL4_LEVEL = "s4_lv";
        public const string TOURNAMENT_WIN = "tournament_win";
        public const string RIFTS_READY = "rifts_ready";
        public const string ARTIFACT_KEY = "artifact_key";
        public const string TRANSACTION_CONTEXT = "transaction_context";
        public const string HERO_LEVEL = "hero_level";
        public const string JEWEL_INVENTORY_USED = "jewel_inventory_used";
        public const string ASSET_SIZE_K = "asset_size_k";
        public const string INSTALL_ATTRIBUTION_CAMPAIGN = "install_campaign";
        public const string OPP_ID = "opp_id";
        public const string SESSION_BATTLES_COMPLETED = "session_battles_completed";
        public const string DUNGEON_EVENT_KEY_BALANCE = "dungeon_event_key_balance";
        public const string BUILD_ID = "build_id";
        public const string INPUTS = "inputs";
        public const string GUILD_LEVEL = "guild_level";
        public const string NODE_LEVEL = "node_level";
        public const string EVENT_ID = "id";
        public const string VIP_LEVEL = "vip_level";
        public const string TRANSACTION_TYPE = "transaction_type";
        public const string ARENA_KEY_BALANCE = "arena_key_balance";
        public const string TRANSACTION_ID = "transaction_id";
        public const string ORDINAL = "ordinal";
        public const string HERO_SKILL2_LEVEL = "s2_lv";
        public const string EQUIPMENT_INVENTORY_SIZE = "equipment_inventory_size";
        public const string OPP_GUILD_ID = "opp_guild_id";
        public const string ACCOUNT_ID = "account_id";
        public const string RESERVE_BARRACKS_USED = "reserve_barracks_used";
        public const string NAT4_COUNT = "nat4_count";
        public const string DEVICE_CLASS = "device_class";
        public const string UTC_DATE = "utc_date";
        public const string INSTALL_STEP = "install_step";
        public const string GOLD_BALANCE = "gold_balance";
        /// <summary>
        /// As with the other telemetry classes, the instance carries no data on the wire. Only the
        /// constants matter, and they are resolved when the code is built.
        /// </summary>
        public const int binarySize = 0;
        public const bool fixedSize = true;
        public RxTelemetry_Fields() {
        }
        
        public override bool IsFixedSize {
            get {
                return true;
            }
        }
        
        public override int GetBinarySize(System.DateTime __referenceDate) {
            return binarySize;
        }
        
        public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate) {
        }
        
        public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate) {
        }
        
        public override string ToString() {
            return "{ }";
        }
        
        public override bool Equals(object obj) {
            if (obj is RxTelemetry_Fields) {
                return Equals((RxTelemetry_Fields) obj);
            }
            return false;
        }
        
        public bool Equals(RxTelemetry_Fields other) {
            return true;
        }
        
        public override int GetHashCode() {
            int result = 17;
            return result;
        }
    }
}
namespace Messages.timeddialogs {
    /// <summary>
    /// One record per dialog, sent as an element of the list in the status response. Its bytes come
    /// without any response header.
    /// </summary>
    public class RxTimedDialogs_DialogData : Engine.Network.RxNetMessageBase, System.IEquatable<RxTimedDialogs_DialogData> {
        public string dialogID;
        public int numShown;
        /// <summary>
        /// Stored on the wire relative to the __referenceDate passed to ToBinary, so a reader must
        /// use the same reference date to recover this value.
        /// </summary>
        public System.DateTime lastShown;
        public const bool fixedSize = false;
        public RxTimedDialogs_DialogData() {
        }
        
        public override bool IsFixedSize {
            get {
                return false;
            }
        }
        
        /// <summary>
        /// The 4 is the int32 for numShown. If the string helper reports s bytes and the date
        /// helper reports d, the record takes s + d + 4 bytes.
        /// </summary>
        public override int GetBinarySize(System.DateTime __referenceDate) {
            return ((Msg.GetSize_String(dialogID) + Msg.GetSize_RxDate(lastShown, __referenceDate)) + 4);
        }
        
        /// <summary>
        /// The wire order is numShown, then lastShown, then dialogID, which differs from the order
        /// the fields are declared in. FromBinary mirrors this order exactly.
        /// </summary>
        public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate) {
            Write_int32(__data, numShown);
            Write_RxDate(__data, lastShown, __referenceDate);
            Write_String(__data, dialogID);
        }
        
        /// <summary>
        /// Reads in the order ToBinary writes. Reordering either method on its own would misread
        /// every field after the first one moved.
        /// </summary>
        public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate) {
            numShown = Read_int32(__data);
            lastShown = Read_RxDate(__data, __referenceDate);
            dialogID = Read_String(__data);
        }
        
        /// <summary>
        /// The text lists fields in declaration order, not wire order.
        /// </summary>
        public override string ToString() {
            return (((("{ dialogID = " + Msg.NullableToString(dialogID)) 
                        + ("; numShown = " + Msg.NullableToString(numShown)))
                        + ("; lastShown = " + Msg.NullableToString(lastShown))) + "; }");
        }
        
        public override bool Equals(object obj) {
            if (obj is RxTimedDialogs_DialogData) {
                return Equals((RxTimedDialogs_DialogData) obj);
            }
            return false;
        }
        
        /// <summary>
        /// object.Equals boxes numShown and compares its value. Strings compare by content.
        /// DateTime equality compares ticks only, so dates with the same ticks but different Kind
        /// count as equal.
        /// </summary>
        public bool Equals(RxTimedDialogs_DialogData other) {
            if ((object.Equals(dialogID, other.dialogID) == false)) {
                return false;
            }
            if ((object.Equals(numShown, other.numShown) == false)) {
                return false;
            }
            if ((object.Equals(lastShown, other.lastShown) == false)) {
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// Uses the same 17 and 23 scheme as the other classes, applied to the three fields in
        /// declaration order.
        /// </summary>
        public override int GetHashCode() {
            int result = 17;
            result = ((result * 23) + Msg.NullableGetHashCode(dialogID));
            result = ((result * 23) + Msg.NullableGetHashCode(numShown));
            result = ((result * 23) + Msg.NullableGetHashCode(lastShown));
            return result;
        }
    }
}
namespace Messages.timeddialogs {
    /// <summary>
    /// Carries only dialogID and has no header, so its size and bytes are exactly those of the one
    /// string.
    /// </summary>
    public class RxTimedDialogs_ShowRequest : Engine.Network.RxNetMessageBase, System.IEquatable<RxTimedDialogs_ShowRequest> {
        public string dialogID;
        public const ushort messageId = 35518;
        public const bool fixedSize = false;
        public RxTimedDialogs_ShowRequest() {
        }
        
        public override bool IsFixedSize {
            get {
                return false;
            }
        }
        
        public override int GetBinarySize(System.DateTime __referenceDate) {
            return Msg.GetSize_String(dialogID);
        }
        public override ushort Id {
            get {
                return messageId;
            }
        }
        
        /// <summary>
        /// The single string is the whole body, and FromBinary reads it back the same way.
        /// </summary>
        public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate) {
            Write_String(__data, dialogID);
        }
        
        public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate) {
            dialogID = Read_String(__data);
        }
        
        public override string ToString() {
            return ("{ dialogID = " + (Msg.NullableToString(dialogID) + "; }"));
        }
        
        public override bool Equals(object obj) {
            if (obj is RxTimedDialogs_ShowRequest) {
                return Equals((RxTimedDialogs_ShowRequest) obj);
            }
            return false;
        }
        
        public bool Equals(RxTimedDialogs_ShowRequest other) {
            if ((object.Equals(dialogID, other.dialogID) == false)) {
                return false;
            }
            return true;
        }
        
        public override int GetHashCode() {
            int result = 17;
            result = ((result * 23) + Msg.NullableGetHashCode(dialogID));
            return result;
        }
    }
}
namespace Messages.timeddialogs {
    /// <summary>
    /// Adds dialogID after the base response's fields. The base part must be written and read first
    /// on both sides.
    /// </summary>
    public class RxTimedDialogs_ShowResponse : Messages.message.RxServerResponse, System.IEquatable<RxTimedDialogs_ShowResponse> {
        public string dialogID;
    	public const ushort messageId = 14017;
        public const bool fixedSize = false;
        public RxTimedDialogs_ShowResponse() {
        }
        
        public override bool IsFixedSize {
            get {
                return false;
            }
        }
        
        public override int GetBinarySize(System.DateTime __referenceDate) {
            // Sums the base's bytes and the string's bytes, in line with what ToBinary writes.
            return (base.GetBinarySize(__referenceDate) + Msg.GetSize_String(dialogID));
        }
        public override ushort Id {
            get {
                return messageId;
            }
        }
        
        /// <summary>
        /// Calling the base first puts the shared response fields at the front. FromBinary also
        /// reads the base first, so both sides agree on where dialogID starts.
        /// </summary>
        public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate) {
            base.ToBinary(__data, __referenceDate);
            Write_String(__data, dialogID);
        }
        
        public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate) {
            base.FromBinary(__data, __referenceDate);
            dialogID = Read_String(__data);
        }
        
        /// <summary>
        /// Places the base's text before dialogID inside one pair of braces.
        /// </summary>
        public override string ToString() {
            return ((("{ " + base.ToString()) 
                        + ("dialogID = " + (Msg.NullableToString(dialogID) + "; }"))));
        }
        
        public override bool Equals(object obj) {
            if (obj is RxTimedDialogs_ShowResponse) {
                return Equals((RxTimedDialogs_ShowResponse) obj);
            }
            return false;
        }
        
        /// <summary>
        /// Fails as soon as the base state differs, and only then compares dialogID.
        /// </summary>
        public bool Equals(RxTimedDialogs_ShowResponse other) {
            if ((base.Equals(other) == false)) {
                return false;
            }
            if ((object.Equals(dialogID, other.dialogID) == false)) {
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// Starts from the base hash instead of 17, so any state that changes base equality also
        /// feeds into this hash.
        /// </summary>
        public override int GetHashCode() {
            int result = base.GetHashCode();
            result = ((result * 23) + Msg.NullableGetHashCode(dialogID));
            return result;
        }
    }
}
namespace Messages.timeddialogs {
    /// <summary>
    /// A request with no payload, sized at zero bytes, so only its Id of 48538 carries meaning on
    /// the wire.
    /// </summary>
    public class RxTimedDialogs_StatusRequest : Engine.Network.RxNetMessageBase, System.IEquatable<RxTimedDialogs_StatusRequest> {
        public const ushort messageId = 48538;
        public const int binarySize = 0;
        public const bool fixedSize = true;
        public RxTimedDialogs_StatusRequest() {
        }
        
        public override bool IsFixedSize {
            get {
                return true;
            }
        }
        
        /// <summary>
        /// Always zero, in line with the empty ToBinary and FromBinary below.
        /// </summary>
        public override int GetBinarySize(System.DateTime __referenceDate) {
            return binarySize;
        }
        public override ushort Id {
            get {
                return messageId;
            }
        }
        
        public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate) {
        }
        
        public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate) {
        }
        
        public override string ToString() {
            return "{ }";
        }
        
        public override bool Equals(object obj) {
            if (obj is RxTimedDialogs_StatusRequest) {
                return Equals((RxTimedDialogs_StatusRequest) obj);
            }
            return false;
        }
        
        /// <summary>
        /// With no fields, any two instances are equal, and the hash below is the constant 17.
        /// </summary>
        public bool Equals(RxTimedDialogs_StatusRequest other) {
            return true;
        }
        
        public override int GetHashCode() {
            int result = 17;
            return result;
        }
    }
}
namespace Messages.timeddialogs {
    /// <summary>
    /// Returns the status records as a list of RxTimedDialogs_DialogData placed after the base
    /// response's fields.
    /// </summary>
    public class RxTimedDialogs_StatusResponse : Messages.message.RxServerResponse, System.IEquatable<RxTimedDialogs_StatusResponse> {
        /// <summary>
        /// Starts as an empty list so a new instance can be sized and written at once. FromBinary
        /// replaces this reference with a newly read list, so code holding the old list does not
        /// see the update.
        /// </summary>
        public System.Collections.Generic.List<RxTimedDialogs_DialogData> dialogIDs = new System.Collections.Generic.List<RxTimedDialogs_DialogData>();
    	public const ushort messageId = 9513;
        public const bool fixedSize = false;
        public RxTimedDialogs_StatusResponse() {
        }
        
        public override bool IsFixedSize {
            get {
                return false;
            }
        }
        
        public override int GetBinarySize(System.DateTime __referenceDate) {
            // The total is the base's bytes plus whatever GetSize_object_array reports for the
            // list. Each record's dates are measured against the same reference date.
            return (base.GetBinarySize(__referenceDate) + Msg.GetSize_object_array<RxTimedDialogs_DialogData>(dialogIDs, __referenceDate));
        }
        public override ushort Id {
            get {
                return messageId;
            }
        }
        
        /// <summary>
        /// Writes the base first and then the list. FromBinary reads in the same order.
        /// </summary>
        public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate) {
            base.ToBinary(__data, __referenceDate);
            Write_object_array<RxTimedDialogs_DialogData>(__data, dialogIDs, __referenceDate);
        }
        
        /// <summary>
        /// The list read back replaces the field. This differs from the team request, which fills
        /// its existing object in place.
        /// </summary>
        public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate) {
            base.FromBinary(__data, __referenceDate);
            dialogIDs = Read_object_array<RxTimedDialogs_DialogData>(__data, __referenceDate);
        }
        
        public override string ToString() {
            return ((("{ " + base.ToString()) 
                        + ("dialogIDs = " + (Msg.NullableToString<RxTimedDialogs_DialogData>(dialogIDs) + "; }"))));
        }
        
        public override bool Equals(object obj) {
            if (obj is RxTimedDialogs_StatusResponse) {
                return Equals((RxTimedDialogs_StatusResponse) obj);
            }
            return false;
        }
        
        /// <summary>
        /// The lists are compared with the base type's static Equals helper rather than
        /// object.Equals.
        /// </summary>
        public bool Equals(RxTimedDialogs_StatusResponse other) {
            if ((base.Equals(other) == false)) {
                return false;
            }
            if ((Msg.Equals(dialogIDs, other.dialogIDs) == false)) {
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// Folds the list's hash into the base hash with the same 23 multiplier, using the
        /// null-tolerant helper.
        /// </summary>
        public override int GetHashCode() {
            int result = base.GetHashCode();
            result = ((result * 23) + Msg.NullableGetHashCode(dialogIDs));
            return result;
        }
    }
}
