/*
 * Runs the arena screen: the player's trophy tier and progress toward the next tier, a blade
 * progress bar with a turn-in button, season expiry, reward previews and a leaderboard list. The
 * controller is its own scroll-view data source, and the cell callbacks read _whichLeaderboard and
 * _whichPeriod, which showLeaderboard sets before it rebuilds the cells. BeginScreen wires the
 * buttons and sorts the friend and guild lists. ScreenDidAppear creates the two global leaderboard
 * sources once and reloads them. Opponent requests go to triggerMissionLaunch, which fills the
 * mission launch screen, and that screen's result goes to doMissionLaunchInternals to begin the
 * battle.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core_Library;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;
using Assets.Scripts.Game.DuelingHall;
using Assets.Scripts.Game.EquipmentManagement;
using Assets.Scripts.Game.MissionLaunch;
using Assets.Scripts.Game.Shared;
using Engine.Network;
using LitJson;
using Messages.account;
using Messages.hero;
using Messages.mission;
using Messages.pvp;
using Messages.store;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Assets.Scripts.Game.Arena {
   public class ArenaScreenController : ScreenController, IScrollViewContentControllerDataSource {
      public Button ArenaStreamButton;

      public Button bladeTurninButton;
      public Slider bladeProgressSlider;
      public TextMeshProUGUI bladeProgressText;

      public Button fightButton;

      public TextMeshProUGUI arenaRankingText;
      public Slider arenaRankingSlider;
      public TextMeshProUGUI nextRankText;

      public Image currentRankImage;

      public TextMeshProUGUI currentRankNameText;

      public TextMeshProUGUI rewardTierText;
      public List<ScrollVis> rewardScrollVis;
      /// <summary>
      /// Loaded in BeginScreen. When the current-period ranks load, it maps the player's rank to
      /// the rewards shown in rewardScrollVis.
      /// </summary>
      LeaderboardRewardTable arenaRewardTable;

      public TextMeshProUGUI seasonExpiresText;

      public TabButtonGroup tabGroup;

      public Dropdown dropdown;
      public TextMeshProUGUI dropdownText;

      /// <summary>
      /// The tab key. Only "guild", "friends" and "global" are handled. Any other value logs an
      /// error and gives an empty list.
      /// </summary>
      private string _whichLeaderboard = "global";

      private enum PeriodType {
         Current,
         Previous
      }

      public ArenaRewardPanel arenaRewardPanel;
      /// <summary>
      /// Starts as Current, the first enum value. Only the global tab reads it.
      /// </summary>
      private PeriodType _whichPeriod;

      // List View Data and references
      List<RxAccount_PlayerSummary> _sortedGuildmateSummaries = new List<RxAccount_PlayerSummary>();
      List<RxAccount_PlayerSummary> _sortedFriendSummaries = new List<RxAccount_PlayerSummary>();
      public ScrollViewContentController scrollView;

      public Button refreshButton;

      /// <summary>
      /// Keyed by hero unique ID so cells that show the same hero share one Character. Entries are
      /// never removed while this controller lives.
      /// </summary>
      private Dictionary<RxGukey, Character> _characterCache = new Dictionary<RxGukey, Character>();

      /// <summary>
      /// Set in triggerMissionLaunch and read later, when the battle response arrives and combat
      /// begins.
      /// </summary>
      private string missionDesc = string.Empty;

      public override void BeginScreen() {
         ArenaStreamButton.NullSafeSetActive(LoginManager.Instance.LastServerConnectionData.ReplaySharingEnabled);
         ArenaStreamButton.onClick.AddListener(OnMaster3TVClicked);

         arenaRewardTable = LeaderboardRewardTable.getTable("global_arena");
         // Blanked until the leaderboard loads and fills them in.
         seasonExpiresText.text = string.Empty;
         arenaRankingText.text = string.Empty;
         rewardTierText.text = string.Empty;
         foreach(var vis in rewardScrollVis) {
            vis.NullSafeSetActive(false);
         }

         // Switching tabs keeps the chosen period. The dropdown is shown only on the global tab,
         // because only that tab uses it.
         tabGroup.onSelected.AddListener((button) => {
            var dataTab = (button as TabButton).tabData;
            dropdown.NullSafeSetActive(dataTab == "global");
            showLeaderboard(dataTab, _whichPeriod);
         });

         if (dropdown != null) {
            string curOptionText = GameDataManager.getLocalizedString("arena_panel_button_current_period");
            string prevOptionText = GameDataManager.getLocalizedString("arena_panel_button_previous_period");
            var optionsList = new List<Dropdown.OptionData> {
               new Dropdown.OptionData(curOptionText),
               new Dropdown.OptionData(prevOptionText)
            };
            // The options are added in enum order (current, then previous), and the cast of the
            // index to PeriodType relies on that order.
            setDropDownText(curOptionText);

            dropdown.AddOptions(optionsList);
            dropdown.onValueChanged.AddListener((index) => {
               var period = (PeriodType)index;
               // Picking the period that is already shown changes nothing, so the cells are not
               // rebuilt.
               if (period == _whichPeriod) {
                  return;
               }

               _whichPeriod = period;
               setDropDownText(period == PeriodType.Current ? curOptionText : prevOptionText);
               showLeaderboard(_whichLeaderboard, _whichPeriod);
            });
         }

         // List View
         _sortedGuildmateSummaries.AddRange(ClientAccountData.LocalPlayer.guildmateSummaries);
         // Highest trophy count first, with ties broken by account name in ascending order. For
         // example, 500 sorts before 300, and two players with 300 sort alphabetically. The list
         // is built once here and is not refreshed later.
         _sortedGuildmateSummaries.Sort((p1, p2) => {
            if (p1.trophyCount != p2.trophyCount) {
               return p2.trophyCount.CompareTo(p1.trophyCount);
            }

            return p1.accountName.CompareTo(p2.accountName);
         });

         // Same ordering as the guild list.
         _sortedFriendSummaries.AddRange(ClientAccountData.LocalPlayer.friendSummaries);
         _sortedFriendSummaries.Sort((RxAccount_PlayerSummary p1, RxAccount_PlayerSummary p2) => {
            if (p1.trophyCount != p2.trophyCount) {
               return p2.trophyCount.CompareTo(p1.trophyCount);
            }

            return p1.accountName.CompareTo(p2.accountName);
         });

         refreshButton.onClick.AddListener(() => refreshLeaderboardData());

         fightButton.onClick.AddListener(() => {
            // A missing response and a rejected request both show the same error dialog.
            CommsManager.Instance.RequestServerResponse(new RxPVP_GetArenaOpponentRequest(), new CommsManagerNetMessageResponse<RxPVP_GetArenaOpponentResponse>((success, resp) => {
               if (success && resp.success) {
                  triggerMissionLaunch(resp.opponent, resp.team, resp.refreshCost);
               } else {
                  BasicDialogPresenter.PresentDefaultBasicDialog("Error", GameDataManager.getLocalizedString("arena_failed_to_get_opponent"));
               }
            }));
         });

         refreshRank();

         bladeTurninButton.onClick.AddListener(() => {
            CommsManager.Instance.RequestServerResponse(new RxPVP_BladeTurninRequest(), new CommsManagerNetMessageResponse<RxPVP_BladeTurninResponse>((success, resp) => {
               // A missing response shows a connection error. A rejected request shows the
               // server's reason.
               if (success) {
                  if (resp.success) {
                     ScreenDirector.Director.PushDialogWithKey("ItemRewardDialog", (sdc) => {
                        sdc.onDialogConfirmed.AddListener(controller => ScreenDirector.Director.PopAllDialogs());
                        (sdc as ItemRewardDialog).show(resp.rewards, true);
                        // The progress bar is updated after the turn-in, because the turn-in
                        // changes the player's currency.
                        refreshBladesAndTokens();
                      });
                  }
                  else {
                     BasicDialogPresenter.PresentDefaultBasicDialog("error", resp.failReasonStr);
                  }
               } else {
                  BasicDialogPresenter.PresentBasicConnectionErrorDialog(LoginManager.ConditionallyLocalizeFailMessage("errormessage_serverfailedrespond"));
               }
            }));
         });

         refreshBladesAndTokens();

         // Removed in EndScreen, so refresh-opponent events reach this controller only while its
         // screen is running.
         EventManager.addListener<RefreshArenaOpponentRequestEvent>(OnRefreshArenaOpponentRequestEvent);
      }

      public override void EndScreen() {
         EventManager.removeListener<RefreshArenaOpponentRequestEvent>(OnRefreshArenaOpponentRequestEvent);
      }

      /// <summary>
      /// The fields must be set before RecreateAllCells, because the rebuild calls
      /// NumberOfCellsInTable and ConfigureCellForIndex, which read them.
      /// </summary>
      private void showLeaderboard(string whichLeaderboard, PeriodType whichPeriod) {
         _whichLeaderboard = whichLeaderboard;
         _whichPeriod = whichPeriod;

         scrollView.RecreateAllCells();
      }

      private void setDropDownText(string text) {
         // Adds a TextMeshPro sprite tag so the label shows a down arrow after the text.
         dropdownText.NullSafeSetText($"{text} <sprite name=arrowDown>");
      }

      /// <summary>
      /// Handed to every leaderboard cell as its getCharacterDelegate. It returns the cached
      /// Character for the hero's unique ID, or builds one from the platform item and stores it.
      /// </summary>
      private Character GetCharacterFromCache(RxItem_PlatformHeroItem heroItem) {
         if (_characterCache.ContainsKey(heroItem.hero.uniqueID)) {
            return _characterCache[heroItem.hero.uniqueID];
         } else {
            var c = GlobalDataCache.characterFromPlatformItem(heroItem);
            _characterCache[heroItem.hero.uniqueID] = c;
            return c;
         }
      }

      /// <summary>
      /// Called by the mission launch screen. On success it saves the chosen heroes as the default
      /// for the next launch and asks the server to begin the battle with those heroes and the
      /// chosen airship. The ticket from the server is copied into fakeMissionInfo before
      /// BeginCombat, and combat pops this screen when it finishes.
      /// </summary>
      private void doMissionLaunchInternals(bool missionLaunchSuccess, ArenaLaunchScreenResult arenaLaunchResponse) {
         if (missionLaunchSuccess) {
            _lastCharacterIDsUsed = arenaLaunchResponse.selectedHeroIDs;

            RxMission_BeginArenaBattleRequest request = new RxMission_BeginArenaBattleRequest();
            request.characterIDs = arenaLaunchResponse.selectedHeroIDs;
            request.airshipID = arenaLaunchResponse.selectedAirshipID;
            CommsManager.Instance.RequestServerResponse(request, new CommsManagerNetMessageResponse<RxMission_BeginArenaBattleResponse>((receivedResponse, response) => {
               if (receivedResponse) {
                  if (response.success) {
                     arenaLaunchResponse.fakeMissionInfo.ticketID = response.missionInfo.ticket.ticket;
                     ClientAccountData.LocalPlayer.MissionManager.BeginCombat(arenaLaunchResponse.fakeMissionInfo, missionDesc, true, arenaLaunchResponse.lastStageAttackOrder, MissionType.Unknown, () => ScreenDirector.Director.PopScreen());
                  } else {
                     BasicDialogPresenter.PresentDefaultBasicDialog("Error", GameDataManager.getLocalizedString(response.failReasonStr));
                     RxLog.Error("RiftNodeController got a failed RxMission_BeginNodeMissionResponse", RxLog.ReportingMethod.LocalAndRemote, new Dictionary<string, string> { { "failReasonStr", response.failReasonStr } });
                  }
               } else {
                  BasicDialogPresenter.PresentBasicConnectionErrorDialog(LoginManager.ConditionallyLocalizeFailMessage("errormessage_serverfailedrespond"));
               }
            }));
         } else {
            // An empty reason shows no dialog and logs nothing.
            if (arenaLaunchResponse.confirmFailReasonStr.Length > 0) {
               BasicDialogPresenter.PresentDefaultBasicDialog("error", arenaLaunchResponse.confirmFailReasonStr);
               RxLog.Error("RiftNodeController got a failed mission launch", RxLog.ReportingMethod.LocalAndRemote, new Dictionary<string, string> { { "confirmFailReasonStr", arenaLaunchResponse.confirmFailReasonStr } });
            }
         }
      }

      /// <summary>
      /// Registers the opponent's summary and builds the mission description. If the launch screen
      /// is already current, as it is after a refresh-opponent request, it is re-initialized in
      /// place with the new team. Otherwise a new launch screen is pushed. Both paths use the same
      /// callback and the same default hero list.
      /// </summary>
      private void triggerMissionLaunch(RxAccount_PlayerSummary opponent, RxPVP_FullTeam team, int refreshCost) {
         GlobalDataCache.addPlayerSummary(opponent);
         missionDesc = "Arena: " + ClientAccountData.LocalPlayer.AccountName + " vs " + opponent.accountName;

         if (ScreenDirector.Director.currentScreen is MissionLaunchScreenController) {
            // Save the character IDs
            _lastCharacterIDsUsed.Clear();
            foreach (var character in (ScreenDirector.Director.currentScreen as MissionLaunchScreenController).currentTeam) {
               if (character != null) {
                  _lastCharacterIDsUsed.Add(character.uniqueID);
               }
            }

            (ScreenDirector.Director.currentScreen as MissionLaunchScreenController).InitializeFromArenaTeam(opponent.playerID, ClientAccountData.BusyContext.None, false, 1, team, MissionType.Arena, refreshCost, (missionLaunchSuccess, arenaLaunchResponse) => { doMissionLaunchInternals(missionLaunchSuccess, arenaLaunchResponse); }, _lastCharacterIDsUsed);
         } else {
            ScreenDirector.Director.PushScreenWithKey("MissionLaunch", controller => {
               MissionLaunchScreenController missionLaunchController = controller as MissionLaunchScreenController;
               missionLaunchController.InitializeFromArenaTeam(opponent.playerID, ClientAccountData.BusyContext.None, false, 1, team, MissionType.Arena, refreshCost, (missionLaunchSuccess, arenaLaunchResponse) => { doMissionLaunchInternals(missionLaunchSuccess, arenaLaunchResponse); }, _lastCharacterIDsUsed);
            });
         }
      }

      private void OnRefreshArenaOpponentRequestEvent(RefreshArenaOpponentRequestEvent evt) {
         CommsManager.Instance.RequestServerResponse(new RxPVP_RefreshArenaOpponentRequest(), new CommsManagerNetMessageResponse<RxPVP_RefreshArenaOpponentResponse>((success, resp) => {
            if (success && resp.success) {
               triggerMissionLaunch(resp.opponent, resp.team, resp.refreshCost);
            } else {
               BasicDialogPresenter.PresentDefaultBasicDialog("Error", GameDataManager.getLocalizedString("arena_failed_to_get_opponent"));
            }
         }));
      }

      /// <summary>
      /// Starts with row 0 and takes the last row, in table order, whose minTrophyCount is at or
      /// below the player's trophies. With minimums of 0, 100 and 300 and 250 trophies, it returns
      /// the 100 row. Below every minimum, it still returns row 0.
      /// </summary>
      private CSVDataRow getTierData() {
         var tierData = GameDataManager.arenaTierData;
         var retData = tierData[0];

         long trophyCount = ClientAccountData.LocalPlayer.currency.getCurrency("trophy");
         var playerData = GlobalDataCache.getPlayerData(ClientAccountData.LocalPlayer.RumplayerGukey.ToString());
         // Writes the current trophy count into the cached player data, so other views that read
         // that cache show the same number.
         if (playerData != null) {
            playerData.trophyCount = (int)trophyCount;
         }

         for (int i = 0; i < tierData.Count; i++) {
            var currCount = tierData[i].GetIntWithDefault("minTrophyCount", 0);
            if (trophyCount >= currCount) {
               retData = tierData[i];
            }
         }

         return retData;
      }

      /// <summary>
      /// Returns the first row whose minTrophyCount is above the player's trophies, so 250 trophies
      /// gives the 300 row. It returns null when no row is higher, which refreshRank treats as the
      /// top rank.
      /// </summary>
      private CSVDataRow getNextTierData() {
         var tierData = GameDataManager.arenaTierData;
         CSVDataRow retData = null;
         long trophyCount = ClientAccountData.LocalPlayer.currency.getCurrency("trophy");

         for (int i = 0; i < tierData.Count; i++) {
            var currCount = tierData[i].GetIntWithDefault("minTrophyCount", 0);
            if (trophyCount < currCount) {
               return tierData[i];
            }
         }

         return retData;
      }

      /// <summary>
      /// Sets the tier image and name, then fills the slider with progress from the current tier's
      /// minimum toward the next one. For example, with a current minimum of 100, a next minimum of
      /// 300 and 250 trophies, diff is 150 and nextDiff is 200, so the slider is 0.75.
      /// </summary>
      private void refreshRank() {
         var tierData = getTierData();
         currentRankImage.SafeSetSpriteAsync("arena-dynamic", tierData.GetStringWithDefault("tierImage"));
         currentRankNameText.text = GameDataManager.getLocalizedString(tierData.GetStringWithDefault("tierNameID"));

         var nextTier = getNextTierData();
         if (nextTier == null) {
            arenaRankingSlider.value = 1.0f;
            nextRankText.text = GameDataManager.getLocalizedString("arena_next_rank_max");
         } else {
            var minTrophyCount = tierData.GetIntWithDefault("minTrophyCount", 0);
            // A negative minimum is treated as 0, so the progress is measured from zero trophies.
            if (minTrophyCount < 0) {
               minTrophyCount = 0;
            }

            int diff = (int)(ClientAccountData.LocalPlayer.currency.getCurrency("trophy")) - minTrophyCount;
            int nextDiff = nextTier.GetIntWithDefault("minTrophyCount", 0) - minTrophyCount;
            // If the next minimum is not above the current one, the slider is shown as full, which
            // also avoids dividing by zero.
            if (nextDiff > 0) {
               arenaRankingSlider.value = diff / (float)nextDiff;
            } else {
               arenaRankingSlider.value = 1.0f;
            }

            nextRankText.text = GameDataManager.getLocalizedString("arena_next_rank_at", nextTier.GetIntWithDefault("minTrophyCount", 0));
         }
      }

      /// <summary>
      /// The target is the amount of the first currency pair in the price of the tier's bountyOffer
      /// store offer. For example, 30 of 50 gives 0.6. At or above the target, the bar stays full
      /// and the turn-in button is enabled.
      /// </summary>
      private void refreshBladesAndTokens() {
         var tierData = getTierData();
         var offerKey = tierData.GetStringWithDefault("bountyOffer", string.Empty);
         var offer = ClientAccountData.LocalPlayer.storeManager.GetStoreOfferForOfferID(offerKey);

         float maxValue = offer.price.currencyPairs[0].currencyAmount;
         float currValue = ClientAccountData.LocalPlayer.currency.getCurrency(offer.price.currencyPairs[0].currencyKey);

         float normalizedValue = 0.0f;
         if (currValue >= maxValue) {
            normalizedValue = 1.0f;
         } else {
            normalizedValue = currValue / maxValue;
         }

         bladeProgressSlider.value = normalizedValue;
         bladeProgressText.text = GameDataManager.getLocalizedString("arena_reward_value_with_max", currValue, maxValue);
         bladeTurninButton.interactable = currValue >= maxValue;
      }

      LeaderboardDataSource _membersDataSource;
      LeaderboardDataSource _membersPreviousPeriodDataSource;

      /// <summary>
      /// Both sources use the same board key. The previous period is loaded with periodOffset -1.
      /// </summary>
      private void refreshLeaderboardData() {
         _membersDataSource.load();
         _membersPreviousPeriodDataSource.load(periodOffset: -1);
      }

      /// <summary>
      /// The data sources and their listeners are created only on the first appearance, so
      /// listeners are not added twice. Every appearance reloads both boards and the blade
      /// progress.
      /// </summary>
      public override void ScreenDidAppear() {
         base.ScreenDidAppear();

         refreshBladesAndTokens();

         if (_membersDataSource == null) {
            _membersDataSource = new LeaderboardDataSource("global_arena");
            _membersDataSource.StatsLoaded.AddListener(() => {
               var currentTime = ClientTime.CurrentTime();
               // The remaining time is worked out from endDate when the stats load, and the text
               // is not updated after that.
               seasonExpiresText.text = GameDataManager.getLocalizedString("arena_expires_in", TimeTools.GetPrettyStringForSeconds((float)(_membersDataSource.endDate - currentTime).TotalSeconds));
            });

            // Initialize blank.
            arenaRankingText.text = GameDataManager.getLocalizedString("arena_rank_loading");

            // When the current-period ranks arrive, this refreshes the tier display and reward
            // panel, shows the player's rank and reward preview, then rebuilds the list.
            _membersDataSource.Top100RanksLoaded.AddListener(() => {
               refreshRank();

               arenaRewardPanel.SetMemberInfo(_membersDataSource);
               if (_membersDataSource.entityRank != null) {
                  arenaRankingText.text = GameDataManager.getLocalizedString("label_number", _membersDataSource.entityRank.rank);
                  if (_membersDataSource.entityRank.rank > 0) {
                     rewardTierText.text = GameDataManager.getLocalizedString("arena_rewards_at", _membersDataSource.entityRank.rank);
                     // Reward slots are matched to the entry's rewards by position, and only
                     // CurrencyItem rewards are shown. With three slots and two rewards, where
                     // only the first is a CurrencyItem, only slot 0 is visible.
                     var currentRewardTableEntry = arenaRewardTable.getRewardByThreshold(_membersDataSource.entityRank.rank, false);
                     if (currentRewardTableEntry == null) {
                        foreach(var vis in rewardScrollVis) {
                           vis.NullSafeSetActive(false);
                        }
                     } else {
                        for (int i = 0; i < rewardScrollVis.Count; i++) {
                           if ((currentRewardTableEntry.rewards.Count <= i) || !(currentRewardTableEntry.rewards[i] is CurrencyItem)) {
                              rewardScrollVis[i].NullSafeSetActive(false);
                              continue;
                           } else {
                              rewardScrollVis[i].NullSafeSetActive(true);
                              rewardScrollVis[i].setScroll(currentRewardTableEntry.rewards[i] as CurrencyItem);
                           }
                        }
                     }
                  } else {
                     // A rank of 0 or less means the player is unranked, so the reward preview is
                     // cleared.
                     rewardTierText.text = string.Empty;
                     foreach (var vis in rewardScrollVis) {
                        vis.NullSafeSetActive(false);
                     }
                     arenaRankingText.text = GameDataManager.getLocalizedString("arena_rank_none");
                  }       
               } else {
                  RxLog.Log("got null rank from membersDataSource", RxLog.ReportingMethod.LocalOnly);
               }

               // Rebuilt even when the rank is null, because the top-100 list may have changed.
               scrollView.RecreateAllCells();
            });
         }

         if (_membersPreviousPeriodDataSource == null) {
            _membersPreviousPeriodDataSource = new LeaderboardDataSource("global_arena");
            _membersPreviousPeriodDataSource.Top100RanksLoaded.AddListener(() => {
               scrollView.RecreateAllCells();
            });
         }

         refreshLeaderboardData();
      }

      public override void ScreenDidPresentDialog() {
      }

      public override void ScreenDidHideDialog() {
      }

      /// <summary>
      /// On the global tab, the count comes from the data sources that ScreenDidAppear creates.
      /// </summary>
      public int NumberOfCellsInTable() {
         if (_whichLeaderboard == "guild") {
            return _sortedGuildmateSummaries.Count;
         } else if (_whichLeaderboard == "friends") {
            return _sortedFriendSummaries.Count;
         } else if (_whichLeaderboard == "global") {
            switch (_whichPeriod) {
               case PeriodType.Current:
                  return _membersDataSource.top100ranks.Count;
               case PeriodType.Previous:
                  return _membersPreviousPeriodDataSource.top100ranks.Count;
               default:
                  return 0;
            }
         } else {
            RxLog.Error("invalid leaderboard key", RxLog.ReportingMethod.LocalAndRemote, new Dictionary<string, string> { { "leaderboard", _whichLeaderboard } });
            return 0;
         }
      }

      /// <summary>
      /// Guild and friend cells show their position in the sorted list (index + 1) and the player's
      /// trophy count. Global cells show the server's rank, entity ID and score. An index past the
      /// end of the list leaves the cell unchanged.
      /// </summary>
      public void ConfigureCellForIndex(ScrollViewContentCell cell, int index) {
         if (_whichLeaderboard == "guild") {
            if (index < _sortedGuildmateSummaries.Count) {
               var lbCell = cell as ArenaLeaderboardContentCell;
               lbCell.getCharacterDelegate = (e => GetCharacterFromCache(e));
               lbCell.setPlayer(index + 1, _sortedGuildmateSummaries[index].playerID, _sortedGuildmateSummaries[index].trophyCount);
            }
         } else if (_whichLeaderboard == "friends") {
            if (index < _sortedFriendSummaries.Count) {
               var lbCell = cell as ArenaLeaderboardContentCell;
               lbCell.getCharacterDelegate = (e => GetCharacterFromCache(e));
               lbCell.setPlayer(index + 1, _sortedFriendSummaries[index].playerID, _sortedFriendSummaries[index].trophyCount);
            }
         } else if (_whichLeaderboard == "global") {
            switch(_whichPeriod) {
               case PeriodType.Current:
                  if (index < _membersDataSource.top100ranks.Count) {
                     var lbCell = cell as ArenaLeaderboardContentCell;
                     lbCell.getCharacterDelegate = (e => GetCharacterFromCache(e));
                     lbCell.setPlayer(_membersDataSource.top100ranks[index].rank, _membersDataSource.top100ranks[index].entityID, _membersDataSource.top100ranks[index].score);
                  }
                  break;
               case PeriodType.Previous:
                  if (index < _membersPreviousPeriodDataSource.top100ranks.Count) {
                     var lbCell = cell as ArenaLeaderboardContentCell;
                     lbCell.getCharacterDelegate = (e => GetCharacterFromCache(e));
                     lbCell.setPlayer(_membersPreviousPeriodDataSource.top100ranks[index].rank, _membersPreviousPeriodDataSource.top100ranks[index].entityID, _membersPreviousPeriodDataSource.top100ranks[index].score);
                  }
                  break;
            }
         } else {
            RxLog.Error("invalid leaderboard key", RxLog.ReportingMethod.LocalAndRemote, new Dictionary<string, string> { { "leaderboard", _whichLeaderboard } });
         }
      }

      public void CellSelected(ScrollViewContentCell cell, int index) {
      }

      /// <summary>
      /// Static, so the last team used is shared by every instance of this controller and outlives
      /// the screen. It becomes the default selection for the next arena launch.
      /// </summary>
      private static List<RxGukey> _lastCharacterIDsUsed = new List<RxGukey>();

      /// <summary>
      /// The stream button, wired in BeginScreen, opens the arena TV dialog.
      /// </summary>
      public void OnMaster3TVClicked() {
         ScreenDirector.Director.PushDialogWithKey("ArenaTVDialog");
      }
   }
}
