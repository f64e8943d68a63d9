/*
 * Drives one region on the rift map through exploring, claiming exploration rewards and raiding,
 * with two particle systems reflecting the region's state. SetRegion binds the region; if an
 * exploration is already running, it subscribes to ExploredRegionMessage, and OnExplore subscribes
 * the same way once the server accepts a new exploration. _addedExploreListener tracks that
 * subscription so it is added at most once and removed when exploration finishes, is cancelled or
 * the object is destroyed. OnClaimExploreRewards and OnRaidAll check inventory through
 * RiftNodeController.CheckAndBuyInventoryCapacity before contacting the server. Clicks on
 * unexplored or explored regions only fire ShowRegionExploreViewMessage.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Assets.Scripts.Core_Library.Screen_Management;
using System;
using Assets.Scripts.Game.MissionLaunch;

public class RiftRegionController : MonoBehaviour {
    protected RiftRegion _region = null;
    public RiftRegion Region {
        get { return _region; }
    }

    public ParticleSystem unexploredRegionParticleSystem;
    public ParticleSystem exploredRegionParticleSystem;

    protected Button button;
    /// <summary>
    /// True while OnRegionExplored is subscribed; it prevents double subscription and tells
    /// OnDestroy whether to unsubscribe.
    /// </summary>
    protected bool _addedExploreListener;

    protected virtual void OnDestroy() {
        if(_addedExploreListener) {
            EventManager.removeListener<ExploredRegionMessage>(OnRegionExplored);
            _addedExploreListener = false;
        }
    }

    public virtual void SetRegion(RiftRegion region) {
        _region = region;
        // Visuals are set from the state at bind time; later they change only through
        // OnRegionExplored or another SetRegion call.
        ConfigureForState(region.regionState);

        // Only an exploration already in progress needs the listener here; an unexplored region
        // without a task gets it once OnExplore succeeds.
        if (region.regionState == Messages.region.RxWorldMap_ServerRegionState.RiftRegionStateUnexplored && region.explorationTask != null && !_addedExploreListener) {
            EventManager.addListener<ExploredRegionMessage>(OnRegionExplored);
            _addedExploreListener = true;
        }
    }

    public virtual void SetRegionButtonObject(GameObject obj) {
        if(obj != null) {
            button = obj.GetComponent<Button>();
            if(button != null) {
                button.onClick.AddListener(onButtonClicked);
            }
        }
    }

    /// <summary>
    /// Acts only for an unexplored region with no exploration running, and only when an airship is
    /// free. It passes the launch screen an empty MissionXML that carries just the team size from
    /// game defs (4 if unset), as an Explore mission at level 1 with zero energy cost.
    /// </summary>
    public virtual void OnExplore() {
        if (_region.regionState == Messages.region.RxWorldMap_ServerRegionState.RiftRegionStateUnexplored && _region.explorationTask == null) {
            RxGukey airshipID = ClientAccountData.LocalPlayer.firstAvailableAirshipID(ClientAccountData.BusyContext.RiftExploreMission);
            if (airshipID == default(RxGukey)) {
                BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString("no_available_airships_title"), GameDataManager.getLocalizedString("no_available_airships_text"));
                return;
            }

            MissionXML missionXML = new MissionXML();
            missionXML.TeamSize = GameDataManager.gameDefs.GetInt("max_team_size", 4);

            ScreenDirector.Director.PushScreenWithKey("MissionLaunch", (controller) => {
                MissionLaunchScreenController mlsc = controller as MissionLaunchScreenController;

                mlsc.Initialize(MissionType.Explore, ClientAccountData.BusyContext.RiftExploreMission, missionXML, null, null, 1, true, 0, ClientAccountData.LocalPlayer.worldMap.GetActiveRegionForID(_region.regionID).lastUsedTeam, null, false, (bool missionLaunchSuccess, MissionLaunchScreenResult missionLaunchResponse) => {
                    if (missionLaunchSuccess) { // This is actually the 'Confirm' for the START EXPLORING :(
                        if (_region == null) {
                            return;
                        }
                        Messages.region.RxWorldMap_ExploreRegionRequest request = new Messages.region.RxWorldMap_ExploreRegionRequest();
                        request.regionID = _region.regionID;
                        request.heroParticipantIDs = missionLaunchResponse.selectedHeroIDs;
                        request.airshipID = missionLaunchResponse.selectedAirshipID;

                        CommsManager.Instance.RequestServerResponse<Messages.region.RxWorldMap_ExploreRegionResponse>(request,
                            (success, response) => {
                                if (success) {
                                    if (response.success) {
                                        ScreenDirector.Director.PopScreen();//everything goes away and start exploring indicator pops up and begins countdown
                                        // The hero IDs are copied and the airship ID appended, so
                                        // the region gets heroes and airship as one participant
                                        // list.
                                        List<RxGukey> exploreParticipants = new List<RxGukey>(response.heroParticipantIDs);
                                        exploreParticipants.Add(response.airshipID);
                                        _region.BeginExploringRegion(exploreParticipants);
                                        // Subscribing only after the server accepts lets
                                        // completion refresh the particles.
                                        if (!_addedExploreListener) {
                                            EventManager.addListener<ExploredRegionMessage>(OnRegionExplored);
                                            _addedExploreListener = true;
                                        }
                                    }
                                    else {
                                        BasicDialogPresenter.PresentBasicConnectionErrorDialog(response.failReasonStr);
                                        RxLog.Warning("RiftRegionController got a failed RxWorldMap_ExploreRegionRequest: " + response.failReasonStr);
                                    }
                                }
                                else {
                                    BasicDialogPresenter.PresentBasicConnectionErrorDialog(string.Empty);
                                }
                            });
                    }
                    else {
                        Debug.LogError("RiftRegionController got a failed mission launch");
                    }
                });

                // Sent as soon as the launch screen is set up, whether or not the player later
                // confirms.
                Messages.region.RxWorldMap_OpenRiftDialogMessage openRegionMessage = new Messages.region.RxWorldMap_OpenRiftDialogMessage();
                openRegionMessage.regionID = _region.regionID;
                CommsManager.Instance.SendServerMessage(openRegionMessage);
            });
        }
    }

    /// <summary>
    /// Events for other regions are ignored; for this region the listener is removed and the
    /// visuals are rebuilt from the region's current state.
    /// </summary>
    protected virtual void OnRegionExplored(ExploredRegionMessage msg) {
        if(msg.regionID == _region.regionID) {
            EventManager.removeListener<ExploredRegionMessage>(OnRegionExplored);
            _addedExploreListener = false;
            ConfigureForState(_region.regionState);
        }
    }

    public virtual void OnCancelExplore() {
        // The cancel request is sent only from the confirm listener; declining sends nothing.
        BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString("worldmap_cancel_explore_confirm_title"), GameDataManager.getLocalizedString("worldmap_cancel_explore"), (dialog) => {
            dialog.onDialogConfirmed.AddListener(OnCancelExploreConfirmed);
        }, true, GameDataManager.getLocalizedString("worldmap_cancel_confirm"), GameDataManager.getLocalizedString("worldmap_cancel_decline"), true);
    }

    protected virtual void OnCancelExploreConfirmed(ScreenDialogController controller) {
        Messages.region.RxWorldMap_CancelExploreRegionRequest request = new Messages.region.RxWorldMap_CancelExploreRegionRequest();
        request.regionID = _region.regionID;

        CommsManager.Instance.RequestServerResponse<Messages.region.RxWorldMap_CancelExploreRegionResponse>(request,
            (success, response) => {
                // On failure or no reply nothing is shown and the listener stays subscribed.
                if (success && response.success) {
                    _region.CancelExploringRegion();
                    EventManager.removeListener<ExploredRegionMessage>(OnRegionExplored);
                    _addedExploreListener = false;
                }
            });
    }

    public virtual void OnClaimExploreRewards(ExploreRewardsCallback callback) {
        // Asks for room for one item per node. For example, a region with 5 nodes needs space for
        // 5 equipment, 5 jewels and 5 heroes, since each kind is checked with the same count.
        if (RiftNodeController.CheckAndBuyInventoryCapacity(_region.GetNodes().Count)) {
            Messages.region.RxWorldMap_ClaimExploreRewardsRequest request = new Messages.region.RxWorldMap_ClaimExploreRewardsRequest();
            request.regionID = _region.regionID;

            CommsManager.Instance.RequestServerResponse<Messages.region.RxWorldMap_ClaimExploreRewardsResponse>(request,
                (success, response) => {
                    if (success && response.success) {
                        // The region applies the server's node data, level and expiration task
                        // before the callback receives the rewards.
                        _region.ClaimExplorationRewards(response.nodesJsonData, response.regionLevel, response.expirationTask);
                        if (callback != null) {
                            callback(response.rewards, response.nodeRewards);
                        }
                    }
                    else {
                        BasicDialogPresenter.PresentBasicConnectionErrorDialog(GameDataManager.getLocalizedString("errormessage_serverfailedrespond"));
                    }
                });
        }
    }

    public virtual void OnRaidAll() {
        // The inventory check runs before the state check, so a full inventory prompts even when
        // the region can't be raided right now.
        if (!RiftNodeController.CheckAndBuyInventoryCapacity(1)) {
            return;
        }

        // Raid all needs the exploration rewards already claimed and no raid running.
        if (_region.regionState == Messages.region.RxWorldMap_ServerRegionState.RiftRegionStateExploredRewardsClaimed && _region.raidTask == null) {
            RxGukey airshipID = ClientAccountData.LocalPlayer.firstAvailableAirshipID(ClientAccountData.BusyContext.RiftExploreMission);
            if (airshipID == default(RxGukey)) {
                BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString("no_available_airships_title"), GameDataManager.getLocalizedString("no_available_airships_text"));
                return;
            }

            ScreenDirector.Director.PushScreenWithKey("MissionLaunch", (controller) => {
                MissionLaunchScreenController mlsc = controller as MissionLaunchScreenController;

                MissionXML missionXML = new MissionXML();
                missionXML.TeamSize = GameDataManager.gameDefs.GetInt("max_team_size", 4);

                // Energy cost is the sum over all nodes; for example, nodes costing 3, 3 and 5
                // give 11.
                int energyCost = 0;
                foreach (var node in _region.GetNodes()) {
                    energyCost += _region.EnergyCostForNodeKey(node.nodeKey);
                }

                mlsc.Initialize(MissionType.RegionRaid, ClientAccountData.BusyContext.RiftExploreMission, missionXML, null, null, 1, true, energyCost, _region.lastUsedTeam, null, false, (bool missionLaunchSuccess, MissionLaunchScreenResult missionLaunchResponse) => {
                    if (missionLaunchSuccess) {
                        BeginRaidAll(missionLaunchResponse);
                    }
                    else {
                        if (missionLaunchResponse.confirmFailReasonStr != string.Empty) {
                            BasicDialogPresenter.PresentDefaultBasicDialog("error", missionLaunchResponse.confirmFailReasonStr);
                            Debug.LogError("RiftNodeController got a failed mission launch:" + missionLaunchResponse.confirmFailReasonStr);
                        }
                    }
                }, true);
            });
        }
    }

    /// <summary>
    /// Unlike a node raid, the start node is a new default key, and the raid type is always All
    /// with an amount of 0.
    /// </summary>
    protected virtual void BeginRaidAll(MissionLaunchScreenResult missionLaunchResponse) {
        CommsManager.Instance.RequestServerResponse<Messages.raid.RxWorldMap_RaidRegionResponse>(new Messages.raid.RxWorldMap_RaidRegionRequest {
            regionID = _region.regionID,
            startNodeID = new RxGukey(),
            heroParticipantIDs = missionLaunchResponse.selectedHeroIDs,
            airshipID = missionLaunchResponse.selectedAirshipID,
            raidType = Messages.raid.RxWorldMap_RaidType.All,
            raidAmount = 0,
            attackOrder = (missionLaunchResponse.lastStageAttackOrder == null ? new List<int>() : missionLaunchResponse.lastStageAttackOrder)
        }, ((receivedResponse, response) => {
            if (receivedResponse) {
                if (response.success) {
                    ScreenDirector.Director.PopScreen();//mission info screen

                    _region.BeginRaid(response.participants, response.raidTask);

                }
                else {
                    BasicDialogPresenter.PresentBasicConnectionErrorDialog(response.failReasonStr);

                    Debug.LogError("RiftNodeController got a failed RxWorldMap_RaidRegionResponse: " + response.failReasonStr);
                }
            }
            else {
                BasicDialogPresenter.PresentBasicConnectionErrorDialog(LoginManager.ConditionallyLocalizeFailMessage("errormessage_serverfailedrespond"));
            }
        }));
    }

    /// <summary>
    /// The two systems are exact complements: the unexplored effects show for Unexplored and
    /// Explored, and the explored effects show for every other state. Either field may be
    /// unassigned.
    /// </summary>
    public void ConfigureForState(Messages.region.RxWorldMap_ServerRegionState state) {
        if(unexploredRegionParticleSystem != null) {
            unexploredRegionParticleSystem.gameObject.SetActive(state == Messages.region.RxWorldMap_ServerRegionState.RiftRegionStateUnexplored || state == Messages.region.RxWorldMap_ServerRegionState.RiftRegionStateExplored);
        }

        if(exploredRegionParticleSystem != null) {
            exploredRegionParticleSystem.gameObject.SetActive(state != Messages.region.RxWorldMap_ServerRegionState.RiftRegionStateUnexplored && state != Messages.region.RxWorldMap_ServerRegionState.RiftRegionStateExplored);
        }
    }

    /// <summary>
    /// Claimed and raiding regions, and any other state, ignore clicks; only Unexplored and
    /// Explored fire the explore view message carrying this controller.
    /// </summary>
    public virtual void onButtonClicked() {
        if(_region != null) {
            switch (_region.regionState) {
                case Messages.region.RxWorldMap_ServerRegionState.RiftRegionStateUnexplored:
                case Messages.region.RxWorldMap_ServerRegionState.RiftRegionStateExplored:
                    EventManager.fire(new ShowRegionExploreViewMessage(this));
                    break;

                case Messages.region.RxWorldMap_ServerRegionState.RiftRegionStateExploredRewardsClaimed:
                case Messages.region.RxWorldMap_ServerRegionState.RiftRegionRaiding:
                    break;
                default:
                    break;
            }
        }
        else {
            RxLog.Warning("Missing region for controller", RxLog.ReportingMethod.LocalOnly);
        }
    }
}
