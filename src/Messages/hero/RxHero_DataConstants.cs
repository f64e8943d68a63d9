/*
 * Groups string keys as public constants on a message type that carries no data: it declares no
 * Id, its size is zero, ToBinary and FromBinary touch no bytes, and every instance equals every
 * other.
 */
using System;
using System.IO;

using Engine.Network;

using Messages.message;

namespace Messages.hero {
	public class RxHero_DataConstants : RxNetMessageBase, IEquatable<RxHero_DataConstants> {
		
		public override int GetBinarySize( DateTime __referenceDate ) {
			return binarySize;
		}
		
		/// <summary>
		/// Zero because ToBinary writes nothing; GetBinarySize returns this and IsFixedSize reports
		/// true.
		/// </summary>
		public const int binarySize = 0;
		public const string MAX_LEVEL = "maxLevel";
		public const string XP_REQUIRED = "xpRequired";
		public const string ASCENDED_XML_NAME = "ascendedXmlName";
		public const string SAME_ELEMENT_NOT_BATTLE_HERO_FUSION_BONUS = "sameElementNonBattleHeroFusionBonus";
		public const string MISSION_XP_MOD_A = "missionXPModA";
		/// <summary>
		/// ASCENSION_CURRENCY_PREFIX and ASCENSION_CURRENCY_SUFFIX hold fragments with a trailing
		/// or leading underscore rather than whole key names, unlike the other constants here.
		/// </summary>
		public const string ASCENSION_CURRENCY_PREFIX = "ascension_";
		public const string EVO_HERO = "evoHero";
		public const string SKILL_HERO = "skillHero";
		public const string NAT_STARS = "natStars";
		public const string EVOLUTION_OFFER = "evolutionOffer";
		public const string RANK_HERO = "rankHero";
		public const string ASCENSION_CURRENCY_SUFFIX = "_required";
		public const string EXPLORE_XP_MOD_A = "exploreXPModA";
		public const string STAR_POWER_SCORE_MULTIPLIER = "starPowerScoreMultiplier";
		public const string POWER_SCORE_BASE = "powerScoreBase";
		public const string MISSION_GOLD_MOD = "missionGoldMod";
		public const string ELEMENT = "element";
		public const string LEVEL_POWER_SCORE_MULTIPLIER = "levelPowerScoreMultiplier";
		public const string XP_HERO = "xpHero";
		public const string EXPLORE_XP_MOD = "exploreXPMod";
		public const string ASCENDED_FUSION_XP_BONUS = "ascendedFusionXpBonus";
		public const string MISSION_GOLD_MOD_A = "missionGoldModA";
		public const string COLLECTIBLE_TIMESPAN_START_OR_BOOL = "collectibleTimespanStartOrBool";
		public const string MISSION_XP_MOD = "missionXPMod";
		public const string FUSION_XP_BONUS = "fusionXpBonus";
		public const string ARCHETYPE = "archetype";
		public const string ASCENSION_POWER_SCORE_MULTIPLIER = "ascensionPowerScoreMultiplier";

		/// <summary>
		/// Writes nothing, matching the zero binarySize; FromBinary likewise reads nothing, so the
		/// stream position is left unchanged.
		/// </summary>
		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
		}

		public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
		}

		public const bool fixedSize = true;
		public override bool IsFixedSize {
			get {
				return true;
			}
		}
		public override string ToString() {
			return "{ " +
			"}";
		}
		
		public override bool Equals(object obj) {
			if (obj is RxHero_DataConstants) {
				return Equals((RxHero_DataConstants) obj);
			}
			return false;
		}
		
		/// <summary>
		/// With no fields to compare, any two instances are equal, and GetHashCode returns the
		/// constant 17 for all of them, which keeps hashing consistent with this equality.
		/// </summary>
		public bool Equals(RxHero_DataConstants other) {
			return true;
		}
		
		public override int GetHashCode() {
			int hash = 17;
			return hash;
		}
	} // end clas
} // end namespace
