/*
 * Drives the main HUD: it shows or hides buttons and counters by story progress, keeps story-quest
 * icons, timed event buttons and store sale icons in step with game state, and shows a mission XP
 * banner. Start subscribes to quest, guild, event, story and store messages and does a first full
 * pass; OnDestroy removes the same six listeners. Update is throttled to one refresh every 2
 * seconds; there it ticks quest icons, sets the banner and re-runs event and sale refreshes. Event
 * buttons are tracked in two parallel lists, one of controllers and one of IDs, and every add or
 * remove touches both. Quest and sale icons share one vertical layout, whose child order is
 * rebuilt by sortQuestIcons.
 */
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.Leaderboards;
using Messages.account;
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Core_Library.UI_Elements
{
	/// <summary>
	/// Each HUD element is gated by its own pair of gameDefs keys, a story key and a node index,
	/// checked with HasStoryNodeUnlocked.
	/// </summary>
	public class MainHUDController : MonoBehaviour
	{
		/// <summary>
		/// Instantiated once per story quest shown; icons are parented under questIconHolder.
		/// </summary>
		public Assets.Scripts.Game.Quest.QuestHudIcon      questIconPrefab;
		public        VerticalLayoutGroup                  questIconHolder;
		public        GameObject                           eventBanner;
		public        TextMeshProUGUI                      eventBannerText;
		public        GameObject                           eventButtonsParent;
		public        GameObject                           eventButtonPrefab;
		public        GameObject                           festivalButtonPrefab;
		public        GameObject                           tournamentButtonPrefab;
		public        GameObject                           heroEventButtonPrefab;
		public        GameObject                           coopDungeonEventButtonPrefab;
		public        GameObject                           potaButtonPrefab;
		/// <summary>
		/// Shown or hidden as a group by the main_hud_left_buttons unlock; rightButtons uses the
		/// right_buttons keys the same way.
		/// </summary>
		public        List<GameObject>                     leftButtons;
		public        List<GameObject>                     rightButtons;
		public        Button                               shopButton;
		public        Button                               questsButton;
		public        Button                               testButton;
		public        StoreOfferNewCountControl            storeOfferNewCountControl;
		public        Button                               chatHudButton;
		public        Button                               inboxButton;
		public        Button                               devNotesButton;
		public        Button                               friendsButton;
		public        GameObject                           airshipCounter;
		public        Button                               JoinGuildButton;
		public        TextMeshProUGUI                      JoinGuildText;
		public        Button                               ViewGuildButton;
		public        GameObject                           templeKeyTextControl;
		public        GameObject                           arenaTokenTextControl;
		public        Button                               dailyLoginCalendarButton;
		public        Button                               newPlayerCalendarButton;
		public        Button                               lapsedPlayerCalendarButton;
		/// <summary>
		/// Each toggle gets OnInitState every time this component is enabled.
		/// </summary>
		public        List<CurrencyTimerToggle>            timerToggles;
		/// <summary>
		/// Parallel to _eventIDs: CreateEventButton appends to both, and each removal takes the ID
		/// out of _eventIDs and the controller out of this list, so Contains on _eventIDs tells
		/// whether a button already exists.
		/// </summary>
		private       List<EventButtonController>          _eventButtons         = new List<EventButtonController>();
		/// <summary>
		/// Used only to stop the same event ID from getting a second button.
		/// </summary>
		private       List<string>                         _eventIDs             = new List<string>();
		private       EventButtonSorter                    _eventSortFunc        = new EventButtonSorter();
		/// <summary>
		/// Every quest icon this HUD has instantiated, including ones that SetupProgressionQuests
		/// has hidden; lookups in it go by quest key.
		/// </summary>
		private       List<Assets.Scripts.Game.Quest.QuestHudIcon>       _questHudIcons        = new List<Assets.Scripts.Game.Quest.QuestHudIcon>();
		private       Assets.Scripts.Game.Quest.QuestHudIcon.QuestIconSorter       _questSortFunc        = new Assets.Scripts.Game.Quest.QuestHudIcon.QuestIconSorter();
		/// <summary>
		/// Fixed pool of sale icon slots; RefreshStoreSaleIcons fills them in order and hides the
		/// rest, so its length caps how many offers can show.
		/// </summary>
		public        List<StoreOfferHudIcon>              saleHudIcons          = new List<StoreOfferHudIcon>();
		/// <summary>
		/// Starts at a date far in the past, so the first Update call always passes the 2-second
		/// throttle.
		/// </summary>
		private       DateTime                             _lastRefreshTime      = TimeTools.javaStartDate;
		/// <summary>
		/// Minimum gap between two refresh passes in Update.
		/// </summary>
		private       static TimeSpan REFRESH_LIMIT_TIMESPAN = TimeSpan.FromSeconds(2);
		/// <summary>
		/// Upcoming festivals, tournaments and hero events get a button only when their next start
		/// is less than 7 days away.
		/// </summary>
		private       static TimeSpan SHOW_EVENT_THRESHOLD_TIMESPAN = TimeSpan.FromDays(7);

		void Awake()
		{
			// At Awake no button has been created yet, so this loop only matters if Awake runs
			// with buttons already in the list.
			for (var i = 0; i < _eventButtons.Count; i++)
			{
				if (_eventButtons[i] != null)
				{
					_eventButtons[i].gameObject.NullSafeSetActive(false);
				}
			}

			if (testButton != null)
			{
				// The listener pushes the GenericEventLeaderboard screen and, once it is built,
				// starts it from the hero_event_005 group.
				testButton.onClick.AddListener(() => { ScreenDirector.Director.PushScreenWithKey("GenericEventLeaderboard", sc => { (sc as GenericEventLeaderboardScreenController).initFromGroup("hero_event_005"); }); });
			}
		}

		/// <summary>
		/// Order matters: quest icons first, then unlocks (which also refresh events, guild and
		/// sales), then store counts, then a direct Update call that runs a full refresh at once
		/// because _lastRefreshTime is still at its initial value.
		/// </summary>
		void Start()
		{
			EventManager.addListener<Game.Quest.UpdatedStoryQuestEvent>(OnUpdatedStoryQuestEvent);
			EventManager.addListener<Game.Quest.NewlyActiveQuestEvent>(OnNewlyActiveQuestEvent);
			EventManager.addListener<PlayerGuildInformationChanged>(OnPlayerGuildInformationChanged);
			EventManager.addListener<EventsUpdatedEvent>(OnEventsUpdated);
			EventManager.addListener<UpdateStoryProgressMessage>(OnStoryProgress);
			EventManager.addListener<StoreManager.Updated>(OnStoreUpdated);

			SetupProgressionQuests();
			SetUpHUDUnlocks();
			SetupStoreOfferNewCountControl();
			Update();
		}

		void OnEnable()
		{
			foreach (var toggle in timerToggles)
			{
				toggle.OnInitState();
			}
		}

		/// <summary>
		/// Every listener added in Start is removed here, so a destroyed HUD gets no more
		/// callbacks.
		/// </summary>
		void OnDestroy()
		{
			StopAllCoroutines();
			EventManager.removeListener<Game.Quest.UpdatedStoryQuestEvent>(OnUpdatedStoryQuestEvent);
			EventManager.removeListener<Game.Quest.NewlyActiveQuestEvent>(OnNewlyActiveQuestEvent);
			EventManager.removeListener<PlayerGuildInformationChanged>(OnPlayerGuildInformationChanged);
			EventManager.removeListener<EventsUpdatedEvent>(OnEventsUpdated);
			EventManager.removeListener<UpdateStoryProgressMessage>(OnStoryProgress);
			EventManager.removeListener<StoreManager.Updated>(OnStoreUpdated);
		}

		void OnPlayerGuildInformationChanged(PlayerGuildInformationChanged evt)
		{
			RefreshGuild();
		}

		/// <summary>
		/// Hides both guild buttons on the three guild screens, or when the player has no guild and
		/// has not reached the alliance unlock node; &amp;&amp; binds tighter than ||, so a player
		/// who is in a guild still sees View on other screens even before that node.
		/// </summary>
		void RefreshGuild()
		{
			var storyKeyUnlock = GameDataManager.gameDefs.GetString("main_hud_alliance_unlock_story_key");
			var nodeIndexUnlock = GameDataManager.gameDefs.GetInt("main_hud_alliance_unlock_node_index"); //Defaults to story req 0 or navigate to the same screen that you currently see and do not display.
			// The screen this HUD is part of (a HUD of no screen: the current one), so a screen's HUD that
			// hears of a guild change under a guild screen is not left without its guild buttons.
			var curScreen = GetComponentInParent<ScreenController>() ?? ScreenDirector.Director.currentScreen;
			
			if (curScreen is GuildMainScreenController || curScreen is ViewGuildContributionScreenController || curScreen is ViewGuildMembersScreenController ||
				!ClientAccountData.LocalPlayer.HasGuild && !ClientAccountData.LocalPlayer.worldMap.HasStoryNodeUnlocked(storyKeyUnlock, nodeIndexUnlock))
			{
				JoinGuildButton.NullSafeSetActive(false);
				ViewGuildButton.NullSafeSetActive(false);
				return;
			}

			// Join shows only without a guild and View only with one, so at most one of the two is
			// visible.
			JoinGuildButton.NullSafeSetActive(!ClientAccountData.LocalPlayer.HasGuild);

			if (JoinGuildButton != null)
			{
				// When guilds are locked the Join button stays visible but cannot be clicked, and
				// its label shows the locked text in place of the normal one.
				var areGuildsLocked = GameDataManager.GetGuildsLocked();
				JoinGuildButton.interactable = !areGuildsLocked;
				JoinGuildText.text = areGuildsLocked ? GameDataManager.GetGuildsLockedText("outpost_join_guild_button_locked") : GameDataManager.getLocalizedString("outpost_join_guild_button");
			}

			ViewGuildButton.NullSafeSetActive(ClientAccountData.LocalPlayer.HasGuild);
		}

		/**
		 *	Returns true if a new icon is made
		 */
		public bool AddOrUpdateQuestIconForQuest(Game.Quest.QuestInstance inst, Game.Quest.QuestInstanceState state)
		{
			// Four checks can stop this early with false, without creating or changing an icon:
			// story node not unlocked, no holder, not a story quest, or not active for its
			// timespan.
			var storyKeyUnlock = GameDataManager.gameDefs.GetString("main_hud_progression_quests_unlock_story_key");
			var nodeIndexUnlock = GameDataManager.gameDefs.GetInt("main_hud_progression_quests_unlock_node_index"); //Defaults to story req 0.

			if (!ClientAccountData.LocalPlayer.worldMap.HasStoryNodeUnlocked(storyKeyUnlock, nodeIndexUnlock))
			{
				return false;
			}

			if (questIconHolder == null) return false;
			if (!inst.questInfo.IsStoryQuest()) return false;
			if (!inst.questInfo.IsActiveForTimespan()) return false;

			var newIcon = false;
			Game.Quest.QuestHudIcon icon = null;
			// Linear search by quest key, so each quest has at most one icon.
			foreach (var ico in _questHudIcons)
			{
				if (ico.GetQuestKey() == inst.questInfo.questKey)
				{
					icon = ico;
					break;
				}
			}

			if (icon == null)
			{
				if (questIconPrefab == null) return false;
				newIcon = true;
				// Only a newly instantiated icon is switched on here; an icon found in the list is
				// not reactivated, only given the new state.
				var newQuestInfoIcon = UnityEngine.Object.Instantiate(questIconPrefab);
				newQuestInfoIcon.gameObject.SetActive(true);
				newQuestInfoIcon.InitWithQuest(inst, state);
				_questHudIcons.Add(newQuestInfoIcon);
				var parentRect = questIconHolder.gameObject.GetComponent<RectTransform>();
				var newQuestInfoIconRect = newQuestInfoIcon.gameObject.GetComponent<RectTransform>();
				// SetParent keeps the world transform by default and so rewrites local scale and
				// position; the prefab's local scale and z are saved first and restored after
				// parenting.
				var newIconLocalScaleBackup = new Vector3(newQuestInfoIconRect.localScale.x, newQuestInfoIconRect.localScale.y, newQuestInfoIconRect.localScale.z);
				var newIconZPositionBackup = newQuestInfoIconRect.localPosition.z;
				newQuestInfoIconRect.SetParent(parentRect);
				newQuestInfoIconRect.localScale = newIconLocalScaleBackup;
				newQuestInfoIconRect.localPosition = new Vector3(newQuestInfoIconRect.localPosition.x, newQuestInfoIconRect.localPosition.y, newIconZPositionBackup);
				icon = newQuestInfoIcon;
			}

			icon.SetState(state);
			// The layout is re-sorted on every call, both for new icons and for state changes,
			// since the sort order can depend on state.
			sortQuestIcons();
			return newIcon;
		}

		/// <summary>
		/// An unknown quest key removes nothing, but the layout is still re-sorted.
		/// </summary>
		public void RemoveQuestIconForQuest(Game.Quest.QuestInstance inst)
		{
			Game.Quest.QuestHudIcon questHudIcon = null;

			foreach (var ico in _questHudIcons)
			{
				if (ico.GetQuestKey() == inst.questInfo.questKey)
				{
					questHudIcon = ico;
					break;
				}
			}

			if (questHudIcon != null)
			{
				_questHudIcons.Remove(questHudIcon);
				Destroy(questHudIcon.gameObject);
			}

			sortQuestIcons();
		}

		/// <summary>
		/// Sorts the controller list, then sets each button's sibling index to its place in the
		/// list, so the on-screen order follows the sorter.
		/// </summary>
		void SortEventIcons()
		{
			_eventButtons.Sort(_eventSortFunc);
			for (int i = 0; i < _eventButtons.Count; i++)
			{
				_eventButtons[i].transform.SetSiblingIndex(i);
			}
		}

		/// <summary>
		/// Rebuilds the order of questIconHolder's children: other objects first, then quest icons
		/// in sorted order, then store sale icons. It works from the hierarchy, not from
		/// _questHudIcons, so hidden quest icons are sorted as well.
		/// </summary>
		void sortQuestIcons()
		{
			if (questIconHolder == null) return;

			var parentRect = questIconHolder.gameObject.GetComponent<RectTransform>();
			List<Assets.Scripts.Game.Quest.QuestHudIcon> iconList = new List<Assets.Scripts.Game.Quest.QuestHudIcon>();
			List<GameObject> iconGOList = new List<GameObject>();
			List<GameObject> iconsaleGOList = new List<GameObject>();
            // Each child goes into exactly one bucket; a child with a QuestHudIcon is counted as a
            // quest icon even if it also has a StoreOfferHudIcon.
            for (int i = 0; i < parentRect.childCount; i++)
            {
				if (parentRect.GetChild(i).gameObject.GetComponent<Assets.Scripts.Game.Quest.QuestHudIcon>() != null)
				{
					iconList.Add(parentRect.GetChild(i).gameObject.GetComponent<Assets.Scripts.Game.Quest.QuestHudIcon>());

				}
				else if(parentRect.GetChild(i).gameObject.GetComponent<StoreOfferHudIcon>() != null)
				{
					iconsaleGOList.Add(parentRect.GetChild(i).gameObject);
				}
				else
				{
					iconGOList.Add(parentRect.GetChild(i).gameObject);
				}
			}

			// All children are detached, then reattached bucket by bucket; SetParent appends each
			// as the last child, so the order of the three loops below sets the layout order.
			parentRect.DetachChildren();

			iconList.Sort(_questSortFunc);

			foreach (var child in iconGOList)
			{
				var childRect = child.gameObject.GetComponent<RectTransform>();
				childRect.SetParent(parentRect);
			}

			foreach (var icon in iconList)
			{
				var iconRect = icon.gameObject.GetComponent<RectTransform>();
				iconRect.SetParent(parentRect);
			}

			foreach (var child in iconsaleGOList)
			{
				var childRect = child.gameObject.GetComponent<RectTransform>();
				childRect.SetParent(parentRect);
			}
		}


		/// <summary>
		/// Unity calls this every frame, but the body runs at most once per REFRESH_LIMIT_TIMESPAN.
		/// For example, with a last refresh at 12:00:00, calls at 12:00:01 return at once and the
		/// next pass runs at 12:00:02 or later.
		/// </summary>
		void Update()
		{
			var now    = ClientTime.CurrentTime();
			var deltaT = now - _lastRefreshTime;
			if (deltaT < REFRESH_LIMIT_TIMESPAN)
				return;
			_lastRefreshTime = now;

			// Only icons active in the hierarchy are ticked, so icons hidden by
			// SetupProgressionQuests do no timed work.
			for (int i = 0; i < _questHudIcons.Count; i++)
			{
				var icon = _questHudIcons[i];
				if (icon.gameObject.activeInHierarchy)
					icon.Tick();
			}

			var pm = ClientAccountData.LocalPlayer.perkManager;

			// Double Mission XP Event banner setup
			string bannerString = null;
			// Only the perk from the MissionXPIncrease voucher source counts; the banner needs it
			// present, begun and not yet expired, and shows the seconds left as a readable
			// duration.
			RxAccount_PerkMod doubleXpPerk = pm.GetPerkModByTypeAndSource(RxAccount_PerkType.MissionXPIncrease, "voucher perk MissionXPIncrease");
			if (doubleXpPerk.NonNull() && !pm.perkModIsExpired(doubleXpPerk) && pm.perkModHasBegun(doubleXpPerk))
			{
				long bannerExpiration = pm.GetPerkModExpirationInSeconds(doubleXpPerk);
				bannerString = GameDataManager.getLocalizedString("perk_ingame_MissionXPIncrease", TimeTools.GetPrettyStringForSeconds(bannerExpiration));
			}

			// With no qualifying perk the string stays null and the banner is hidden, so it
			// disappears within one refresh after the perk ends.
			if (!string.IsNullOrEmpty(bannerString))
			{
				eventBanner.NullSafeSetActive(true);
				if (eventBannerText.NonNull())
				{
					eventBannerText.text = bannerString;
				}
			}
			else
			{
				eventBanner.NullSafeSetActive(false);
			}

			if (chatHudButton != null)
			{
				var introTutorialsCompleted = ClientAccountData.LocalPlayer.questManager.IntroTutorialsCompleted();
				// Chat becomes available only after the intro tutorials are done, and this check
				// is repeated on every refresh.
				chatHudButton.gameObject.SetActive(introTutorialsCompleted);
			}

			// Events and sale icons are refreshed on the same throttle, so timed buttons appear or
			// expire within about 2 seconds.
			RefreshEvents();
			RefreshStoreSaleIcons(now);
		}

		/// <summary>
		/// A story quest that reaches Rewarded loses its icon; any other state adds the icon or
		/// updates it.
		/// </summary>
		void OnUpdatedStoryQuestEvent(Game.Quest.UpdatedStoryQuestEvent evt)
		{
			if (evt.questInstance.questInfo.IsStoryQuest())
			{
				if (evt.questInstance.state == Game.Quest.QuestInstanceState.Rewarded)
				{
					RemoveQuestIconForQuest(evt.questInstance);
				}
				else
				{
					AddOrUpdateQuestIconForQuest(evt.questInstance, evt.questInstance.state);
				}
			}
		}

		/// <summary>
		/// Newly active story quests are shown with the NewlyActive state, not the state stored on
		/// the instance.
		/// </summary>
		void OnNewlyActiveQuestEvent(Game.Quest.NewlyActiveQuestEvent evt)
		{
			if (evt.questInstance.questInfo.IsStoryQuest())
			{
				AddOrUpdateQuestIconForQuest(evt.questInstance, Game.Quest.QuestInstanceState.NewlyActive);
			}
		}

		/// <summary>
		/// Clears the control's category list, then refills it with the keys of the shop for the
		/// control's storeKey, but only when the store has offers available; otherwise the list
		/// stays empty.
		/// </summary>
		void SetupStoreOfferNewCountControl()
		{
			if (storeOfferNewCountControl.NonNull())
			{
				storeOfferNewCountControl.categoryNames.Clear();
				var storeManager = ClientAccountData.LocalPlayer.storeManager;
				if (storeManager.HasAvailableOffers)
				{
					var shopData = ClientAccountData.LocalPlayer.storeManager.GetShopForShopKey(storeOfferNewCountControl.storeKey, true);
					if (shopData != null)
					{
						var categories = shopData.Keys.AsArray();
						foreach (var category in categories)
						{
							storeOfferNewCountControl.categoryNames.Add(category);
						}
					}
				}
			}
		}

		/// <summary>
		/// Fills saleHudIcons slots in data order. index counts filled slots; the scan stops once
		/// every slot is filled or an entry has no offerID. Example with three slots and entries A
		/// (valid), B (outside its timespans), C (limited, 0 redeems left), D (valid): slot 0 shows
		/// A, B is skipped, C hides slot 1 without advancing, D fills slot 1, and slot 2 is hidden
		/// by the final loop.
		/// </summary>
		void RefreshStoreSaleIcons(DateTime now)
		{
			var index = 0;

			var storyKeyUnlock = GameDataManager.gameDefs.GetString("main_hud_sales_unlock_story_key");
			var nodeIndexUnlock = GameDataManager.gameDefs.GetInt("main_hud_sales_unlock_node_index"); //Defaults to story req 0.

			if (ClientAccountData.LocalPlayer.worldMap.HasStoryNodeUnlocked(storyKeyUnlock, nodeIndexUnlock))
			{
				var storeManager = ClientAccountData.LocalPlayer.storeManager;
				{
					for(var i = 0; i < GameDataManager.storeOfferIconData.Count; i++)
					{
						var status = true;
						var offerID = GameDataManager.storeOfferIconData[i].GetStringWithDefault("offerID", null);
						if (index == saleHudIcons.Count || offerID == null)
							break;

						var timespanString = GameDataManager.storeOfferIconData[i].GetStringWithDefault("activeTimespan");
						// activeTimespan is a comma-separated list, and the entry is active if now
						// falls inside any one of them.
						var timespans = timespanString.Split(',');
						var active = false;
						for (int j = 0; j < timespans.Length; j++)
						{
							if (GameDataManager.IsTimeWithinTimespan(now, timespans[j]))
							{
								active = true;
								break;
							}
						}

						if (!active) continue;

						// An entry whose offer ID is not in the store is skipped and leaves its
						// slot untouched.
						var offer = storeManager.GetStoreOfferForOfferID(offerID);
						if (offer.NonNull())
						{
							// A contextual offer shows only while a contextual record exists for
							// it and that record's endTime has not passed.
							if (status && offer.isContextual)
							{
								status = storeManager.HasContextualOfferForOfferID(offerID);
								if (status)
								{
									var contextualOffer = storeManager.GetContextualOfferForOfferID(offerID);
									var remainingTime = contextualOffer.endTime - ClientTime.CurrentTime();
									if (remainingTime < TimeSpan.Zero)
									{
										status = false;
									}
								}
							}

							if (status && storeManager.IsLimitedOffer(offerID))
							{
								if (storeManager.GetRedeemsRemainingForLimitedOffer(offerID) <= 0)
								{
									status = false;
								}
							}
							
							// A failed check hides the current slot but index stays the same, so
							// the next qualifying offer reuses that slot.
							saleHudIcons[index].NullSafeSetActive(status);

							if (status)
							{
								saleHudIcons[index].SetOffer(
															 offer,
															 GameDataManager.storeOfferIconData[i].GetStringWithDefault("icon"),
															 GameDataManager.storeOfferIconData[i].GetStringWithDefault("text")
															);
								
								index++;
							}
						}
					}
				}
			}

			// Hides every slot left over, including all of them when the sales unlock node has not
			// been reached.
			for (; index < saleHudIcons.Count; index++)
			{
				saleHudIcons[index].NullSafeSetActive(false);
			}
		}

		/// <summary>
		/// Store changes rebuild the category counts and the sale icons at once, without waiting
		/// for the Update throttle.
		/// </summary>
		void OnStoreUpdated(StoreManager.Updated updatedEvent)
		{
			SetupStoreOfferNewCountControl();
			RefreshStoreSaleIcons(ClientTime.CurrentTime());
		}
		
		/// <summary>
		/// Returns without changes until the progression quest unlock node is reached and the quest
		/// manager reports ready.
		/// </summary>
		void SetupProgressionQuests()
		{
			var storyKeyUnlock = GameDataManager.gameDefs.GetString("main_hud_progression_quests_unlock_story_key");
			var nodeIndexUnlock = GameDataManager.gameDefs.GetInt("main_hud_progression_quests_unlock_node_index"); //Defaults to story req 0.

			if (!ClientAccountData.LocalPlayer.worldMap.HasStoryNodeUnlocked(storyKeyUnlock, nodeIndexUnlock) || !ClientAccountData.LocalPlayer.questManager.IsReady())
			{
				return;
			}

			List<Game.Quest.QuestInstance> activeAndRewardableQuests = new List<Game.Quest.QuestInstance>();
			activeAndRewardableQuests.AddRange(ClientAccountData.LocalPlayer.questManager.GetQuestsWithState(Game.Quest.QuestInstanceState.Active, true));
			activeAndRewardableQuests.AddRange(ClientAccountData.LocalPlayer.questManager.GetQuestsWithState(Game.Quest.QuestInstanceState.Completed, false));

			if (questIconHolder != null)
			{
				// Every existing quest icon is hidden first, and the loop below updates icons only
				// for active and completed story quests. Icons for quests not in that set stay
				// hidden but remain in _questHudIcons.
				for (int i = 0; i < questIconHolder.transform.childCount; i++)
				{
					Transform child = questIconHolder.transform.GetChild(i);
					var icon = child.gameObject.GetComponent<Game.Quest.QuestHudIcon>();
					if (icon != null)
					{
						icon.gameObject.SetActive(false);
					}
				}
			}

			foreach (var quest in activeAndRewardableQuests)
			{
				if (quest.questInfo.IsStoryQuest())
				{
					AddOrUpdateQuestIconForQuest(quest, quest.state);
				}
			}

			sortQuestIcons();
		}
		
		/// <summary>
		/// Reloads festival data once the manager's nextReload time has passed, then adds buttons
		/// for current festivals without a time check and for next festivals only within the 7-day
		/// window.
		/// </summary>
		private void RefreshFestivals()
		{
			var now = ClientTime.CurrentTime();
			if (now > ClientAccountData.LocalPlayer.festivalManager.nextReload)
			{
				ClientAccountData.LocalPlayer.festivalManager.ReloadFestivals();
			}

			var currentFestivals = ClientAccountData.LocalPlayer.festivalManager.currentFestivalKeys;
			var nextFestivals = ClientAccountData.LocalPlayer.festivalManager.nextFestivalKeys;

			for (var i = 0; i < currentFestivals.Count; i++)
			{
				if (!string.IsNullOrEmpty(currentFestivals[i]) && !_eventIDs.Contains(currentFestivals[i]))
				{
					CreateEventButton(currentFestivals[i], festivalButtonPrefab);
				}
			}

			for (var i = 0; i < nextFestivals.Count; i++)
			{
				if (!string.IsNullOrEmpty(nextFestivals[i]) && !_eventIDs.Contains(nextFestivals[i]))
				{
					var data = GameDataManager.festivalsData[nextFestivals[i]];
					var timespan = data.GetStringWithDefault("timespan");
					var nextTimespanStart = GameDataManager.GetNextTimespanStart(now, timespan);
					var timeUntilNextFestival = nextTimespanStart - now;
					// Example: a festival starting in 3 days gets a button, one starting in 8 days
					// does not; the TotalSeconds > 0 test drops a start time equal to or before
					// now.
					if (timeUntilNextFestival < SHOW_EVENT_THRESHOLD_TIMESPAN && timeUntilNextFestival.TotalSeconds > 0)
					{
						CreateEventButton(nextFestivals[i], festivalButtonPrefab);
					}
				}
			}
		}

		/// <summary>
		/// Does nothing unless tournament_enabled is set; it uses the active tournament key, or,
		/// when that is empty, the id of the tournament available for the player's level.
		/// </summary>
		void RefreshTournaments()
		{
			if (GameDataManager.gameDefs.GetBool("tournament_enabled")) {
				var currentTournament = ClientAccountData.LocalPlayer.tournamentManager.activeTournamentKey;
				var nextAvailable = ClientAccountData.LocalPlayer.tournamentManager.NextAvailableTournamentForLevel(true);
				var now = ClientTime.CurrentTime();

				if (string.IsNullOrEmpty(currentTournament) && ClientAccountData.LocalPlayer.tournamentManager.GetAvailableTournamentForLevel().NonNull()) {
					currentTournament = ClientAccountData.LocalPlayer.tournamentManager.GetAvailableTournamentForLevel().GetStringWithDefault("id");
				}

				if (!string.IsNullOrEmpty(currentTournament) && !_eventIDs.Contains(currentTournament)) {
					CreateEventButton(currentTournament, tournamentButtonPrefab);
				}

				if (nextAvailable != null) {
					var tournamentID = nextAvailable.GetStringWithDefault("id");
					if (!_eventIDs.Contains(tournamentID)) {
						var activeTimespan = nextAvailable.GetStringWithDefault("activeTimespan");
						var nextTimespanStart = GameDataManager.GetNextTimespanStart(now, activeTimespan);
						var eventStartTime = nextTimespanStart - now;
						// Same 7-day window as festivals, based on the next start of the
						// tournament's activeTimespan.
						if (eventStartTime < SHOW_EVENT_THRESHOLD_TIMESPAN && eventStartTime.TotalSeconds > 0) {
							CreateEventButton(tournamentID, tournamentButtonPrefab);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Creates Path of the Ancients buttons. With player path data only the current path is
		/// checked; without it every schedule entry is checked. Each one needs now inside its
		/// activeTimespan.
		/// </summary>
		void SetupPOTA()
		{
			var now = ClientTime.CurrentTime();

			if (ClientAccountData.LocalPlayer.pathOfTheAncientsData != null)
			{
				var POTA_id = ClientAccountData.LocalPlayer.pathOfTheAncientsData.GetCurrentPathID();

				if (POTA_id.Length > 0 && !_eventIDs.Contains(POTA_id))
				{
					var activeTimespan = GameDataManager.pathOfTheAncientsScheduleData[POTA_id].GetStringWithDefault("activeTimespan");
					// Both offsets are read with TimeSpan.Parse from schedule strings.
					var showAfterStart = TimeSpan.Parse(GameDataManager.pathOfTheAncientsScheduleData[POTA_id].GetStringWithDefault("buttonShowAfterStart"));
					var showBeforeEnd = TimeSpan.Parse(GameDataManager.pathOfTheAncientsScheduleData[POTA_id].GetStringWithDefault("buttonShowBeforeEnd"));

					if (GameDataManager.IsTimeWithinTimespan(now, activeTimespan))
					{
						// timeLeftPOTA is the time to the end minus buttonShowBeforeEnd, and
						// timeSinceStartPOTA is the time since the start minus
						// buttonShowAfterStart; a value at or below zero means now is inside the
						// window after the start or the window before the end.
						var timeLeftPOTA = GameDataManager.GetNextTimespanEnd(now, activeTimespan).Subtract(now).Subtract(showBeforeEnd);
						var timeSinceStartPOTA = now.Subtract(GameDataManager.GetCurrentTimespanStart(now, activeTimespan)).Subtract(showAfterStart);

						// Example: start at 10:00, buttonShowAfterStart of 01:00:00, now 10:30
						// gives 30 min minus 1 h, which is -30 min, so a button is made. This
						// window only gates creation: once the ID is in _eventIDs the button is
						// not checked here again.
						if (timeLeftPOTA <= TimeSpan.Zero || timeSinceStartPOTA <= TimeSpan.Zero)
						{
							CreateEventButton(POTA_id, potaButtonPrefab);
						}
					}
				}
			}
			else
			{
				foreach (var schedule in GameDataManager.pathOfTheAncientsScheduleData.Values)
				{
					var POTA_id = schedule.GetStringWithDefault("pathID");

					if (!_eventIDs.Contains(POTA_id))
					{
						var activeTimespan = schedule.GetStringWithDefault("activeTimespan");
						var showAfterStart = TimeSpan.Parse(schedule.GetStringWithDefault("buttonShowAfterStart"));
						var showBeforeEnd = TimeSpan.Parse(schedule.GetStringWithDefault("buttonShowBeforeEnd"));

						if (GameDataManager.IsTimeWithinTimespan(now, activeTimespan))
						{
							var timeLeftPOTA = GameDataManager.GetNextTimespanEnd(now, activeTimespan).Subtract(now).Subtract(showBeforeEnd);
							var timeSinceStartPOTA = now.Subtract(GameDataManager.GetCurrentTimespanStart(now, activeTimespan)).Subtract(showAfterStart);

							if (timeLeftPOTA <= TimeSpan.Zero || timeSinceStartPOTA <= TimeSpan.Zero)
							{
								CreateEventButton(POTA_id, potaButtonPrefab);
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// The current and next hero event keys come from HeroEventButtonController; the next event
		/// uses the same 7-day window as festivals and tournaments.
		/// </summary>
		private void RefreshHeroEvents()
		{
			var now = ClientTime.CurrentTime();
			var currentEvent = HeroEventButtonController.GetCurrentEventKey();
			var nextEvent = HeroEventButtonController.GetNextEventKey();

			if (!string.IsNullOrEmpty(currentEvent) && !_eventIDs.Contains(currentEvent))
			{
				CreateEventButton(currentEvent, heroEventButtonPrefab);
			}

			if (!string.IsNullOrEmpty(nextEvent) && !_eventIDs.Contains(nextEvent))
			{
				var data = GameDataManager.heroEventsData[nextEvent];
				var timespan = data.GetStringWithDefault("activeTimespan");
				var nextTimespanStart = GameDataManager.GetNextTimespanStart(now, timespan);
				var timeUntilNextEvent = nextTimespanStart - now;
				if (timeUntilNextEvent < SHOW_EVENT_THRESHOLD_TIMESPAN && timeUntilNextEvent.TotalSeconds > 0)
				{
					CreateEventButton(nextEvent, heroEventButtonPrefab);
				}
			}
		}

		/// <summary>
		/// When eventButtonsParent exists and the events unlock node is reached, the pass runs in
		/// this order: drop expired buttons, add scheduled active and next events, add hero events,
		/// tournaments and festivals, handle Path of the Ancients, then sort. Otherwise the parent
		/// is hidden.
		/// </summary>
		private void RefreshEvents()
		{
			var storyKeyUnlock = GameDataManager.gameDefs.GetString("main_hud_events_unlock_story_key");
			var nodeIndexUnlock = GameDataManager.gameDefs.GetInt("main_hud_events_unlock_node_index"); //Defaults to story req 0.

			if (eventButtonsParent != null && ClientAccountData.LocalPlayer.worldMap.HasStoryNodeUnlocked(storyKeyUnlock, nodeIndexUnlock))
			{
				eventButtonsParent.NullSafeSetActive(true);

				// Check for expired events
				for (var i = _eventButtons.Count - 1; i >= 0; i--)
				{
					var eventButton = _eventButtons[i];
					if (!eventButton.gameObject.activeSelf)
					{
						_eventIDs.Remove(eventButton.eventID);
						Destroy(eventButton.gameObject);
						_eventButtons.RemoveAt(i);
					}
				}

				var scheduled_pota_active = false;

				// Update active events
				var activeEventIDs = ClientAccountData.LocalPlayer.GetActiveEventIDs();
				for (var i = 0; i < activeEventIDs.Count; i++)
				{
					var evt = GameDataManager.eventsData[activeEventIDs[i]];
					// The eventTypeID is lowercased, so any mix of case containing pota marks a
					// scheduled Path of the Ancients event.
					if (evt.GetStringWithDefault("eventTypeID").ToLower().Contains("pota"))
					{
						scheduled_pota_active = true;
					}

					if (!_eventIDs.Contains(activeEventIDs[i]))
					{
						CreateEventButton(activeEventIDs[i], eventButtonPrefab);
					}
				}

				// Update next events
				var nextEventIDs = ClientAccountData.LocalPlayer.GetNextEventIDs();
				for (var i = 0; i < nextEventIDs.Count; i++)
				{
					var evt = GameDataManager.eventsData[nextEventIDs[i]];

					if (evt.GetStringWithDefault("eventTypeID").ToLower().Contains("pota"))
					{
						scheduled_pota_active = true;
					}

					if (!_eventIDs.Contains(nextEventIDs[i]))
					{
						CreateEventButton(nextEventIDs[i], eventButtonPrefab);
					}
				}

				RefreshHeroEvents();
				RefreshTournaments();
				RefreshFestivals();

				// When a scheduled event already covers Path of the Ancients, every button whose
				// exact type is POTAButtonController is destroyed; otherwise SetupPOTA may add
				// buttons from the schedule data.
				if (scheduled_pota_active)
				{
					for (var i = _eventButtons.Count - 1; i >= 0; i--)
					{
						var eventButton = _eventButtons[i];
						// This is an exact type match, so subclasses of POTAButtonController are
						// not removed here.
						if (eventButton.GetType() == typeof(POTAButtonController))
						{
							_eventIDs.Remove(eventButton.eventID);
							Destroy(eventButton.gameObject);
							_eventButtons.RemoveAt(i);
						}
					}
				}
				else
				{
					SetupPOTA();
				}

				SortEventIcons();
			}
			else
			{
				eventButtonsParent.NullSafeSetActive(false);
			}
		}

		/// <summary>
		/// Needs the prefab to have an EventButtonController on its root. The new button is
		/// parented under eventButtonsParent with scale set to one and local z set to 0, and it is
		/// recorded in both tracking lists.
		/// </summary>
		void CreateEventButton(string eventID, GameObject buttonPrefab)
		{
			var newButton = Instantiate(buttonPrefab, eventButtonsParent.transform);
			newButton.transform.localScale = Vector3.one;
			newButton.transform.localPosition = new Vector3(newButton.transform.localPosition.x, newButton.transform.localPosition.y, 0f);
			var button = newButton.GetComponent<EventButtonController>();
			button.Init(eventID);
			_eventButtons.Add(button);
			_eventIDs.Add(eventID);
		}

		/// <summary>
		/// Each element is shown only if its own unlock node is reached. The three calendar buttons
		/// also need calendar state from dailyLoginRewardsManager: a daily calendar, an unfinished
		/// new-player calendar, or an active lapsed-player calendar.
		/// </summary>
		void SetUpHUDUnlocks()
		{
			var storyKeyUnlock = GameDataManager.gameDefs.GetString("main_hud_keys_unlock_story_key");
			var nodeIndexUnlock = GameDataManager.gameDefs.GetInt("main_hud_keys_unlock_node_index"); //Defaults to story req 0.
			templeKeyTextControl.NullSafeSetActive(ClientAccountData.LocalPlayer.worldMap.HasStoryNodeUnlocked(storyKeyUnlock, nodeIndexUnlock));

			storyKeyUnlock = GameDataManager.gameDefs.GetString("main_hud_tokens_unlock_story_key");
			nodeIndexUnlock = GameDataManager.gameDefs.GetInt("main_hud_tokens_unlock_node_index"); //Defaults to story req 0.
			arenaTokenTextControl.NullSafeSetActive(ClientAccountData.LocalPlayer.worldMap.HasStoryNodeUnlocked(storyKeyUnlock, nodeIndexUnlock));

			storyKeyUnlock = GameDataManager.gameDefs.GetString("main_hud_inbox_unlock_story_key");
			nodeIndexUnlock = GameDataManager.gameDefs.GetInt("main_hud_inbox_unlock_node_index"); //Defaults to story req 0.
			inboxButton.NullSafeSetActive(ClientAccountData.LocalPlayer.worldMap.HasStoryNodeUnlocked(storyKeyUnlock, nodeIndexUnlock));

			storyKeyUnlock = GameDataManager.gameDefs.GetString("main_hud_left_buttons_unlock_story_key");
			nodeIndexUnlock = GameDataManager.gameDefs.GetInt("main_hud_left_buttons_unlock_node_index"); //Defaults to story req 0.
			// The lambda runs inside ForEach, before storyKeyUnlock is reassigned below, so it
			// reads the left_buttons values.
			leftButtons.ForEach(x => x.NullSafeSetActive(ClientAccountData.LocalPlayer.worldMap.HasStoryNodeUnlocked(storyKeyUnlock, nodeIndexUnlock)));

			storyKeyUnlock = GameDataManager.gameDefs.GetString("main_hud_right_buttons_unlock_story_key");
			nodeIndexUnlock = GameDataManager.gameDefs.GetInt("main_hud_right_buttons_unlock_node_index"); //Defaults to story req 0.
			rightButtons.ForEach(x => x.NullSafeSetActive(ClientAccountData.LocalPlayer.worldMap.HasStoryNodeUnlocked(storyKeyUnlock, nodeIndexUnlock)));

			storyKeyUnlock = GameDataManager.gameDefs.GetString("main_hud_dev_notes_unlock_story_key");
			nodeIndexUnlock = GameDataManager.gameDefs.GetInt("main_hud_dev_notes_unlock_node_index"); //Defaults to story req 0.
			devNotesButton.NullSafeSetActive(ClientAccountData.LocalPlayer.worldMap.HasStoryNodeUnlocked(storyKeyUnlock, nodeIndexUnlock));

			storyKeyUnlock = GameDataManager.gameDefs.GetString("main_hud_daily_login_unlock_story_key");
			nodeIndexUnlock = GameDataManager.gameDefs.GetInt("main_hud_daily_login_unlock_node_index"); //Defaults to story req 0.
			dailyLoginCalendarButton.NullSafeSetActive(ClientAccountData.LocalPlayer.worldMap.HasStoryNodeUnlocked(storyKeyUnlock, nodeIndexUnlock) && ClientAccountData.LocalPlayer.dailyLoginRewardsManager.HasDailyLoginCalendar());

			storyKeyUnlock = GameDataManager.gameDefs.GetString("main_hud_new_login_unlock_story_key");
			nodeIndexUnlock = GameDataManager.gameDefs.GetInt("main_hud_new_login_unlock_node_index"); //Defaults to story req 0.
			newPlayerCalendarButton.NullSafeSetActive(ClientAccountData.LocalPlayer.worldMap.HasStoryNodeUnlocked(storyKeyUnlock, nodeIndexUnlock) && !ClientAccountData.LocalPlayer.dailyLoginRewardsManager.HasCompletedNewPlayerCalendar());

			storyKeyUnlock = GameDataManager.gameDefs.GetString("main_hud_lapsed_login_unlock_story_key");
			nodeIndexUnlock = GameDataManager.gameDefs.GetInt("main_hud_lapsed_login_unlock_node_index"); //Defaults to story req 0.
			lapsedPlayerCalendarButton.NullSafeSetActive(ClientAccountData.LocalPlayer.worldMap.HasStoryNodeUnlocked(storyKeyUnlock, nodeIndexUnlock) && ClientAccountData.LocalPlayer.dailyLoginRewardsManager.HasActiveLapsedPlayerCalendar());

			storyKeyUnlock = GameDataManager.gameDefs.GetString("main_hud_friends_unlock_story_key");
			nodeIndexUnlock = GameDataManager.gameDefs.GetInt("main_hud_friends_unlock_node_index"); //Defaults to story req 0.
			friendsButton.NullSafeSetActive(ClientAccountData.LocalPlayer.worldMap.HasStoryNodeUnlocked(storyKeyUnlock, nodeIndexUnlock));

			storyKeyUnlock = GameDataManager.gameDefs.GetString("main_hud_airship_unlock_story_key");
			nodeIndexUnlock = GameDataManager.gameDefs.GetInt("main_hud_airship_unlock_node_index"); //Defaults to story req 0.
			airshipCounter.NullSafeSetActive(ClientAccountData.LocalPlayer.worldMap.HasStoryNodeUnlocked(storyKeyUnlock, nodeIndexUnlock));

			storyKeyUnlock = GameDataManager.gameDefs.GetString("main_hud_quests_unlock_story_key");
			nodeIndexUnlock = GameDataManager.gameDefs.GetInt("main_hud_quests_unlock_node_index"); //Defaults to story req 0.
			questsButton.NullSafeSetActive(ClientAccountData.LocalPlayer.worldMap.HasStoryNodeUnlocked(storyKeyUnlock, nodeIndexUnlock));

			storyKeyUnlock = GameDataManager.gameDefs.GetString("main_hud_shop_unlock_story_key");
			nodeIndexUnlock = GameDataManager.gameDefs.GetInt("main_hud_shop_unlock_node_index"); //Defaults to story req 0.
			shopButton.NullSafeSetActive(ClientAccountData.LocalPlayer.worldMap.HasStoryNodeUnlocked(storyKeyUnlock, nodeIndexUnlock));

			// These three refreshes run here so that story progress updates events, guild buttons
			// and sale icons at once, without waiting for Update.
			RefreshEvents();

			RefreshGuild();
			RefreshStoreSaleIcons(ClientTime.CurrentTime());
		}

		/// <summary>
		/// Each story progress message re-evaluates every unlock gate.
		/// </summary>
		void OnStoryProgress(UpdateStoryProgressMessage msg)
		{
			SetUpHUDUnlocks();
		}

		void OnEventsUpdated(EventsUpdatedEvent updatedEvent)
		{
			RefreshEvents();
		}
	}
}
