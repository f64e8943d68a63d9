/*
 * Turns notable player actions, such as hero upgrades, equipment drops, guild and guild-war
 * activity, quest, tournament and replay sharing, and multiplayer room changes, into chat events
 * and localized chat lines. The public Factory methods build each event: they set the player name
 * and gukey and fill a JsonObject whose "set" entry holds the event type as text, plus short keys
 * for the event's details. On the display side, FormattedTextForSpecialEventOfType takes a type, a
 * player name and that same JsonObject and sends it to one private formatter. Each formatter reads
 * back the keys its factory wrote and fills a localization template. Character and equipment data
 * also round-trip through shared helpers, so writer and reader must keep the same key names.
 */
using System;
using System.Collections.Generic;
using Engine.Network;
using Messages.equipment;

/// <summary>
/// Holds one chat special event: who triggered it and the type-specific payload. Instances can only
/// be made through the static Factory methods, because the constructor is private and every
/// property has a private setter.
/// </summary>
public class ChatSpecialEvent
{
    /// <summary>
    /// The factories store these members under "set" after passing them through
    /// GeneralUtils.convertToString. The dispatcher below switches on the enum value the caller
    /// supplies.
    /// </summary>
    public enum SpecialEventType {
        Evolution,
        Ascension,
        Summoning,
        EquipmentReceived,
        EquipmentMax,
        HeroMax,
        GuildGemContribution,
        GuildKickbackPurchase,
        GuildConquestThreshold,
        GuildMemberAccepted,
        GuildWarTerritoryControlTaken,
        GuildWarBoostPurchased,
        GuildWarFortificationPurchased,
        GuildWarBountyPurchased,
        QuestCompleted,
        TournamentCompleted,
        ConquestCompleted,
        GuildConquestMaxReached,
		HeroCrafted,
		ShareReplay,
		ArenaReplay,
		RankUp,
		MultiplayerInvite,
		MultiplayerChatroomStatus,
        CoopDungeonWin,
        MultiplayerRoomStatus,
        LevelUp
    };

    /// <summary>
    /// Private, so the static Factory methods are the only way to create an event and set its
    /// properties.
    /// </summary>
    private ChatSpecialEvent()
    {
    }

    /// <summary>
    /// Set by every factory from its gukey argument. The invite factory passes the leader's gukey
    /// here, and the coop factory passes the first player's.
    /// </summary>
    public string PlayerGukey { get; private set; }

    /// <summary>
    /// Passed to the formatters as the name placed into the chat template. For the guild-member
    /// event it is the accepted member's name.
    /// </summary>
    public string PlayerName { get; private set; }

    /// <summary>
    /// Holds the key/value payload written by a factory. It always contains "set", and the
    /// formatters read their detail keys from it.
    /// </summary>
    public JsonObject SpecialEventData { get; private set; }

    /// <summary>
    /// Sends each event type to its formatter and returns that formatter's text. A null result
    /// means there is no chat line: the default case returns null, and several formatters return
    /// null when their lookup data is missing. The equipment and guild-war formatters can also
    /// throw if their payload keys are missing or invalid, so callers should expect exceptions as
    /// well as null.
    /// </summary>
    static public string FormattedTextForSpecialEventOfType(SpecialEventType type, string playerName, JsonObject specialEventData)
    {
        // Stays null for any type without a case, which is how callers learn that no text was
        // produced.
        string formattedText = null;
        switch (type)
        {
            case SpecialEventType.Evolution:
                formattedText = FormattedTextForEvolution(playerName, specialEventData);
                break;
            case SpecialEventType.Summoning:
                formattedText = FormattedTextForSummoning(playerName, specialEventData);
                break;
            case SpecialEventType.Ascension:
                formattedText = FormattedTextForAscension(playerName, specialEventData);
                break;
            case SpecialEventType.HeroMax:
                formattedText = FormattedTextForHeroMax(playerName, specialEventData);
                break;
            case SpecialEventType.EquipmentReceived:
                formattedText = FormattedTextForEquipmentReceiving(playerName, specialEventData);
                break;
            case SpecialEventType.EquipmentMax:
                formattedText = FormattedTextForEquipmentMax(playerName, specialEventData);
                break;
            case SpecialEventType.GuildGemContribution:
                formattedText = FormattedTextForGuildGemContribution(playerName);
                break;
            case SpecialEventType.GuildKickbackPurchase:
                formattedText = FormattedTextForGuildKickbackPurchase(playerName);
                break;
            case SpecialEventType.GuildConquestThreshold:
                formattedText = FormattedTextForGuildConquestThreshold(playerName, specialEventData);
                break;
            // Only this formatter ignores playerName, because its message is built from the guild
            // name stored under "gn".
            case SpecialEventType.GuildConquestMaxReached:
                formattedText = FormattedTextForGuildConquestMaxReached(specialEventData);
                break;
            case SpecialEventType.GuildMemberAccepted:
                formattedText = FormattedTextForGuildMemberAccepted(playerName);
                break;
            case SpecialEventType.QuestCompleted:
                formattedText = FormattedTextForQuestCompletion(playerName, specialEventData);
                break;
            case SpecialEventType.TournamentCompleted:
                formattedText = FormattedTextForTournamentCompletion(playerName, specialEventData);
                break;
            case SpecialEventType.ConquestCompleted:
                formattedText = FormattedTextForConquestCompletion(playerName);
                break;
            case SpecialEventType.HeroCrafted:
                formattedText = FormattedTextForHeroCraft(playerName, specialEventData);
                break;
            case SpecialEventType.GuildWarBoostPurchased:
                formattedText = FormattedTextForBoostPurchased(playerName, specialEventData);
                break;
            case SpecialEventType.GuildWarTerritoryControlTaken:
                formattedText = FormattedTextForGuildWarTerritoryControlTaken(playerName, specialEventData);
                break;
            case SpecialEventType.GuildWarBountyPurchased:
                formattedText = FormattedTextForGuildWarBountyPurchased(playerName, specialEventData);
                break;
            case SpecialEventType.GuildWarFortificationPurchased:
                formattedText = FormattedTextForGuildWarFortificationPurchased(playerName, specialEventData);
                break;
            case SpecialEventType.ShareReplay:
                formattedText = FormattedTextForSharedReplay(playerName);
                break;
            case SpecialEventType.ArenaReplay:
                formattedText = FormattedTextForArenaReplay(playerName, specialEventData);
                break;
            case SpecialEventType.RankUp:
                formattedText = FormattedTextForRankUp(playerName, specialEventData);
                break;
			case SpecialEventType.MultiplayerInvite:
				formattedText = FormattedTextForMultiplayerInvite(playerName, specialEventData);
				break;
			case SpecialEventType.MultiplayerChatroomStatus:
				formattedText = FormattedTextForMultiplayerChatroomStatus(playerName, specialEventData);
				break;
            case SpecialEventType.CoopDungeonWin:
                formattedText = FormattedTextForCoopDungeonWin(playerName, specialEventData);
                break;
            case SpecialEventType.MultiplayerRoomStatus:
                formattedText = FormattedTextForMultiplayerRoomStatus(playerName, specialEventData);
                break;
            // LevelUp is the only enum member with no case, so it lands here and produces null, as
            // would any out-of-range value.
            default:
                break;
        }
        return formattedText;
    }

    /// <summary>
    /// Rebuilds a displayable level-1 hero from the keys written by AddHeroToSpecialEventData:
    /// "bxn", "s", "ia" and "ra". It does not read "igk" or "hnl". The exception deliberately stops
    /// the chat message when the hero cannot be built or is not released, so callers must catch it
    /// rather than test for null.
    /// </summary>
    static public Character CharacterFromSpecialEventData(JsonObject specialEventData)
    {
        Character character = null;
        string xmlName       = specialEventData.GetString("bxn");
        int stars            = specialEventData.GetInt("s");
        bool isAscended      = specialEventData.GetBool("ia");
        // A missing "ra" gives rank 1 here, while the rank-up formatter falls back to 0 for the
        // same key.
        int rank             = specialEventData.GetInt("ra", 1);

        // The level argument is fixed at 1, because the payload carries no level for heroes.
        character = Character.factoryBaseCharacterWithLevel(xmlName, stars, 1, isAscended, rank);

        // The null check comes first so that IsReleased is never called on a null character.
        if (character == null || character.IsReleased() == false)
        {
            throw new Exception("Abort this chat message, because this character is not yet released.");
        }

        return character;
    }

    /// <summary>
    /// Reverses FactorySpecialEventForEquipment. Enum values stored as text are parsed back, jewel
    /// slots are rebuilt, and Equipment.factory creates the item. Enum.Parse throws when a required
    /// key is missing or its text is not a member name, so a damaged payload raises an exception
    /// instead of returning null.
    /// </summary>
    static public Equipment EquipmentFromSpecialEventData(JsonObject specialEventData)
    {
        // The four required enum keys are "est", "esl", "eqr" and "ett". Each must hold text that
        // matches a member name of the target enum.
        RxEquipment_SetType setType         = (RxEquipment_SetType) Enum.Parse(typeof(RxEquipment_SetType), specialEventData.GetString("est"));
        RxEquipment_SlotType slotType       = (RxEquipment_SlotType) Enum.Parse(typeof(RxEquipment_SlotType), specialEventData.GetString("esl"));
        RxEquipment_Rarity rarity           = (RxEquipment_Rarity) Enum.Parse(typeof(RxEquipment_Rarity), specialEventData.GetString("eqr"));
        RxEquipment_StatType primaryStatKey = (RxEquipment_StatType) Enum.Parse(typeof(RxEquipment_StatType), specialEventData.GetString("ett"));
        int stars                           = specialEventData.GetInt("etr");
        int level                           = specialEventData.GetInt("eql");
        string equipmentKey                 = specialEventData.GetString("eqk");

        List<JewelSlot> jewelSlots = new List<JewelSlot>();
        JsonArray jewelSlotsArray = specialEventData.GetJsonArray("jws");
        // The array position k becomes the slot index, so slots keep the order in which the
        // factory wrote them.
        for (int k = 0; k < jewelSlotsArray.Count; k++)
        {
            JsonObject jewelSlotJson = jewelSlotsArray.GetJsonObject(k);
            RxEquipment_JewelType jewelSlotType = (RxEquipment_JewelType) Enum.Parse(typeof(RxEquipment_JewelType), jewelSlotJson.GetString("jwt"));
            JewelSlot jewelSlot = new JewelSlot(jewelSlotType, null, k);
            // A jewel is attached only when all three of "jtr", "jwl" and "jst" are present. A
            // slot with just "jwt" stays empty, which matches the writer leaving those keys out
            // when the slot has no jewel.
            if (jewelSlotJson.ContainsKey("jtr") && jewelSlotJson.ContainsKey("jwl") && jewelSlotJson.ContainsKey("jst"))
            {
                RxEquipment_StatType primaryJewelStat = (RxEquipment_StatType) Enum.Parse(typeof(RxEquipment_StatType), jewelSlotJson.GetString("jst"));
                int jewelLevel = jewelSlotJson.GetInt("jwl");
                int jewelStars = jewelSlotJson.GetInt("jtr");

                // The jewel ability defaults to an empty string, because the writer leaves out
                // "jak" when the jewel's abilityKey is null.
                string jewelAbilityKey = string.Empty;
                if (jewelSlotJson.ContainsKey("jak"))
                {
                    jewelAbilityKey = jewelSlotJson.GetString("jak");
                }
                
                Jewel jewel = new Jewel(jewelStars, jewelLevel, jewelSlotType, primaryJewelStat, jewelAbilityKey);
                jewelSlot.jewel = jewel;
            }
            jewelSlots.Add(jewelSlot);
        }

        // "eab" is optional. The writer skips it when abilityKey is null, so here it becomes an
        // empty string instead of null.
        string abilityKey = string.Empty;
        if (specialEventData.ContainsKey("eab")) {
            abilityKey = specialEventData.GetString("eab");
        }

        // "eak" is optional. The writer stores it only for a non-empty artifact key, so a missing
        // key and an empty one both end up as an empty string.
        string artifactKey = string.Empty;
        if (specialEventData.ContainsKey("eak"))
        {
            artifactKey = specialEventData.GetString("eak");
        }

        // Builds the item from the parsed fields and the rebuilt jewel slots. The equipment
        // formatters read its name and stars.
        Equipment equipment = Equipment.factory(equipmentKey, stars, level, abilityKey, artifactKey, slotType, setType, rarity, primaryStatKey, jewelSlots);
        return equipment;
    }

    /// <summary>
    /// Writes the hero fields that CharacterFromSpecialEventData reads ("bxn", "ia", "ra", "s"),
    /// plus "igk" and "hnl". The hero formatters read "hnl" and "s", and the rank-up formatter also
    /// reads "ra". The rank-up and evolution factories later write "ra" and "s" again with their
    /// target values.
    /// </summary>
    static private void AddHeroToSpecialEventData(JsonObject specialEventData, Character character)
    {
        specialEventData.PutString("bxn", character.baseXMLName);
        specialEventData.PutBool("ia", character.isAscended);
        specialEventData.PutInt("ra", character.rank);
        specialEventData.PutInt("s", character.stars);
        // The unique ID is stored as text.
        specialEventData.PutString("igk", character.uniqueID.ToString());
        // The display name is stored here, and the formatters read it back through
        // LocalizedGetStringWithDefault.
        specialEventData.PutString("hnl", character.getName(false, false));
    }

    /// <summary>
    /// Appends the localized star suffix to the number. For example, 5 becomes "5" followed by the
    /// text of "chatformat_starAscended". A missing star count reaches this method as 0, which
    /// gives "0" plus the suffix.
    /// </summary>
    static private string GetStarsCountStringForStars(int stars)
    {
        return stars.ToString() + GameDataManager.getLocalizedString("chatformat_starAscended");
    }

    /// <summary>
    /// Fills the rank-up template with four values: the player, the hero name wrapped in
    /// "chatformat_heroName", the star text and the new rank.
    /// </summary>
    static private string FormattedTextForRankUp(string playerName, JsonObject specialEventData)
    {
        string formattedText = null;

        // Each read has a default: an empty name, 0 stars and rank 0. A sparse payload therefore
        // still produces a line, just with blank or zero values.
        formattedText = GameDataManager.getLocalizedString("chatformat_specialevent_rankup", playerName, GameDataManager.getLocalizedString("chatformat_heroName", specialEventData.LocalizedGetStringWithDefault("hnl", string.Empty)), GetStarsCountStringForStars(specialEventData.GetIntWithDefault("s", 0)), specialEventData.GetIntWithDefault("ra", 0));

        return formattedText;
    }

    /// <summary>
    /// Uses the same three values as the other hero events: player, wrapped hero name and star
    /// text. "s" holds the evolvedTo value written by the evolution factory.
    /// </summary>
    static private string FormattedTextForEvolution(string playerName, JsonObject specialEventData)
    {
        string formattedText = null;

        formattedText = GameDataManager.getLocalizedString("chatformat_specialevent_evolution", playerName, GameDataManager.getLocalizedString("chatformat_heroName", specialEventData.LocalizedGetStringWithDefault("hnl", string.Empty)), GetStarsCountStringForStars(specialEventData.GetIntWithDefault("s", 0)));

        return formattedText;
    }

    /// <summary>
    /// Same hero payload and defaults as evolution, but with the summon template.
    /// </summary>
    static private string FormattedTextForSummoning(string playerName, JsonObject specialEventData)
    {
        string formattedText = null;

        formattedText = GameDataManager.getLocalizedString("chatformat_specialevent_summon", playerName, GameDataManager.getLocalizedString("chatformat_heroName", specialEventData.LocalizedGetStringWithDefault("hnl", string.Empty)), GetStarsCountStringForStars(specialEventData.GetIntWithDefault("s", 0)));

        return formattedText;
    }

    /// <summary>
    /// Same hero payload and defaults, with the hero-craft template.
    /// </summary>
    static private string FormattedTextForHeroCraft(string playerName, JsonObject specialEventData) 
    {
        string formattedText = null;

        formattedText = GameDataManager.getLocalizedString("chatformat_specialevent_herocraft", playerName, GameDataManager.getLocalizedString("chatformat_heroName", specialEventData.LocalizedGetStringWithDefault("hnl", string.Empty)), GetStarsCountStringForStars(specialEventData.GetIntWithDefault("s", 0)));

        return formattedText;
    }

    /// <summary>
    /// Same hero payload and defaults, with the ascension template.
    /// </summary>
    static private string FormattedTextForAscension(string playerName, JsonObject specialEventData)
    {
        string formattedText = null;

        formattedText = GameDataManager.getLocalizedString("chatformat_specialevent_ascension", playerName, GameDataManager.getLocalizedString("chatformat_heroName", specialEventData.LocalizedGetStringWithDefault("hnl", string.Empty)), GetStarsCountStringForStars(specialEventData.GetIntWithDefault("s", 0)));

        return formattedText;
    }

    /// <summary>
    /// Same hero payload and defaults, with the hero-max template.
    /// </summary>
    static private string FormattedTextForHeroMax(string playerName, JsonObject specialEventData)
    {
        string formattedText = null;

        formattedText = GameDataManager.getLocalizedString("chatformat_specialevent_heromax", playerName, GameDataManager.getLocalizedString("chatformat_heroName", specialEventData.LocalizedGetStringWithDefault("hnl", string.Empty)), GetStarsCountStringForStars(specialEventData.GetIntWithDefault("s", 0)));

        return formattedText;
    }

    /// <summary>
    /// Unlike the hero formatters, this rebuilds a full Equipment object to get its name without
    /// level and its stars. Any parse failure in EquipmentFromSpecialEventData is thrown out of the
    /// dispatcher. The name is wrapped in the "chatformat_heroName" template, the same one used for
    /// heroes.
    /// </summary>
    static private string FormattedTextForEquipmentReceiving(string playerName, JsonObject specialEventData)
    {
        string formattedText = null;

        Equipment equipment = EquipmentFromSpecialEventData(specialEventData);
        formattedText = GameDataManager.getLocalizedString("chatformat_specialevent_equipmentReceived", playerName, GameDataManager.getLocalizedString("chatformat_heroName", equipment.GetNameWithoutLevel()), GetStarsCountStringForStars(equipment.stars));

        return formattedText;
    }

    /// <summary>
    /// Same rebuild and arguments as the equipment-received formatter, with the equipment-max
    /// template.
    /// </summary>
    static private string FormattedTextForEquipmentMax(string playerName, JsonObject specialEventData)
    {
        string formattedText = null;

        Equipment equipment = EquipmentFromSpecialEventData(specialEventData);
        formattedText = GameDataManager.getLocalizedString("chatformat_specialevent_equipmentmax", playerName, GameDataManager.getLocalizedString("chatformat_heroName", equipment.GetNameWithoutLevel()), GetStarsCountStringForStars(equipment.stars));

        return formattedText;
    }

    /// <summary>
    /// Needs only the player name, since its factory stores nothing except "set".
    /// </summary>
    static private string FormattedTextForGuildKickbackPurchase(string playerName)
    {
        string formattedText = GameDataManager.getLocalizedString("chatformat_specialevent_guildkickbackpurchase", playerName);

        return formattedText;
    }

    /// <summary>
    /// Needs only the player name, since its factory stores nothing except "set".
    /// </summary>
    static private string FormattedTextForGuildGemContribution(string playerName)
    {
        string formattedText = GameDataManager.getLocalizedString("chatformat_specialevent_guildgemcontribution", playerName);

        return formattedText;
    }

    /// <summary>
    /// Reads the completed stage count from "gcs" without a default, so it relies on the threshold
    /// factory having stored it.
    /// </summary>
    static private string FormattedTextForGuildConquestThreshold(string playername, JsonObject specialEventData)
    {
        string formattedText = GameDataManager.getLocalizedString("chatformat_specialevent_guildconquestthreshold", playername, specialEventData.GetInt("gcs"));

        return formattedText;
    }

    /// <summary>
    /// Built from the guild name in "gn", not from a player name.
    /// </summary>
    static private string FormattedTextForGuildConquestMaxReached(JsonObject specialEventData)
    {
        string guildName = specialEventData.GetString("gn");
        // A missing or empty guild name returns null, and the dispatcher passes that on as "no
        // message".
        if (guildName.IsNullOrEmpty()) {
            return null;
        }

        string formattedText = GameDataManager.getLocalizedString("chatformat_specialevent_guildconquesthighestcompleted", guildName);

        return formattedText;
    }

    static private string FormattedTextForGuildMemberAccepted(string playername)
    {
        string formattedText = GameDataManager.getLocalizedString("chatformat_specialevent_guildmemberaccepted", playername);

        return formattedText;
    }

    /// <summary>
    /// The boost type stored under "gwbt" is appended to a fixed prefix to make the template key.
    /// For example, a stored type "x" selects "chatformat_specialevent_guildwarboost_x", so each
    /// boost type needs its own localization entry.
    /// </summary>
    static private string FormattedTextForBoostPurchased(string playerName, JsonObject specialEventData)
    {
        string boostType = specialEventData.GetString("gwbt");
        string formattedText = GameDataManager.getLocalizedString("chatformat_specialevent_guildwarboost_" + boostType, playerName);
        return formattedText;
    }

    /// <summary>
    /// Picks between two templates depending on whether the territory had a previous owner.
    /// </summary>
    static private string FormattedTextForGuildWarTerritoryControlTaken(string playerName, JsonObject specialEventData)
    {
        // Defaults to null when "gwpgn" is absent, which is how the factory records "no previous
        // owner".
        string previousGuildName = specialEventData.GetString("gwpgn", null);
        string newOwningGuildName = specialEventData.GetString("gwngn");
        // The stored "gwl" value is treated as a localization key, and its translation is what
        // appears in the message.
        string location = GameDataManager.getLocalizedString(specialEventData.GetString("gwl"));

        string formattedText = null;
        // With no previous guild, the three-argument "claimed" template is used. An empty previous
        // name that was written by the factory is not null, so it takes the four-argument "taken"
        // branch and shows a blank guild.
        if (previousGuildName == null) {
            formattedText = GameDataManager.getLocalizedString("chatformat_specialevent_guildwarterritoryclaimed",  playerName, location, newOwningGuildName);
        } else {
            formattedText = GameDataManager.getLocalizedString("chatformat_specialevent_guildwarterritorytaken",  playerName, location, newOwningGuildName, previousGuildName);
        }
        
        return formattedText;
    }

    /// <summary>
    /// Translates the location key in "gwl" and fills the template with the player and the
    /// location.
    /// </summary>
    static private string FormattedTextForGuildWarFortificationPurchased(string playerName, JsonObject specialEventData)
    {
        string location = GameDataManager.getLocalizedString(specialEventData.GetString("gwl"));
        string formattedText = GameDataManager.getLocalizedString("chatformat_specialevent_guildwarfortificationpurchased",  playerName, location);

        return formattedText;
    }

    /// <summary>
    /// Same location handling as fortification purchases, with the bounty template.
    /// </summary>
    static private string FormattedTextForGuildWarBountyPurchased(string playerName, JsonObject specialEventData)
    {
        string location = GameDataManager.getLocalizedString(specialEventData.GetString("gwl"));
        string formattedText = GameDataManager.getLocalizedString("chatformat_specialevent_guildwarbountypurchased",  playerName, location);
        
        return formattedText;
    }

    /// <summary>
    /// Each quest row can name its own chat message through "completionChatMsgId". The result is
    /// null when the quest key is empty, when no row is found, or when the row has no message ID.
    /// </summary>
    static private string FormattedTextForQuestCompletion(string playerName, JsonObject specialEventData)
    {
        string text = null;

        string questKey = specialEventData.GetString("qk");
        if (questKey.IsNullOrEmpty()) {
            return text;
        }

        // The quest key stored under "qk" selects the row, and the NonNull check below handles an
        // absent row.
        CSVDataRow quest = GameDataManager.questData[questKey];
        if (quest.NonNull()) {
            // The default is null, so quests without this column produce no chat line.
            string completionChatMsgId = quest.GetStringWithDefault("completionChatMsgId", null);
            if (completionChatMsgId.NonNull()) {
                text = GameDataManager.getLocalizedString(completionChatMsgId, playerName);
            }
        }

        return text;
    }

    /// <summary>
    /// Builds the message from the tournament schedule row for "tk". It returns null if the key is
    /// empty or the row is not found.
    /// </summary>
    static private string FormattedTextForTournamentCompletion(string playerName, JsonObject specialEventData)
    {
        string text = null;

        string tournamentKey = specialEventData.GetString("tk");
        if (tournamentKey.IsNullOrEmpty()) {
            return text;
        }

        CSVDataRow tournamentSchedule = GameDataManager.tournamentScheduleData[tournamentKey];
        if (tournamentSchedule.NonNull()) {
            // The row's "tournamentDisplayID" is itself a localization key, and it is translated
            // to get the tournament name.
            string tournamentName = GameDataManager.getLocalizedString(tournamentSchedule.GetStringWithDefault("tournamentDisplayID"));
            // The row's "winCountMax" is passed as the stage count, defaulting to 0 when absent.
            int stageCount = tournamentSchedule.GetIntWithDefault("winCountMax", 0);

            text = GameDataManager.getLocalizedString("tournament_completion_chat_message", playerName, tournamentName, stageCount);
        }
        
        return text;
    }

    /// <summary>
    /// Needs only the player name, since its factory stores nothing except "set".
    /// </summary>
    static private string FormattedTextForConquestCompletion(string playerName)
    {
        string text = GameDataManager.getLocalizedString("chatformat_specialevent_conquest_complete", playerName);

        return text;
    }

    /// <summary>
    /// The formatter uses only the player name.
    /// </summary>
    static private string FormattedTextForSharedReplay(string playerName)
    {
        string formattedText = GameDataManager.getLocalizedString("chatformat_specialevent_replay_share", playerName);

        return formattedText;
    }

    /// <summary>
    /// Chooses the victory or defeat template from "sccs" and names the opponent stored under
    /// "rpon".
    /// </summary>
    static private string FormattedTextForArenaReplay(string playerName, JsonObject specialEventData)
    {
        string playerStatusLocKey = "chatformat_specialevent_arena_share_victory";
        // Only an explicit false switches to the defeat template. Otherwise the victory key set
        // above is kept.
        if (specialEventData.GetBool("sccs") == false)
        {
            playerStatusLocKey = "chatformat_specialevent_arena_share_defeat";
        }

        string formattedText = GameDataManager.getLocalizedString(playerStatusLocKey, playerName, specialEventData.GetString("rpon"));

        return formattedText;
    }

	/// <summary>
	/// Fills the invite template with the player and the difficulty from "cd", using 1 if that key
	/// is absent.
	/// </summary>
	static private string FormattedTextForMultiplayerInvite(string playerName, JsonObject specialEventData)
	{
		string locKey = "chatformat_specialevent_multiplayer_invite";
        int difficulty = specialEventData.GetInt("cd", 1);
		string formattedText = GameDataManager.getLocalizedString(locKey, playerName, difficulty);
		return formattedText;
	}
	
	/// <summary>
	/// Chooses the entered or exited template from "ccs". Because the default is false, a payload
	/// without the flag reads as "exited".
	/// </summary>
	static private string FormattedTextForMultiplayerChatroomStatus(string playerName, JsonObject specialEventData)
	{
        string locKey = string.Empty;
        bool entered = specialEventData.GetBoolWithDefault("ccs", false);
		if (entered)
		{
			locKey = "chatformat_specialevent_multiplayer_chatroom_status_entered";
		}
		else
		{
			locKey = "chatformat_specialevent_multiplayer_chatroom_status_exited";
		}
		string formattedText = GameDataManager.getLocalizedString(locKey, playerName);
		return formattedText;
	}

    /// <summary>
    /// Fills the template with the player, the partner name from "pn" and the floor number from
    /// "cfw", which defaults to 0.
    /// </summary>
    static private string FormattedTextForCoopDungeonWin(string playerName, JsonObject specialEventData) {
        string locKey = GameDataManager.getLocalizedString(specialEventData.GetStringWithDefault("lk"));
	    string formattedText = string.Empty;
        string partner = specialEventData.GetStringWithDefault("pn");
        int stageWon = specialEventData.GetIntWithDefault("cfw", 0);
        formattedText = GameDataManager.getLocalizedString(locKey, playerName, partner, stageWon);

	    return formattedText;
    }

    /// <summary>
    /// Looks up the template from the "lk" value and fills it with the player name only.
    /// </summary>
    static private string FormattedTextForMultiplayerRoomStatus(string playerName, JsonObject specialEventData) {
        string locKey = GameDataManager.getLocalizedString(specialEventData.GetStringWithDefault("lk"));
        string formattedText = string.Empty;
        int players = specialEventData.GetIntWithDefault("crs", 0);
        formattedText = GameDataManager.getLocalizedString(locKey, playerName);

        return formattedText;
    }

    /// <summary>
    /// Stores only the type under "set", which is all the conquest-completion formatter needs.
    /// </summary>
    static public ChatSpecialEvent FactorySpecialEventForConquestCompletion(string playerName, string playergukey)
    {
        ChatSpecialEvent chatSpecialEvent = new ChatSpecialEvent();
        chatSpecialEvent.PlayerName = playerName;
        chatSpecialEvent.PlayerGukey = playergukey;

        JsonObject specialEventData = new JsonObject();
        specialEventData.PutString("set", GeneralUtils.convertToString(SpecialEventType.ConquestCompleted));

        chatSpecialEvent.SpecialEventData = specialEventData;

        return chatSpecialEvent;
    }

    /// <summary>
    /// Writes the full hero payload, then writes "ra" again with rankTo. FactorySpecialEventForHero
    /// has already stored character.rank under "ra", and this second put sets the rank that the
    /// rank-up formatter displays.
    /// </summary>
    static public ChatSpecialEvent FactorySpecialEventForRankUp(Character character, int rankTo, string playerName, string playergukey)
    {
        ChatSpecialEvent chatSpecialEvent = FactorySpecialEventForHero(SpecialEventType.RankUp, character, playerName, playergukey);
        // Must run after FactorySpecialEventForHero, which has already written the hero's current
        // rank under the same key.
        chatSpecialEvent.SpecialEventData.PutInt("ra", rankTo);

        return chatSpecialEvent;
    }

    /// <summary>
    /// Like the rank-up factory, this follows the hero payload with a second write, here of the
    /// evolved star count under "s".
    /// </summary>
    static public ChatSpecialEvent FactorySpecialEventForEvolution(Character character, int evolvedTo, string playerName, string playergukey)
    {
        ChatSpecialEvent chatSpecialEvent = FactorySpecialEventForHero(SpecialEventType.Evolution, character, playerName, playergukey);
        // This "s" value is what the evolution formatter turns into star text and what
        // CharacterFromSpecialEventData reads as stars.
        chatSpecialEvent.SpecialEventData.PutInt("s", evolvedTo);
        
        return chatSpecialEvent;
    }

    /// <summary>
    /// Stores the full hero payload with the Summoning type. The hero's own stars are what the chat
    /// line shows.
    /// </summary>
    static public ChatSpecialEvent FactorySpecialEventForSummoning(Character summonedHero, string playerName, string playergukey)
    {
        ChatSpecialEvent chatSpecialEvent = FactorySpecialEventForHero(SpecialEventType.Summoning, summonedHero, playerName, playergukey);
        
        return chatSpecialEvent;
    }

    /// <summary>
    /// Stores the full hero payload with the HeroCrafted type.
    /// </summary>
    static public ChatSpecialEvent FactorySpecialEventForHeroCraft(Character craftedHero, string playerName, string playergukey) 
    {
        ChatSpecialEvent chatSpecialEvent = FactorySpecialEventForHero(SpecialEventType.HeroCrafted, craftedHero, playerName, playergukey);

        return chatSpecialEvent;
    }

    /// <summary>
    /// Stores the full hero payload with the Ascension type. The stored "ia" flag comes from the
    /// hero passed in.
    /// </summary>
    static public ChatSpecialEvent FactorySpecialEventForAscension(Character ascendedHero, string playerName, string playergukey)
    {
        ChatSpecialEvent chatSpecialEvent = FactorySpecialEventForHero(SpecialEventType.Ascension, ascendedHero, playerName, playergukey);
        
        return chatSpecialEvent;
    }

    /// <summary>
    /// Stores the full hero payload with the HeroMax type.
    /// </summary>
    static public ChatSpecialEvent FactorySpecialEventForHeroMax(Character maxedHero, string playerName, string playergukey)
    {
        ChatSpecialEvent chatSpecialEvent = FactorySpecialEventForHero(SpecialEventType.HeroMax, maxedHero, playerName, playergukey);

        return chatSpecialEvent;
    }

    /// <summary>
    /// Flattens an item into the short keys that EquipmentFromSpecialEventData parses back. The
    /// caller supplies eventType as text, and the two public wrappers below pass EquipmentReceived
    /// or EquipmentMax. Enum fields are stored through GeneralUtils.convertToString, and the reader
    /// parses them back with Enum.Parse, so the stored text must stay parseable as a member name.
    /// </summary>
    static public ChatSpecialEvent FactorySpecialEventForEquipment(Equipment equipment, string playerName, string playergukey, string eventType)
    {
        ChatSpecialEvent chatSpecialEvent = new ChatSpecialEvent();
        chatSpecialEvent.PlayerName = playerName;
        chatSpecialEvent.PlayerGukey = playergukey;

        // for backward compatibility reasons, we need to follow this chat event payload format
        JsonObject specialEventData = new JsonObject();
        // Stores the text exactly as the caller gave it, with no conversion here.
        specialEventData.PutString("set", eventType);

        JsonArray jewelSlotsArray = new JsonArray();
        specialEventData.PutJsonArray("jws", jewelSlotsArray);
        // Writes slots in collection order. The reader uses each position as the slot index, so
        // this order defines the rebuilt slot numbers.
        foreach (JewelSlot slot in equipment.jewelSlots)
        {
            JsonObject slotJson = new JsonObject();
            slotJson.PutString("jwt", GeneralUtils.convertToString(slot.slotType));
            // The jewel's level, stat and stars are written together, which is the exact condition
            // the reader checks before it attaches a jewel.
            if (slot.jewel != null)
            {
                slotJson.PutInt("jwl", slot.jewel.level);
                slotJson.PutString("jst", GeneralUtils.convertToString(slot.jewel.primaryStat.equipmentStatType));
                slotJson.PutInt("jtr", slot.jewel.stars);
                // Leaves out "jak" when the jewel ability is null, and the reader then uses an
                // empty string.
                if (slot.jewel.abilityKey != null) {
                    slotJson.PutString("jak", slot.jewel.abilityKey);
                }
            }

            jewelSlotsArray.Add(slotJson);
        }

        specialEventData.PutString("eqk", equipment.equipmentKey);
        specialEventData.PutString("est", GeneralUtils.convertToString(equipment.setType));
        specialEventData.PutString("ett", GeneralUtils.convertToString(equipment.primaryStat.equipmentStatType));
        specialEventData.PutInt("etr", equipment.stars);
        specialEventData.PutInt("eql", equipment.level);
        specialEventData.PutString("eqr", GeneralUtils.convertToString(equipment.rarity));
        specialEventData.PutString("esl", GeneralUtils.convertToString(equipment.slot));
        // A null ability leaves out "eab". An empty string is still written, and both read back as
        // empty.
        if (equipment.abilityKey != null) {
            specialEventData.PutString("eab", equipment.abilityKey);
        }
        // Written only when non-empty, so a missing "eak" on the read side means there is no
        // artifact.
        if (!equipment.artifactKey.IsNullOrEmpty())
        {
            specialEventData.PutString("eak", equipment.artifactKey);
        }

        chatSpecialEvent.SpecialEventData = specialEventData;

        return chatSpecialEvent;
    }

    /// <summary>
    /// Shortcut that fixes the event type to EquipmentReceived.
    /// </summary>
    static public ChatSpecialEvent FactorySpecialEventforEquipmentReceived(Equipment equipment, string playerName, string playergukey)
    {
        return FactorySpecialEventForEquipment(equipment, playerName, playergukey, GeneralUtils.convertToString(SpecialEventType.EquipmentReceived));
    }

    /// <summary>
    /// Shortcut that fixes the event type to EquipmentMax.
    /// </summary>
    static public ChatSpecialEvent FactorySpecialEventforEquipmentMax(Equipment equipment, string playerName, string playergukey)
    {
        return FactorySpecialEventForEquipment(equipment, playerName, playergukey, GeneralUtils.convertToString(SpecialEventType.EquipmentMax));
    }

    /// <summary>
    /// Stores only the type, because the gem-contribution message uses nothing but the player name.
    /// </summary>
    static public ChatSpecialEvent FactorySpecialEventForGemContribution(string PlayerName, string playergukey)
    {
        ChatSpecialEvent chatSpecialEvent = new ChatSpecialEvent();
        chatSpecialEvent.PlayerName = PlayerName;
        chatSpecialEvent.PlayerGukey = playergukey;

        JsonObject specialEventData = new JsonObject();
        specialEventData.PutString("set", GeneralUtils.convertToString(SpecialEventType.GuildGemContribution));
        
        chatSpecialEvent.SpecialEventData = specialEventData;
        
        return chatSpecialEvent;
    }

    /// <summary>
    /// Stores only the type, because the kickback-purchase message uses nothing but the player
    /// name.
    /// </summary>
    static public ChatSpecialEvent FactorySpecialEventForGuildKickbackPurchase(string PlayerName, string playergukey)
    {
        ChatSpecialEvent chatSpecialEvent = new ChatSpecialEvent();
        chatSpecialEvent.PlayerName = PlayerName;
        chatSpecialEvent.PlayerGukey = playergukey;

        JsonObject specialEventData = new JsonObject();
        specialEventData.PutString("set", GeneralUtils.convertToString(SpecialEventType.GuildKickbackPurchase));
        
        chatSpecialEvent.SpecialEventData = specialEventData;
        
        return chatSpecialEvent;
    }

    /// <summary>
    /// Stores stageCompleted under "gcs", which the threshold formatter reads without a default.
    /// </summary>
    static public ChatSpecialEvent FactorySpecialEventForGuildConquestThreshold(string PlayerName, string playergukey, int stageCompleted)
    {
        ChatSpecialEvent chatSpecialEvent = new ChatSpecialEvent();
        chatSpecialEvent.PlayerName = PlayerName;
        chatSpecialEvent.PlayerGukey = playergukey;

        JsonObject specialEventData = new JsonObject();
        specialEventData.PutString("set", GeneralUtils.convertToString(SpecialEventType.GuildConquestThreshold));
        specialEventData.PutInt("gcs", stageCompleted);

        chatSpecialEvent.SpecialEventData = specialEventData;

        return chatSpecialEvent;
    }

    /// <summary>
    /// The guild name stored under "gn" decides whether any text appears, since a null or empty
    /// value makes the formatter return null.
    /// </summary>
    static public ChatSpecialEvent FactorySpecialEventForGuildConquestMax(string playerName, string playergukey, string guildname)
    {
        ChatSpecialEvent chatSpecialEvent = new ChatSpecialEvent();
        chatSpecialEvent.PlayerName = playerName;
        chatSpecialEvent.PlayerGukey = playergukey;

        JsonObject specialEventData = new JsonObject();
        specialEventData.PutString("set", GeneralUtils.convertToString(SpecialEventType.GuildConquestMaxReached));
        specialEventData.PutString("gn", guildname);

        chatSpecialEvent.SpecialEventData = specialEventData;

        return chatSpecialEvent;
    }

    /// <summary>
    /// The accepted member's name and gukey become the event's player fields.
    /// </summary>
    static public ChatSpecialEvent FactorySpecialEventForGuildMemberAccepted(string acceptedPlayerName, string acceptedPlayerGukey)
    {
        ChatSpecialEvent chatSpecialEvent = new ChatSpecialEvent();
        chatSpecialEvent.PlayerName = acceptedPlayerName;
        chatSpecialEvent.PlayerGukey = acceptedPlayerGukey;

        JsonObject specialEventData = new JsonObject();
        specialEventData.PutString("set", GeneralUtils.convertToString(SpecialEventType.GuildMemberAccepted));

        chatSpecialEvent.SpecialEventData = specialEventData;

        return chatSpecialEvent;
    }

    /// <summary>
    /// The location is stored as a localization key under "gwl" and is translated by the formatter.
    /// </summary>
    static public ChatSpecialEvent FactorySpecialEventForGuildWarTerritoryControlTaken(string playerName, string conqueringPlayerGukey, string location, string previousGuildName, string newOwningGuildName)
    {
        ChatSpecialEvent chatSpecialEvent = new ChatSpecialEvent();
        chatSpecialEvent.PlayerName = playerName;
        chatSpecialEvent.PlayerGukey = conqueringPlayerGukey;
        
        JsonObject specialEventData = new JsonObject();
        specialEventData.PutString("set", GeneralUtils.convertToString(SpecialEventType.GuildWarTerritoryControlTaken));
        specialEventData.PutString("gwl", location);
        // Leaving out "gwpgn" for a null previous owner is what makes the formatter choose the
        // "claimed" template.
        if (previousGuildName != null) {
            specialEventData.PutString("gwpgn", previousGuildName);
        }
        specialEventData.PutString("gwngn", newOwningGuildName);
        
        chatSpecialEvent.SpecialEventData = specialEventData;
        
        return chatSpecialEvent;
    }

    /// <summary>
    /// The boostType text becomes the suffix of the localization key, so it must match an existing
    /// "chatformat_specialevent_guildwarboost_" entry.
    /// </summary>
    static public ChatSpecialEvent FactorySpecialEventForGuildWarBoostPurchased(string playerName, string playerGukey, string boostType)
    {
        ChatSpecialEvent chatSpecialEvent = new ChatSpecialEvent();
        chatSpecialEvent.PlayerName = playerName;
        chatSpecialEvent.PlayerGukey = playerGukey;

        JsonObject specialEventData = new JsonObject();
        specialEventData.PutString("set", GeneralUtils.convertToString(SpecialEventType.GuildWarBoostPurchased));
        specialEventData.PutString("gwbt", boostType);
        
        chatSpecialEvent.SpecialEventData = specialEventData;

        return chatSpecialEvent;
    }

    /// <summary>
    /// Stores the quest key under "qk". The chat text depends on that quest's row having a
    /// completion message ID.
    /// </summary>
    static public ChatSpecialEvent FactorySpecialEventForQuestCompletion(string questKey, string playerName, string playerGukey)
    {
        ChatSpecialEvent chatSpecialEvent = new ChatSpecialEvent();
        chatSpecialEvent.PlayerName = playerName;
        chatSpecialEvent.PlayerGukey = playerGukey;

        JsonObject specialEventData = new JsonObject();
        specialEventData.PutString("set", GeneralUtils.convertToString(SpecialEventType.QuestCompleted));
        specialEventData.PutString("qk", questKey);
        
        chatSpecialEvent.SpecialEventData = specialEventData;
        
        return chatSpecialEvent;
    }

    /// <summary>
    /// Stores the tournament key under "tk" for the schedule lookup at display time.
    /// </summary>
    static public ChatSpecialEvent FactorySpecialEventForTournamentCompletion(string tournamentKey, string playerName, string playerGukey)
    {
        ChatSpecialEvent chatSpecialEvent = new ChatSpecialEvent();
        chatSpecialEvent.PlayerName = playerName;
        chatSpecialEvent.PlayerGukey = playerGukey;

        JsonObject specialEventData = new JsonObject();
        specialEventData.PutString("set", GeneralUtils.convertToString(SpecialEventType.TournamentCompleted));
        specialEventData.PutString("tk", tournamentKey);
        
        chatSpecialEvent.SpecialEventData = specialEventData;
        
        return chatSpecialEvent;
    }

    /// <summary>
    /// Shared by every hero event: it sets the player fields and "set", then adds the hero keys
    /// through AddHeroToSpecialEventData. Callers that need a different rank or star value write it
    /// afterwards.
    /// </summary>
    static private ChatSpecialEvent FactorySpecialEventForHero(SpecialEventType specialEventType, Character hero, string playerName, string playergukey)
    {
        ChatSpecialEvent chatSpecialEvent = new ChatSpecialEvent();
        chatSpecialEvent.PlayerName = playerName;
        chatSpecialEvent.PlayerGukey = playergukey;

        JsonObject specialEventData = new JsonObject();
        specialEventData.PutString("set", GeneralUtils.convertToString(specialEventType));
        AddHeroToSpecialEventData(specialEventData, hero);

        chatSpecialEvent.SpecialEventData = specialEventData;
        
        return chatSpecialEvent;
    }

    /// <summary>
    /// Stores the location key under "gwl". The formatter translates it and shows it with the
    /// player name.
    /// </summary>
    static public ChatSpecialEvent FactorySpecialEventForGuildWarFortificationPurchased(string playerName, string playergukey, string location)
    {
        ChatSpecialEvent chatSpecialEvent = new ChatSpecialEvent();
        chatSpecialEvent.PlayerName = playerName;
        chatSpecialEvent.PlayerGukey = playergukey;

        JsonObject specialEventData = new JsonObject();
        specialEventData.PutString("set", GeneralUtils.convertToString(SpecialEventType.GuildWarFortificationPurchased));
        specialEventData.PutString("gwl", location);

        chatSpecialEvent.SpecialEventData = specialEventData;
        
        return chatSpecialEvent;
    }

    /// <summary>
    /// Same payload shape as the fortification factory, with the bounty type.
    /// </summary>
    static public ChatSpecialEvent FactorySpecialEventForGuildWarBountyPurchased(string playerName, string playergukey, string location)
    {
        ChatSpecialEvent chatSpecialEvent = new ChatSpecialEvent();
        chatSpecialEvent.PlayerName = playerName;
        chatSpecialEvent.PlayerGukey = playergukey;

        JsonObject specialEventData = new JsonObject();
        specialEventData.PutString("set", GeneralUtils.convertToString(SpecialEventType.GuildWarBountyPurchased));
        specialEventData.PutString("gwl", location);

        chatSpecialEvent.SpecialEventData = specialEventData;

        return chatSpecialEvent;
    }

	/// <summary>
	/// Stores the replay ID under "rpid". The shared-replay formatter reads only the player name.
	/// </summary>
	static public ChatSpecialEvent FactorySpecialEventForReplayShared(string playerName, string playergukey, string replayID) {
		ChatSpecialEvent chatSpecialEvent = new ChatSpecialEvent();
		chatSpecialEvent.PlayerName = playerName;
		chatSpecialEvent.PlayerGukey = playergukey;
		
		JsonObject specialEventData = new JsonObject();
		specialEventData.PutString("set", GeneralUtils.convertToString(SpecialEventType.ShareReplay));
		specialEventData.PutString("rpid", replayID);
		
		chatSpecialEvent.SpecialEventData = specialEventData;
		
		return chatSpecialEvent;
	}

    /// <summary>
    /// "rpon" names the opponent in the message, and "sccs" holds the victory flag that selects the
    /// victory or defeat template. The replay ID goes under "rpid".
    /// </summary>
    static public ChatSpecialEvent FactorySpecialEventForArenaReplayShared(string playerName, string playergukey, string opponentPlayerName, string replayID, bool victory)
    {
        ChatSpecialEvent chatSpecialEvent = new ChatSpecialEvent();
        chatSpecialEvent.PlayerName = playerName;
        chatSpecialEvent.PlayerGukey = playergukey;

        JsonObject specialEventData = new JsonObject();
        specialEventData.PutString("set", GeneralUtils.convertToString(SpecialEventType.ArenaReplay));
        specialEventData.PutString("rpid", replayID);
        specialEventData.PutString("rpon", opponentPlayerName);
        specialEventData.PutBool("sccs", victory);

        chatSpecialEvent.SpecialEventData = specialEventData;

        return chatSpecialEvent;
    }

	/// <summary>
	/// PlayerGukey holds the leader's gukey here. Difficulty is stored under "cd", and the
	/// formatter reads it with 1 as the fallback.
	/// </summary>
	static public ChatSpecialEvent FactorySpecialEventForMultiplayerInvite(string playerName, string leaderGukey, int difficulty)
	{
        ChatSpecialEvent chatSpecialEvent = new ChatSpecialEvent();
        chatSpecialEvent.PlayerName = playerName;
        chatSpecialEvent.PlayerGukey = leaderGukey;

        JsonObject specialEventData = new JsonObject();
        specialEventData.PutInt("cd", difficulty);
        specialEventData.PutString("set", GeneralUtils.convertToString(SpecialEventType.MultiplayerInvite));
        chatSpecialEvent.SpecialEventData = specialEventData;

        return chatSpecialEvent;
	}
    
	/// <summary>
	/// Stores whether the player entered, under "ccs". The formatter treats a missing flag as
	/// exited.
	/// </summary>
	static public ChatSpecialEvent FactorySpecialEventForMultiplayerChatroomStatus(string playerName, string playerGukey, bool entered)
	{
        ChatSpecialEvent chatSpecialEvent = new ChatSpecialEvent();
        chatSpecialEvent.PlayerName = playerName;
        chatSpecialEvent.PlayerGukey = playerGukey;
        
        JsonObject specialEventData = new JsonObject();
        specialEventData.PutBool("ccs", entered);
        specialEventData.PutString("set", GeneralUtils.convertToString(SpecialEventType.MultiplayerChatroomStatus));
        chatSpecialEvent.SpecialEventData = specialEventData;
		
        return chatSpecialEvent;
	}

    /// <summary>
    /// The first player owns the event. The second player's name goes under "pn", the floor under
    /// "cfw", and the caller-chosen template key under "lk".
    /// </summary>
    static public ChatSpecialEvent FactorySpecialEventForCoopDungeonWin(string playerName1, string playerGukey1, string playerName2, int floorWon, string locKey) {
        ChatSpecialEvent chatSpecialEvent = new ChatSpecialEvent();
        chatSpecialEvent.PlayerName = playerName1;
        chatSpecialEvent.PlayerGukey = playerGukey1;
        
        JsonObject specialEventData = new JsonObject();
        specialEventData.PutString("pn", playerName2);
        specialEventData.PutInt("cfw", floorWon);
        specialEventData.PutString("lk", locKey);
        specialEventData.PutString("set", GeneralUtils.convertToString(SpecialEventType.CoopDungeonWin));
        chatSpecialEvent.SpecialEventData = specialEventData;

        return chatSpecialEvent;
    }

    /// <summary>
    /// Stores the player count under "crs" and the caller-chosen template key under "lk", alongside
    /// the type.
    /// </summary>
    static public ChatSpecialEvent FactorySpecialEventForMultiplayerRoomStatus(string playerName, string playerGukey, int nPlayers, string locKey) {
        ChatSpecialEvent chatSpecialEvent = new ChatSpecialEvent();
        chatSpecialEvent.PlayerName = playerName;
        chatSpecialEvent.PlayerGukey = playerGukey;

        JsonObject specialEventData = new JsonObject();
        specialEventData.PutInt("crs", nPlayers);
        specialEventData.PutString("set", GeneralUtils.convertToString(SpecialEventType.MultiplayerRoomStatus));
        specialEventData.PutString("lk", locKey);
        chatSpecialEvent.SpecialEventData = specialEventData;

        return chatSpecialEvent;
    }
}
