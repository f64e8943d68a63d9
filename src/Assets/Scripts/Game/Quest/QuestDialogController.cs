/*
 * Drives a quest dialog with tabs for quest categories and subtypes, showing the filtered quests
 * of the local player in the scroll view that matches the selected tab. When the screen begins, it
 * registers event listeners and decides which event tabs to show from the festival, hero event and
 * tournament timespans in game data, plus completed quests that can still be claimed. Selecting a
 * tab or subtab rebuilds the filtered quest list in SortQuestData, switches the active scroll view
 * and recreates its cells. The scroll view then pulls the list back through NumberOfCellsInTable
 * and ConfigureCellForIndex. Currency updates refresh the festival currency slots.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;
using Assets.Scripts.Game.Shared;
using Messages.quest;
using TMPro;

using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Game.Quest
{
	/// <summary>
	/// Acts as both the screen controller and the cell data source for every quest scroll view, so
	/// whichever view is active reads the same questInstances list.
	/// </summary>
	public class QuestDialogController : ScreenDialogController, IScrollViewContentControllerDataSource
	{
		[RequiredForScreen] public ScrollViewContentController questsScrollView;
		[RequiredForScreen] public ScrollViewContentController festivalQuestsScrollView;
		[RequiredForScreen] public ScrollViewContentController achievementsQuestsScrollView;
		[RequiredForScreen] public ScrollViewContentController tournamentQuestsScrollView;
		[RequiredForScreen] public ScrollViewContentController dungeonEventQuestsScrollView;
		[RequiredForScreen] public ScrollViewContentController heroEventQuestsScrollView;
		[RequiredForScreen] public ScrollViewContentController limitedQuestsScrollView;
		[RequiredForScreen] public TabButtonGroup tabButtonGroup;
		/// <summary>
		/// Subtype tab group; SortQuestData and OnTabSubTypeSelected read its selected button
		/// without a null check, so it must be assigned even though it is not marked required.
		/// </summary>
		public TabButtonGroup tabSubButtonGroup;
		
		/// <summary>
		/// Filtered quests backing the scroll view, with completed quests first and then active
		/// ones. The list index is the cell index. It is null until SortQuestData first runs.
		/// </summary>
		private List<QuestInstance> questInstances;
		private List<QuestInstance> completedQuestsToShowQueue;
		/// <summary>
		/// Completed quests of the local player, refreshed in BeginScreen and in SortQuestData, and
		/// used by BeginScreen to test claimable timespans for tab visibility.
		/// </summary>
		private List<QuestInstance> doneQuests;
		/// <summary>
		/// The one scroll view currently visible and rebuilt on changes; it starts as
		/// questsScrollView in Start and is reassigned by OnTabSelected.
		/// </summary>
		private ScrollViewContentController activeScrollView;

		/// <summary>
		/// UI slots for festival currencies, filled in order by OnAccountCurrencyUpdated;
		/// currencies beyond the slot count are not shown.
		/// </summary>
		[SerializeField] private List<FestivalHookups> festivalHookups = new List<FestivalHookups>();

		/// <summary>
		/// These hold the last applied subtype and type filters, so the tab handlers can skip a
		/// rebuild when the selection has not changed.
		/// </summary>
		private string questSubtypeNameFilter = string.Empty;
		private string questTypeNameFilter = string.Empty;
		
		#region Tooltip Card with Loc
		public GameObject generalTooltip;
		public TextMeshProUGUI tooltipheader;
		public TextMeshProUGUI tooltiptext;

		[Serializable]
		public struct FestivalHookups
		{
			public GameObject container;
			public Image image;
			public TextMeshProUGUI statusText;
			public TextMeshProUGUI hintText;
		}

		private static Dictionary<string, int> bwd;

		/// <summary>
		/// Timespan strings of events running now, gathered by SetActiveEventTimespans without
		/// duplicates and never cleared, so repeated calls only add entries.
		/// </summary>
		private List<string> activeEventTimespans = new List<string>();
		
		#endregion
		
		
		void Start( )
		{
			// The default view is chosen before any tab handling, so a rebuild triggered by reward
			// or subtab events always has a view to recreate.
			activeScrollView = questsScrollView;
			SetActiveEventTimespans();
		}

		/// <summary>
		/// Collects the timespans of events active at the current client time from festival, hero
		/// event and tournament data. A row's extraTimespan is added only when its main timespan
		/// was newly added, so a row whose timespan is already listed contributes nothing more.
		/// </summary>
		void SetActiveEventTimespans()
		{
			DateTime now = ClientTime.CurrentTime();
			// Every festival row is checked, so several festivals running together all contribute
			// their timespans.
			foreach (CSVDataRow row in GameDataManager.festivalsData.Values)
			{
				string timespan = row.GetStringWithDefault("timespan"); 
				if (!timespan.IsNullOrEmpty() && GameDataManager.IsTimeWithinTimespan(now, timespan))
				{
					if (!activeEventTimespans.Contains(timespan))
					{
						activeEventTimespans.Add(timespan);
						
						string extraTimespan = row.GetStringWithDefault("extraTimespan");
						if (!extraTimespan.IsNullOrEmpty() && !activeEventTimespans.Contains(extraTimespan))
						{
							activeEventTimespans.Add(extraTimespan);
						}
					}
				}
			}
			
			foreach (CSVDataRow row in GameDataManager.heroEventsData.Values)
			{
				string timespan = row.GetStringWithDefault("activeTimespan"); 
				if (!timespan.IsNullOrEmpty() && GameDataManager.IsTimeWithinTimespan(now, timespan) )
				{
					if (!activeEventTimespans.Contains(timespan))
					{
						activeEventTimespans.Add(timespan);
						
						string extraTimespan = row.GetStringWithDefault("extraTimespan");
						if (!extraTimespan.IsNullOrEmpty() && !activeEventTimespans.Contains(extraTimespan))
						{
							activeEventTimespans.Add(extraTimespan);
						}
					}
					// Only the first hero event row whose activeTimespan contains now is used;
					// later rows are not checked.
					break;
				}
			}
			
			foreach (CSVDataRow row in GameDataManager.tournamentScheduleData.Values)
			{
				string timespan = row.GetStringWithDefault("activeTimespan"); 
				if (!timespan.IsNullOrEmpty() && GameDataManager.IsTimeWithinTimespan(now, timespan))
				{
					if (!activeEventTimespans.Contains(timespan))
					{
						activeEventTimespans.Add(timespan);
						
						string extraTimespan = row.GetStringWithDefault("extraTimespan");
						if (!extraTimespan.IsNullOrEmpty() && !activeEventTimespans.Contains(extraTimespan))
						{
							activeEventTimespans.Add(extraTimespan);
						}
					}
					// As with hero events, the scan stops at the first tournament row active now.
					break;
				}
			}
		}

		/// <summary>
		/// Refreshes the active timespans before selecting the tab whose data equals the given
		/// string.
		/// </summary>
		public void SetInitialTab(string tab)
		{
			SetActiveEventTimespans();
			tabButtonGroup.setSelectedByData(tab);
		}
		
		#region ScreenDialogController Overrides
		/// <summary>
		/// Listeners added here must be removed in EndScreen. The completed quests are fetched
		/// before tab visibility is decided, because the tournament, heroevent and limited checks
		/// fall back to claimable completed quests.
		/// </summary>
		public override void BeginScreen()
		{
		    EventManager.addListener<QuestRewardsClaimedEvent>(OnQuestRewardsClaimed);
		    EventManager.addListener<AccountCurrencyData.Updated>(OnAccountCurrencyUpdated);

		    doneQuests = ClientAccountData.LocalPlayer.questManager.GetQuestsWithState(QuestInstanceState.Completed);
		    // OnTabSelected clears questSubtypeNameFilter, so the OnTabSubTypeSelected call after
		    // it rebuilds again whenever the selected subtab carries non-empty data.
		    OnTabSelected();
		    OnTabSubTypeSelected();

		    OnAccountCurrencyUpdated();
		    
		    // Only tabs whose data is tournament, festival, dungeon, heroevent or limited are
		    // shown or hidden here; others such as daily keep their current state.
		    foreach (TabButton tabButton in tabButtonGroup.tabButtonList)
		    {
			    bool showTab = false;
			    DateTime now = ClientTime.CurrentTime();

			    // The tournament tab shows when any schedule row's timespan or activeTimespan
			    // contains now. Failing that, it shows when a completed tournament quest is still
			    // within one of its claimable timespans.
			    if (tabButton.tabData == "tournament")
			    {
				    foreach (CSVDataRow row in GameDataManager.tournamentScheduleData.Values)
				    {
					    string timespan = row.GetStringWithDefault("timespan"); 
					    if (!timespan.IsNullOrEmpty() && GameDataManager.IsTimeWithinTimespan(now, timespan))
					    {
						    showTab = true;
						    break;
					    }
				    }

				    if (!showTab)
				    {
					    foreach (CSVDataRow row in GameDataManager.tournamentScheduleData.Values)
					    {
						    string timespan = row.GetStringWithDefault("activeTimespan"); 
						    if (!timespan.IsNullOrEmpty() && GameDataManager.IsTimeWithinTimespan(now, timespan))
						    {
							    showTab = true;
							    break;
						    }
					    }
				    }
				    
				    if (!showTab)
				    {
					    foreach (QuestInstance inst in doneQuests)
					    {
						    if (inst.questInfo.questType == "tournament" && !inst.questInfo.claimableTimespan.IsNullOrEmpty())
						    {
							    // claimableTimespan is a comma-separated list; spaces are stripped
							    // first, so "a, b" becomes "a,b" and splits into "a" and "b".
							    string tmp = inst.questInfo.claimableTimespan.Replace(" ", String.Empty);
							    string [] timespans = tmp.Split(',');

							    foreach (string timespan in timespans)
							    {
								    if (GameDataManager.IsTimeWithinTimespan(now, timespan))
								    {
									    showTab = true;
									    // This break only leaves the inner timespan loop; the
									    // outer loop keeps scanning quests, but showTab is already
									    // true.
									    break;
								    }
							    }
						    }
					    }
				    }

				    tabButton.gameObject.SetActive(showTab);
			    }
			    else if (tabButton.tabData == "festival")
			    {
				    string tabName = GameDataManager.getLocalizedString("questsFestival_tab");
				    
				    foreach (CSVDataRow row in GameDataManager.festivalsData.Values)
				    {
					    string timespan = row.GetStringWithDefault("timespan");
					    string festivalName = row.GetStringWithDefault("festivalName");
					    
					    if (!timespan.IsNullOrEmpty() && festivalName.Contains("festival") && GameDataManager.IsTimeWithinTimespan(now, timespan))
					    {
						    showTab = true;
						    break;
					    }
				    }

				    if (!showTab)
				    {
					    foreach (CSVDataRow row in GameDataManager.festivalsData.Values)
					    {
						    string timespan = row.GetStringWithDefault("extraTimespan");
						    string festivalName = row.GetStringWithDefault("festivalName");
						    
						    if (!timespan.IsNullOrEmpty() && festivalName.Contains("festival") && GameDataManager.IsTimeWithinTimespan(now, timespan))
						    {
							    showTab = true;
							    break;
						    }
					    }
				    }

				    tabButton.gameObject.SetActive(showTab);
				    tabButton.tabText.text = tabName;
			    }
			    else if (tabButton.tabData == "dungeon")
			    {
				    string tabName = GameDataManager.getLocalizedString("questsDungeon_tab");
				    
				    foreach (CSVDataRow row in GameDataManager.festivalsData.Values)
				    {
					    string timespan = row.GetStringWithDefault("timespan");
					    string festivalName = row.GetStringWithDefault("festivalName");
					    
					    if (!timespan.IsNullOrEmpty() && festivalName.Contains("dungeon_event") && GameDataManager.IsTimeWithinTimespan(now, timespan) )
					    {
						    showTab = true;
						    break;
					    }
				    }
				    
				    if (!showTab)
				    {
					    foreach (CSVDataRow row in GameDataManager.festivalsData.Values)
					    {
						    string timespan = row.GetStringWithDefault("extraTimespan");
						    string festivalName = row.GetStringWithDefault("festivalName");
						    
						    if (!timespan.IsNullOrEmpty() && festivalName.Contains("dungeon_event") && GameDataManager.IsTimeWithinTimespan(now, timespan) )
						    {
							    showTab = true;
							    break;
						    }
					    }
				    }

				    tabButton.gameObject.SetActive(showTab);
				    tabButton.tabText.text = tabName;
			    }
			    else if (tabButton.tabData == "heroevent")
			    {
				    string tabName = GameDataManager.getLocalizedString("questsHeroEvent_tab");
				    
				    if (!showTab)
				    {
					    foreach (CSVDataRow row in GameDataManager.heroEventsData.Values)
					    {
						    string timespan = row.GetStringWithDefault("activeTimespan");
						    
						    if (!timespan.IsNullOrEmpty() && GameDataManager.IsTimeWithinTimespan(now, timespan) )
						    {
							    showTab = true;
							    break;
						    }
					    }
				    }

				    if (!showTab)
				    {
					    foreach (QuestInstance inst in doneQuests)
					    {
						    if (inst.questInfo.questType == "heroevent" && !inst.questInfo.claimableTimespan.IsNullOrEmpty())
						    {
							    string tmp = inst.questInfo.claimableTimespan.Replace(" ", String.Empty);
							    string [] timespans = tmp.Split(',');

							    foreach (string timespan in timespans)
							    {
								    if (GameDataManager.IsTimeWithinTimespan(now, timespan))
								    {
									    showTab = true;
									    break;
								    }
							    }
						    }
					    }
				    }

				    tabButton.gameObject.SetActive(showTab);
				    tabButton.tabText.text = tabName;
			    }
			    else if (tabButton.tabData == "limited")
			    {
				    string tabName = GameDataManager.getLocalizedString("questsLimited_tab");
				    
				    foreach (CSVDataRow row in GameDataManager.festivalsData.Values)
				    {
					    string timespan = row.GetStringWithDefault("timespan");
					    string festivalName = row.GetStringWithDefault("festivalName");
					    
					    if (!timespan.IsNullOrEmpty() && festivalName.Contains("limited_event") && GameDataManager.IsTimeWithinTimespan(now, timespan))
					    {
						    showTab = true;
						    break;
					    }
				    }

				    if (!showTab)
				    {
					    foreach (CSVDataRow row in GameDataManager.festivalsData.Values)
					    {
						    string timespan = row.GetStringWithDefault("extraTimespan");
						    string festivalName = row.GetStringWithDefault("festivalName");
						    
						    if (!timespan.IsNullOrEmpty() && festivalName.Contains("limited_event") && GameDataManager.IsTimeWithinTimespan(now, timespan))
						    {
							    showTab = true;
							    break;
						    }
					    }
				    }

				    if (!showTab)
				    {
					    foreach (QuestInstance inst in doneQuests)
					    {
						    if (inst.questInfo.questType == "limited" && !inst.questInfo.claimableTimespan.IsNullOrEmpty())
						    {
							    string tmp = inst.questInfo.claimableTimespan.Replace(" ", String.Empty);
							    string [] timespans = tmp.Split(',');

							    foreach (string timespan in timespans)
							    {
								    if (GameDataManager.IsTimeWithinTimespan(now, timespan))
								    {
									    showTab = true;
									    break;
								    }
							    }
						    }
					    }
					    
					    CoopRegion.CoopDungeonData dungeonData;
						if (!showTab && CoopRegion.TryGetCurrentCoopDungeonData(out dungeonData))
						{
							showTab = true;
						}
				    }

				    tabButton.gameObject.SetActive(showTab);
				    tabButton.tabText.text = tabName;
			    }
		    }
		}
		
		/// <summary>
		/// Removes the same two listeners BeginScreen added, so handlers do not run while the
		/// screen is inactive.
		/// </summary>
		public override void EndScreen()
		{
			EventManager.removeListener<QuestRewardsClaimedEvent>(OnQuestRewardsClaimed);
			EventManager.removeListener<AccountCurrencyData.Updated>(OnAccountCurrencyUpdated);
		}

		/// <summary>
		/// Title and text are localization keys, not display strings. The Vector2 is widened to a
		/// position with z of 0 before the tooltip is shown.
		/// </summary>
		public void ShowTooltip(string title, string text, float xPos, float yPos)
		{
			tooltiptext.text = GameDataManager.getLocalizedString(text);
			tooltipheader.text = GameDataManager.getLocalizedString(title);
			generalTooltip.transform.position = new Vector2(xPos, yPos);
			generalTooltip.NullSafeSetActive(true);
		}
		public void HideTooltip()
		{
			generalTooltip.NullSafeSetActive(false);
		}
		
		public void ShowCompletedMission(QuestInstance inst)
		{
		}

		/// <summary>
		/// A claim changes quest states, so the list is rebuilt before the cells are recreated;
		/// recreating first would read the old list and its count.
		/// </summary>
		void OnQuestRewardsClaimed(QuestRewardsClaimedEvent msg)
		{
			SortQuestData();
			activeScrollView.RecreateAllCells();
		}
		
		/// <summary>
		/// Rebuilds questInstances for the selected tab type and subtab subtype, defaulting to
		/// daily and account when the tab data is empty. Quests with an empty subtype pass any
		/// subtype filter.
		/// </summary>
		protected void SortQuestData()
		{
			questTypeNameFilter = tabButtonGroup.CurrentlySelectedTabButton.tabData;
			if (questTypeNameFilter.IsNullOrEmpty())
			{
				questTypeNameFilter = "daily";
			}
			
			questSubtypeNameFilter = tabSubButtonGroup.CurrentlySelectedTabButton.tabData;
			if (questSubtypeNameFilter.IsNullOrEmpty())
			{
				questSubtypeNameFilter = "account";
			}

			questInstances = new List<QuestInstance>();

			// Active quests are fetched with an extra true argument to the quest manager;
			// completed quests are fetched without it.
			List<QuestInstance> currentQuests = ClientAccountData.LocalPlayer.questManager.GetQuestsWithState(QuestInstanceState.Active, true);
			doneQuests = ClientAccountData.LocalPlayer.questManager.GetQuestsWithState(QuestInstanceState.Completed);		
			
			DateTime currentTime = ClientTime.CurrentTime();
			
			foreach (QuestInstance inst in doneQuests)
			{
				if (questTypeNameFilter.IsNullOrEmpty() || inst.questInfo.questType == questTypeNameFilter)
				{
					bool showQuest = true;
					
					
					// For completed quests, a subtype mismatch hides the quest. Otherwise a quest
					// outside its active timespan still shows if now falls in any of its
					// comma-separated claimable timespans, letting expired but unclaimed rewards
					// stay visible.
					if (!inst.questInfo.questSubType.IsNullOrEmpty() && !inst.questInfo.questSubType.Equals(questSubtypeNameFilter))
					{
						showQuest = false;
					}
					else if (!inst.questInfo.IsActiveForTimespan())
					{
						showQuest = false;

						if (!inst.questInfo.claimableTimespan.IsNullOrEmpty())
						{
							string claimableTimespan = inst.questInfo.claimableTimespan.Replace(" ", String.Empty);
							string [] timespans = claimableTimespan.Split(',');

							foreach (string timespan in timespans)
							{
								if (GameDataManager.IsTimeWithinTimespan(currentTime, timespan))
								{
									showQuest = true;
									break;
								}
							}
						}
					}

					if (showQuest)
					{
						questInstances.Add(inst);
					}
				}
			}
			
			// Active quests outside their active timespan are always dropped; unlike completed
			// quests, they have no claimable fallback.
			foreach (QuestInstance inst in currentQuests)
			{
				if (questTypeNameFilter.IsNullOrEmpty() || inst.questInfo.questType == questTypeNameFilter)
				{
					if (!inst.questInfo.IsActiveForTimespan())
					{
						continue;
					}
					
					if (!inst.questInfo.questSubType.IsNullOrEmpty() && !inst.questInfo.questSubType.Equals(questSubtypeNameFilter))
					{
						continue;
					}
					
					questInstances.Add(inst);
				}
			}
		}

		/// <summary>
		/// Rebuilds only when the selected subtab's data differs from the stored filter, so
		/// repeated selection of the same subtab does nothing.
		/// </summary>
		public void OnTabSubTypeSelected()
		{
			if (questSubtypeNameFilter != tabSubButtonGroup.CurrentlySelectedTabButton.tabData)
			{
				questSubtypeNameFilter = tabSubButtonGroup.CurrentlySelectedTabButton.tabData;
				SortQuestData();
				activeScrollView.RecreateAllCells();
			}
		}

		/// <summary>
		/// Runs only when the selected tab's data differs from the stored type filter.
		/// SortQuestData then stores that data, or daily when it is empty, so selecting the same
		/// tab again is a no-op.
		/// </summary>
		public void OnTabSelected()
		{
			if (questTypeNameFilter != tabButtonGroup.CurrentlySelectedTabButton.tabData)
			{
				SortQuestData();

				string selectedTabData = tabButtonGroup.CurrentlySelectedTabButton.tabData;

				// The festival view is used only when the player has a current currency festival
				// key and, if that key is in the festival data, its currencies column is
				// non-empty; otherwise the daily view is shown. The quest filter stays festival
				// either way.
				if (selectedTabData == "festival")
				{
					if (ClientAccountData.LocalPlayer.festivalManager.currentCurrencyFestivalKey.IsNullOrEmpty())
					{
						selectedTabData = "daily";
					}
					else if (GameDataManager.festivalsData.ContainsKey(ClientAccountData.LocalPlayer.festivalManager.currentCurrencyFestivalKey) 
					         && GameDataManager.festivalsData[ClientAccountData.LocalPlayer.festivalManager.currentCurrencyFestivalKey].GetStringWithDefault("currencies", string.Empty).IsNullOrEmpty())
					{
						selectedTabData = "daily";
					}
					
				}

				// A tournament tab with no active tournament key also falls back to the daily view
				// while still filtering by tournament type.
				if (selectedTabData == "tournament" && ClientAccountData.LocalPlayer.tournamentManager.GetActiveTournamentKey().IsNullOrEmpty())
				{
					selectedTabData = "daily";
				}

				// Every view is hidden first, so exactly one view, the chosen activeScrollView, is
				// visible after the switch.
				festivalQuestsScrollView.NullSafeSetActive(false);
				questsScrollView.NullSafeSetActive(false);
				achievementsQuestsScrollView.NullSafeSetActive(false);
				tournamentQuestsScrollView.NullSafeSetActive(false);
				dungeonEventQuestsScrollView.NullSafeSetActive(false);
				heroEventQuestsScrollView.NullSafeSetActive(false);
				limitedQuestsScrollView.NullSafeSetActive(false);
				
				switch (selectedTabData)
				{
					case "daily":
					// Any unrecognised tab data lands here along with daily, so activeScrollView
					// is never left unassigned by the switch.
					default:
					{
						this.activeScrollView = questsScrollView;
						break;
					}

					case "festival":
					{
						this.activeScrollView = festivalQuestsScrollView;
						break;
					}

					case "achievement":
					{
						this.activeScrollView = achievementsQuestsScrollView;
						break;
					}

					case "tournament":
					{
						this.activeScrollView = tournamentQuestsScrollView;
						break;
					}

					case "dungeon":
					{
						this.activeScrollView = dungeonEventQuestsScrollView;
						break;
					}

					case "heroevent":
					{
						this.activeScrollView = heroEventQuestsScrollView;
						break;
					}
					
					case "limited":
					{
						this.activeScrollView = limitedQuestsScrollView;
						break;
					}
				}

				questSubtypeNameFilter = string.Empty; //Don't default to daily if the quest page doens't have a selected tab button for quest subtypes

				activeScrollView.NullSafeSetActive(true);
				activeScrollView.RecreateAllCells();
			}
		}
		#endregion
		
		#region IScrollViewContentControllerDataSource Overrides
		/// <summary>
		/// Reads questInstances directly, so SortQuestData must have run before the scroll view
		/// asks for its cell count.
		/// </summary>
		public int NumberOfCellsInTable()
		{
			return questInstances.Count;
		}
		
		/// <summary>
		/// Fills a quest cell from questInstances at the same index. Cells that are not
		/// ScrollViewCellQuest are left untouched.
		/// </summary>
		public void ConfigureCellForIndex(ScrollViewContentCell cell, int index)
		{
			if (index <= questInstances.Count)
			{
				ScrollViewCellQuest questCell = cell as ScrollViewCellQuest;
				if (questCell != null)
				{
					QuestInstance questInst = questInstances[index];

					// The raw quest key is the fallback label when no summary text key is set.
					string questSummaryText = questInst.questInfo.questKey;
					if (!questInstances[index].questInfo.summaryTextKey.IsNullOrEmpty())
					{
						questSummaryText = GameDataManager.getLocalizedString(questInst.questInfo.summaryTextKey);
					}
					
					questCell.questNameTMP.text = questSummaryText;
					questCell.questInstance = questInst;
					questCell.expiresText.NullSafeSetActive(false);
					
					// Completed quests show the claim button and the completed marker and pass the
					// claimable timespan for expiry display. Active quests show the go button only
					// when a link exists and pass no claimable timespan.
					if (questInst.state == QuestInstanceState.Completed)
					{
						questCell.goButton.NullSafeSetActive(false);
						questCell.claimRewardsButton.NullSafeSetActive(true);
						questCell.claimRewardsButtonText.text = GameDataManager.getLocalizedString("questui_claim");
						questCell.claimRewardsOnButtonPress = true;
						
						questCell.completedObject.NullSafeSetActive(true);

						questCell.SetExpiration(questInst.questInfo.activeTimespan, questInst.questInfo.claimableTimespan);
					}
					else
					{
						questCell.goButton.NullSafeSetActive(!String.IsNullOrEmpty(questInst.questInfo.goButtonLink));
						questCell.claimRewardsButton.NullSafeSetActive(false);
						questCell.completedObject.NullSafeSetActive(false);
						
						questCell.SetExpiration(questInst.questInfo.activeTimespan, null);
					}

					
					// An AccountLevel quest is flagged as an airship quest when its level argument
					// raises the airship count. For example, argument "10" is flagged if
					// AirshipForLevel(10) is greater than AirshipForLevel(9). A failed parse
					// leaves 0, which is never flagged.
					bool isQuestAirship = false;
					if (questInst.questInfo.questObjective.Equals(GeneralUtils.convertToString(RxQuest_ObjectiveType.AccountLevel)))
					{
						int newLevelReq = 0;
						Int32.TryParse(questInst.questInfo.questArgument, out newLevelReq);
						if (newLevelReq > 0 && ClientAccountData.AirshipForLevel(newLevelReq) > ClientAccountData.AirshipForLevel(newLevelReq - 1))
						{
							isQuestAirship = true;
						}
					}
					questCell.SetQuestRewards(questInst.questInfo.questRewardItems, questInst.questInfo.questAccountXpReward, isQuestAirship, this);

					//Set the QuestObjective Progress
					if (questInst.questInfo.questQuantity > 0)
					{
						// The slider appears only for quantities above 1, and the count text
						// appears for any positive quantity. For example, 3 of 5 gives a
						// normalized value of 0.6.
						questCell.progressSlider.NullSafeSetActive((questInst.questInfo.questQuantity > 1));
						questCell.objectiveCountText.NullSafeSetActive(true);

						questCell.progressSlider.normalizedValue = questInst.objectiveCount / (float) questInst.questInfo.questQuantity;
						// A daily quest about completing daily quests shows the manager's
						// completed and total daily counts instead of its own objective count.
						if (questInst.questInfo.questType == "daily" && questInst.questInfo.questObjective == RxQuest_ObjectiveType.CompleteDailyQuests)
						{
							questCell.objectiveCountText.text = GameDataManager.getLocalizedString("questui_objectiveCount", ClientAccountData.LocalPlayer.questManager.GetDailyQuestsCompletedCount(), ClientAccountData.LocalPlayer.questManager.GetDailyQuestsCount());
						}
						else
						{
							questCell.objectiveCountText.text = GameDataManager.getLocalizedString("questui_objectiveCount", questInst.objectiveCount, questInst.questInfo.questQuantity);
						}
					}
					else
					{
						questCell.objectiveCountText.NullSafeSetActive(false);
						questCell.progressSlider.NullSafeSetActive(false);
					}
				}
			}
		}
		
		public void CellSelected(ScrollViewContentCell cell, int index)
		{
		}

		/// <summary>
		/// Event adapter so the same refresh can also be called directly from BeginScreen.
		/// </summary>
		void OnAccountCurrencyUpdated(AccountCurrencyData.Updated currencyUpdatedEvent)
		{
			OnAccountCurrencyUpdated();
		}

		/// <summary>
		/// Fills festival slots with the count, title and icon of each currency listed for the
		/// current currency festival. Keys missing from currency data are skipped without using a
		/// slot. Nothing changes when the player has no current festival key.
		/// </summary>
		void OnAccountCurrencyUpdated()
		{
			int festivalHookupIdx = 0;
			if (!ClientAccountData.LocalPlayer.festivalManager.currentCurrencyFestivalKey.IsNullOrEmpty())
			{
				if (GameDataManager.festivalsData.ContainsKey(ClientAccountData.LocalPlayer.festivalManager.currentCurrencyFestivalKey))
				{
					var row = GameDataManager.festivalsData[ClientAccountData.LocalPlayer.festivalManager.currentCurrencyFestivalKey];
				
					var currencyKeyString = row.GetStringWithDefault("currencies", string.Empty);
					currencyKeyString = currencyKeyString.Replace(" ", String.Empty);
					string[] currencyKeys = currencyKeyString.Split(',');

					for (int i = 0; i < currencyKeys.Length; i++)
					{
						if (GameDataManager.currencyData.ContainsKey(currencyKeys[i]))
						{
							long count = ClientAccountData.LocalPlayer.currency.getCurrency(currencyKeys[i]);

							if (festivalHookupIdx < festivalHookups.Count)
							{
								// The plural title is used for any count other than 1, so 0 and 2
								// both read as plural.
								string titleKey = GameDataManager.currencyData[currencyKeys[i]].GetStringWithDefault(count != 1 ? "titlePlural" : "titleSingular");
								string title = GameDataManager.getLocalizedString(titleKey);
								string icon = GameDataManager.currencyData[currencyKeys[i]].GetStringWithDefault("icon", string.Empty);

								// FestivalHookups is a struct, but the copy holds the same object
								// references, so setting values through it changes the real UI.
								FestivalHookups hookup = festivalHookups[festivalHookupIdx];
								hookup.container.SetActive(true);
								hookup.image.SafeSetSpriteAsync("atlas-items", icon);
								hookup.statusText.NullSafeSetText(count.ToString() + " " + title);

								// The hint uses the localization key formed from the icon plus
								// "_find_hint", and is hidden when the icon is empty.
								hookup.hintText.NullSafeSetTextFromLoc(icon + "_find_hint");
								hookup.hintText.NullSafeSetActive(!icon.IsNullOrEmpty());

								festivalHookupIdx++;
							}
						}
					}
				}

				// Unused slots past the last filled one are hidden. If the festival key is missing
				// from the festival data, this starts at 0 and hides every slot.
				for (int i = festivalHookupIdx; i < festivalHookups.Count; i++)
				{
					festivalHookups[i].container.NullSafeSetActive(false);
				}
			}
		}
		#endregion
	}
}
