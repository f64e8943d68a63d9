/*
 * Builds a playable mission, meaning the player's team plus a list of stages with opposing teams,
 * from one of three sources: a server mission message, a local list of characters with a mission
 * XML file, or JSON written by ToJson. The XML-based constructors fill primaryTeam with cloned
 * heroes. Then initEnemies reads the mission XML's weighted enemy and factor pools and builds one
 * MissionStage per stage entry, passing itself as parent. Each MissionStage calls back into its
 * parent for pool draws, node level, and tag-based stars, level, rank and skill level, which come
 * from GameDataManager's node level tables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using Messages;
using Messages.mission;
using Engine;
using Engine.Network;


/// <summary>
/// Fields used while stages are built (missionXML, _serverMissionInfo, _nodeLevelOverride) must be
/// set before initEnemies runs, because MissionStage construction calls back into this object.
/// </summary>
public class MissionInfo
{
    /// <summary>
    /// Load a fabricated mission from json
    /// </summary>
    /// <param name="obj"></param>
    public MissionInfo(JsonObject obj)
    {
        // Only the team, stages, type and name come from JSON. missionXML, the pools and the
        // server ticket stay unset, so the ticket getters return empty values.
        primaryTeam = Team.FactoryFromJson(obj.GetJsonObject("primaryTeam"));
        JsonArray stagesArray = obj.GetJsonArray("stages");
        for (int i = 0; i < stagesArray.Count; i++)
        {
            MissionStage stage = MissionStage.FactoryFromJson(stagesArray.GetJsonObject(i));
            stages.Add(stage);
        }
        // The string is the one ToJson writes with missionType.ToString(), so it holds the enum
        // member name, not the XmlEnum name.
        missionType = GeneralUtils.convertToEnum<MissionType>(obj.GetString("missionType"));
        missionName = obj.GetString("missionName", string.Empty);
    }

    /// <summary>
    /// Create a fabricated mission
    /// </summary>
    /// <param name="fakeChars"></param>
    /// <param name="missionFilename"></param>
    /// <param name="missionType"></param>
    /// <param name="opponentGukey"></param>
    public MissionInfo(List<Character> fakeChars, string missionFilename, MissionType missionType, RxGukey opponentGukey = new RxGukey())
    {
        this.missionType = missionType;
        this.opponentGukey = opponentGukey;

        missionXMLFilename = missionFilename;
        string missionXMLString = GameDataManager.LoadString(missionFilename);
        missionXML = GameDataManager.genericXmlDeserializer.Load<MissionXML>(missionFilename, missionXMLString);

        primaryTeam = new Team(new RxGukey(), string.Empty);
        primaryTeam.teamType = Team.TeamType.Player;

        // Only the first entry of fakeChars is marked leader. Each entry is cloned, and the clone
        // is added with aiHints copied over from the source afterwards.
        bool isLeader = true;
        foreach (Character character in fakeChars)
        {
            Character newCharacter = Character.clone(character);
            if (isLeader)
            {
                newCharacter.leader = true;
            }
            newCharacter.aiHints = character.aiHints;
            primaryTeam.addCharacter(newCharacter, true);
            isLeader = false;
        }

        // Runs last because it needs missionXML, and the stages it builds read this object's pool
        // and level data.
        initEnemies();
    }

    public Team primaryTeam
    {
        get; private set;
    }
    public string missionName = string.Empty;
    public List<MissionStage> stages = new List<MissionStage>();
    private Messages.mission.RxMission_MissionInfo _serverMissionInfo;

    /// <summary>
    /// Filled only by the server constructor from the ticket; null for missions built the other two
    /// ways.
    /// </summary>
    public List<RxGukey> characterIDs;
    public List<RxGukey> allyIDs;
    public RxGukey airshipID;
    public RxGukey ticketID;

    // pool data
    public List<MissionXML.FactorWeight> factorPool;
    /// <summary>
    /// Sum of factorPool weights, used as the upper bound of the random draw in
    /// getCharacterFromPool; stays 0 when the XML has no factors.
    /// </summary>
    public int totalFactorWeight;
    public List<MissionXML.EnemyWeight> enemyPool;
    public int totalEnemyWeight;
    /// <summary>
    /// Used only when the pool has no Tag; a tagged pool looks these values up per node level
    /// instead.
    /// </summary>
    private int poolLevel = 1;
    private int poolStars = 1;
    private int poolRank = 1;
    private string poolTag = string.Empty;

    /// <summary>
    /// Sentinel meaning "not set" for both the debug level and the node level override, so -1
    /// itself cannot be used as a level.
    /// </summary>
    private const int NO_CUSTOM_DEBUG_LEVEL = -1;
    private int _customDebugLevel = NO_CUSTOM_DEBUG_LEVEL;
    private int _nodeLevelOverride = NO_CUSTOM_DEBUG_LEVEL;

    public PerkManager playerTeamPerkManager = new PerkManager(null);
    public PerkManager opponentTeamPerkManager = new PerkManager(null);

    public MissionInfo(Messages.mission.RxMission_MissionInfo smi, int nodeLevelOverride = NO_CUSTOM_DEBUG_LEVEL)
    {
        _serverMissionInfo = smi;
        // The ticket supplies both the hero list and the ally subset. Ids found in allyIDs are
        // looked up among friends' heroes instead of the player's own.
        this.ticketID = _serverMissionInfo.ticket.ticket;
        this.characterIDs = _serverMissionInfo.ticket.characterIDs;
        this.allyIDs = _serverMissionInfo.ticket.allyIDs;

        // Applied before initEnemies so that stage enemies built there already see the overridden
        // node level.
        if (nodeLevelOverride != NO_CUSTOM_DEBUG_LEVEL)
        {
            overrideNodeLevel(nodeLevelOverride);
        }

        missionXMLFilename = smi.missionName;
        // The XML arrives as a string inside the server message, so no file is read; the same
        // string is passed as both name and content.
        missionXML = GameDataManager.genericXmlDeserializer.Load<MissionXML>(_serverMissionInfo.missionXMLString, _serverMissionInfo.missionXMLString);
        primaryTeam = new Team(new RxGukey(), string.Empty);
        primaryTeam.teamType = Team.TeamType.Player;

        for (int i = 0; i < characterIDs.Count; i++)
        {
            Character character;
            RxGukey heroID = characterIDs[i];

            // Ally heroes come from the friends list and are tagged Ally before cloning. A missing
            // friend hero is logged remotely and skipped, so the team can end up smaller than
            // characterIDs.
            if (allyIDs.Contains(heroID))
            {
                character = ClientAccountData.LocalPlayer.GetFriendsManager().GetFriendHeroForHeroID(heroID);
                if (character == null)
                {
                    RxLog.Error("Unable to find friend hero", RxLog.ReportingMethod.LocalAndRemote, true);
                    continue;
                }

                character.teamType = Team.TeamType.Ally;
            }
            else
            {
                character = ClientAccountData.LocalPlayer.getHeroByID(heroID);
            }

            Character newCharacter = Character.clone(character);
            // Leadership goes to index 0 of characterIDs.
            newCharacter.leader = i == 0;
            newCharacter.aiHints = character.aiHints;
            primaryTeam.addCharacter(newCharacter, true);
        }

        initEnemies();
    }

    /// <summary>
    /// Appends heroes of other multiplayer teams to primaryTeam, skipping the team owned by the
    /// local player. Heroes are added without cloning, and the first hero of each team becomes a
    /// leader. Heroes that fail to convert are dropped, and a null list does nothing.
    /// </summary>
    public void AddAllyTeams(List<Messages.multiplayer.RxMultiplayer_Team> teams)
    {
        if (teams != null)
        {
            for (int i = 0; i < teams.Count; i++)
            {
                if (teams[i].ownerGukey == ClientAccountData.LocalPlayer.NorlarioGukey)
                {
                    continue; // Skip player's team
                }
                for (int j = 0; j < teams[i].heroes.Count; j++)
                {
                    Character hero = GlobalDataCache.characterFromPlatformItem(teams[i].heroes[j]);
                    if (hero != null)
                    {
                        hero.leader = j == 0;
                        primaryTeam.addCharacter(hero, true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Also affects getCharacterFromPool, where a set override suppresses the world map lookup.
    /// </summary>
    public void overrideNodeLevel(int overrideLevel)
    {
        _nodeLevelOverride = overrideLevel;
    }

    private void initEnemies()
    {
        // Sets up the weighted pools used by getCharacterFromPool. enemyPool is copied only when
        // Factors is present, so a pool without factors leaves both pool lists null.
        if (missionXML.Pool.NonNull())
        {
            // if we have a factors pool set everything up
            if (missionXML.Pool.Factors != null)
            {
                factorPool = new List<MissionXML.FactorWeight>(missionXML.Pool.Factors);
                foreach (MissionXML.FactorWeight factorWeight in factorPool)
                {
                    totalFactorWeight += factorWeight.Weight;
                }

                enemyPool = new List<MissionXML.EnemyWeight>(missionXML.Pool.Enemies);
                foreach (MissionXML.EnemyWeight enemyWeight in enemyPool)
                {
                    totalEnemyWeight += enemyWeight.Weight;
                }
            }

            // keep track of star data
            if (!missionXML.Pool.Tag.IsNullOrEmpty())
            {
                poolTag = missionXML.Pool.Tag;
            }
            else
            {
                poolLevel = missionXML.Pool.Level;
                poolStars = missionXML.Pool.Stars;
                poolRank = missionXML.Pool.Rank;
            }
        }

        // Stages are built after the pools because enemies marked as pool draws call
        // getCharacterFromPool during MissionStage construction.
        foreach (StageXML stageXML in missionXML.Stages)
        {
            MissionStage stage = new MissionStage(stageXML, this);
            stages.Add(stage);
        }
    }

    /// <summary>
    /// Load a fabricated mission from json
    /// </summary>
    /// <param name="obj"></param>
    public static MissionInfo FactoryFromJson(JsonObject obj)
    {
        return new MissionInfo(obj);
    }

    /// <summary>
    /// Serialize self to json
    /// </summary>
    public JsonObject ToJson()
    {
        // missionXML and the server ticket are not written, so a round trip through
        // FactoryFromJson keeps only the values listed here.
        JsonObject jsonObj = new JsonObject();

        jsonObj.PutJsonObject("primaryTeam", primaryTeam.ToJson());
        jsonObj.PutString("missionType", missionType.ToString());
        jsonObj.PutString("missionName", missionName);

        var stagesJsonArr = new JsonArray();
        foreach (MissionStage stage in stages)
        {
            stagesJsonArr.AddJsonObject(stage.ToJson());
        }
        jsonObj.PutJsonArray("stages", stagesJsonArr);

        return jsonObj;
    }

    /// <summary>
    /// Level used by tagged pool draws when there is neither a node level override nor a matching
    /// world map node.
    /// </summary>
    public void __SetCustomMissionDebugLevel(int customMissionDebugLevel)
    {
        _customDebugLevel = customMissionDebugLevel;
    }

    /// <summary>
    /// Fabricated missions have no server info, so this getter and the following ticket getters
    /// return an empty id or an empty string.
    /// </summary>
    public RxGukey getRegionID()
    {
        if (_serverMissionInfo == null || _serverMissionInfo.ticket == null)
        {
            return new RxGukey();
        }
        return _serverMissionInfo.ticket.regionID;
    }
    public RxGukey getNodeID()
    {
        if (_serverMissionInfo == null || _serverMissionInfo.ticket == null)
        {
            return new RxGukey();
        }
        return _serverMissionInfo.ticket.nodeID;
    }
    public string getNodeKey()
    {
        if (_serverMissionInfo == null || _serverMissionInfo.ticket == null)
        {
            return string.Empty;
        }
        return _serverMissionInfo.ticket.nodeKey;
    }
    public string getNodeType()
    {
        if (_serverMissionInfo == null || _serverMissionInfo.ticket == null)
        {
            return string.Empty;
        }
        return _serverMissionInfo.ticket.nodeKey;
    }

    /// <summary>
    /// Resolves the node level in this order: an explicit override, then 1 when there is no local
    /// player, then the StoryRegion's level for the node key, then the rift node's nodeLevel, and
    /// otherwise 1.
    /// </summary>
    public int getNodeLevel()
    {

        // Was set from a mission completion
        if (_nodeLevelOverride != NO_CUSTOM_DEBUG_LEVEL)
        {
            return _nodeLevelOverride;
        }

        // hero chest missions
        if (ClientAccountData.LocalPlayer == null)
        {
            return 1;
        }

        int nodeLevel = 1;
        BaseRiftRegion region = ClientAccountData.LocalPlayer.worldMap.GetActiveRegionForID(getRegionID());
        if (region != null)
        {
            // This is an exact type comparison, so a subclass of StoryRegion takes the node-by-id
            // branch instead.
            if (region.GetType() == typeof(StoryRegion))
            {
                return ((StoryRegion)region).NodeLevelForNodeKey(getNodeType());
            }
            else
            {
                BaseRiftNode node = region.GetNodeByID(getNodeID());
                if (node != null)
                {
                    nodeLevel = node.nodeLevel;
                }
            }
        }
        return nodeLevel;
    }

    public void getSkillLevelFromTag(string tag, out int skillLevel)
    {
        getSkillLevelFromTag(getNodeLevel(), tag, out skillLevel);
    }

    /// <summary>
    /// Looks up "&lt;tag&gt;SkillLevel" in the node level table. The result is 0 when the key is
    /// missing, which MissionStage treats as no skill level override.
    /// </summary>
    public static void getSkillLevelFromTag(int nodeLevel, string tag, out int skillLevel)
    {
        var nodeLevelSettings = GameDataManager.nodeLevelsData[nodeLevel];
        skillLevel = nodeLevelSettings.GetIntWithDefault(tag + "SkillLevel", 0);
    }

    public void getStarsLevelFromTag(string tag, out int stars, out int level, out int rank)
    {
        getStarsLevelFromTag(getNodeLevel(), tag, out stars, out level, out rank);
    }

    /// <summary>
    /// Deterministic variant: level is the integer mean of "&lt;tag&gt;MinLvl" and
    /// "&lt;tag&gt;MaxLvl", so 10 and 13 give 11. Stars defaults to 1.
    /// </summary>
    public static void getAvgStarsLevelFromTag(int nodeLevel, string tag, out int stars, out int level)
    {
        stars = 1;
        level = 1;

        var nodeLevelSettings = GameDataManager.nodeLevelsData[nodeLevel];
        stars = nodeLevelSettings.GetIntWithDefault(tag + "Stars", 1);

        //Avg min and max level for level calc
        int minLevel = nodeLevelSettings.GetIntWithDefault(tag + "MinLvl", 1);
        int maxLevel = nodeLevelSettings.GetIntWithDefault(tag + "MaxLvl", 1);
        level = (maxLevel + minLevel) / 2;
    }

    /// <summary>
    /// Reads "&lt;tag&gt;Stars", "&lt;tag&gt;Rank", "&lt;tag&gt;MinLvl" and "&lt;tag&gt;MaxLvl",
    /// each defaulting to 1. The initial assignments satisfy the out parameters before the lookups
    /// run.
    /// </summary>
    public static void getStarsLevelFromTag(int nodeLevel, string tag, out int stars, out int level, out int rank)
    {
        stars = 1;
        level = 1;
        rank = 1;

        var nodeLevelSettings = GameDataManager.nodeLevelsData[nodeLevel];
        stars = nodeLevelSettings.GetIntWithDefault(tag + "Stars", 1);
        rank = nodeLevelSettings.GetIntWithDefault(tag + "Rank", 1);

        int minLevel = nodeLevelSettings.GetIntWithDefault(tag + "MinLvl", 1);
        int maxLevel = nodeLevelSettings.GetIntWithDefault(tag + "MaxLvl", 1);
        // UnityEngine.Random.Range with ints excludes the upper bound, hence the +1: min 10 and
        // max 12 yields 10, 11 or 12.
        level = UnityEngine.Random.Range(minLevel, maxLevel + 1);
    }

    /// <summary>
    /// Draws one enemy from the weighted pools: a base character from enemyPool, then an element
    /// from factorPool, combined as base_element. Requires initEnemies to have filled both pools.
    /// </summary>
    public Character getCharacterFromPool()
    {
        string baseCharacterString = string.Empty;
        // Draws a number in 1..total, then subtracts each weight until the result reaches 0 or
        // below. With weights 3, 5, 2 (total 10), a draw of 3 hits 0 on the first entry. A draw of
        // 4 gives 1 and then -4, picking the second entry.
        int randomNum = UnityEngine.Random.Range(1, totalEnemyWeight + 1);
        Character.Element element = Character.Element.Nature;
        string starsTag = poolTag;
        bool ascended = false;
        foreach (MissionXML.EnemyWeight enemyWeight in enemyPool)
        {
            randomNum -= enemyWeight.Weight;
            if (randomNum <= 0)
            {
                baseCharacterString = enemyWeight.BaseCharacter;
                if (!enemyWeight.Tag.IsNullOrEmpty())
                {
                    starsTag = enemyWeight.Tag;
                }
                if (enemyWeight.Ascended)
                {
                    ascended = true;
                }
                break;
            }
        }

        // Reached only when no entry brought the draw to 0 or below; the first entry is used after
        // logging.
        if (baseCharacterString == string.Empty)
        {
            // we have a bug about missions, lets report this if it wasn't caught upon load
            RxLog.Error("getCharacterFromPool() got outside the loop without picking an enemy name... that's bad?", RxLog.ReportingMethod.LocalAndRemote, true);
            baseCharacterString = enemyPool[0].BaseCharacter;
        }

        // Same weighted walk over factors; element stays Nature if no factor is hit.
        randomNum = UnityEngine.Random.Range(1, totalFactorWeight + 1);
        foreach (MissionXML.FactorWeight factorWeight in factorPool)
        {
            randomNum -= factorWeight.Weight;
            if (randomNum <= 0)
            {
                element = factorWeight.Factor;
                break;
            }
        }
        string characterString = baseCharacterString + "_" + Character.stringFromElement(element);
        int stars = poolStars;
        int level = poolLevel;
        int rank = poolRank;
        // Tagged draws replace the pool's fixed stars, level and rank. The node level starts at 1,
        // then takes the debug level, then the override. A world map node found for this mission's
        // region wins over the debug level, but that lookup is skipped entirely while an override
        // is set.
        if (starsTag != string.Empty)
        {
            int nodeLevel = 1;
            if (_customDebugLevel != NO_CUSTOM_DEBUG_LEVEL)
            {
                nodeLevel = _customDebugLevel;
            }
            if (_nodeLevelOverride != NO_CUSTOM_DEBUG_LEVEL)
            {
                nodeLevel = _nodeLevelOverride;
            }
            BaseRiftRegion region = (_nodeLevelOverride != NO_CUSTOM_DEBUG_LEVEL || ClientAccountData.LocalPlayer == null) ? null : ClientAccountData.LocalPlayer.worldMap.GetActiveRegionForID(getRegionID());
            if (region != null)
            {
                BaseRiftNode node = region.GetNodeByID(getNodeID());
                if (node != null)
                {
                    nodeLevel = node.nodeLevel;
                }
            }
            getStarsLevelFromTag(nodeLevel, starsTag, out stars, out level, out rank);

        }

        return Character.factoryBaseCharacterWithLevel(characterString, stars, level, ascended, rank);
    }

    public string missionDescription = string.Empty;
    public RxGukey opponentGukey = default(RxGukey);

    /// <summary>
    /// Any team type other than Player, including Ally, maps to Player.
    /// </summary>
    public static Team.TeamType opposingTeam(Team.TeamType team)
    {
        if (team == Team.TeamType.Player)
        {
            return Team.TeamType.Opponent;
        }
        else
        {
            return Team.TeamType.Player;
        }
    }

    /// <summary>
    /// Set whether you can progress through stages in this mission or not
    /// </summary>
    private bool _allowContinue = false;
    public bool GetAllowContinue()
    {
        return _allowContinue;
    }

    public void SetAllowContinue(bool allow)
    {
        this._allowContinue = allow;
    }
    /// <summary>
    /// Two-way map between MissionType values and their XmlEnum names, built once in the static
    /// constructor.
    /// </summary>
    private static Dictionary<string, MissionType> _XMLNameToMissionType;
    private static Dictionary<MissionType, string> _missionTypeToXMLName;

    public string missionXMLFilename;
    public MissionXML missionXML;
    public MissionType missionType;

    /// <summary>
    /// Enum members without an XmlEnumAttribute are left out of both maps. A duplicate XML name
    /// throws here, and because this is a static constructor, the first use of the class then fails
    /// with a TypeInitializationException.
    /// </summary>
    static MissionInfo()
    {
        _XMLNameToMissionType = new Dictionary<string, MissionType>();
        _missionTypeToXMLName = new Dictionary<MissionType, string>();

        var missionTypes = Enum.GetValues(typeof(MissionType));
        foreach (MissionType missionType in missionTypes)
        {
            var memInfo = typeof(MissionType).GetField(missionType.ToString());
            XmlEnumAttribute[] enumAtts = memInfo.GetCustomAttributes(typeof(XmlEnumAttribute), false) as XmlEnumAttribute[];
            if (enumAtts.Length > 0)
            {
                if (_XMLNameToMissionType.ContainsKey(enumAtts[0].Name))
                {
                    throw new Exception("Found duplicate effect type XML name: " + enumAtts[0].Name + " from effect type " + missionType);
                }
                _XMLNameToMissionType.Add(enumAtts[0].Name, missionType);
                _missionTypeToXMLName.Add(missionType, enumAtts[0].Name);
            }
        }
    }

    /// <summary>
    /// Throws KeyNotFoundException for a name that is not in the map.
    /// </summary>
    public static MissionType getMissionTypeFromXMLName(string typeStr)
    {
        return _XMLNameToMissionType[typeStr];
    }
}

/// <summary>
/// One fight in a mission: the arena and the team faced there. It is built either from StageXML,
/// with the parent MissionInfo supplying pool draws and levels, or from JSON.
/// </summary>
public class MissionStage
{
    /// <summary>
    /// Create a mission stage from a json object
    /// </summary>
    /// <param name="obj"></param>
    public MissionStage(JsonObject obj)
    {
        // Only the arena and the two teams are restored; clearEffects, partyHealPerc and the other
        // flags keep their field defaults (true, 0.2, false).
        arenaName = obj.GetString("arenaName");

        opposingTeam = Team.FactoryFromJson(obj.GetJsonObject("opposingTeam"));
        opposingTowers = Team.FactoryFromJson(obj.GetJsonObject("opposingTowers"));
    }

    public MissionStage(StageXML xml, MissionInfo parent)
    {
        arenaName = xml.Arena;
        opposingTeam = new Team(new RxGukey(), string.Empty);
        // Towers and airships below are also added to opposingTeam, so opposingTowers stays empty
        // for XML-built stages.
        opposingTowers = new Team(new RxGukey(), string.Empty);

        // clearEffects is an integer flag in the XML; any nonzero value enables it.
        clearEffects = xml.clearEffects != 0;
        partyHealPerc = xml.healPercent;
        disableActionCams = xml.DisableActionCameras;
        foreach (StageXML.EnemyEntry enemy in xml.Enemies)
        {
            Character newCharacter;
            // Pool enemies take everything from the parent's weighted draw and skip the per-entry
            // settings below (tag lookup, NPC stat mods, AI, scale, approach, boss).
            if (enemy.Pool == 1)
            {
                newCharacter = parent.getCharacterFromPool();
            }
            else
            {
                string heroName = enemy.Character + "_" + Character.stringFromElement(enemy.Factor);
                int stars = enemy.Stars;
                int level = enemy.Level;
                int rank = enemy.Rank;

                // A tag replaces the entry's fixed stars, level and rank with values from the node
                // level table at the parent's node level.
                if (!enemy.Tag.IsNullOrEmpty())
                {
                    parent.getStarsLevelFromTag(enemy.Tag, out stars, out level, out rank);
                }

                bool ascended = false;
                if (!enemy.Ascended.IsNull())
                {
                    ascended = enemy.Ascended;
                }

                RxGukey forcedHeroGukey = new RxGukey();
                if (!enemy.HeroGukey.IsNullOrEmpty() )
                {
                    forcedHeroGukey = new RxGukey(enemy.HeroGukey);
                }

                List<int> skillLevels = new List<int>();
                int actualSkillLevel = 0;
                // Called even when the tag is empty. A positive result sets all six skill slots to
                // that level; otherwise the list is passed empty.
                parent.getSkillLevelFromTag(enemy.Tag, out actualSkillLevel);
               
                if (actualSkillLevel > 0)
                {
                    for (int i = 0; i < 6; i++)
                    {
                        skillLevels.Add(actualSkillLevel);
                    }
                }

                // The level is converted into the XP needed at these stars. A null result skips
                // the entry, so it gets no uniqueID and is not added.
                newCharacter = Character.factoryFullCharacter(heroName, stars, Character.xpRequiredForLevelAtStars(level, stars), ascended, rank, false, null, skillLevels, null, forcedHeroGukey);
                if (newCharacter == null)
                {
                    continue;
                }
                // parent.getNodeLevel depends on the parent's server info and override, both of
                // which the server constructor assigns before initEnemies.
                newCharacter.SetNodeLevel(parent.getNodeLevel());
                newCharacter.applyNPCStatMods();
                newCharacter.OwnerGukey = enemy.OwnerGukey; // Debug: PVP Mission Setup
                if (enemy.AIName != null)
                {
                    newCharacter.aiName = enemy.AIName;
                }
                // Scale and approach multiplier are applied only when present and positive; zero
                // or negative values leave the character's own value.
                if (!enemy.Scale.IsNull() && enemy.Scale > 0.0f)
                {
                    newCharacter.visualScale = enemy.Scale;
                }
                if (!enemy.ApproachMod.IsNull() && enemy.ApproachMod > 0.0f)
                {
                    newCharacter.approachMult = enemy.ApproachMod;
                }

                newCharacter.boss = enemy.Boss;
            }
            // Every added enemy, pooled or not, gets a fresh random id.
            newCharacter.uniqueID = RxGukey.NewRandom();
            opposingTeam.addCharacter(newCharacter, true);
        }

        // Towers and airships are skipped when their list is null. They use the base factory with
        // their fixed stats, get no tag lookup, and are added to opposingTeam.
        if (xml.Towers != null)
        {
            foreach (StageXML.TowerEntry tower in xml.Towers)
            {
                string heroName = tower.Character + "_" + Character.stringFromElement(tower.Factor);
                Character newCharacter = Character.factoryBaseCharacterWithLevel(heroName, tower.Stars, tower.Level, tower.Ascended, tower.Rank);
                if (newCharacter == null)
                {
                    continue;
                }

                newCharacter.uniqueID = RxGukey.NewRandom();
                opposingTeam.addCharacter(newCharacter, true);
            }
        }

        if (xml.Airships != null)
        {
            foreach (StageXML.TowerEntry airship in xml.Airships)
            {
                string heroName = airship.Character + "_" + Character.stringFromElement(airship.Factor);
                Character newCharacter = Character.factoryBaseCharacterWithLevel(heroName, airship.Stars, airship.Level, airship.Ascended, airship.Rank);
                if (newCharacter == null)
                {
                    continue;
                }

                newCharacter.uniqueID = RxGukey.NewRandom();
                opposingTeam.addCharacter(newCharacter, true);
            }
        }
    }

    /// <summary>
    /// Load a fabricated mission from json
    /// </summary>
    /// <param name="obj"></param>
    public static MissionStage FactoryFromJson(JsonObject obj)
    {
        return new MissionStage(obj);
    }

    /// <summary>
    /// Serialize self to json
    /// </summary>
    public JsonObject ToJson()
    {
        // Flags such as clearEffects and partyHealPerc are not written, so they reset to their
        // defaults when read back.
        JsonObject jsonObj = new JsonObject();

        jsonObj.PutJsonObject("opposingTeam", opposingTeam.ToJson());
        jsonObj.PutJsonObject("opposingTowers", opposingTowers.ToJson());
        jsonObj.PutString("arenaName", arenaName);

        return jsonObj;
    }

    public string arenaName;
    public Team opposingTeam;
    public Team opposingTowers;
    public bool resetCooldowns;
    public bool disableActionCams;
    public bool clearEffects = true;
    /// <summary>
    /// Set from the XML healPercent; JSON-built stages keep 0.2.
    /// </summary>
    public float partyHealPerc = 0.2f;
}
