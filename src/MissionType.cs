using System.Xml.Serialization;

/// <summary>
/// What a battle is for; it decides the launch screen, the rewards and whether stages can be
/// continued. The XML names map both ways in MissionInfo, so each must be unique.
/// </summary>
public enum MissionType
{
    [XmlEnum(Name = "undefined")] Undefined,
    [XmlEnum(Name = "unknown")] Unknown,
    [XmlEnum(Name = "battle")] Battle,
    [XmlEnum(Name = "story_battle")] StoryBattle,
    [XmlEnum(Name = "story_battle_or_raid")] StoryBattleOrRaid,
    [XmlEnum(Name = "region_raid")] RegionRaid,
    [XmlEnum(Name = "explore")] Explore,
    [XmlEnum(Name = "quest_mission")] QuestMission,
    [XmlEnum(Name = "temple_battle")] TempleBattle,
    [XmlEnum(Name = "dungeon_event_battle")] DungeonEventBattle,
    [XmlEnum(Name = "hero_event_battle")] HeroEventBattle,
    [XmlEnum(Name = "mine_defense")] MineDefense,
    [XmlEnum(Name = "arena")] Arena,
    [XmlEnum(Name = "friendly_battle")] FriendlyBattle,
    [XmlEnum(Name = "set_friendly_defense")] SetFriendlyDefense,
    [XmlEnum(Name = "tournament")] Tournament,
    [XmlEnum(Name = "guildwar_pve")] GuildWarPvE,
    [XmlEnum(Name = "guildwar_pvp")] GuildWarPvP,
    [XmlEnum(Name = "path_of_the_ancients")] PathOfTheAncients,
    [XmlEnum(Name = "aerodrome_battle")] AerodromBattle,
    [XmlEnum(Name = "coop_2v_boss")] Coop2VBoss,
    [XmlEnum(Name = "test_battle")] TestBattle
}
