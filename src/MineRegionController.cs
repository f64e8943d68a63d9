/*
 * Runs the mine region on the world map. It keeps a shroud over the region until a configured
 * story region has been completed at a configured difficulty, and animates the shroud away when an
 * unlock message arrives. SetRegion stores the region and caches its first node as the mine node.
 * onButtonClicked reads that node to do one of three things: claim yields, attack an enemy-held
 * mine, or reassign defenders of a player-held mine. An attack runs CheckRequirements, an optional
 * mission XML load, OpenMissionScreen and then BeginBattle, and each step continues only when the
 * previous one succeeds.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using Messages.mine;
using Messages.mission;
using Messages.quest;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using Assets.Scripts.Core_Library.Screen_Management;
using static Assets.Scripts.Core_Library.Screen_Management.ScreenDirector;
using Assets.Scripts.Game.MissionLaunch;
using Assets.Scripts.Game.Tutorial;

using Engine.Utility;


/// <summary>
/// _region, _billBoard, button, regionKey and _addedExploreListener are not declared here, so they
/// come from the base controller, and this class overrides how they are filled.
/// </summary>
public class MineRegionController : StaticRiftRegionController
{
    /// <summary>
    /// SetRegion toggles these two buttons as a pair: mineOn is shown while a region is set and
    /// mineOff while none is. mineOn's position is also where the unlock camera pan aims.
    /// </summary>
    public Button mineOn;
    public Button mineOff;
    /// <summary>
    /// The shroud is hidden at Start once the unlocking story difficulty is complete. Otherwise its
    /// child DOTween animations play when the unlock message arrives.
    /// </summary>
    public GameObject shroud;
    public TMPro.TextMeshProUGUI title;

    /// <summary>
    /// This is true only while FadeShroud is running, so OnDisable can tell that the fade was cut
    /// off.
    /// </summary>
    private bool _showingUnlocking = false;
    /// <summary>
    /// Both fields are filled by SetRegion. Null or zero-node regions do not reset them, so older
    /// values can remain.
    /// </summary>
    private MineRegion _mineRegion = null;
    private MineNode _mineNode = null;

    /// <summary>
    /// This is the tween id passed to DOPlayById on every DOTweenAnimation under the shroud. The
    /// shroud is deactivated animationLength seconds later, whatever the tweens are doing.
    /// </summary>
    public string doTweenAnimName = "cloudOut";
    public float animationLength = 1.0f;

    protected override void Awake()
    {
        base.Awake();

        // This is paired with the removal in OnDestroy, so the handler is detached before the
        // object is gone.
        EventManager.addListener<AddMineRegionMessage>(OnShowMineUnlocked);
        // mineOff stays visible until SetRegion supplies a region.
        mineOff.gameObject.NullSafeSetActive(true);
    }

    protected void Start()
    {
        // This sets the shroud's starting visibility from saved story progress. The animated path
        // only runs on a later unlock message.
        SetShroud();
    }

    protected override void OnDestroy()
    {
        EventManager.removeListener<AddMineRegionMessage>(OnShowMineUnlocked);

        base.OnDestroy();
    }

    void OnDisable()
    {
        // Stopping coroutines can end FadeShroud before it hides the shroud and clears the flag.
        // ExitShowUnlock finishes that state at once.
        StopAllCoroutines();
        if (_showingUnlocking)
        {
            ExitShowUnlock();
        }
    }

    private void OnShowMineUnlocked(AddMineRegionMessage msg)
    {        
        // The message contents are not read. Any AddMineRegionMessage triggers the same
        // presentation.
        StartCoroutine(MoveToAndShowUnlock());
    }

    IEnumerator MoveToAndShowUnlock()
    {
        // Until the intro tutorials are completed, nothing happens here, and the shroud keeps
        // whatever state SetShroud gave it.
        if (ClientAccountData.LocalPlayer.questManager.IntroTutorialsCompleted())
        {
            // Only x and y are compared, so a camera differing only in z is treated as centred.
            // The check uses this transform, but the pan targets mineOn's position.
            if (Camera.main.transform.position.x != this.transform.position.x || Camera.main.transform.position.y != this.transform.position.y)
            {
                EventManager.fire(new CameraMoveToMessage(mineOn.transform.position, WorldMapNotificationsHandler.MAP_UNLOCK_MOVE_SPEED, WorldMapNotificationsHandler.MAP_UNLOCK_MOVE_ZOOM));
                // MAP_UNLOCK_MOVE_SPEED is used both as the move parameter and as the wait in
                // seconds, so the fade starts once the pan is expected to finish.
                yield return new WaitForSeconds(WorldMapNotificationsHandler.MAP_UNLOCK_MOVE_SPEED);
            }
            // The fade runs as its own coroutine, so the dialog is pushed right away while the
            // shroud is still animating.
            StartCoroutine(FadeShroud());
            // The localized mine title is inserted into the "worldmap_open_region" format string.
            var mapRegionTitleForOpeningText = GameDataManager.getLocalizedString("worldmap_open_region", GameDataManager.getLocalizedString("worldmap_mine_title"));
            ScreenDirector.Director.PushDialogWithKey("MapUnlockDialog", delegate (ScreenDialogController controller)
            {
                MapUnlockDialog mapUnlockController = controller as MapUnlockDialog;
                mapUnlockController.titleText.text = mapRegionTitleForOpeningText;
                // Cancelling the dialog fires a camera move to the camera's own position, passing
                // -1 for zoom instead of the unlock zoom.
                mapUnlockController.onDialogCancelled.AddListener(delegate (ScreenDialogController sdc)
                {
                    EventManager.fire(new CameraMoveToMessage(Camera.main.transform.position, WorldMapNotificationsHandler.MAP_UNLOCK_MOVE_SPEED, -1));
                });
            });
                        
        }
    }

    private IEnumerator FadeShroud()
    {
        // The flag is set before the null check, so it is cleared at the end even when no shroud
        // is assigned.
        _showingUnlocking = true;
        if (shroud != null)
        {
            foreach (DG.Tweening.DOTweenAnimation tween in shroud.GetComponentsInChildren<DG.Tweening.DOTweenAnimation>())
            {
                tween.DOPlayById(doTweenAnimName);
            }
            yield return new WaitForSeconds(animationLength);
            shroud.NullSafeSetActive(false);
        }
        _showingUnlocking = false;
    }

    /// <summary>
    /// This is the instant version of FadeShroud's ending, used when the fade is interrupted.
    /// Subclasses may override it.
    /// </summary>
    protected virtual void ExitShowUnlock()
    {
        _showingUnlocking = false;
        shroud.NullSafeSetActive(false);
    }

    /// <summary>
    /// Only null or a region whose key matches this controller's regionKey is accepted. Null clears
    /// the controller, hides the billboard and drops the explore listener.
    /// </summary>
    public override void SetRegion(RiftRegion region)
    {
        // intentionally don't call base :3
        // A non-null region with a different key is ignored completely, _region and the billboard
        // included.
        if (region == null || region.regionKey == this.regionKey) //for some reason OnButtonClicked can have a null region as a parameter and it can happen when you press on this controller very fast
        {
            _region = region;
            _billBoard.SetRegion(region);
            if (region != null)
            {
                ConfigureForState(region.regionState);
                // Only the first node is used as the mine node. With zero nodes an error is
                // logged, and _mineNode keeps any earlier value.
                _mineRegion = region as MineRegion;
                if (_mineRegion.GetNodeCount() > 0)
                {
                    _mineNode = _mineRegion.GetNodes()[0] as MineNode;
                }
                else
                {
                    RxLog.Error("Mine Region has no nodes");
                }
                // The explore listener is added only for an unexplored region that has an
                // exploration task. _addedExploreListener keeps repeated SetRegion calls from
                // registering it twice.
                if ((region.regionState == Messages.region.RxWorldMap_ServerRegionState.RiftRegionStateUnexplored) && (region.explorationTask != null) && !_addedExploreListener)
                {
                    EventManager.addListener<ExploredRegionMessage>(OnRegionExplored);
                    _addedExploreListener = true;
                }
                mineOn.NullSafeSetActive(true);
                mineOff.NullSafeSetActive(false);
                _billBoard.gameObject.SetActive(true);
            }
            else
            {
                mineOn.NullSafeSetActive(false);
                mineOff.NullSafeSetActive(true);
                _billBoard.gameObject.SetActive(false);
                // The explore listener is removed when the region is cleared, so later
                // ExploredRegionMessages are not handled.
                if (_addedExploreListener)
                {
                    EventManager.removeListener<ExploredRegionMessage>(OnRegionExplored);
                    _addedExploreListener = false;
                }
            }
        }
    }

    /// <summary>
    /// Each call adds a new onClick listener, so calling it twice for the same button makes one
    /// click run onButtonClicked twice.
    /// </summary>
    public override void SetRegionButtonObject(GameObject obj)
    {
        if (obj != null)
        {
            button = obj.GetComponent<Button>();

            if (button != null)
            {
                button.onClick.AddListener(onButtonClicked);
            }
        }
    }

    void SetShroud()
    {
        // The shroud is hidden only when the story region exists and its completedDifficulties
        // contains the configured difficulty. A missing region leaves it shown.
        bool good = false;
        var storyKeyUnlock = GameDataManager.gameDefs.GetString("mines_region_unlockedStoryKey");
        StoryRegion region = ClientAccountData.LocalPlayer.worldMap.GetStoryRegionForKey(storyKeyUnlock);
        if (region != null)
        {
            var difficultyToComplete = GameDataManager.gameDefs.GetString("mines_region_unlockedStoryDiff");
            if (region.completedDifficulties.Contains(difficultyToComplete))
            {
                good = true;
            }
        }

        shroud.NullSafeSetActive(!good);
    }

    private void CheckRequirements()
    {
        // default(RxGukey) means no airship is free for the RiftExploreMission busy context.
        RxGukey airshipID = ClientAccountData.LocalPlayer.firstAvailableAirshipID(ClientAccountData.BusyContext.RiftExploreMission);
        if (airshipID == default(RxGukey))
        {
            BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString("no_available_airships_title"), GameDataManager.getLocalizedString("no_available_airships_text"));
            return;
        }

        // A false result from the capacity check ends the attack attempt without a dialog from
        // this method.
        if (!RiftNodeController.CheckAndBuyInventoryCapacity(1))
        {
            return;
        }

        // The mission XML is loaded once and stored on the node with SetMissionXMLString, so later
        // attacks go straight to the launch screen.
        if (_mineNode.missionXML == null)
        {
            GameDataManager.LoadMissionXMLs(new List<string> { _mineNode.missionFileName }, OnLoadedMissionXML);
        }
        else
        {
            OpenMissionScreen();
        }
    }

    void OnLoadedMissionXML(string filename, string missionXMLString)
    {
        // The filename is not checked, because only one file was requested.
        _mineNode.SetMissionXMLString(missionXMLString);
        OpenMissionScreen();
    }

    /// <summary>
    /// This pushes MissionLaunch as a Battle using the node's mission XML, level and target power.
    /// It also uses the region's energy cost for this node and the region's last used team.
    /// </summary>
    protected virtual void OpenMissionScreen()
    {
        ScreenDirector.Director.PushScreenWithKey("MissionLaunch", delegate (ScreenController controller)
        {
            var missionLaunchController = controller as MissionLaunchScreenController;
            missionLaunchController.SetTargetPowerScore(_mineNode.TargetPowerScore());
            missionLaunchController.Initialize(MissionType.Battle,
                ClientAccountData.BusyContext.RiftExploreMission,
                _mineNode.missionXML,
                _mineNode.ItemDropsType(),
                null, // XP Bar Hero ID
                _mineNode.nodeLevel, // Mission Level
                true,
                _mineRegion.EnergyCostForNodeKey(_mineNode.nodeKey),
                _mineRegion.lastUsedTeam,
                null,
                false,
                delegate (bool missionLaunchSuccess, MissionLaunchScreenResult missionLaunchResponse)
                {
                    // The battle begins only when the launch succeeded and the node's owner region
                    // is still active. A failure with an empty reason string shows nothing.
                    if (missionLaunchSuccess && ClientAccountData.LocalPlayer.worldMap.GetActiveRegionForID(_mineNode.ownerRegionID) != null)
                    {
                        if (_mineNode == null)
                        {
                            return;
                        }
                        BeginBattle(missionLaunchResponse);
                    }
                    else if (missionLaunchResponse.confirmFailReasonStr != string.Empty)
                    {
                        BasicDialogPresenter.PresentDefaultBasicDialog("error", missionLaunchResponse.confirmFailReasonStr);
                        RxLog.Error("RiftNodeController got a failed mission launch", 
                            RxLog.ReportingMethod.LocalAndRemote,
                            new Dictionary<string, string> { { "confirmFailReasonStr", missionLaunchResponse.confirmFailReasonStr } });
                    }
                },
                false);
            // These "gemmine" quest and tutorial signals fire once the screen is configured,
            // before the player launches or cancels.
            ClientAccountData.LocalPlayer.questManager.CheckAndScoreLocalObjective(RxQuest_ObjectiveType.OnCodeSignal, "gemmine");
            TutorialManager.Instance.CountCodeSignal("gemmine");
        });
    }

    /// <summary>
    /// This sends the begin request with the heroes and airship chosen on the launch screen. Combat
    /// starts only on a successful server response.
    /// </summary>
    private void BeginBattle(MissionLaunchScreenResult missionLaunchResponse)
    {
        var request = new RxMission_BeginNodeMissionRequest
        {
            regionID = _mineRegion.regionID,
            nodeID = _mineNode.nodeID,
            characterIDs = missionLaunchResponse.selectedHeroIDs,
            airshipID = missionLaunchResponse.selectedAirshipID,
        };

        CommsManager.Instance.RequestServerResponse(request, delegate (bool receivedResponse, RxMission_BeginNodeMissionResponse response)
        {
            if (receivedResponse)
            {
                if (response.success)
                {
                    var missionName = "Gem Mine: " + ClientAccountData.LocalPlayer.AccountName + " vs Defenders";

                    // The combat is tagged MineDefense, although the launch screen was set up as
                    // Battle. Its completion callback pops the top screen.
                    ClientAccountData.LocalPlayer.MissionManager.BeginCombat(response.missionInfo, missionName, missionLaunchResponse.visualize, missionLaunchResponse.lastStageAttackOrder,
                        () => ScreenDirector.Director.PopScreen(), -1, MissionType.MineDefense);
                }
                else
                {
                    BasicDialogPresenter.PresentBasicConnectionErrorDialog(response.failReasonStr, true);
                    RxLog.Error("RiftNodeController got a failed RxMission_BeginNodeMissionResponse", 
                        RxLog.ReportingMethod.LocalAndRemote, 
                        new Dictionary<string, string> { { "failReasonStr", response.failReasonStr } });
                }
            }
            else
            {
                // When no response arrives, a generic localized server-failure message is shown
                // instead of a server reason.
                BasicDialogPresenter.PresentBasicConnectionErrorDialog(LoginManager.ConditionallyLocalizeFailMessage("errormessage_serverfailedrespond"), true);
            }
        });
    }

    /// <summary>
    /// defenderIDs holds heroes and the airship in one list, so each id is tested with
    /// getAirshipByID. The first id that resolves to an airship is chosen.
    /// </summary>
    private void OnChooseDefenders()
    {
        var airshipID = new RxGukey();
        foreach (var guid in _mineNode.defenderIDs)
        {
            var airship = ClientAccountData.LocalPlayer.getAirshipByID(guid);
            if (airship != null)
            {
                airshipID = guid;
                break;
            }
        }
        // If no stored defender is an airship, the first airship free for RiftExploreMission is
        // used instead.
        if (airshipID == default(RxGukey))
        {
            airshipID = ClientAccountData.LocalPlayer.firstAvailableAirshipID(ClientAccountData.BusyContext.RiftExploreMission);
        }

        if (airshipID == default(RxGukey))
        {
            BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString("no_available_airships_title"), GameDataManager.getLocalizedString("no_available_airships_text"));
            return;
        }

        // The defense screen gets an empty MissionXML with only TeamSize set: the "max_team_size"
        // game def, or 4 if it is missing.
        MissionXML defenseXML = new MissionXML();
        defenseXML.TeamSize = GameDataManager.gameDefs.GetInt("max_team_size", 4);

        ScreenDirector.Director.PushScreenWithKey("MissionLaunch", delegate (ScreenController controller)
        {
            var missionLaunchController = controller as MissionLaunchScreenController;
            missionLaunchController.SetTargetPowerScore(_mineNode.TargetPowerScore());
            // The current defenders are passed where the attack path passes lastUsedTeam, so the
            // existing defense is offered as the team.
            missionLaunchController.Initialize(MissionType.MineDefense,
                ClientAccountData.BusyContext.RiftExploreMission,
                defenseXML,
                _mineNode.ItemDropsType(),
                null, // XP Bar Hero ID
                _mineNode.nodeLevel, // Mission Level

                true,
                _mineRegion.EnergyCostForNodeKey(_mineNode.nodeKey),
                _mineNode.defenderIDs,
                null,
                false,
                delegate (bool missionLaunchSuccess, MissionLaunchScreenResult missionLaunchResponse)
                {
                    if (missionLaunchSuccess)
                    {
                        if (_mineNode == null)
                        {
                            return;
                        }
                        var request = new RxWorldMap_UpdateMineDefendersRequest();
                        request.nodeID = _mineNode.nodeID;
                        request.defenders = missionLaunchResponse.selectedHeroIDs;
                        request.airshipID = missionLaunchResponse.selectedAirshipID;

                        CommsManager.Instance.RequestServerResponse(request, delegate (bool success, RxWorldMap_UpdateMineDefendersResponse response)
                        {
                            if (success)
                            {
                                if (response.success)
                                {
                                    ScreenDirector.Director.PopScreen();
                                    // For example, three chosen heroes give a stored list of four
                                    // ids with the airship last. An empty selection stores an
                                    // empty list without the airship.
                                    List<RxGukey> defendersParty = new List<RxGukey>(missionLaunchResponse.selectedHeroIDs);
                                    if (missionLaunchResponse.selectedHeroIDs.Count > 0)
                                    {
                                        // Add the airship too
                                        defendersParty.Add(missionLaunchResponse.selectedAirshipID);
                                    }

                                    _mineNode.defenderIDs = defendersParty;
                                    // The node's raid timer is replaced with the task returned by
                                    // the server.
                                    _mineNode.raidedTask = new RxTimedTask(response.raidTask);
                                }
                                else
                                {
                                    BasicDialogPresenter.PresentBasicConnectionErrorDialog(response.failReasonStr, true);
                                    RxLog.Warning("MineNodeController got a failed RxWorldMap_UpdateDefendersRequest " + response.failReasonStr);
                                }
                            }
                            else
                            {
                                //connection problem
                                BasicDialogPresenter.PresentBasicConnectionErrorDialog("", true);
                            }
                        });
                    }
                    else
                    {
                        Debug.LogError("MineNodeController got a failed update");
                    }
                },
                false);
            ClientAccountData.LocalPlayer.questManager.CheckAndScoreLocalObjective(RxQuest_ObjectiveType.OnCodeSignal, "gemmine");
            TutorialManager.Instance.CountCodeSignal("gemmine");
        });
    }

    /// <summary>
    /// A successful claim opens ItemRewardDialog. The node's collection time is updated inside that
    /// dialog's setup callback.
    /// </summary>
    private void OnClaimRewards()
    {
        var request = new RxWorldMap_ClaimGemNodeRewardsRequest
        {
            nodeID = _mineNode.nodeID
        };

        CommsManager.Instance.RequestServerResponse(request, delegate (bool success, RxWorldMap_ClaimGemNodeRewardsResponse response)
        {
            if (success)
            {
                if (response.success)
                {
                    ScreenDirector.Director.PushDialogWithKey("ItemRewardDialog", delegate (ScreenDialogController controller)
                    {
                        var itemDialog = controller as ItemRewardDialog;
                        itemDialog.show(response.rewards, true, false, true);
                        _mineNode.CollectRewards(response.lastCollectionTime);
                    });
                }
                else
                {
                    // A server-side refusal is only logged as a warning, and no dialog is shown.
                    RxLog.Warning("claim gem node failed: " + response.failReasonStr);
                }
            }
            else
            {
                BasicDialogPresenter.PresentBasicConnectionErrorDialog("Claim Gem Node Failed", true);
            }
        });
    }

    /// <summary>
    /// Uncollected yields always come first. Otherwise an action runs only when the region has no
    /// expiration task or it has not yet completed. Enemy-owned nodes lead to an attack,
    /// player-owned nodes to defender selection, and other states do nothing.
    /// </summary>
    public override void onButtonClicked()
    {
        if (_region != null && _mineNode != null)
        {
            if (_mineNode.NumberOfYields() > 0)
            {
                OnClaimRewards();
            }
            else if (_mineRegion.expirationTask == null || _mineRegion.expirationTask.CompleteDate() > ClientTime.CurrentTime())
            {
                switch (_mineNode.mineState)
                {
                    case RxWorldMap_ServerMineNodeState.MineNodeStateOwnedByEnemy:
                        CheckRequirements();
                        break;

                    case RxWorldMap_ServerMineNodeState.MineNodeStateOwnedByPlayer:
                        OnChooseDefenders();
                        break;

                    default:
                        break;
                }
            }
        }
        else
        {
            RxLog.Warning("Missing region for controller", RxLog.ReportingMethod.LocalOnly);
        }
    }

    /// <summary>
    /// If the unlock difficulty is already complete, the "inactive" dialog is shown. Otherwise the
    /// story region's localized title, looked up in storyRegionData with an empty default, is
    /// inserted into the defeat-to-unlock message.
    /// </summary>
    public void OnShowUnlockReqs()
    {
        var storyKeyUnlock = GameDataManager.gameDefs.GetString("mines_region_unlockedStoryKey");
        StoryRegion region = ClientAccountData.LocalPlayer.worldMap.GetStoryRegionForKey(storyKeyUnlock);
        if (region != null)
        {
            var difficultyToComplete = GameDataManager.gameDefs.GetString("mines_region_unlockedStoryDiff");
            if (region.completedDifficulties.Contains(difficultyToComplete))
            {
                BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString("worldmap_mine_title"), GameDataManager.getLocalizedString("worldmap_mine_inactive"));
                return;
            }
        }
        var storyName = GameDataManager.getLocalizedString(GameDataManager.storyRegionData[storyKeyUnlock].GetStringWithDefault("title", string.Empty));
        BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString("worldmap_mine_locked"), GameDataManager.getLocalizedString("worldmap_temple_defeat_to_unlock", storyName));
    }
}
