/*
 * Shows one base building's lock state and routes clicks on it. RefreshDisplay looks the building
 * up in the local player's inventory by buildingKey. It runs on enable and again on each matching
 * BuildingChangeMessage while the component is enabled. It caches the Building and its lock flag,
 * and DoClick reads both: a locked building shows a dialog, an unbuilt one opens the
 * UpgradeBuilding dialog, and a built one opens its own screen or dialog. OnClick only decides
 * which callback DoClick gets.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.EquipmentManagement;
using Messages.equipment;

/// <summary>
/// A simpler view that takes its lock state from Building.IsLocked instead of checking the
/// conditions itself.
/// </summary>
public class BuildingControllerV2 : MonoBehaviour
{
    public string buildingKey;

    //locked sprite
    public GameObject lockIcon;

    public GameObject buildTooltip;

    /// <summary>
    /// RefreshDisplay assigns this before its null check, so if the key leaves the inventory, later
    /// clicks do nothing instead of using the previous building.
    /// </summary>
    private Building _building;

    /// <summary>
    /// This is only read by DoClick, which returns first while _building is null, so the initial
    /// true never shows a dialog by itself.
    /// </summary>
    private bool _isLocked = true;

    public UnityEngine.UI.Button button;
    public UnityEngine.UI.Button undeadButton;

    /// <summary>
    /// The refresh runs before the listener is added, so the view is current as soon as it appears.
    /// </summary>
    protected void OnEnable()
    {
        RefreshDisplay();
        EventManager.addListener<BuildingChangeMessage>(OnBuildingChangeMessage);
    }

    protected void OnDisable()
    {
        EventManager.removeListener<BuildingChangeMessage>(OnBuildingChangeMessage);
    }

    private void OnBuildingChangeMessage(BuildingChangeMessage message)
    {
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

        // IsLocked returns true and logs remotely when the current level row is missing. It throws
        // when buildingsData has no row for the key.
        bool locked = _building.IsLocked();

        lockIcon.NullSafeSetActive(locked);
        // The build tooltip shows only for an unlocked building that is still unbuilt.
        buildTooltip.NullSafeSetActive(!locked && _building.GetLevel() == 0);

        // The main button always shows; undeadButton appears on top only while locked.
        button.NullSafeSetActive(true);
        undeadButton.NullSafeSetActive(locked);

        _isLocked = locked;
    }

    public delegate void OnBuildingOpenedDelegate(ScreenController controller);

    public void OnClick()
    {
        // The buildingsData lookup throws for an unknown key. The special case tests the row's
        // "id" column, not buildingKey itself.
        var building = GameDataManager.buildingsData[buildingKey];
        var id = building.GetStringWithDefault("id");

        // special case for equipment
        if (id.Equals("equipment"))
        {
            // The callback reaches DoClick but only runs if a screen opens, and it does nothing
            // unless that screen is an EquipmentDialogControllerV2.
            DoClick((controller) =>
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
            DoClick(null);
        }
    }

    public void DoClick(OnBuildingOpenedDelegate callback)
    {
        if (_building.IsNull())
        {
            return;
        }

        // if locked then display locked dialog
        if (_isLocked)
        {
            int buildingLevel = _building.GetLevel();
            // GetUpgradeLevelKey gives the level + 1 row, the same one whose conditions decided
            // the lock.
            string levelKey = _building.GetUpgradeLevelKey();

            // The lookup throws if the level + 1 row is absent, for example when the lock came
            // from a missing current level row at the top level.
            CSVDataRow buildingLevelData = GameDataManager.buildingLevelsData[levelKey];
            string localizeKeyTitle = buildingLevelData.GetStringWithDefault("lockedTitleID");
            string localizeKeyMessage = buildingLevelData.GetStringWithDefault("lockedMessageID");
            BasicDialogPresenter.PresentDefaultBasicDialog(localizeKeyTitle, localizeKeyMessage, null);
        }
        else if (_building.GetLevel() == 0)
        {
            // Level 0 that is not locked means the unlock conditions are met. The loaded
            // controller is assumed to be a BuildingUpgradeDialogController, and SetData fills it
            // before it is pushed.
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

            // A screen key takes priority over a dialog key. With neither set, the click does
            // nothing, and the callback only runs when a screen is pushed.
            if (!screenKey.IsNullOrEmpty())
            {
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
}
