/*
 * Drives one building's slot in a Unity scene. It looks up the local player's building by the key
 * set in the inspector, then shows its name, its level image and the child object for its level,
 * plus a locked or unlocked marker for a level 0 building based on level 1's unlock conditions.
 * RefreshDisplay runs on enable and whenever a BuildingChangeMessage names this key, and it caches
 * the building, its level and the locked flag. Click reads that cached state to pick the locked
 * dialog, the build dialog, or the building's own screen or dialog.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.EquipmentManagement;
using UnityEngine.UI;
using Messages.equipment;

public class BuildingController : MonoBehaviour
{
    /// <summary>
    /// Matches a row in buildingsData and prefixes the level keys in buildingLevelsData; an empty
    /// key makes RefreshDisplay do nothing.
    /// </summary>
    public string buildingKey;

    public TextMeshProUGUI nameText;

    //locked sprite
    public GameObject locked;
    public GameObject unlocked;
    public Image levelImage;

    private Building _building;

    private int _buildingLevel;

    /// <summary>
    /// The child object shown for the current level, kept so the next refresh can hide it before it
    /// activates the new level's object.
    /// </summary>
    private GameObject _buildingLevelObject;

    /// <summary>
    /// Starts true, so Click shows the locked dialog, using level 1's row, until a refresh sets the
    /// flag.
    /// </summary>
    private bool _isLocked = true;

    protected void OnEnable()
    {
        // Refreshing before subscribing catches up on changes made while the component was
        // disabled, since no messages reach it then.
        RefreshDisplay();
        EventManager.addListener<BuildingChangeMessage>(OnBuildingChangeMessage);
    }

    private void OnDisable()
    {
        EventManager.removeListener<BuildingChangeMessage>(OnBuildingChangeMessage);
    }

    private void OnBuildingChangeMessage(BuildingChangeMessage message)
    {
        // This listener receives changes to any building, so it refreshes only when the key
        // matches this slot.
        if (message.GetBuilding().GetBuildingKey() == buildingKey)
        {
            RefreshDisplay();
        }
    }

    public void RefreshDisplay()
    {
        if (buildingKey.IsNullOrEmpty())
        {
            return;
        }

        // get the building object from the player's inventory
        _building = ClientAccountData.LocalPlayer.GetBuildingByBuildingKey(buildingKey);

        // On an unknown key, _building is now null while the cached level and locked flag keep
        // their previous values; Click then falls back to the cached level.
        if (_building.IsNull())
        {
            RxLog.Error("invalid building key",
                RxLog.ReportingMethod.LocalAndRemote,
                new Dictionary<string, string> {
                    { "buildingKey", buildingKey }
                }
            );
            return;
        }

        int buildingLevel = _building.GetLevel();
        _buildingLevel = buildingLevel;

        // A provisional value: level 0 is locked until the condition check below says otherwise,
        // and any level above 0 is unlocked. It also stands if the method returns early at max
        // level.
        _isLocked = (_buildingLevel == 0);

        string levelKey = buildingKey + "_" + buildingLevel;
        // A building whose current level has no row is forced locked, and nothing else on screen
        // is updated.
        if (!GameDataManager.buildingLevelsData.ContainsKey(levelKey))
        {
            _isLocked = true;
            Dictionary<string, string> attribs = new Dictionary<string, string>();
            attribs["buildingKey"] = buildingKey;
            attribs["buildingLevel"] = _buildingLevel.ToString();
            RxLog.Error("invalid building level",
                RxLog.ReportingMethod.LocalAndRemote, attribs
            );
            return;
        }


        CSVDataRow buildingRow = GameDataManager.buildingsData[buildingKey];

        // set name
        if (nameText.NonNull())
        {
            string localizeKey = buildingRow.GetStringWithDefault("displayNameID");

            nameText.text = GameDataManager.getLocalizedString(localizeKey);
        }


        CSVDataRow buildingLevelData = GameDataManager.buildingLevelsData[levelKey];

        // set building label sprite
        if (levelImage.NonNull())
        {
            string imageKey = buildingLevelData.GetStringWithDefault("image");

            if (!imageKey.IsNullOrEmpty())
            {
                // The sprite loads asynchronously from the outpost-dynamic bundle; an empty image
                // key hides the image instead.
                levelImage.SafeSetSpriteAsync("outpost-dynamic", imageKey);
                levelImage.NullSafeSetActive(true);
            }
            else
            {
                levelImage.NullSafeSetActive(false);
            }
        }

        // turn off old level object
        _buildingLevelObject.NullSafeSetActive(false);

        // set building level object using the game object name in the CSV
        string objectName = buildingLevelData.GetStringWithDefault("object");
        // The level row's object column names a child of this GameObject, so each level's art
        // lives under the controller and is swapped by toggling its active state.
        _buildingLevelObject = gameObject.FindInChildren(objectName);
        _buildingLevelObject.NullSafeSetActive(true);

        // if there is no next level then display UPGRADE MAXED, return
        string levelKeyNext = buildingKey + "_" + (buildingLevel + 1);
        // At max level both markers are hidden and the condition check is skipped. _isLocked keeps
        // its provisional value, which is false for any level above 0.
        if (!GameDataManager.buildingLevelsData.ContainsKey(levelKeyNext))
        {
            locked.NullSafeSetActive(false);
            unlocked.NullSafeSetActive(false);
            return;
        }

        CSVDataRow buildingLevelDataNext = GameDataManager.buildingLevelsData[levelKeyNext];

        // determine if the next upgrade is locked/unlocked
        bool met = true;

        string conditions = buildingLevelDataNext.GetStringWithDefault("conditions");

        // Same rule as Building.IsLocked: the next level's conditions are only evaluated at level
        // 0, entries are comma-separated with space-separated arguments, and any unmet, malformed
        // or unknown entry sets met to false without stopping the loop.
        if (buildingLevel == 0 && conditions.Length > 0)
        {
            string[] conditionsSplit = conditions.Split(',');

            foreach (string condition in conditionsSplit)
            {
                string[] conditionParts = condition.Split(' ');

                switch (conditionParts[0])
                {
                    case "MinAccountLevel":
                    {
                        if (conditionParts.Length != 2)
                        {
                            met = false;
                            Dictionary<string, string> attribs = new Dictionary<string, string>();
                            attribs["buildingKey"] = buildingKey;
                            attribs["buildingLevel"] = _buildingLevel.ToString();
                            attribs["condition"] = condition;
                            RxLog.Error("invalid format for MinAccountLevel condition, must have 2 elements",
                                RxLog.ReportingMethod.LocalAndRemote, attribs
                            );
                        }
                        else
                        {
                            int localPlayerAccountLevel = ClientAccountData.LocalPlayer.AccountLevel;
                            // A failed parse leaves int.MaxValue, so the comparison below fails
                            // too. A valid minimum is inclusive, so MinAccountLevel 5 passes at
                            // account level 5.
                            int conditionLevel = int.MaxValue;
                            try
                            {
                                conditionLevel = int.Parse(conditionParts[1]);
                            }
                            catch (System.FormatException)
                            {
                                met = false;
                                Dictionary<string, string> attribs = new Dictionary<string, string>();
                                attribs["buildingKey"] = buildingKey;
                                attribs["buildingLevel"] = _buildingLevel.ToString();
                                attribs["condition"] = condition;
                                RxLog.Error("invalid number format for MinAccountLevel condition",
                                    RxLog.ReportingMethod.LocalAndRemote, attribs
                                );
                            }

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
                            attribs["buildingKey"] = buildingKey;
                            attribs["buildingLevel"] = _buildingLevel.ToString();
                            attribs["condition"] = condition;
                            RxLog.Error("invalid format for MinStoryRegionCompleted condition, must have 3 elements",
                                RxLog.ReportingMethod.LocalAndRemote, attribs
                            );
                        }
                        else
                        {
                            string regionKey = conditionParts[1];
                            string difficultyKey = conditionParts[2];

                            bool storyRegionMet = false;
                            StoryRegion storyRegion = ClientAccountData.LocalPlayer.worldMap.GetStoryRegionForKey(regionKey);
                            // An unknown region key counts as not completed and is not logged.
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
                        Dictionary<string, string> attribs2 = new Dictionary<string, string>();
                        attribs2["buildingKey"] = buildingKey;
                        attribs2["buildingLevel"] = _buildingLevel.ToString();
                        // Only the condition's type token is logged here, not the whole entry.
                        attribs2["condition"] = conditionParts[0];
                        RxLog.Error("invalid building condition",
                            RxLog.ReportingMethod.LocalAndRemote, attribs2
                        );
                        met = false;
                        break;
                }
            }
        }

        // locked if we are at level zero AND the conditions aren't met yet
        _isLocked = (_buildingLevel == 0 && !met);
        // At level 0 exactly one marker shows: locked when the conditions are unmet, unlocked when
        // they are met. A level 2 building shows neither.
        locked.NullSafeSetActive(_isLocked);
        unlocked.NullSafeSetActive(_buildingLevel == 0 && met);
    }

    public delegate void OnBuildingOpenedDelegate(ScreenController controller);

    /// <summary>
    /// Buildings whose id column is equipment get a callback. Once their screen loads, it calls
    /// InitializeEquipmentScreen with null and the none slot type, and the cast check skips the
    /// call if the loaded controller is some other type. All other buildings open with no callback.
    /// </summary>
    public void OnClick()
    {
        var building = GameDataManager.buildingsData[buildingKey];
        var id = building.GetStringWithDefault("id");
        if (id.Equals("equipment"))
        {
            Click((controller) =>
           {
               var c = controller as EquipmentDialogControllerV2;
               if (c != null)
               {
                   c.InitializeEquipmentScreen(null, RxEquipment_SlotType.none);
               }
           });
        }
        else
        {
            Click(null);
        }
    }

    /// <summary>
    /// Three outcomes follow from the cached state. A locked building shows a dialog whose title
    /// and message IDs come from the next level's row. An unlocked level 0 building opens the
    /// UpgradeBuilding dialog for this key. Any other level opens the screen named in its buildings
    /// row, or that row's dialog when no screen is set.
    /// </summary>
    public void Click(OnBuildingOpenedDelegate callback)
    {
        // if locked then display locked dialog
        if (_isLocked)
        {
            // Takes the level from the cached Building when there is one, otherwise from the
            // cached level, then reads the row of the level after it; at level 0 that is the level
            // 1 row.
            int buildingLevel = _building.IsNull() ? _buildingLevel : _building.GetLevel();
            string levelKey = buildingKey + "_" + (buildingLevel + 1);

            CSVDataRow buildingLevelData = GameDataManager.buildingLevelsData[levelKey];
            string localizeKeyTitle = buildingLevelData.GetStringWithDefault("lockedTitleID");
            string localizeKeyMessage = buildingLevelData.GetStringWithDefault("lockedMessageID");
            BasicDialogPresenter.PresentDefaultBasicDialog(localizeKeyTitle, localizeKeyMessage, null);
        }
        else if (_buildingLevel == 0)
        {
            // The dialog loads asynchronously, and SetData must run before it is pushed so its
            // texts and buttons are filled from the upgrade offer.
            ScreenDirector.Director.LoadDialogScreen(
                "UpgradeBuilding", (controller) =>
                {
                    BuildingUpgradeDialogController castController = controller as BuildingUpgradeDialogController;
                    castController.SetData(buildingKey);
                    ScreenDirector.Director.PushDialog(castController);
                }
            );
        }
        else
        {
            CSVDataRow buildingRow = GameDataManager.buildingsData[buildingKey];

            // try opening a screen with this key
            string screenKey = buildingRow.GetStringWithDefault("screen");

            if (!screenKey.IsNullOrEmpty())
            {
                // The callback runs only on the screen path. A building that opens a dialog
                // ignores it, and a row with neither a screen nor a dialog makes the click do
                // nothing.
                ScreenDirector.Director.PushScreenWithKey(screenKey, (newScreen) =>
                {
                    if (callback != null)
                    {
                        callback(newScreen);
                    }
                });
            }
            else
            {
                // if no screen, display the dialog for this key
                string dialogKey = buildingRow.GetStringWithDefault("dialog");
                if (!dialogKey.IsNullOrEmpty())
                {
                    ScreenDirector.Director.PushDialogWithKey(dialogKey);
                }
            }
        }
    }

    /// <summary>
    /// Returns the level cached by the last refresh that got past the building lookup, not a fresh
    /// read from the player's inventory.
    /// </summary>
    public int GetBuildingLevel()
    {
        return _buildingLevel;
    }
}
