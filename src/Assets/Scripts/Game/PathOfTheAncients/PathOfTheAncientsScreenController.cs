/*
 * Builds the path screen as a left-to-right strip of node visuals, one per CSV row of the player's
 * current path, and updates them from the server's path state. BeginScreen reads layout and reset
 * settings from game defs and registers message listeners. It then either uses the cached
 * LocalPlayer.pathOfTheAncientsData or asks the server for fresh state. State flows through
 * LoadPath, which destroys and rebuilds the visuals and the phase order, and then Refresh, which
 * sets each node's checked, locked and clickable flags and the progress widgets. Node clicks
 * launch a battle or a checkpoint reload, and reset buttons send reset requests. Each successful
 * server reply replaces the shared path data object and re-runs Refresh.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.MissionLaunch;
using Engine.Network;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Assets.Scripts.Game.PathOfTheAncients {
  public class PathOfTheAncientsScreenController : ScreenController {
    [RequiredForScreen] public HorizontalLayoutGroup baseLayoutGroup; // base view based on the assumption that we want to read in a path from left to right
    [RequiredForScreen] public ScrollRect scrollview;
    /// <summary>
    /// LoadPath clones these templates with Instantiate, choosing one per row by phaseType. It then
    /// calls GetComponent&lt;PathOfTheAncientsNodeVis&gt; on the clone, so each node template needs
    /// that component.
    /// </summary>
    [RequiredForScreen] public PathOfTheAncientsCheckpointNodeVis checkpointTemplate;
    [RequiredForScreen] public PathOfTheAncientsStandardNodeVis standardTemplate;
    [RequiredForScreen] public PathOfTheAncientsSurvivalNodeVis survivalTemplate;
    [RequiredForScreen] public PathOfTheAncientsSplitNodeVis splitTemplate;
    [RequiredForScreen] public PathOfTheAncientsSplitNodeGroupVis splitGroupTemplate;
    /// <summary>
    /// These fields lack RequiredForScreen, and most uses go through NonNull or NullSafeSetActive,
    /// so the screen runs when they are left unassigned.
    /// </summary>
    public RewardItemVis nextRewardVis;
    public Button resetButton;
    public TextMeshProUGUI resetButtonLabel;
    public Button resetLastCheckpointButton;
    public TextMeshProUGUI timeRemainingText;
    public Slider checkpointProgress;
    public TextMeshProUGUI checkpointProgressText;
    public TextMeshProUGUI inactiveText;

    enum Alignment {
      Left,
      Right,
      Center
    }

    /// <summary>
    /// Holds one visual per row of _pathRowData in row order, including split nodes that are
    /// parented inside a group. Refresh walks this list by index. An empty list is how BeginScreen
    /// and RequestState decide that LoadPath must run instead of Refresh.
    /// </summary>
    List<PathOfTheAncientsNodeVis> _nodes = new List<PathOfTheAncientsNodeVis>();
    /// <summary>
    /// Holds one group per distinct pair of phaseID and subPhaseID among split rows. LoadPath
    /// searches it to place each split node and destroys it along with the nodes.
    /// </summary>
    List<PathOfTheAncientsSplitNodeGroupVis> _splitGroups = new List<PathOfTheAncientsSplitNodeGroupVis>();
    /// <summary>
    /// Holds the rows of the loaded path. It stays null until LoadPath runs with a non-empty path
    /// ID, and Refresh checks for that null before reading it.
    /// </summary>
    List<CSVDataRow> _pathRowData;
    /// <summary>
    /// Holds the path's phase IDs in first-seen order plus a trailing "complete". A phase's
    /// position in this list is its progress order, as returned by FindPhaseIndex.
    /// </summary>
    List<string> _phaseIDs = new List<string>();
    /// <summary>
    /// Maps each hero to the latest health fraction reported in the player's node data. The same
    /// dictionary is handed to the mission launch screen and to BeginCombat.
    /// </summary>
    Dictionary<RxGukey, float> _characterHealthFractions = new Dictionary<RxGukey, float>();
    Messages.reward.RxReward_RewardDefinition _pendingRewards; // loot that we collected finishing a battle, shown once the screen appears

    /// <summary>
    /// Counts the remaining Update calls that should run the auto-scroll. LoadPath sets it to 2 and
    /// Update decrements it every frame.
    /// </summary>
    int _scrollCounter;
    /// <summary>
    /// Points to the checkpoint node of the phase directly before the current one. Refresh resets
    /// it to null and recomputes it, and Update scrolls to it.
    /// </summary>
    PathOfTheAncientsNodeVis _lastCheckpointNode;
    /// <summary>
    /// Points to the first checkpoint node in a phase after the current one. Refresh uses it to
    /// show that checkpoint's first reward.
    /// </summary>
    PathOfTheAncientsNodeVis _nextCheckpointNode;

    /// <summary>
    /// Holds the alignments read from game defs in BeginScreen. They decide which edge or centre of
    /// the target node lines up with which edge or centre of the viewport.
    /// </summary>
    PathOfTheAncientsScreenController.Alignment targetAlignment;
    PathOfTheAncientsScreenController.Alignment viewAlignment;
    bool isResetEnabled;
    bool isResetLastCheckpointButtonEnabled;
    bool isResetCheckpointNodeEnabled;
    /// <summary>
    /// Caches the player's rank, which Refresh sets. It picks the node level column at launch and
    /// gates the rank-up reset.
    /// </summary>
    int currentPOTARank;

    public override void BeginScreen() {
      base.BeginScreen();

      string targetAlignString = GameDataManager.gameDefs.GetString("conquest_scroll_target_alignment");
      string viewAlignString = GameDataManager.gameDefs.GetString("conquest_scroll_view_alignment");

      // Enum.Parse is case-sensitive here and throws if the def string is not exactly Left, Right
      // or Center.
      targetAlignment = (PathOfTheAncientsScreenController.Alignment)Enum.Parse(typeof(PathOfTheAncientsScreenController.Alignment), targetAlignString);
      viewAlignment = (PathOfTheAncientsScreenController.Alignment)Enum.Parse(typeof(PathOfTheAncientsScreenController.Alignment), viewAlignString);
      isResetEnabled = GameDataManager.gameDefs.GetBool("conquest_reset_enabled");
      isResetLastCheckpointButtonEnabled = GameDataManager.gameDefs.GetBool("conquest_reset_checkpoint_button_enabled");
      // The explicit false is the value used when this def is absent.
      isResetCheckpointNodeEnabled = GameDataManager.gameDefs.GetBool("conquest_reset_checkpoint_node_enabled", false);

      EventManager.addListener<PathOfTheAncientsNodeClickedMessage>(OnPathNodeClickedMessage);
      CommsManager.Instance.AddServerMessageListener<Messages.pathoftheancients.RxPathOfTheAncients_RewardMessage>(OnRewardMessage);

      // These widgets stay hidden until Refresh has computed values for them.
      nextRewardVis.NullSafeSetActive(false);

      checkpointProgress.NullSafeSetActive(false);
      checkpointProgressText.NullSafeSetActive(false);

      if (resetButton.NonNull()) {
        resetButton.onClick.AddListener(OnResetButtonClicked);
      }

      if (resetLastCheckpointButton.NonNull()) {
        resetLastCheckpointButton.NullSafeSetActive(false);
        // The button starts hidden. Refresh later decides its visibility and whether it is
        // interactable.
        resetLastCheckpointButton.onClick.AddListener(OnResetLastCheckpointButtonClicked);
      }

      // When no path data is cached yet, the server is asked. RequestState(true) also registers
      // the refresh listener once state arrives.
      if (ClientAccountData.LocalPlayer.pathOfTheAncientsData == null) {
        RequestState(true);
      } else {
        // The cached state is reused only while the path's schedule row has an active timespan.
        // Otherwise it may be stale, so it is requested again.
        bool anyValidEvents = false;
        string currentPathID = ClientAccountData.LocalPlayer.pathOfTheAncientsData.GetCurrentPathID();
        // An empty path ID skips the schedule lookup. anyValidEvents stays false and fresh state
        // is requested.
        if (currentPathID.Length > 0) {
          CSVDataRow scheduleRow = GameDataManager.pathOfTheAncientsScheduleData[currentPathID];
          // activeTimespan is a comma-separated list. For "a,b", now needs to fall inside either a
          // or b, and the loop stops at the first match.
          string[] timespans = scheduleRow.GetStringWithDefault("activeTimespan").Split(',');
          DateTime now = ClientTime.CurrentTime();
          foreach (string timespan in timespans) {
            if (GameDataManager.IsTimeWithinTimespan(now, timespan)) {
              anyValidEvents = true;
              break;
            }
          }
        }
        
        if (anyValidEvents) {
          BuildCharacterHealthFractions();
          if (_nodes.Count == 0) {
            LoadPath(ClientAccountData.LocalPlayer.pathOfTheAncientsData.GetCurrentPathID());
          } else {
            Refresh();
          }
          // The listener is added here only on the cached-state branch, because the other branches
          // add it inside RequestState after a successful reply.
          CommsManager.Instance.AddServerMessageListener<Messages.pathoftheancients.RxPathOfTheAncients_RefreshStateResponse>(OnRefreshStateMessage);
        } else {
          RequestState(true);
        }
      }
    }

    public override void EndScreen() {
      base.EndScreen();
      // The listeners removed here mirror those added on open. Without this, server pushes would
      // keep reaching a closed screen.
      EventManager.removeListener<PathOfTheAncientsNodeClickedMessage>(OnPathNodeClickedMessage);
      CommsManager.Instance.RemoveServerMessageListener<Messages.pathoftheancients.RxPathOfTheAncients_RefreshStateResponse>(OnRefreshStateMessage);
    }

    public void ShowHelp() {
      ScreenDirector.Director.PushDialogWithKey("POTAHelp");
    }

    public override void ScreenDidAppear() {
      base.ScreenDidAppear();

      // Rewards stored by OnRewardMessage are shown in a dialog once the screen is visible. The
      // field is cleared inside the push callback, after show has received it.
      if (_pendingRewards != null) {
        ScreenDirector.Director.PushDialogWithKey("ItemRewardDialog", (sdc) => {
          (sdc as ItemRewardDialog).show(_pendingRewards, true, true, false);
          _pendingRewards = null;
        });
      }
    }

    /// <summary>
    /// Each frame refreshes the countdown to the end of the active timespan and, for a short time
    /// after a path load, re-applies the scroll to the last checkpoint.
    /// </summary>
    void Update() {
      if (timeRemainingText.NonNull()) {
        // The text is hidden first and shown again only when a timespan contains now. Once the
        // event window closes, the countdown disappears on the next frame.
        timeRemainingText.NullSafeSetActive(false);

        PathOfTheAncientsData pathData = ClientAccountData.LocalPlayer.pathOfTheAncientsData;
        if (pathData.NonNull()) {
          string currentPathID = ClientAccountData.LocalPlayer.pathOfTheAncientsData.GetCurrentPathID();
          if (currentPathID.Length > 0) {
            CSVDataRow scheduleRow = GameDataManager.pathOfTheAncientsScheduleData[currentPathID];
            string[] timespans = scheduleRow.GetStringWithDefault("activeTimespan").Split(',');
            DateTime now = ClientTime.CurrentTime();
            foreach (string timespan in timespans) {
              if (GameDataManager.IsTimeWithinTimespan(now, timespan)) {
                // The countdown is measured to the end of the first timespan that contains now,
                // not to the end of the whole schedule.
                DateTime timespanEnd = GameDataManager.GetNextTimespanEnd(now, timespan);
                TimeSpan timeToEnd = timespanEnd - now;

                timeRemainingText.text = GameDataManager.getLocalizedString("pota_time_remaining", TimeTools.GetPrettyStringForTime(timeToEnd));
                timeRemainingText.NullSafeSetActive(true);
                break;
              }
            }
          }
        }
      }

      // The post-decrement runs before the null check. With _scrollCounter at 2, the body runs on
      // two consecutive frames (2 and 1), then the counter goes negative and the condition stays
      // false until LoadPath sets it again.
      if (_scrollCounter-- > 0 && _lastCheckpointNode.NonNull()) {
        float offset = 0f;
        // When both alignments are Left, the target moves in by one layout spacing, so the gap
        // before the checkpoint shows. When both are Right, it moves the other way. Otherwise no
        // offset is added.
        if (targetAlignment == Alignment.Left && viewAlignment == Alignment.Left) {
          offset = -baseLayoutGroup.spacing;
        } else if (targetAlignment == Alignment.Right && viewAlignment == Alignment.Right) {
          offset = baseLayoutGroup.spacing;
        }

        ScrollToTarget(scrollview, baseLayoutGroup.transform as RectTransform, _lastCheckpointNode.transform as RectTransform, offset, viewAlignment, targetAlignment);
      }
    }

    /// <summary>
    /// Sets the horizontal normalized position so the chosen point of the target sits at the chosen
    /// point of the viewport. Example: content 2000 wide, viewport 500, so scrollSpace is 1500.
    /// With startPos 0, target 900, target rect.x -50 and width 100, and Center for both
    /// alignments: targetOffset = 900 - 50 + 50 = 900, viewOffset = 250, and the distance is 650.
    /// That gives 650 / 1500 ≈ 0.433.
    /// </summary>
    static void ScrollToTarget(ScrollRect viewRect, RectTransform contentTransform, RectTransform targetTransform, float offset, Alignment viewAlignment, Alignment targetAlignment) {
      // From https://stackoverflow.com/a/40161083
      RectTransform viewTransform = viewRect.transform as RectTransform;
      // Both world positions are converted into the viewport's local space, so their x values can
      // be subtracted in one frame of reference.
      Vector2 cachedAnchoredPosition = contentTransform.position;
      float startPos = viewTransform.InverseTransformPoint(cachedAnchoredPosition).x;
      Vector2 cachedAnchoredPosition2 = targetTransform.position;
      float target = viewTransform.InverseTransformPoint(cachedAnchoredPosition2).x;

      // When the content is not wider than the viewport, there is nothing to scroll and the
      // division below never runs with a zero or negative divisor.
      float scrollSpace = contentTransform.rect.width - viewTransform.rect.width;
      if (scrollSpace > 0f) {
        // the target location is based on the horizontal offset of the target's rect plus the given offset, then shifted by the target alignment
        float targetOffset = target + targetTransform.rect.x + offset;
        switch (targetAlignment) {
          case Alignment.Left:
            break;
          case Alignment.Right:
            targetOffset += targetTransform.rect.width;
            break;
          case Alignment.Center:
            targetOffset += 0.5f * targetTransform.rect.width;
            break;
        }

        // within the viewport determine where the desired targetAlignment should appear
        float viewOffset = 0f;
        switch (viewAlignment) {
          case Alignment.Left:
            break;
          case Alignment.Right:
            viewOffset += viewTransform.rect.width;
            break;
          case Alignment.Center:
            viewOffset += 0.5f * viewTransform.rect.width;
            break;
        }

        // desired scrollbar position in absolute term
        float scrollAbsPosition = targetOffset - viewOffset;

        // how far should the view scroll in absolute terms to place the absolute target in the desired location along the view
        float absoluteDistanceForTargetLocationToMove = scrollAbsPosition - startPos;
        
        // convert from absolute pixels to normalized percent position
        float relToScrollbarPosition = absoluteDistanceForTargetLocationToMove / scrollSpace;

        // The result is clamped to 0..1, so targets near either end scroll to that end instead of
        // past it.
        viewRect.horizontalNormalizedPosition = Math.Min(Math.Max(relToScrollbarPosition , 0), 1);
      }
    }

    void OnRefreshStateMessage(Messages.pathoftheancients.RxPathOfTheAncients_RefreshStateResponse resp) {
      PathOfTheAncientsData pathData = ClientAccountData.LocalPlayer.pathOfTheAncientsData;
      // The old path ID is read before the data object is replaced, so a path change can be
      // detected after the new state is applied.
      string originalPathID = pathData.GetCurrentPathID();

      // The reply never updates the old data object. A new PathOfTheAncientsData replaces the one
      // on LocalPlayer, so later reads see only server state.
      pathData = new PathOfTheAncientsData();
      ClientAccountData.LocalPlayer.pathOfTheAncientsData = pathData;

      pathData.setPlayerData(resp.playerData);

      if (originalPathID != pathData.GetCurrentPathID()) {
        // LoadPath rebuilds the nodes and runs Refresh itself. Refresh runs again below once
        // health fractions are rebuilt.
        LoadPath(pathData.GetCurrentPathID());
      }

      BuildCharacterHealthFractions();

      // The chat completion event is sent on every refresh reply whose current phase type is
      // complete on a non-empty path.
      if (pathData.GetCurrentPathID().Length > 0 && pathData.GetCurrentPhaseType() == Messages.pathoftheancients.RxPathOfTheAncients_PhaseType.complete) {
        ChatSpecialEvent specialEvent = ChatSpecialEvent.FactorySpecialEventForConquestCompletion(ClientAccountData.LocalPlayer.AccountName, ClientAccountData.LocalPlayer.RumplayerGukey.ToString());
        ClientAccountData.LocalPlayer.ChatManager.SendSpecialEventToAllChats(specialEvent);
      }

      Refresh();
    }

    /// <summary>
    /// Recomputes every node's state from the player's current phase. Nodes in earlier phases, and
    /// the checkpoint of the current phase, are checked and unlocked. Current-phase nodes are
    /// clickable unless completed, with survival nodes also required to follow the row order. Later
    /// phases stay locked. It also updates the checkpoint counts, the next-reward preview and the
    /// reset buttons.
    /// </summary>
    void Refresh() {
      PathOfTheAncientsData pathData = ClientAccountData.LocalPlayer.pathOfTheAncientsData;

      string currentPathID = pathData.GetCurrentPathID();
      bool validPath = currentPathID.NonNull() && currentPathID.Length > 0;
      resetButton.NullSafeSetActive(validPath && isResetEnabled);
      resetLastCheckpointButton.NullSafeSetActive(validPath && isResetLastCheckpointButtonEnabled);
      inactiveText.NullSafeSetActive(!validPath);

      // This is cleared before the loop, so it is non-null afterwards only when a checkpoint
      // exists exactly one phase back.
      _lastCheckpointNode = null;

      string currentPhaseID = pathData.GetCurrentPhaseID();
      // An ID not in _phaseIDs maps to _phaseIDs.Count. Every loaded node then compares as an
      // earlier phase.
      int currentPhaseIndex = FindPhaseIndex(currentPhaseID);
      // Collects the current phase's rows in file order. The survival branch uses this order to
      // find which node follows the last one the player finished.
      List<CSVDataRow> currentPhaseData = new List<CSVDataRow>();
      if (_pathRowData != null) {
        for (int i = 0; i < _pathRowData.Count; i++) {
          string phaseID = _pathRowData[i].GetStringWithDefault("phaseID");
          if (phaseID == currentPhaseID) {
            currentPhaseData.Add(_pathRowData[i]);
          }
        }
      }

      _nextCheckpointNode = null;

      int totalCheckpoints = 0;
      int checkedCheckpoints = 0;

      currentPOTARank = pathData.GetCurrentRank();

      for (int vi = 0; vi < _nodes.Count; vi++) {
        CSVDataRow nodeData = _nodes[vi].GetCSVDataRow();
        string nodePhaseID = nodeData.GetStringWithDefault("phaseID");
        int nodePhaseIndex = FindPhaseIndex(nodePhaseID);
        string phaseTypeString = nodeData.GetStringWithDefault("phaseType", "standard");
        // A missing phaseType is treated as standard. A string that is not an enum member makes
        // Enum.Parse throw.
        Messages.pathoftheancients.RxPathOfTheAncients_PhaseType phaseType = (Messages.pathoftheancients.RxPathOfTheAncients_PhaseType)Enum.Parse(typeof(Messages.pathoftheancients.RxPathOfTheAncients_PhaseType), phaseTypeString);
        if (phaseType == Messages.pathoftheancients.RxPathOfTheAncients_PhaseType.checkpoint) {
          totalCheckpoints++;
        }

        // Every node starts locked, unchecked and not clickable. The branches below only loosen
        // these flags, so a node no rule matches stays locked.
        _nodes[vi].SetClickable(false);
        _nodes[vi].SetChecked(false);
        _nodes[vi].SetLocked(true);

        // A checkpoint in the current phase counts as reached, so it is checked and included in
        // checkedCheckpoints along with all nodes of earlier phases.
        if (nodePhaseIndex < currentPhaseIndex || (nodePhaseIndex == currentPhaseIndex && phaseType == Messages.pathoftheancients.RxPathOfTheAncients_PhaseType.checkpoint)) {
          if (phaseType == Messages.pathoftheancients.RxPathOfTheAncients_PhaseType.checkpoint) {
            checkedCheckpoints++;
          }

          _nodes[vi].SetChecked(true);
          _nodes[vi].SetLocked(false);

          // Only a checkpoint one phase before the current one is clickable, and only when the
          // checkpoint-node reset def is on. It also becomes the auto-scroll target.
          if (nodePhaseIndex == (currentPhaseIndex - 1) && phaseType == Messages.pathoftheancients.RxPathOfTheAncients_PhaseType.checkpoint) {
            _nodes[vi].SetClickable(isResetCheckpointNodeEnabled);
            _lastCheckpointNode = _nodes[vi];
          }
        } else { // this phase and later
          // Nodes in the current or a later phase start unchecked. Only the current phase is
          // examined further.
          _nodes[vi].SetChecked(false);
          if (nodePhaseIndex == currentPhaseIndex) { // current phase
            bool nodeComplete = false;
            string localNodeID = nodeData.GetStringWithDefault("nodeID", "node1");
            // Player node data identifies nodes as phaseID|nodeID, so the global form is compared.
            // A row without nodeID defaults to node1.
            string globalNodeID = BuildGlobalNodeID(currentPhaseID, localNodeID);
            foreach (Messages.pathoftheancients.RxPathOfTheAncients_NodeData playerNodeData in pathData.GetNodeData()) {
              if (playerNodeData.nodeID == globalNodeID && playerNodeData.complete) {
                nodeComplete = true;
              }
            }

            _nodes[vi].SetChecked(nodeComplete);
            if (nodeComplete) {
              _nodes[vi].SetClickable(false);
              _nodes[vi].SetLocked(false);
            } else if (phaseType != Messages.pathoftheancients.RxPathOfTheAncients_PhaseType.survival) { // In most situations, you can always click the next node, not already completed
              _nodes[vi].SetClickable(true);
              _nodes[vi].SetLocked(false);
            } else if (pathData.GetNodeData().Count == 0) { // must ensure we check the chain up to the current node so we enforce the proper path when node order matters
              // With no completed nodes yet, only the first row of the current phase is eligible.
              // For rows node1, node2 and node3, only phase|node1 becomes clickable and unlocked.
              CSVDataRow firstNodeRow = currentPhaseData[0];
              string firstLocalNodeID = firstNodeRow.GetStringWithDefault("nodeID", "node1");
              string firstGlobalNodeID = BuildGlobalNodeID(currentPhaseID, firstLocalNodeID);
              bool isEligible = globalNodeID == firstGlobalNodeID;
              _nodes[vi].SetClickable(isEligible);
              _nodes[vi].SetLocked(!isEligible);
            } else {
              // Finds the player's last node entry among the phase rows and makes the next row
              // eligible. If the last entry is phase|node1, then node2 is eligible. If it is the
              // final row, or is not found, no survival node is eligible.
              bool isEligible = false;
              Messages.pathoftheancients.RxPathOfTheAncients_NodeData lastPlayerNodeData = pathData.GetNodeData()[pathData.GetNodeData().Count - 1];
              string lastPlayerNodeID = lastPlayerNodeData.nodeID;
              bool lastPlayerNodeIDFound = false;
              foreach (CSVDataRow nextNodeRow in currentPhaseData) {
                string nextLocalNodeID = nextNodeRow.GetStringWithDefault("nodeID", "node1");
                string nextGlobalNodeID = BuildGlobalNodeID(currentPhaseID, nextLocalNodeID);
                if (lastPlayerNodeIDFound) {
                  isEligible = globalNodeID == nextGlobalNodeID;
                  break;
                } else if (lastPlayerNodeID == nextGlobalNodeID) {
                  lastPlayerNodeIDFound = true;
                }
              }

              // A node that is not eligible keeps the locked state set at the top of the loop.
              _nodes[vi].SetClickable(isEligible);
              if (isEligible) {
                _nodes[vi].SetLocked(false);
              }
            }
          } else if (phaseType == Messages.pathoftheancients.RxPathOfTheAncients_PhaseType.checkpoint && _nextCheckpointNode.IsNull()) {
            // Because _nodes is in row order, this keeps the first checkpoint found after the
            // current phase.
            _nextCheckpointNode = _nodes[vi];
          }
        }
      }

      if (checkpointProgressText.NonNull()) {
        checkpointProgressText.NullSafeSetActive(true);
        // With no checkpoints at all, 0 < 0 is false, so the rank text is shown instead of a
        // count.
        if (checkedCheckpoints < totalCheckpoints) {
          checkpointProgressText.text = GameDataManager.getLocalizedString("pota_checkpoint_progress", checkedCheckpoints, totalCheckpoints);
        } else {
          checkpointProgressText.text = GameDataManager.getLocalizedString("pota_checkpoint_progress_all", currentPOTARank);
        }
      }

      if (checkpointProgress.NonNull()) {
        checkpointProgress.NullSafeSetActive(true);
        checkpointProgress.maxValue = totalCheckpoints;
        checkpointProgress.value = checkedCheckpoints;
      }
      
      if (resetLastCheckpointButton.NonNull()) {
        // The button can be pressed only when there is a checkpoint to return to and the player
        // has at least one node entry since it.
        resetLastCheckpointButton.interactable = _lastCheckpointNode != null && pathData.GetNodeData().Count > 0;
        resetLastCheckpointButton.NullSafeSetActive(true);
      }

      nextRewardVis.NullSafeSetActive(false);
      if (_nextCheckpointNode.NonNull() && nextRewardVis.NonNull()) {
        CSVDataRow nextNodeRow = _nextCheckpointNode.GetCSVDataRow();
        string nextNodeRewardString = nextNodeRow.GetStringWithDefault("rewards");
        List<RewardItem> nextNodeRewards = GameDataManager.getRewardItemPairsFromString(nextNodeRewardString);
        if (nextNodeRewards.Count > 0) {
          nextRewardVis.NullSafeSetActive(true);
          // Only the first reward of the next checkpoint is previewed, shown at level 1 with its
          // quantity.
          nextRewardVis.SetRewardByKey(nextNodeRewards[0].rewardItemKey, 1, nextNodeRewards[0].quantity, null);
        }
      }

      // Once every checkpoint is checked and the rank is below conquest_max_rank (default 1), the
      // reset button is relabelled for the next rank and shown, whatever conquest_reset_enabled
      // says.
      if (checkedCheckpoints >= totalCheckpoints && currentPOTARank < GameDataManager.gameDefs.GetInt("conquest_max_rank", 1)) {
        resetLastCheckpointButton.NullSafeSetActive(false);
        resetButtonLabel.text = GameDataManager.getLocalizedString("pota_reset_for_rank", currentPOTARank + 1);
        resetButton.NullSafeSetActive(true);
      }
    }

    /// <summary>
    /// Destroys all existing node and group visuals, then builds fresh ones for pathID and
    /// refreshes their state. Phase order is built before any node is created, because Refresh
    /// relies on it.
    /// </summary>
    void LoadPath(string pathID) {
      foreach (PathOfTheAncientsNodeVis node in _nodes) {
        node.gameObject.Destroy();
      }

      _nodes.Clear();

      foreach (PathOfTheAncientsSplitNodeGroupVis splitGroup in _splitGroups) {
        splitGroup.gameObject.Destroy();
      }

      _splitGroups.Clear();

      // An empty path ID leaves no visuals. Refresh still runs and shows the inactive text.
      if (pathID.Length > 0) {
        _pathRowData = GameDataManager.pathOfTheAncientsData[pathID];

        BuildPhaseIDs();

        for (int i = 0; i < _pathRowData.Count; i++) {
          CSVDataRow nodeRow = _pathRowData[i];
          string phaseTypeString = nodeRow.GetStringWithDefault("phaseType", "standard");
          Messages.pathoftheancients.RxPathOfTheAncients_PhaseType phaseType = (Messages.pathoftheancients.RxPathOfTheAncients_PhaseType)Enum.Parse(typeof(Messages.pathoftheancients.RxPathOfTheAncients_PhaseType), phaseTypeString);

          GameObject nodeVisObject;
          // Phase types without a case of their own, such as complete, fall to default and use the
          // standard template.
          switch (phaseType) {
            default:
            case Messages.pathoftheancients.RxPathOfTheAncients_PhaseType.standard:
              nodeVisObject = Instantiate(standardTemplate.gameObject);
              break;
            case Messages.pathoftheancients.RxPathOfTheAncients_PhaseType.survival:
              nodeVisObject = Instantiate(survivalTemplate.gameObject);
              break;
            case Messages.pathoftheancients.RxPathOfTheAncients_PhaseType.split:
              nodeVisObject = Instantiate(splitTemplate.gameObject);
              break;
            case Messages.pathoftheancients.RxPathOfTheAncients_PhaseType.checkpoint:
              nodeVisObject = Instantiate(checkpointTemplate.gameObject);
              break;
          }

          PathOfTheAncientsNodeVis nodeVis = nodeVisObject.GetComponent<PathOfTheAncientsNodeVis>();

          string phaseID = nodeRow.GetStringWithDefault("phaseID");
          string subPhaseID = nodeRow.GetStringWithDefault("subPhaseID", "subphase1");
          string localNodeID = nodeRow.GetStringWithDefault("nodeID", "node1");
          // The stored ID is phaseID|nodeID. It is the form that node click messages carry and the
          // form player node data uses.
          string globalNodeID = BuildGlobalNodeID(phaseID, localNodeID);
          nodeVis.SetNodeID(globalNodeID);
          nodeVis.SetCSVDataRow(nodeRow);

          if (phaseType == Messages.pathoftheancients.RxPathOfTheAncients_PhaseType.split) {
            // Check if a split group exists for this
            GameObject matchinSplitGroupObject = null;
            // Split rows sharing a phaseID and subPhaseID are collected into one group, found by
            // linear search, in the order the rows appear.
            foreach (PathOfTheAncientsSplitNodeGroupVis splitGroup in _splitGroups) {
              if (splitGroup.GetPhaseID() == phaseID && splitGroup.GetSubPhaseID() == subPhaseID) {
                matchinSplitGroupObject = splitGroup.gameObject;
                break;
              }
            }

            // If No matching split group, create one
            if (matchinSplitGroupObject.IsNull()) {
              matchinSplitGroupObject = Instantiate(splitGroupTemplate.gameObject);
              RectTransform splitGroupRectTrans = matchinSplitGroupObject.GetComponent<RectTransform>();
              // SetParent keeps world position by default, which can change localScale under a
              // scaled parent. The template's local scale is copied first and restored after
              // parenting.
              Vector3 origSplitGroupScale = new Vector3(splitGroupRectTrans.localScale.x, splitGroupRectTrans.localScale.y, splitGroupRectTrans.localScale.z);

              matchinSplitGroupObject.transform.SetParent(baseLayoutGroup.transform);
              matchinSplitGroupObject.transform.localScale = origSplitGroupScale;
              PathOfTheAncientsSplitNodeGroupVis splitGroup = matchinSplitGroupObject.GetComponent<PathOfTheAncientsSplitNodeGroupVis>();
              splitGroup.SetPhaseID(phaseID);
              splitGroup.SetSubPhaseID(subPhaseID);
              _splitGroups.Add(splitGroup);
            }

            // If matching split group found, add nodeVis to it by parenting it in heirarchy to split group layout group, so the parent class (group vis) is properly set
            if (matchinSplitGroupObject.NonNull()) {
              RectTransform nodeVisRectTrans = nodeVisObject.GetComponent<RectTransform>();
              Vector3 origNodeVisScale = new Vector3(nodeVisRectTrans.localScale.x, nodeVisRectTrans.localScale.y, nodeVisRectTrans.localScale.z);
              PathOfTheAncientsSplitNodeGroupVis splitGroup = matchinSplitGroupObject.GetComponent<PathOfTheAncientsSplitNodeGroupVis>();

              // Split nodes go inside the group's own layout group. Only the group itself is a
              // direct child of the base strip.
              nodeVisObject.transform.SetParent(splitGroup.baseLayoutGroup.transform);
              nodeVisObject.transform.localScale = origNodeVisScale;
            }
          } else {
            RectTransform nodeVisRectTrans = nodeVisObject.GetComponent<RectTransform>();
            Vector3 origNodeVisScale = new Vector3(nodeVisRectTrans.localScale.x, nodeVisRectTrans.localScale.y, nodeVisRectTrans.localScale.z);

            nodeVisObject.transform.SetParent(baseLayoutGroup.transform);
            nodeVisObject.transform.localScale = origNodeVisScale;
          }

          // Every node, grouped or not, is added to _nodes, so Refresh and the reset scroll index
          // it in row order.
          _nodes.Add(nodeVis);
        }
      }

      // Arms the auto-scroll for the next two Update calls.
      _scrollCounter = 2;

      Refresh();
    }

    /// <summary>
    /// Sends a state request and, when the reply reports success, replaces the cached path data,
    /// rebuilds health, and loads or refreshes the path. addListener controls whether
    /// OnRefreshStateMessage is registered afterwards, and later resets pass false so it is not
    /// registered again.
    /// </summary>
    void RequestState(bool addListener) {
      CommsManagerNetMessageResponse<Messages.pathoftheancients.RxPathOfTheAncients_RefreshStateResponse> respFunc = new CommsManagerNetMessageResponse<Messages.pathoftheancients.RxPathOfTheAncients_RefreshStateResponse>((bool success, Messages.pathoftheancients.RxPathOfTheAncients_RefreshStateResponse resp) => {
        // success covers delivery of the reply and resp.success covers the server's verdict. Both
        // must hold before the data is replaced.
        if (success && resp.success) {
          ClientAccountData.LocalPlayer.pathOfTheAncientsData = new PathOfTheAncientsData();
          ClientAccountData.LocalPlayer.pathOfTheAncientsData.setPlayerData(resp.playerData);
          BuildCharacterHealthFractions();
          if (_nodes.Count == 0) {
            LoadPath(ClientAccountData.LocalPlayer.pathOfTheAncientsData.GetCurrentPathID());
          } else {
            Refresh();
          }
          if (addListener) {
            CommsManager.Instance.AddServerMessageListener<Messages.pathoftheancients.RxPathOfTheAncients_RefreshStateResponse>(OnRefreshStateMessage);
          }
        } else {
          BasicDialogPresenter.PresentDefaultBasicDialog("pota_load_error_title", "pota_load_error_message", null, false);
        }
      });

      CommsManager.Instance.RequestServerResponse<Messages.pathoftheancients.RxPathOfTheAncients_RefreshStateResponse>(new Messages.pathoftheancients.RxPathOfTheAncients_StateRequest(), respFunc);
    }

    void OnPathNodeClickedMessage(PathOfTheAncientsNodeClickedMessage msg) {
      // Every row whose global ID matches the message is handled. The loop does not stop at the
      // first match.
      for (int vi = 0; vi < _pathRowData.Count; vi++) {
        CSVDataRow row = _pathRowData[vi];
        string phaseID = row.GetStringWithDefault("phaseID");
        string localNodeID = row.GetStringWithDefault("nodeID", "node1");
        string globalNodeID = BuildGlobalNodeID(phaseID, localNodeID);
        if (msg.nodeID == globalNodeID) {
          string phaseTypeString = row.GetStringWithDefault("phaseType", "standard");
          Messages.pathoftheancients.RxPathOfTheAncients_PhaseType rowType = (Messages.pathoftheancients.RxPathOfTheAncients_PhaseType)Enum.Parse(typeof(Messages.pathoftheancients.RxPathOfTheAncients_PhaseType), phaseTypeString);
          // A checkpoint click asks for confirmation and then asks the server to reload from that
          // checkpoint. Any other node type launches its mission.
          if (rowType == Messages.pathoftheancients.RxPathOfTheAncients_PhaseType.checkpoint) {
            // okay, ask the user if they are sure they want to reset
            string titleKey = row.GetStringWithDefault("nodeTitleStringID");
            string title = GameDataManager.getLocalizedString(titleKey);
            string checkpointMsg = GameDataManager.getLocalizedString("pota_reset_checkpoint_confirm_message", title);
            BasicDialogPresenter.PresentDefaultBasicDialog("pota_reset_checkpoint_confirm_title", checkpointMsg, (basicDialog) => {
              basicDialog.ConfirmButton.onClick.AddListener(() => {
                CommsManagerNetMessageResponse<Messages.pathoftheancients.RxPathOfTheAncients_LoadFromCheckpointResponse> respFunc = new CommsManagerNetMessageResponse<Messages.pathoftheancients.RxPathOfTheAncients_LoadFromCheckpointResponse>((bool receivedResponse, Messages.pathoftheancients.RxPathOfTheAncients_LoadFromCheckpointResponse response) => {
                  if (receivedResponse) {
                    if (response.success) {
                      // After a successful reload the whole state is fetched again, and Refresh
                      // redraws the nodes from it.
                      RequestState(false);
                    } else {
                      BasicDialogPresenter.PresentDefaultBasicDialog("pota_reset_checkpoint_error_title", "pota_reset_checkpoint_error_message", null, false);
                      RxLog.Error("PathOfTheAncientsScreenController got a failed RxPathOfTheAncients_LoadFromCheckpointResponse", RxLog.ReportingMethod.LocalAndRemote, new Dictionary<string, string>() { { "failReasonStr", response.failReasonStr } });
                    }
                  } else {
                    BasicDialogPresenter.PresentBasicConnectionErrorDialog();
                  }
                });

                CommsManager.Instance.RequestServerResponse<Messages.pathoftheancients.RxPathOfTheAncients_LoadFromCheckpointResponse>(new Messages.pathoftheancients.RxPathOfTheAncients_LoadFromCheckpointRequest(), respFunc);
              });
            }, true);
          } else {
            // load node mission
            GameDataManager.LoadMissionXMLs(new List<string>() {
                row.GetStringWithDefault("nodeMissionFilename", string.Empty)
            }, (string fileName, string xmlString) => {

              // The loaded XML text is deserialized here and also kept in xmlString, because the
              // battle reply needs it reattached to missionInfo.
              MissionXML missionXML = GameDataManager.genericXmlDeserializer.Load<MissionXML>(fileName, xmlString);

              ScreenDirector.Director.PushScreenWithKey("MissionLaunch", (ScreenController controller) => {
                MissionLaunchScreenController launchController = controller as MissionLaunchScreenController;
                string cost = row.GetStringWithDefault("cost");
                List<Messages.item.RxItem_ItemDefinition> costItems = GameDataManager.getItemPairsFromString(cost);
                // The cost must parse to exactly one item whose currencyKey is energy. Otherwise
                // an error is logged and the callback returns before Initialize.
                if (costItems.Count != 1) {
                  RxLog.Error("invalid cost string '" + cost + "' has mutiple currencies for node id '" + msg.nodeID + "'", RxLog.ReportingMethod.LocalAndRemote);
                  return;
                }
                Messages.item.RxItem_ItemDefinition itemPair = costItems[0];
                if (itemPair.currencyKey != "energy") {
                  RxLog.Error("invalid cost string '" + cost + "' currency id must be 'energy'", RxLog.ReportingMethod.LocalAndRemote);
                  return;
                }
                int energyCost = itemPair.quantity;

                // The perk value is a fraction removed from the cost. With cost 10 and perk 0.25
                // the cost is (int)(10 × 0.75) = 7, truncated. A perk of 1 or more makes the cost
                // 0.
                float potaCostReduce = ClientAccountData.LocalPlayer.perkManager.getPerkData(Messages.account.RxAccount_PerkType.POTACostReduce);
                if (potaCostReduce >= 1f) {
                  energyCost = 0;
                } else {
                  potaCostReduce = 1f - potaCostReduce;
                  energyCost = (int)(energyCost * potaCostReduce);
                }

                // The team key combines path and mission file. For pathID pota000 and file m1, it
                // is "pota-pota000 |m1". A missing pathID falls back to pota000.
                string lastUsedTeamID = "pota-" + row.GetStringWithDefault("pathID", "pota000") + " |" + row.GetStringWithDefault("nodeMissionFilename", string.Empty);
                LastUsedTeamData lastUsedHeroTeamData = LastUsedTeamManager.GetLastUsedTeam(lastUsedTeamID, true);

                // Ranks above 1 read the nodeLevelRank2 column instead of nodeLevel. Either column
                // defaults to 1.
                bool useNodeLevelRank2 = currentPOTARank > 1;
                string nodeLevelRow = useNodeLevelRank2 ? "nodeLevelRank2" : "nodeLevel";
                int nodeLevel = row.GetIntWithDefault(nodeLevelRow, 1);
                // The survival flag passed here is true only for survival rows. The result
                // callback receives the chosen heroes and airship when the player confirms.
                launchController.Initialize(MissionType.PathOfTheAncients, ClientAccountData.BusyContext.PathOfTheAncients, missionXML, String.Empty, row.GetStringWithDefault("nodeMissionFilename", null), nodeLevel, true, energyCost, lastUsedHeroTeamData.NonNull() ? lastUsedHeroTeamData.heroIDs : null, _characterHealthFractions, rowType == Messages.pathoftheancients.RxPathOfTheAncients_PhaseType.survival, (bool missionLaunchSuccess, MissionLaunchScreenResult missionLaunchResponse) => {
                  if (missionLaunchSuccess) {
                    CommsManagerNetMessageResponse<Messages.mission.RxMission_BeginPathOfTheAncientsBattleResponse> respFunc = new CommsManagerNetMessageResponse<Messages.mission.RxMission_BeginPathOfTheAncientsBattleResponse>((bool receivedResponse, Messages.mission.RxMission_BeginPathOfTheAncientsBattleResponse response) => {
                      if (receivedResponse) {
                        if (response.success) {
                          // The server's missionInfo gets the XML text loaded on the client
                          // attached before combat starts.
                          response.missionInfo.missionXMLString = xmlString;
                          // The heroes the server accepted are saved under the same key used
                          // above, so the next launch of this node preselects them.
                          LastUsedTeamManager.SetLastUsedTeam(lastUsedTeamID, response.missionInfo.ticket.characterIDs, true, true);
                          string combatInstanceName = $"POTA: {ClientAccountData.LocalPlayer.AccountName} at {GameDataManager.getLocalizedString(row.GetStringWithDefault("nodeTitleStringID"))}";
                          // When combat finishes, the callback pops the top screen.
                          ClientAccountData.LocalPlayer.MissionManager.BeginCombat(response.missionInfo, combatInstanceName, true, missionLaunchResponse.lastStageAttackOrder, () => {
                            ScreenDirector.Director.PopScreen();
                          }, nodeLevel, MissionType.PathOfTheAncients, _characterHealthFractions);
                        } else {
                          BasicDialogPresenter.PresentDefaultBasicDialog("pota_mission_launch_error_title", "pota_mission_launch_error_message", null, false);
                          RxLog.Error("PathOfTheAncientsScreenController got a failed RxMission_BeginPathOfTheAncientsBattleResponse", RxLog.ReportingMethod.LocalAndRemote, new Dictionary<string, string>() { { "failReasonStr", response.failReasonStr } });
                        }
                      } else {
                        BasicDialogPresenter.PresentBasicConnectionErrorDialog();
                      }
                    });

                    // The request names the node by its global ID and passes the selection made on
                    // the launch screen.
                    CommsManager.Instance.RequestServerResponse<Messages.mission.RxMission_BeginPathOfTheAncientsBattleResponse>(new Messages.mission.RxMission_BeginPathOfTheAncientsBattleRequest() {
                      nodeID = msg.nodeID,
                      characterIDs = missionLaunchResponse.selectedHeroIDs,
                      airshipID = missionLaunchResponse.selectedAirshipID
                    }, respFunc);
                  }
                }, false);
              });
            });
          }
        }
      }
    }

    void OnRewardMessage(Messages.pathoftheancients.RxPathOfTheAncients_RewardMessage message) {
      // A second message before the screen appears replaces the earlier rewards rather than
      // merging with them.
      _pendingRewards = message.rewards; // store this and handle in a screenDidAppear
    }

    /// <summary>
    /// Joins the two parts with a pipe. Phase p2 and node node3 give "p2|node3".
    /// </summary>
    static string BuildGlobalNodeID(string phaseID, string localNodeID) {
      return $"{phaseID}|{localNodeID}";
    }

    /// <summary>
    /// Returns the first index of phaseID in _phaseIDs, or _phaseIDs.Count when it is absent. With
    /// [A, B, complete], B gives 1, complete gives 2 and an unknown ID gives 3, which ranks after
    /// every known phase.
    /// </summary>
    int FindPhaseIndex(string phaseID) {
      for (int i = 0; i < _phaseIDs.Count; i++) {
        if (_phaseIDs[i] == phaseID) {
          return i;
        }
      }

      return _phaseIDs.Count;
    }

    /// <summary>
    /// Records a phase each time the phaseID changes from the previous row. Rows A, A, B, C, C give
    /// [A, B, C, complete]. Rows A, B, A give [A, B, A, complete], and FindPhaseIndex then returns
    /// 0 for A.
    /// </summary>
    void BuildPhaseIDs() {
      _phaseIDs.Clear();

      string previousPhaseID = null;
      for (int ci = 0; ci < _pathRowData.Count; ci++) {
        string phaseID = _pathRowData[ci].GetStringWithDefault("phaseID");
        if (phaseID != previousPhaseID) {
          _phaseIDs.Add(phaseID);
        }
        previousPhaseID = phaseID;
      }

      // The trailing complete entry lets a finished player's phase ID rank after every real phase,
      // so all nodes show as passed.
      _phaseIDs.Add("complete");
    }

    /// <summary>
    /// Rebuilds the hero health map from the player's node entries in order.
    /// </summary>
    void BuildCharacterHealthFractions() {
      _characterHealthFractions.Clear();
      foreach (Messages.pathoftheancients.RxPathOfTheAncients_NodeData playerNodeData in ClientAccountData.LocalPlayer.pathOfTheAncientsData.GetNodeData()) {
        foreach (Messages.pathoftheancients.RxPathOfTheAncients_HeroData heroData in playerNodeData.heroData) {
          // A hero that appears in several node entries keeps the value from the last one.
          _characterHealthFractions[heroData.heroID] = heroData.healthFraction;
        }
      }
    }

    void OnResetButtonClicked() {
      // Reset is allowed when the def enables it, or when the player is still below
      // conquest_max_rank. Refresh uses the same rank test to show the rank-up button.
      bool currentResetEnabled = GameDataManager.gameDefs.GetBool("conquest_reset_enabled") || currentPOTARank < GameDataManager.gameDefs.GetInt("conquest_max_rank", 1);
      if (!currentResetEnabled) {
        RxLog.Error("invalid reset not enabled", RxLog.ReportingMethod.LocalAndRemote);
        return;
      }

      PathOfTheAncientsData pathData = ClientAccountData.LocalPlayer.pathOfTheAncientsData;

      string currentPathID = pathData.GetCurrentPathID();
      bool validPath = currentPathID.NonNull() && currentPathID.Length > 0;
      if (!validPath) {
        RxLog.Error("invalid reset with no path", RxLog.ReportingMethod.LocalAndRemote);
        return;
      }

      // The dialog texts all receive the rank the player would move to, one above the current
      // rank.
      string title = GameDataManager.getLocalizedString("pota_reset_confirm_title", pathData.GetCurrentRank() + 1);
      string message = GameDataManager.getLocalizedString("pota_reset_confirm_message", pathData.GetCurrentRank() + 1);
      string confirm = GameDataManager.getLocalizedString("pota_reset_confirm_button_confirm", pathData.GetCurrentRank() + 1);

      BasicDialogPresenter.PresentDefaultBasicDialog(title, message, (basicDialog) => {
        basicDialog.onDialogConfirmed.AddListener((dialog) => {
          // Once confirmed, both buttons are hidden and divider clicks no longer cancel, so the
          // dialog stays open while the reset request is in flight.
          basicDialog.CancelButton.NullSafeSetActive(false);
          basicDialog.ConfirmButton.NullSafeSetActive(false);
          basicDialog.CancelOnDialogDividerClick = false;
          CommsManagerNetMessageResponse<Messages.pathoftheancients.RxPathOfTheAncients_ResetResponse> respFunc = new CommsManagerNetMessageResponse<Messages.pathoftheancients.RxPathOfTheAncients_ResetResponse>((bool success, Messages.pathoftheancients.RxPathOfTheAncients_ResetResponse response) => {
            if (success) {
              if (response.success) {
                RequestState(false);
                // RequestState only sends a request, so this scroll runs at once against the
                // existing first node, before new state arrives.
                ScrollToTarget(scrollview, baseLayoutGroup.transform as RectTransform, _nodes[0].transform as RectTransform, 0f, viewAlignment, targetAlignment);
              } else {
                BasicDialogPresenter.PresentDefaultBasicDialog("pota_reset_error_title", "pota_reset_error_message", null, false);
                RxLog.Error("PathOfTheAncientsScreenController got a failed RxPathOfTheAncients_ResetResponse", RxLog.ReportingMethod.LocalAndRemote, new Dictionary<string, string>() { { "failReasonStr", response.failReasonStr } });
              }
            } else {
              BasicDialogPresenter.PresentBasicConnectionErrorDialog();
            }
          });

          CommsManager.Instance.RequestServerResponse<Messages.pathoftheancients.RxPathOfTheAncients_ResetResponse>(new Messages.pathoftheancients.RxPathOfTheAncients_ResetRequest(), respFunc);
        });
      }, true, confirm, "pota_reset_confirm_button_cancel");
    }

    /// <summary>
    /// Handles the reset-to-last-checkpoint button. It checks the def, a valid path and a phase
    /// that is not complete, then asks for confirmation and requests the reload.
    /// </summary>
    void OnResetLastCheckpointButtonClicked() {
      bool currentResetLastCheckpointButtonEnabled = GameDataManager.gameDefs.GetBool("conquest_reset_checkpoint_button_enabled");
      if (!currentResetLastCheckpointButtonEnabled) {
        RxLog.Error("invalid reset not enabled", RxLog.ReportingMethod.LocalAndRemote);
        return;
      }

      PathOfTheAncientsData pathData = ClientAccountData.LocalPlayer.pathOfTheAncientsData;

      string currentPathID = pathData.GetCurrentPathID();
      bool validPath = currentPathID.NonNull() && currentPathID.Length > 0;
      if (!validPath) {
        RxLog.Error("invalid reset with no path", RxLog.ReportingMethod.LocalAndRemote);
        return;
      }

      Messages.pathoftheancients.RxPathOfTheAncients_PhaseType currentPhaseType = pathData.GetCurrentPhaseType();
      // A completed path returns silently, with no dialog and no log.
      if (currentPhaseType == Messages.pathoftheancients.RxPathOfTheAncients_PhaseType.complete) {
        return;
      }

      BasicDialogPresenter.PresentDefaultBasicDialog("pota_reset_checkpoint_confirm_title", "pota_reset_checkpoint_confirm_message", (basicDialog) => {
        // The request is tied to the confirm button's click, so cancelling the dialog sends
        // nothing.
        basicDialog.ConfirmButton.onClick.AddListener(() => {
          CommsManagerNetMessageResponse<Messages.pathoftheancients.RxPathOfTheAncients_LoadFromCheckpointResponse> respFunc = new CommsManagerNetMessageResponse<Messages.pathoftheancients.RxPathOfTheAncients_LoadFromCheckpointResponse>((bool receivedResponse, Messages.pathoftheancients.RxPathOfTheAncients_LoadFromCheckpointResponse response) => {
            if (receivedResponse) {
              if (response.success) {
                RequestState(false);
              } else {
                BasicDialogPresenter.PresentDefaultBasicDialog("pota_reset_checkpoint_error_title", "pota_reset_checkpoint_error_message", null, false);
                RxLog.Error("PathOfTheAncientsScreenController got a failed RxPathOfTheAncients_LoadFromCheckpointResponse", RxLog.ReportingMethod.LocalAndRemote, new Dictionary<string, string>() { { "failReasonStr", response.failReasonStr } });
              }
            } else {
              BasicDialogPresenter.PresentBasicConnectionErrorDialog();
            }
          });

          CommsManager.Instance.RequestServerResponse<Messages.pathoftheancients.RxPathOfTheAncients_LoadFromCheckpointResponse>(new Messages.pathoftheancients.RxPathOfTheAncients_LoadFromCheckpointRequest(), respFunc);
        });
      }, true);
    }
  }
}
