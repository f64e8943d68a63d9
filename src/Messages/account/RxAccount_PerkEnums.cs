/*
 * Byte-backed enums for the kinds of account perk and the ways a perk modifier is combined, with
 * every value written out explicitly.
 */
namespace Messages.account
{
	/// <summary>
	/// Each number is written out, so adding a member cannot renumber the others. Changing an
	/// existing number would change which member a given byte maps to. The values run without gaps
	/// from 0 to 60, well inside the byte range.
	/// </summary>
	public enum RxAccount_PerkType : byte
	{
		/// <summary>
		/// Zero is Unknown, which is also what default(RxAccount_PerkType) yields.
		/// </summary>
		Unknown = 0,
		MaxEnergy = 1,
		MaxKeys = 2,
		MaxArenaTokens = 3,
		/// <summary>
		/// Many perks come in pairs with separate values, such as EnergyPerMin (4) and
		/// EnergyPerMinIncrease (5).
		/// </summary>
		EnergyPerMin = 4,
		EnergyPerMinIncrease = 5,
		TempleKeysPerMin = 6,
		TempleKeysPerMinIncrease = 7,
		ArenaTokensPerMin = 8,
		ArenaTokensPerMinIncrease = 9,
		ExploreTimeDecrease = 10,
		ExploreXPIncrease = 11,
		MissionXPIncrease = 12,
		ExploreGoldIncrease = 13,
		MissionGoldIncrease = 14,
		GuildContributionIncrease = 15,
		ArenaPointsIncrease = 16,
		FusionXPIncrease = 17,
		CriticalFusionChance = 18,
		EssenceFusionCostDecrease = 19,
		FusionCostDecrease = 20,
		EvolutionCostDecrease = 21,
		HeroCoreMultiOpenCount = 22,
		HeroCoreRareChanceIncrease = 23,
		DailyHeroCores = 24,
		WeeklyEpicHeroCores = 25,
		MonthlyLegendaryHeroCores = 26,
		MonthlyOrderChaosCores = 27,
		EquipmentUpgradeCostDecrease = 28,
		JewelUpgradeCostDecrease = 29,
		BuildingUpgradeCostDecrease = 30,
		BonusGems = 31,
		TotalAirshipsIncrease = 32,
		ObserverSlots = 33,
		RaidSpeedIncrease = 34,
		MaxHerosIncrease = 35,
		MaxHeroReservesIncrease = 36,
		GoldShopSlots = 37,
		RaidAmountLimit = 38,
		RaidAmountLimitIncrease = 39,
		MaxAscensionLevel = 40,
		CriticalFusionMultiplierBonus = 41,
		UnequipCostReduce = 42,
		MaxGuildMembersIncrease = 43,
		MaxGuildWarEnergy = 44,
		GuildWarEnergyPerMin = 45,
		GuildWarEnergyPerMinIncrease = 46,
		AttackOrderSelectorUnlocked = 47,
		POTACostReduce = 48,
		WeeklyRankWispShards = 49,
		WeeklyMythicCoreShard = 50,
		WeeklyLegendaryOCCoreShard = 51,
		WeeklyMythicOCCoreShard = 52,
		WeeklyLegendaryArtifactCores = 53,
		MonthlyInfiniteXPWisp = 54,
		GuildWar_DamageBoost = 55,
		GuildWar_DefenseBoost = 56,
		GuildWar_CritBoost = 57,
		GuildWar_SpeedBoost = 58,
		GuildWar_HomeNodeDefenseBoost = 59,
		GuildWar_HomeNodeDamageBoost = 60
	}

	/// <summary>
	/// Standard is 0, so an unset combine type reads as Standard.
	/// </summary>
	public enum RxAccount_PerkMod_CombineType : byte
	{
		Standard = 0,
		AddToData = 1,
		ExtendExpiration = 2
	}
}
