/*
 * Models a player's building as an inventory item holding a building key and a level, and uses CSV
 * game data to decide whether its next upgrade can be reached. Instances come from server
 * inventory items through fromInventoryItem, or directly through factory. Both paths end in the
 * private updateFromServerMessage, which overwrites the key and the level. Level rows are looked
 * up in GameDataManager.buildingLevelsData under the building key, an underscore and a level
 * number, so IsMaxLevel and IsLocked both depend on that naming and on a row existing for the
 * current level.
 */
using Engine.Network;
using Messages.building;
using Messages.item;
using System.Collections.Generic;
using UnityEngine;

public class Building : InventoryItem
{
    private string _buildingKey;
    private int _level;

    private Building(string buildingKey, int level) : base(RxItem_InventoryType.Building)
    {
        _buildingKey = buildingKey;
        _level = level;
    }

    ////////////////////////////////
    //  static factory to create from server
    //  assumes properties has already been preloaded with values
    ////////////////////////////////
    public static Building fromInventoryItem(RxItem_InventoryItem item, bool notOwnedByLocalPlayer = false)
    {
        // The item is expected to be an RxItem_BuildingItem, since the as-cast result is read
        // without a null check; its uniqueID becomes the new building's identity.
        RxItem_BuildingItem buildingItem = item as RxItem_BuildingItem;
        Building building = Building.factory(
            buildingItem.buildingKey, buildingItem.level, buildingItem.uniqueID);
        building.updateFromServerMessage(buildingItem);

        return building;
    }

    /// <summary>
    /// Fills the shared inventory item fields through the base helper, then copies buildingKey and
    /// level from the same JSON object onto the message that fromInventoryItem can later turn into
    /// a Building.
    /// </summary>
    public static void PopulateBuildingItemFieldsFromJSON(RxItem_BuildingItem item, JsonObject json)
    {
        PopulateInventoryItemFieldsFromJSON(item, json);

        item.buildingKey = json.GetString("buildingKey");
        item.level = json.GetInt("level");
    }

    ////////////////////////////////
    //  assumes properties has already been preloaded with values
    ////////////////////////////////
    public static Building factory(string buildingKey, int level, RxGukey uniqueID = new RxGukey())
    {
        // When no uniqueID is passed, the building carries a default-constructed RxGukey rather
        // than a server-issued one.
        Building building = new Building(buildingKey, level);
        building.uniqueID = uniqueID;
        building.updateFromServerMessage(buildingKey, level);

        return (building);
    }

    ////////////////////////////////
    //  read access
    ////////////////////////////////

    public int GetLevel()
    {
        return _level;
    }
    public string GetBuildingKey()
    {
        return _buildingKey;
    }
	
    ////////////////////////////////
    //  Update this object using the full RxBuildings sent from the server
    ////////////////////////////////

    private void updateFromServerMessage(string buildingKey, int level)
    {
        _buildingKey = buildingKey;
        _level = level;
    }

    /// <summary>
    /// Copies key and level from another Building; this building's uniqueID and inherited inventory
    /// fields are left as they were.
    /// </summary>
    public void updateFromServerMessage(Building building)
    {
        updateFromServerMessage(building._buildingKey, building._level);
    }

    public void updateFromServerMessage(RxItem_InventoryItem item)
    {
        RxItem_BuildingItem buildingItem = item as RxItem_BuildingItem;
        updateFromServerMessage(buildingItem.buildingKey, buildingItem.level);
    }

    /// <summary>
    /// Builds the data key of the next level; for building key farm at level 2 this yields farm_3.
    /// </summary>
    public string GetUpgradeLevelKey()
    {
        return _buildingKey + "_" + (_level + 1);
    }

    /// <summary>
    /// The highest level is defined only by which rows the levels table holds: at level 4 with rows
    /// up to farm_4, the key farm_5 is missing, so this returns true.
    /// </summary>
    public bool IsMaxLevel()
    {
        bool maxLevel = false;
        if (!GameDataManager.buildingLevelsData.ContainsKey(GetUpgradeLevelKey()))
        {
            maxLevel = true;
        }
        return maxLevel;
    }

    /// <summary>
    /// Returns true only for a building at level 0 whose level 1 row lists conditions the local
    /// player has not met, or for a building whose current level has no row, which is also reported
    /// remotely. Any building above level 0 comes back unlocked, and so does a maxed one.
    /// </summary>
    public bool IsLocked()
    {
        bool locked = false;

        string levelKey = _buildingKey + "_" + _level;
        if (!GameDataManager.buildingLevelsData.ContainsKey(levelKey))
        {
            locked = true;
            Dictionary<string, string> attribs = new Dictionary<string, string>();
            attribs["buildingKey"] = _buildingKey;
            attribs["buildingLevel"] = _level.ToString();

            RxLog.Error("invalid building level",
                RxLog.ReportingMethod.LocalAndRemote, attribs
            );
            return locked;
        }

        CSVDataRow buildingRow = GameDataManager.buildingsData[_buildingKey];
        CSVDataRow buildingLevelData = GameDataManager.buildingLevelsData[levelKey];

        // if not max level then check the upgrade unlock conditions
        if (!IsMaxLevel())
        {
            // Conditions are read from the next level's row, because they gate reaching that level
            // rather than describing the current one.
            CSVDataRow upgradeBuildingLevelData = GameDataManager.buildingLevelsData[GetUpgradeLevelKey()];

            bool met = true;

            string conditions = upgradeBuildingLevelData.GetStringWithDefault("conditions");
            // Conditions are only evaluated at level 0; at higher levels met stays true and the
            // result below is false whatever the row says. An empty conditions string also leaves
            // met true.
            if (_level == 0 && conditions.Length > 0)
            {
                // Entries are comma-separated, each a type token followed by space-separated
                // arguments, such as MinAccountLevel 5. A space after a comma leaves an empty
                // first token, which falls into the default case and fails the check.
                string[] conditionsSplit = conditions.Split(',');

                foreach (string condition in conditionsSplit)
                {
                    string[] conditionParts = condition.Split(' ');

                    // The loop never stops early: met starts true, and any unmet, malformed or
                    // unknown entry only sets it to false. All entries must pass, and each
                    // malformed entry gets its own log line.
                    switch (conditionParts[0])
                    {
                        case "MinAccountLevel":
                        {
                            if (conditionParts.Length != 2)
                            {
                                met = false;
                                Dictionary<string, string> attribs = new Dictionary<string, string>();
                                attribs["buildingKey"] = _buildingKey;
                                attribs["buildingLevel"] = _level.ToString();
                                attribs["condition"] = condition;
                                RxLog.Error("invalid format for MinAccountLevel condition, must have 2 elements",
                                    RxLog.ReportingMethod.LocalAndRemote, attribs
                                );
                            }
                            else
                            {
                                int localPlayerAccountLevel = ClientAccountData.LocalPlayer.AccountLevel;
                                // Starting at int.MaxValue means a failed parse also fails the
                                // level comparison below for any account level under int.MaxValue.
                                int conditionLevel = int.MaxValue;
                                try
                                {
                                    conditionLevel = int.Parse(conditionParts[1]);
                                }
                                catch (System.FormatException)
                                {
                                    met = false;
                                    Dictionary<string, string> attribs = new Dictionary<string, string>();
                                    attribs["buildingKey"] = _buildingKey;
                                    attribs["buildingLevel"] = _level.ToString();
                                    attribs["condition"] = condition;
                                    RxLog.Error("invalid number format for MinAccountLevel condition",
                                        RxLog.ReportingMethod.LocalAndRemote, attribs
                                    );
                                }

                                // The minimum is inclusive: MinAccountLevel 5 passes at account
                                // level 5 and fails at 4.
                                if (localPlayerAccountLevel < conditionLevel)
                                {
                                    met = false;
                                }
                            }
                        }
                        break;

                        case "MinStoryRegionCompleted":
                        {
                            if (conditionParts.Length != 3)
                            {
                                met = false;
                                Dictionary<string, string> attribs = new Dictionary<string, string>();
                                attribs["buildingKey"] = _buildingKey;
                                attribs["buildingLevel"] = _level.ToString();
                                attribs["condition"] = condition;
                                RxLog.Error("invalid format for MinStoryRegionCompleted condition, must have 3 elements",
                                    RxLog.ReportingMethod.LocalAndRemote, attribs
                                );
                            }
                            else
                            {
                                // Expects exactly the type token, a region key and a difficulty
                                // key; the difficulty must appear in that region's completed list.
                                string regionKey = conditionParts[1];
                                string difficultyKey = conditionParts[2];

                                bool storyRegionMet = false;
                                StoryRegion storyRegion = ClientAccountData.LocalPlayer.worldMap.GetStoryRegionForKey(regionKey);
                                // An unknown region key yields no story region, which counts as
                                // not completed rather than as a format error, so nothing is
                                // logged.
                                if (storyRegion.NonNull() && storyRegion.completedDifficulties.Contains(difficultyKey))
                                {
                                    storyRegionMet = true;
                                }

                                if (!storyRegionMet)
                                {
                                    met = false;
                                }
                            }
                        }
                        break;

                        default:
                            // Unknown condition types leave a level 0 building locked, and the
                            // whole condition text is logged remotely.
                            Dictionary<string, string> attribs2 = new Dictionary<string, string>();
                            attribs2["buildingKey"] = _buildingKey;
                            attribs2["buildingLevel"] = _level.ToString();
                            attribs2["condition"] = condition;
                            RxLog.Error("invalid building condition",
                                RxLog.ReportingMethod.LocalAndRemote, attribs2
                            );
                            met = false;
                            break;
                    }
                }
            }

            // locked if we are at level zero AND the conditions aren't met yet
            locked = (_level == 0 && !met);
        }

        return (locked);
    }
}
