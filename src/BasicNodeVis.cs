/*
 * Drives one clickable mission node on a temple region view. SetUp stores the node, lock state,
 * mission type and currency data, and shows the matching locked or unlocked visuals. A click runs
 * CheckRequirements and then TryOpenMissionScreen. If the node has no mission XML yet,
 * TryOpenMissionScreen loads it first, then pushes the MissionLaunch screen. That screen is seeded
 * with the node's target power score, the saved attack order for the owner region and that
 * region's last used team. Its launch callback saves the new attack order and passes the result to
 * the subclass's BeginRaid or BeginBattle. SetUp must run before any click, since every later step
 * reads the fields it sets.
 */
using System.Collections.Generic;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.MissionLaunch;
using UnityEngine;
using UnityEngine.UI;

public abstract class BasicNodeVis : MonoBehaviour
{
    //
    // Fields
    //
    [RequiredForScreen]
    public Button button;

    public GameObject lockedVis;

    public GameObject effects;

    public int index;

    public SpriteSheetImage unlockedImage;

    public SpriteSheetImage lockedImage;

    protected TempleRegionsView _parent;

    protected BaseRiftNode _node;

    protected bool _unlocked;

    protected bool _isRaidable;

    protected MissionType _missionType;

    protected string _currencyKey;

    protected int _currencyCost;

    //
    // Methods
    //
    public void SetUp(TempleRegionsView parent, BaseRiftNode node, bool unlocked, bool isRaidable, MissionType missionType, string currencyKey, int currencyCost)
    {
        this._parent = parent;
        this._node = node;
        this._unlocked = unlocked;
        this._isRaidable = isRaidable;
        this._missionType = missionType;
        this._currencyKey = currencyKey;
        this._currencyCost = currencyCost;
        this.lockedVis.SetActive(!unlocked);
        this.effects.NullSafeSetActive(unlocked);
        this.unlockedImage.NullSafeSetActive(unlocked);
        this.lockedImage.NullSafeSetActive(!unlocked);
        // The button only responds when a node exists and is unlocked, so a null node with
        // unlocked true shows unlocked visuals but still cannot be pressed.
        this.button.interactable = (node != null && unlocked);
    }

    public virtual void OnNodeClicked()
    {
        // The same node and unlock guards are repeated here because this method is public and is
        // also called directly, for example by BasicRegionCell.PlayMission, without going through
        // the button.
        if (this._node != null && this._unlocked)
        {
            if (this.CheckRequirements())
            {
                this.TryOpenMissionScreen();
            }
        }
    }

    public string GetNodeKey()
    {
        if (this._node != null)
        {
            return this._node.nodeKey;
        }
        return null;
    }

    /// <summary>
    /// Checks three conditions in order and stops at the first failure: no raid task running in the
    /// node's owner region, room for one more inventory item, and a free airship for rift
    /// exploration. The raid and airship failures show a localized dialog here. It relies on _node
    /// being non-null, which OnNodeClicked guarantees.
    /// </summary>
    protected virtual bool CheckRequirements()
    {
        BaseRiftRegion ownerRegion = ClientAccountData.LocalPlayer.worldMap.GetActiveRegionForID(this._node.ownerRegionID);
        if (ownerRegion != null && ownerRegion.raidTask != null)
        {
            BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString("worldmap_error", new object[0]), GameDataManager.getLocalizedString("worldmap_battle_raid_ongoing", new object[0]), null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
            return false;
        }
        if (!RiftNodeController.CheckAndBuyInventoryCapacity(1, null))
        {
            return false;
        }
        RxGukey airshipID = ClientAccountData.LocalPlayer.firstAvailableAirshipID(ClientAccountData.BusyContext.RiftExploreMission);
        // A default key means no airship is free for the RiftExploreMission busy context.
        if (airshipID == default(RxGukey))
        {
            BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString("no_available_airships_title", new object[0]), GameDataManager.getLocalizedString("no_available_airships_text", new object[0]), null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
            return false;
        }
        return true;
    }

    public virtual void TryOpenMissionScreen()
    {
        if (this._node != null)
        {
            // With no cached XML, the screen opens later from OnLoadedMissionXML once the file
            // arrives; otherwise it opens straight away.
            if (this._node.missionXML == null)
            {
                GameDataManager.LoadMissionXMLs(new List<string>
                {
                    this._node.missionFileName
                }, delegate (string filename, string missionXMLString)
                {
                    this.OnLoadedMissionXML(filename, missionXMLString);
                });
                return;
            }
            this.OpenMissionScreen(this._missionType, this._currencyCost , null, this._isRaidable);
        }
    }

    private void OnLoadedMissionXML(string filename, string missionXMLString)
    {
        // _node is checked again because the load finishes later and SetUp may have changed the
        // node in the meantime.
        if (this._node != null)
        {
            // Storing the XML on the node lets the next click skip the load and open the screen
            // directly.
            this._node.SetMissionXMLString(missionXMLString);
            this.OpenMissionScreen(this._missionType, this._currencyCost , null, false);
        }
    }

    protected virtual string GetLastUsedAttackerOrderID()
    {
        // Saved attack orders are keyed per owner region, so region ID 7 gives "region-7" and
        // every node in that region shares one order.
        return (this._node == null) ? null : ("region-" + this._node.ownerRegionID);
    }

    protected virtual void OpenMissionScreen(MissionType missionType, int currencyCost, List<string> requiredHeroKeys = null, bool isRaidable = false)
    {
        // Stops if the owner region is no longer active on the world map, since the setup below
        // reads that region's lastUsedTeam.
        if (this._node == null || ClientAccountData.LocalPlayer.worldMap.GetActiveRegionForID(this._node.ownerRegionID) == null)
        {
            return;
        }
        ScreenDirector.Director.PushScreenWithKey("MissionLaunch", delegate (ScreenController controller)
        {
            MissionLaunchScreenController missionLaunchScreenController = controller as MissionLaunchScreenController;
            missionLaunchScreenController.SetTargetPowerScore(this._node.TargetPowerScore());
            // The key is read once here and reused in the launch callback, so the new order is
            // saved under the same key it was loaded from.
            string lastUsedAttackerOrderID = GetLastUsedAttackerOrderID();
            if (lastUsedAttackerOrderID != null)
            {
                LastUsedAttackOrderData lastUsedAttackerOrder = LastUsedTeamManager.GetLastUsedAttackerOrder(lastUsedAttackerOrderID);
                if (lastUsedAttackerOrder != null)
                {
                    missionLaunchScreenController.setInitialAttackOrder(lastUsedAttackerOrder.attackOrder);
                }
            }
            missionLaunchScreenController.Initialize(missionType, ClientAccountData.BusyContext.RiftExploreMission, this._node.missionXML, this._node.ItemDropsType(), this._node.missionFileName, this._node.nodeLevel, true, currencyCost, ClientAccountData.LocalPlayer.worldMap.GetActiveRegionForID(this._node.ownerRegionID).lastUsedTeam, null, false, delegate (bool missionLaunchSuccess, MissionLaunchScreenResult missionLaunchResponse)
            {
                // A launch only counts if the owner region is still active when the result comes
                // back. The last stage's attack order is saved first, then raid results go to
                // BeginRaid and all others to BeginBattle.
                if (missionLaunchSuccess && ClientAccountData.LocalPlayer.worldMap.GetActiveRegionForID(this._node.ownerRegionID) != null)
                {
                    if (this._node == null)
                    {
                        return;
                    }
                    LastUsedTeamManager.SetLastUsedAttackOrder(lastUsedAttackerOrderID, missionLaunchResponse.lastStageAttackOrder, true);
                    if (missionLaunchResponse.raidType != Messages.raid.RxWorldMap_RaidType.None)
                    {
                        this.BeginRaid(missionLaunchResponse);
                        return;
                    }
                    this.BeginBattle(missionLaunchResponse);
                    return;
                }
                else if (missionLaunchResponse.confirmFailReasonStr != string.Empty)
                {
                    // A failure with a reason string is shown and logged; a failure with an empty
                    // reason, or a success whose region has gone, returns without any message.
                    BasicDialogPresenter.PresentDefaultBasicDialog("error", missionLaunchResponse.confirmFailReasonStr, null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
                    Debug.LogError(string.Concat(new string[]
                    {
                        "BasicNodeVis got a failed mission launch:",
                        missionLaunchResponse.confirmFailReasonStr,
                         }));
                return;
                }
            }, this._isRaidable);
            // The title is set after Initialize, inside the same screen setup delegate.
            missionLaunchScreenController.setTitle(this._node.NodeTitle());
        });
    }

    protected abstract void BeginRaid(MissionLaunchScreenResult missionLaunchResponse);

    protected abstract void BeginBattle(MissionLaunchScreenResult missionLaunchResponse);
}
