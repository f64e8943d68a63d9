/*
 * Collects the string keys that name currencies, energies, essences, scrolls and related
 * resources, plus prefixes for keyed families of shards and summon offers. The class is also a
 * message type with no fields: it serializes to nothing, its size is a fixed zero, every instance
 * equals every other and each hashes to 17. Callers read the constants directly, and an instance
 * carries no data.
 */
using System;
using System.IO;
using Engine.Network;
using Messages;
using Messages.currency;
namespace Messages.currency
{
    public class RxCurrency_Constants : Engine.Network.RxNetMessageBase, System.IEquatable<RxCurrency_Constants>
    {
        // Currency Constants
        public const string TEMPLE_CURRENCY_KEY = "temple_key";
        /// <summary>
        /// These are const, so their values are compiled into each caller. Changing a string here
        /// reaches other assemblies only after they are rebuilt.
        /// </summary>
        public const string ENERGY_CURRENCY_KEY = "energy";
        public const string COOP_DUNGEON_CURRENCY_KEY = "coop_dungeon_energy";
        public const string EPIC_ARTIFACT_CORE_CURRENCY_KEY = "epic_artifact_core";
        public const string CROWN_CURRENCY_KEY = "crown_currency";
        public const string DUNGEON_EVENT_CURRENCY_KEY = "dungeon_event_key";
        public const string BASIC_ARTIFACT_CORE_CURRENCY_KEY = "artifact_core";
        /// <summary>
        /// VALORA, VALORB and VALORC map to the small, medium and large noelement essence keys, in
        /// that order.
        /// </summary>
        public const string VALORA_CURRENCY_KEY = "essence_noelement_small";
        public const string VALORB_CURRENCY_KEY = "essence_noelement_medium";
        public const string BASICSCROLL_CURRENCY_KEY = "basic_scroll";
        /// <summary>
        /// Unlike the full keys, the *_PREFIX values end in an underscore. A StartsWith test
        /// against SHARD_CURRENCY_PREFIX also matches FRIENDS_CURRENCY_KEY, because
        /// "shard_friends_currency" begins with "shard_". Keys built on "equipment_shard_" do not
        /// begin with "shard_".
        /// </summary>
        public const string EQUIPMENT_SHARD_CURRENCY_PREFIX = "equipment_shard_";
        public const string WATER_ESSENCE_SMALL_CURRENCY_KEY = "essence_water_small";
        public const string GUILD_CURRENCY_KEY = "guild_currency";
        public const string TOURNAMENT_TICKET = "tournament_ticket";
        public const string TROPHY_CURRENCY_KEY = "trophy";
        public const string SHARD_CURRENCY_PREFIX = "shard_";
        /// <summary>
        /// "summon_equipment_shard_" does not begin with SHARD_SUMMON_OFFER_PREFIX, and the reverse
        /// also holds, so a StartsWith test on one summon prefix never matches keys of the other.
        /// </summary>
        public const string EQUIPMENT_SHARD_SUMMON_OFFER_PREFIX = "summon_equipment_shard_";
        /// <summary>
        /// Essence keys follow the pattern essence_&lt;kind&gt;_&lt;size&gt;, with sizes small,
        /// medium and large, for fire, water, nature, light, dark, guild and noelement. The
        /// declarations are not grouped, so check the whole list for an existing value before
        /// adding one.
        /// </summary>
        public const string FIRE_ESSENCE_LARGE_CURRENCY_KEY = "essence_fire_large";
        public const string GEMS_CURRENCY_KEY = "hard_currency";
        public const string DARK_ESSENCE_LARGE_CURRENCY_KEY = "essence_dark_large";
        public const string SURVIVAL_CURRENCY_KEY = "survival_key";
        public const string ARTIFACT_XP_KEY = "artifact_xp";
        public const string DARK_ESSENCE_MEDIUM_CURRENCY_KEY = "essence_dark_medium";
        public const string FIRE_ESSENCE_SMALL_CURRENCY_KEY = "essence_fire_small";
        public const string WATER_ESSENCE_LARGE_CURRENCY_KEY = "essence_water_large";
        public const string NATURE_ESSENCE_SMALL_CURRENCY_KEY = "essence_nature_small";
        public const string CONQUEST_POINTS_KEY = "conquest_points";
        public const string GUILD_XP = "guild_xp";
        public const string LEGENDARYSCROLL_CURRENCY_KEY = "legendary_scroll";
        public const string MYSTICALSCROLL_CURRENCY_KEY = "mystical_scroll";
        public const string SHARD_SUMMON_OFFER_PREFIX = "summon_shard_";
        public const string FIRE_ESSENCE_MEDIUM_CURRENCY_KEY = "essence_fire_medium";
        public const string GUILD_ESSENCE_LARGE_CURRENCY_KEY = "essence_guild_large";
        public const string NATURE_ESSENCE_LARGE_CURRENCY_KEY = "essence_nature_large";
        public const string FRIENDS_CURRENCY_KEY = "shard_friends_currency";
        public const string LIGHT_ESSENCE_MEDIUM_CURRENCY_KEY = "essence_light_medium";
        public const string LIGHT_ESSENCE_SMALL_CURRENCY_KEY = "essence_light_small";
        public const string GUILD_ESSENCE_SMALL_CURRENCY_KEY = "essence_guild_small";
        public const string HERO_EVENT_ENERGY_KEY = "hero_event_energy";
        public const string LIGHT_ESSENCE_LARGE_CURRENCY_KEY = "essence_light_large";
        public const string BLADE_CURRENCY_KEY = "pvpblades";
        public const string DARK_ESSENCE_SMALL_CURRENCY_KEY = "essence_dark_small";
        public const string GUILD_WAR_ENERGY = "guild_war_energy";
        public const string GUILD_RATING = "guild_rating";
        public const string VALORC_CURRENCY_KEY = "essence_noelement_large";
        public const string NATURE_ESSENCE_MEDIUM_CURRENCY_KEY = "essence_nature_medium";
        public const string GUILD_ESSENCE_MEDIUM_CURRENCY_KEY = "essence_guild_medium";
        public const string GOLD_CURRENCY_KEY = "soft_currency";
        public const string LIGHTDARKSCROLL_CURRENCY_KEY = "light_dark_scroll";
        public const string ARENA_ENERGY_KEY = "arena_energy";
        public const string CASH_CURRENCY_KEY = "cash";
        public const string LEGENDARY_ARTIFACT_CORE_CURRENCY_KEY = "legendary_artifact_core";
        public const string WATER_ESSENCE_MEDIUM_CURRENCY_KEY = "essence_water_medium";
        
        /// <summary>
        /// Zero because the class has no instance fields. GetBinarySize returns it, and ToBinary
        /// and FromBinary touch no bytes, which is what allows fixedSize to be true.
        /// </summary>
        public const int binarySize = 0;
        public const bool fixedSize = true;


		public RxCurrency_Constants()
		{
		}
		public override bool IsFixedSize
		{
			get
			{
				return RxCurrency_Constants.fixedSize;
			}
		}
		public override int GetBinarySize( System.DateTime __referenceDate)
		{
			return RxCurrency_Constants.binarySize;
		}
		public override void ToBinary( System.IO.BinaryWriter __data, System.DateTime __referenceDate)
		{
		}
		public override void FromBinary( System.IO.BinaryReader __data, System.DateTime __referenceDate)
		{
		}
		public override string ToString()
		{
			return "{ }";
		}
		public override bool Equals(object obj)
		{
			return obj is RxCurrency_Constants && this.Equals((RxCurrency_Constants)obj);
		}
		public bool Equals(RxCurrency_Constants other)
		{
			// With no fields to compare, any two instances are equal, which agrees with the
			// constant hash of 17.
			return true;
		}
		public override int GetHashCode()
		{
			int hash = 17;
			return hash;
		}
	}
}
