/*
 * Drives one clickable node on a rift region map. setNode binds the node and looks up its owning
 * region from the local player's world map, setNodeButtonObject wires the button, and tick
 * refreshes the disabled flag and overlay from that region. A click does one of three things: it
 * opens the raid dialog for a running raid, claims a treasure node directly, or runs
 * CheckRequirements. CheckRequirements gates on inventory space and a free airship, loads the
 * mission XML when needed, and opens the mission launch screen, whose callback sends either a raid
 * request or a single battle request. Clicks do nothing until tick has run with a region that
 * reports the node playable, because _disabled starts true.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Assets.Scripts.Core_Library.Screen_Management;
using System.Reflection;
using Messages.item;
using Assets.Scripts.Game.MissionLaunch;

public class RiftNodeController:MonoBehaviour {
    /// <summary>
    /// Shown by tick only while the node is not playable and the region has no raid task.
    /// </summary>
    public GameObject disabledOverlay;

    /// <summary>
    /// Set by setNode and null until then; Node() only warns about a null node and still returns
    /// it.
    /// </summary>
    protected RiftNode _node = null;
    protected RiftRegion _parentRegion = null;

    /// <summary>
    /// Starts true so clicks are ignored until tick has confirmed with the parent region that the
    /// node is playable.
    /// </summary>
    protected bool _disabled = true;

    protected Button button;

	public RiftNodeController() {
	}

    public virtual void setNode(RiftNode node) {
        _node = node;

        // The region is found by the node's owner ID and cast with as, so a missing region or one
        // that is not a RiftRegion leaves _parentRegion null, and tick then never updates
        // _disabled or the overlay.
        _parentRegion = ClientAccountData.LocalPlayer.worldMap.GetActiveRegionForID(_node.ownerRegionID) as RiftRegion;
    }

    public virtual void setNodeButtonObject(GameObject obj) {
        if(obj != null) {
            button = obj.GetComponent<Button>();
            if(button != null) {
                // Adds one listener per call; nothing in this class removes it.
                button.onClick.AddListener(onButtonClicked);
            }
        }
    }

    public virtual RiftNode Node() {
        if (_node == null) {
            RxLog.Warning("no node for node controller");
        }
        return _node;
    }

    public virtual void tick() {
        if (_parentRegion != null) {
            // Recomputed on every tick, so playability changes on the region take effect without
            // rebinding the node.
            _disabled = !_parentRegion.IsNodePlayable(_node.nodeID);

            // While the region has a raid task the overlay stays hidden, even for nodes that are
            // not playable.
            disabledOverlay.NullSafeSetActive(_disabled && _parentRegion.raidTask == null);
        }
    }

    protected virtual void CheckRequirements() {
        // When this fails, CheckAndBuyInventoryCapacity has already shown its dialog, so the
        // method just stops.
        if (!CheckAndBuyInventoryCapacity(1)) {
            return;
        }

        RxGukey airshipID = ClientAccountData.LocalPlayer.firstAvailableAirshipID(ClientAccountData.BusyContext.RiftExploreMission);
        // A default key means no airship is free for a rift explore mission.
        if(airshipID == default(RxGukey)) {
            BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString("no_available_airships_title"), GameDataManager.getLocalizedString("no_available_airships_text"));
            return;
        }

        // The mission XML is loaded only when the node lacks it; OnLoadedMissionXML stores it on
        // the node, so later clicks go straight to the launch screen.
        if (_node.missionXML == null) {
            GameDataManager.LoadMissionXMLs(new List<string>() { _node.missionFileName }, OnLoadedMissionXML);
        }
        else {
            OpenMissionScreen();
        }
    }
    void OnLoadedMissionXML(string filename, string missionXMLString) {
        _node.SetMissionXMLString(missionXMLString);
        OpenMissionScreen();
    }

    /// <summary>
    /// Returns true when the inventory can take the expected rewards. Otherwise it shows the
    /// buy-capacity dialog for the blocking inventory type, or a plain dialog when capacity can't
    /// be added, and returns false. Without segments, each reward kind is assumed to drop at most
    /// once; with segments, only victorious segments' reward counts are summed. The tutorial can
    /// bypass the whole check.
    /// </summary>
    public static bool CheckAndBuyInventoryCapacity(int numNewItems = 1, List<Messages.raid.RxWorldMap_RaidTaskSegment> segments = null) {
        if (Assets.Scripts.Game.Tutorial.TutorialManager.Instance.ignoreInventoryCheck())
            return true;

        InventoryData invData = ClientAccountData.LocalPlayer.GetInventoryData();
        // All three inventory kinds are checked for room for the same numNewItems.
        bool hasEquipmentCapacity = invData.HasSufficientInventoryCapacity(RxItem_InventoryType.Equipment, numNewItems);
        bool hasJewelCapacity = invData.HasSufficientInventoryCapacity(RxItem_InventoryType.Jewel, numNewItems);
        bool hasHeroCapacity = invData.HasSufficientInventoryCapacity(RxItem_InventoryType.Hero, numNewItems);

        string messageKey = null;
        string titleKey = "inventory_full_start_mission_title";

        // With no segment list these defaults of one mean any full inventory blocks the mission.
        int maxJewelRewards = 1;
        int maxEquipmentRewards = 1;
        int maxHeroRewards = 1;

        if (segments != null) {
            // With segments the maxima restart at zero. For example, two victories with 1 and 2
            // jewel rewards plus one defeat give maxJewelRewards = 3, and an all-defeat list
            // leaves every maximum at 0, so nothing blocks.
            maxJewelRewards = 0;
            maxEquipmentRewards = 0;
            maxHeroRewards = 0;
            foreach (var segment in segments) {
                if (segment.result == Messages.mission.RxMission_MissionResult.Victory) {
                    maxEquipmentRewards += segment.rewards.equipmentRewards.Count;
                    maxJewelRewards += segment.rewards.jewelRewards.Count;
                    maxHeroRewards += segment.rewards.heroRewards.Count;
                }
            }
        }

        RxItem_InventoryType invType = RxItem_InventoryType.Jewel;

        // The cases run in priority order: hero, then equipment and jewel together, then equipment
        // alone, then jewel alone. Only the first match sets the keys, so a full hero inventory is
        // reported instead of a full jewel one.
        if (!hasHeroCapacity && maxHeroRewards > 0) {
            messageKey = "hero_inventory_full_message";
            titleKey = "hero_inventory_full_title";
            invType = RxItem_InventoryType.Hero;
        }
        else if (!hasEquipmentCapacity && !hasJewelCapacity && maxJewelRewards > 0) {
            messageKey = "inventory_full_start_mission_equipment_jewel_message";
            invType = RxItem_InventoryType.Jewel;
        }
        else if (!hasEquipmentCapacity && maxEquipmentRewards > 0){ //case where jewel capacity might be available, so we'll just call out equipment capacity by itself
            messageKey = "equipment_inventory_full_message";
            titleKey = "equipment_inventory_full_title";
            invType = RxItem_InventoryType.Equipment;
        }
        else if(!hasJewelCapacity && maxJewelRewards > 0) { //equipment capacity might be available for this case so represent jewel capacity as full
            messageKey = "jewel_inventory_full_message";
            titleKey = "jewel_inventory_full_title";
            invType = RxItem_InventoryType.Jewel;
        }

        // A message key is set only when a blocking case matched, so no key means there is room.
        bool hasSpaceForRewardsAndSegments = messageKey.IsNullOrEmpty();

        if (!hasSpaceForRewardsAndSegments) {
            // invType is the inventory chosen by the matching case and decides which capacity the
            // dialog offers to buy.
            if (invData.CanAddInventoryCapacity(invType)) {
                ScreenDirector.Director.PushDialogWithKey("BuyInventoryCapacityDialog", (sdc) => { (sdc as Assets.Scripts.Game.EquipmentManagement.BuyInventoryCapacityDialogController).SetInventoryType(invType); });
            } else {
                // The title and message keys are passed as they are, whereas the airship dialog
                // elsewhere localizes its strings first.
                BasicDialogPresenter.PresentDefaultBasicDialog(titleKey, messageKey);
            }
            
            return false;
        }

        return true;
    }

    /// <summary>
    /// Pushes the mission launch screen and fills it in the push callback with this node's power
    /// score, mission XML, drop type, level, energy cost and the region's last used team. The
    /// launch callback routes NTimes and All raid types to BeginRaid and everything else to
    /// BeginBattle.
    /// </summary>
    protected virtual void OpenMissionScreen() {
        ScreenDirector.Director.PushScreenWithKey("MissionLaunch", (controller) => {
            MissionLaunchScreenController mlsc = controller as MissionLaunchScreenController;

            mlsc.SetTargetPowerScore(_node.TargetPowerScore());
            mlsc.Initialize(MissionType.Battle, ClientAccountData.BusyContext.RiftExploreMission, _node.missionXML, _node.ItemDropsType(), _node.missionFileName, _node.nodeLevel, true, _parentRegion.EnergyCostForNodeKey(_node.nodeKey), ClientAccountData.LocalPlayer.worldMap.GetActiveRegionForID(_node.ownerRegionID).lastUsedTeam, null, false, (bool missionLaunchSuccess, MissionLaunchScreenResult missionLaunchResponse) => {
                // The region is looked up again because it may be gone by the time the player
                // confirms; a null node also aborts.
                if (missionLaunchSuccess && ClientAccountData.LocalPlayer.worldMap.GetActiveRegionForID(_node.ownerRegionID) != null) {
                    if (_node == null) {
                        return;
                    }
                    if (missionLaunchResponse.raidType == Messages.raid.RxWorldMap_RaidType.NTimes || missionLaunchResponse.raidType == Messages.raid.RxWorldMap_RaidType.All) {
                        BeginRaid(missionLaunchResponse);
                    }
                    else {
                        BeginBattle(missionLaunchResponse);
                    }
                }
                else {
                    // A failure with an empty reason string is treated as a silent cancel, with no
                    // dialog and no log.
                    if (missionLaunchResponse.confirmFailReasonStr != string.Empty) {
                        BasicDialogPresenter.PresentDefaultBasicDialog("error", missionLaunchResponse.confirmFailReasonStr);
                        RxLog.Error("RiftNodeController got a failed mission launch", RxLog.ReportingMethod.LocalAndRemote, new Dictionary<string, string>() { { "confirmFailReasonStr", missionLaunchResponse.confirmFailReasonStr } });
                    }
                }
            });

            mlsc.setTitle(_node.NodeTitle());
        });
    }

    /// <summary>
    /// Sends a raid request starting at this node. raidAmount is sent only for NTimes and is 0 for
    /// All, and a missing attack order becomes an empty list. On success the launch screen is
    /// popped and the region starts its raid with the server's participants and task.
    /// </summary>
    protected virtual void BeginRaid(MissionLaunchScreenResult missionLaunchResponse) {

        CommsManager.Instance.RequestServerResponse<Messages.raid.RxWorldMap_RaidRegionResponse>(new Messages.raid.RxWorldMap_RaidRegionRequest {
            regionID = _node.ownerRegionID,
            startNodeID = _node.nodeID,
            heroParticipantIDs = missionLaunchResponse.selectedHeroIDs,
            airshipID = missionLaunchResponse.selectedAirshipID,
            raidType = missionLaunchResponse.raidType,
            raidAmount = missionLaunchResponse.raidType == Messages.raid.RxWorldMap_RaidType.NTimes ? missionLaunchResponse.raidAmount : 0,
            attackOrder = (missionLaunchResponse.lastStageAttackOrder == null ? new List<int>() : missionLaunchResponse.lastStageAttackOrder)
        }, ((receivedResponse, response) => {
            if (receivedResponse) {
                if (response.success) {
                    ScreenDirector.Director.PopScreen();//mission info screen

                    // The region is re-fetched from the world map here instead of using
                    // _parentRegion.
                    RiftRegion activeRegion = ClientAccountData.LocalPlayer.worldMap.GetActiveRegionForID(_node.ownerRegionID) as RiftRegion;
                    activeRegion.BeginRaid(response.participants, response.raidTask);

                }
                else {
                    BasicDialogPresenter.PresentBasicConnectionErrorDialog(response.failReasonStr);

                    RxLog.Error("RiftNodeController got a failed RxWorldMap_RaidRegionResponse", RxLog.ReportingMethod.LocalAndRemote, new Dictionary<string, string>() { { "failReasonStr", response.failReasonStr } });
                }
            }
            else {
                BasicDialogPresenter.PresentBasicConnectionErrorDialog(LoginManager.ConditionallyLocalizeFailMessage("errormessage_serverfailedrespond"));
            }
        }));
    }

    /// <summary>
    /// Asks the server to begin a single node mission with the chosen heroes and airship. On
    /// success the combat is titled with the account name, " vs ", and the mission name. The launch
    /// screen is popped from BeginCombat's completion callback, not right away.
    /// </summary>
    protected virtual void BeginBattle(MissionLaunchScreenResult missionLaunchResponse) {
        CommsManager.Instance.RequestServerResponse<Messages.mission.RxMission_BeginNodeMissionResponse>(new Messages.mission.RxMission_BeginNodeMissionRequest() { regionID = _node.ownerRegionID, nodeID = _node.nodeID, characterIDs = missionLaunchResponse.selectedHeroIDs, airshipID = missionLaunchResponse.selectedAirshipID },
    (receivedResponse, response) => {
        if (receivedResponse) {
            if (response.success) {
                string missionName = ClientAccountData.LocalPlayer.AccountName + " vs " + response.missionInfo.missionName;

                ClientAccountData.LocalPlayer.MissionManager.BeginCombat(response.missionInfo, missionName, missionLaunchResponse.visualize, missionLaunchResponse.lastStageAttackOrder, () => {
                    ScreenDirector.Director.PopScreen();//mission info screen
               }, nodeLevelOverride: -1, overrideMissionType: MissionType.Unknown);
            }
            else {
                BasicDialogPresenter.PresentBasicConnectionErrorDialog(response.failReasonStr);

                RxLog.Error("RiftNodeController got a failed RxMission_BeginNodeMissionResponse", RxLog.ReportingMethod.LocalAndRemote, new Dictionary<string, string>() { { "failReasonStr", response.failReasonStr } });

            }
        }
        else {
            BasicDialogPresenter.PresentBasicConnectionErrorDialog(LoginManager.ConditionallyLocalizeFailMessage("errormessage_serverfailedrespond"));
        }
    });
    }

    /// <summary>
    /// Nothing happens while _disabled is set. If the region has a raid running and this node is
    /// raidable, only the raid dialog for that task opens. Otherwise only not-completed nodes
    /// react: treasure nodes claim their rewards with one request and show them, and other node
    /// types go through CheckRequirements.
    /// </summary>
    public virtual void onButtonClicked() {
        if (!_disabled) {
            if (_node != null) {
                // node might be raid return.
                if (_parentRegion.raidTask != null && _node.IsRaidable()) {
                    ScreenDirector.Director.PushDialogWithKey("Raid", (controller)=> {
                        Assets.Scripts.Game.Raid.RaidScreenController ac = controller as Assets.Scripts.Game.Raid.RaidScreenController;
                        ac.Initialize(new List<RxRaidTask>() { _parentRegion.raidTask }, false);
                    });
                    return;
                }
                Messages.node.RxWorldMap_ServerNodeState nodeState = _node.nodeState;
                switch (nodeState) {
                    case Messages.node.RxWorldMap_ServerNodeState.RiftNodeStateNotCompleted:
                        if (_node.NodeType() == "treasure") {
                            Messages.node.RxWorldMap_ClaimTreasureNodeRewardsRequest request = new Messages.node.RxWorldMap_ClaimTreasureNodeRewardsRequest();
                            request.nodeIDInfo = new Messages.node.RxWorldMap_NodeIDInfo { regionID = _node.ownerRegionID, nodeID = _node.nodeID };
                            CommsManager.Instance.RequestServerResponse<Messages.node.RxWorldMap_ClaimTreasureNodeRewardsResponse>(request,
                            (success, response) => {
                                if (success) {
                                    if (response.success) {
                                        ScreenDirector.Director.PushDialogWithKey("ItemRewardDialog", (controller) => {
                                            ItemRewardDialog ird = (controller as ItemRewardDialog);
                                            ird.show(response.rewards, true, true);
                                        });
                                    }
                                    else {
                                        RxLog.Warning("claim treasure node failed: " + response.failReasonStr);
                                    }
                                }
                                else {
                                    // success false here means no server reply, as opposed to a
                                    // reply whose own success flag is false.
                                    RxLog.Warning("claim treasure node failed: timed out", RxLog.ReportingMethod.LocalOnly);
                                }
                            });
                        }
                        else {
                            CheckRequirements();
                        }
                        break;
                    default:
                        break;
                }
            }
            else {
                // Reached when _node is null.
                RxLog.Warning("Missing region for controller", RxLog.ReportingMethod.LocalOnly);
            }
        }
    }
}
