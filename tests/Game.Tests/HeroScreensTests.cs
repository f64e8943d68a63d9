/*
 * Drives the running game through real taps and frame-by-frame polling, then checks that the
 * on-screen views, the client's ClientAccountData.LocalPlayer and the test server's PlayerState
 * agree after each action. Most tests open their entry point first (GameSession.Start,
 * HeroTests.OpenBarracks or GuildTests.JoinSuggestedGuild) and finish by navigating back to the
 * world map, so that the next test finds the screen it expects. Server-side player state is read
 * or changed inside lock(player), and the client side is awaited with GameSession.RunUntil,
 * because updates arrive some frames after a tap. The static helpers at the end locate list cells,
 * open the stat ascension cells, move gold on the server, leave a guild and scan views for
 * untranslated string keys.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;
using Assets.Scripts.Game.Barracks;
using Assets.Scripts.Game.HeroCollection;
using Assets.Scripts.Game.MissionLaunch;
using Assets.Scripts.Game.WorldMapScreen;
using Example;
using GameServer;
using Messages.hero;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The hero screens beside the barracks' info and equipment: a collected hero's info from the hero
	/// collection, a hero's summary, the info tab's rating and lock, ascension, the reserve barracks,
	/// the hero list, rank-ups, hero shards and hero crafting.
	/// </summary>
	public class HeroScreensTests
	{
		/// <summary>
		/// Used both to pick the hero in the barracks and as the prefix of the server's rating
		/// count keys, which have the form "knight_nature/&lt;rating&gt;".
		/// </summary>
		const string Knight = "knight_nature";
		// Brannoc ascended, at the top of six stars.
		const string RankedKnight = "a100000000000000000000000000000a";
		// Brannoc, who can ascend.
		const string AscendingKnight = "a1000000000000000000000000000009";

		/// <summary>
		/// Goes from the barracks to the hero collection and switches to the water tab. It opens
		/// the first hero's info, steps forward and back with the arrows, and then closes the
		/// dialogs one at a time.
		/// </summary>
		[Fact]
		public void AHeroOfTheCollectionOpensItsInfo()
		{
			BarracksScreenController barracks = HeroTests.OpenBarracks();
			HeroCollectionDialogController collection = OpenCollection(barracks);
			// The water heroes: Maren and Brannoc.
			EngineLoop.Frame();
			GameSession.Click(collection.tabGroup.tabButtonList.First(t => t.tabData == "water"));
			List<HeroCollectionContentCell> cells = null;
			// The lambda assigns cells on every poll, so after success cells holds the list that
			// passed. Requiring both the template count and an all-water list rejects cells that
			// still show the previous tab.
			Assert.True(GameSession.RunUntil(() => (cells = CollectionCells(collection)).Count == GameDataManager.heroCollectionTemplates[Character.Element.Water].Count && cells.All(c => c.template.element == Character.Element.Water), 5f), "the water tab does not show its heroes");
			// The arrow check below reads cells[1], so the tab must hold a second hero.
			Assert.True(cells.Count >= 2);
			HeroCollectionContentCell cell = cells.First();
			string xmlName = cell.template.xmlName;

			// The cell's tap shows the hero's info over the collection.
			GameSession.Click(cell);
			// The tap opens the info as a dialog on top of the collection, so the check is on
			// currentDialog rather than on the screen.
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is HeroCollectionCharacterSummaryDialog, 5f), "the hero's info did not open");
			HeroCollectionCharacterSummaryDialog info = (HeroCollectionCharacterSummaryDialog)ScreenDirector.Director.currentDialog;
			Assert.Equal("HeroCollectionHeroInfo", info.ScreenKey);
			Assert.Equal(GameDataManager.getLocalizedString((string)GameDataManager.heroData[xmlName]["heroName"]), info.heroInfo.characterNameText.text);
			// A hero seen from the collection is shown at level 1.
			Assert.Equal(GameDataManager.getLocalizedString("heroinfo_level", 1), info.heroInfo.levelText.text);
			AssertNoRawKeys(info.heroInfo);
			// An ability's description shows only once its tab opens the description container.
			Assert.False(info.leaderAbilityTabControl.leaderAbilityDescriptionTMP.gameObject.activeInHierarchy);

			// Its arrows step through the element's heroes.
			Assert.True(info.nextButton.gameObject.activeSelf);
			EngineLoop.Frame();
			GameSession.Click(info.nextButton);
			// Next shows the second cell's hero, so the arrows follow the tab's cell order;
			// previous then returns to the first hero.
			Assert.Equal(GameDataManager.getLocalizedString((string)GameDataManager.heroData[cells[1].template.xmlName]["heroName"]), info.heroInfo.characterNameText.text);
			GameSession.Click(info.previousButton);
			Assert.Equal(GameDataManager.getLocalizedString((string)GameDataManager.heroData[xmlName]["heroName"]), info.heroInfo.characterNameText.text);

			EngineLoop.Frame();
			GameSession.Click(info.transform.Find("CloseButton").GetComponent<Button>());
			EngineLoop.Frame();
			// Closing the info must bring back the very same collection dialog instance, not a new
			// one.
			Assert.Same(collection, ScreenDirector.Director.currentDialog);
			CloseCollection(collection);
			HeroTests.Back(barracks);
		}

		[Fact]
		public void ALongPressOnATeamPortraitShowsTheHerosSummary()
		{
			// Opens the first mission of story1 and selects the first saved team on the launch
			// screen. It then presses and holds a team portrait to open the hero's summary.
			GameSession.Start();
			StoryRegionController place = Object.FindObjectsOfType<StoryRegionController>().Single(c => c.storyKey == "story1");
			GameSession.Click(place.riftOn);
			WorldMapScreenController map = (WorldMapScreenController)ScreenDirector.Director.currentScreen;
			Assert.True(GameSession.RunUntil(() => map.storyRegionView.gameObject.activeSelf && map.storyRegionView.scrollView.GetCells() != null && map.storyRegionView.scrollView.GetCells().Count > 0, 10f), "the story region panel did not show its missions");
			// This is LINQ First on the story view's cells, whereas the team chooser below reads
			// its first cell through First.Value, the value of a linked-list node.
			GameSession.Click(map.storyRegionView.scrollView.GetCells().First().button);
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "MissionLaunch", 10f), "the launch screen did not open; the screen is " + GameSession.CurrentScreen);
			MissionLaunchScreenController launch = (MissionLaunchScreenController)ScreenDirector.Director.currentScreen;
			TeamChooser teams = launch.GetComponentInChildren<TeamChooser>();
			Assert.True(GameSession.RunUntil(() => teams.scrollView.GetCells() != null && teams.scrollView.GetCells().Count > 0, 10f), "the saved team is not listed");
			GameSession.Click(teams.scrollView.GetCells().First.Value.button);
			// Empty slots have a null character, so this takes the first slot that holds a hero.
			CharacterPortraitContainer_Clickable_MissionLaunch portrait = launch.playerContainers.First(p => p.character != null);
			Character hero = portrait.character;

			// Held past a long press, the portrait shows the hero's summary.
			ExecuteEvents.Execute(portrait.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerDownHandler);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is CharacterSummaryDialog, 5f), "the summary did not open");
			ExecuteEvents.Execute(portrait.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerUpHandler);
			CharacterSummaryDialog summary = (CharacterSummaryDialog)ScreenDirector.Director.currentDialog;
			Assert.Equal("CharacterSummaryDialog", summary.ScreenKey);
			Assert.Equal(hero.localizedName, summary.heroInfo.characterNameText.text);
			// The expected text uses the hero's own level here, unlike the collection's info,
			// which shows level 1.
			Assert.Equal(GameDataManager.getLocalizedString("heroinfo_level", hero.level), summary.heroInfo.levelText.text);
			AssertNoRawKeys(summary.heroInfo);
			// This text is compared with a literal "Faction: " prefix, not with a localized
			// string.
			Assert.Equal("Faction: " + hero.faction, summary.heroInfo.factionText.text);
			Assert.False(summary.leaderAbilityTabControl.leaderAbilityDescriptionTMP.gameObject.activeInHierarchy);

			EngineLoop.Frame();
			GameSession.Click(summary.transform.Find("CloseButton").GetComponent<Button>());
			EngineLoop.Frame();
			Assert.Null(ScreenDirector.Director.currentDialog);
			// The back press leaves the launch screen. The story region panel is still open on the
			// map afterwards, so it is closed by its own button.
			GameSession.PressBack();
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == Program.WorldMapScreenKey && ScreenDirector.Director.currentDialog == null, 20f));
			GameSession.Click(map.storyRegionView.transform.Find("CloseButton").GetComponent<Button>());
			Assert.False(map.storyRegionView.gameObject.activeSelf);
		}

		[Fact]
		public void TheInfoTabLocksTheHeroAndRatesItAsTheServerKeeps()
		{
			BarracksScreenController barracks = HeroTests.OpenBarracks();
			Character knight = HeroTests.ShowHero(barracks, Knight);
			// The info panel is the content of the first tab button; the later tests read it the
			// same way.
			Barracks_InfoPanel info = barracks.tabButtonGroup.tabButtonList[0].tabContentObject.GetComponent<Barracks_InfoPanel>();
			PlayerState player = GameSession.Server.Player;
			// This is the server's copy of the hero. It is compared with the client's Character to
			// show that both sides change.
			RxItem_HeroItem hero = player.Hero(knight.uniqueID);
			// The info tab's rating shares are in the current rating's container.
			Assert.NotNull(info.heroRatingPanel.transform.Find("currentRatingContainer/HighAmount"));
			Assert.False(info.lockedToggle.isOn);

			// The lock toggle locks the hero on both sides, and unlocks it.
			GameSession.Click(info.lockedToggle);
			// The client's flag is awaited first, and the server's flag is asserted only after it
			// has flipped.
			Assert.True(GameSession.RunUntil(() => knight.IsLocked, 5f), "the lock was not answered");
			Assert.True(hero.isLocked);
			Assert.True(info.lockedToggle.isOn);
			GameSession.Click(info.lockedToggle);
			Assert.True(GameSession.RunUntil(() => !knight.IsLocked, 5f), "the unlock was not answered");
			Assert.False(hero.isLocked);
			Assert.False(info.lockedToggle.isOn);

			// The rate button opens the hero's rating: the players' shares, then the player's vote.
			Assert.True(info.rateButton.interactable);
			GameSession.Click(info.rateButton);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog != null && ScreenDirector.Director.currentDialog.ScreenKey == "HeroRating", 5f), "the rating did not open");
			ScreenDialogController dialog = ScreenDirector.Director.currentDialog;
			HeroRatingPanel rating = dialog.GetComponent<HeroRatingPanel>();
			// Part finds the rating's parts by child object name, because the panel keeps them in
			// private fields.
			TMPro.TMP_Text status = Part<TMPro.TMP_Text>(rating, "currentRatingStatusLabel");
			Assert.True(GameSession.RunUntil(() => status.text == GameDataManager.getLocalizedString("heroRating_currentRating"), 5f), "the rating shows " + status.text);
			// The share is high votes over all votes for this hero. For example, high = 3 and
			// votes = 4 gives 100f*3/4 = 75, and RoundToInt gives 75.
			int high, votes;
			lock (player)
			{
				// Only the key for the high rating counts toward high; every key with the hero
				// prefix counts toward votes.
				high = player.heroRatingCounts.Where(c => c.key == Knight + "/global_high_hero_ratings").Sum(c => c.value);
				votes = player.heroRatingCounts.Where(c => c.key.StartsWith(Knight + "/")).Sum(c => c.value);
			}
			Assert.Equal(GameDataManager.getLocalizedString("heroRating_percentage", Mathf.RoundToInt(100f * high / votes)), Part<TMPro.TMP_Text>(rating, "currentRatingContainer/HighAmount").text);
			AssertNoRawKeys(rating);
			Button send = Part<Button>(rating, "rateHeroButton");
			// The send button stays disabled until a rating is chosen; the low rating tap enables
			// it.
			Assert.False(send.interactable);
			GameSession.Click(Part<Button>(rating, "lowRatingButton"));
			Assert.True(send.interactable);
			GameSession.Click(send);
			// Sending closes the dialog once the server answers, so a dialog that stays open means
			// the vote got no answer.
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == null, 5f), "the vote was not answered");
			lock (player)
			{
				Assert.Contains(player.heroRatings, r => r.key == Knight && r.value == "global_low_hero_ratings");
				// After the vote the low count for this hero is exactly one: the vote just cast.
				Assert.Equal(1, player.heroRatingCounts.Where(c => c.key == Knight + "/global_low_hero_ratings").Sum(c => c.value));
			}
			// The client's rating manager must record the same choice the server stored.
			Assert.Equal("global_low_hero_ratings", ClientAccountData.LocalPlayer.heroRatingManager.GetPlayerRatingForHero(Knight));

			HeroTests.Back(barracks);
		}

		[Fact]
		public void TheBarracksOtherTabsShowTheHerosAbilitiesAndAscension()
		{
			BarracksScreenController barracks = HeroTests.OpenBarracks();
			Character knight = HeroTests.ShowHero(barracks, Knight);

			// The abilities tab shows the hero's first ability.
			GameSession.Click(barracks.tabButtonGroup.tabButtonList.First(t => t.tabData == "abilities"));
			AbilityPanel abilities = barracks.tabButtonGroup.CurrentlySelectedTabButton.tabContentObject.GetComponent<AbilityPanel>();
			Assert.True(abilities.gameObject.activeInHierarchy);
			// The number of visible ability buttons equals the number of abilities flagged
			// showInAbilityPanel.
			Assert.Equal(knight.abilities.Count(a => a.showInAbilityPanel), abilities.abilityPanelButtons.Count(b => b.gameObject.activeSelf));
			// The first ability selected is the first shown ability that is not passive.
			Assert.Equal(knight.abilities.First(a => a.showInAbilityPanel && !a.isPassive()).name, abilities.abilityNameText.text);
			// The description must not contain the literal "ability_upgrade" key text.
			Assert.DoesNotContain("ability_upgrade", abilities.abilityDescText.text);
			AssertNoRawKeys(abilities);

			// The ascension tab: a hero with no ascended form cannot awaken.
			GameSession.Click(barracks.tabButtonGroup.tabButtonList.First(t => t.tabData == "ascension"));
			AscensionBasePanel ascension = barracks.tabButtonGroup.CurrentlySelectedTabButton.tabContentObject.GetComponent<AscensionBasePanel>();
			// For this hero only the awakening panel shows; the stat ascension panel stays hidden,
			// and the notice replaces the awaken button.
			Assert.True(ascension.ascensionPanel.gameObject.activeInHierarchy);
			Assert.False(ascension.statAscensionPanel.gameObject.activeSelf);
			Assert.True(ascension.ascensionPanel.noAscendText.gameObject.activeSelf);
			Assert.False(ascension.ascensionPanel.awakenButton.gameObject.activeSelf);

			// Goes back to the first tab before leaving, as each test here that switches barracks
			// tabs does.
			GameSession.Click(barracks.tabButtonGroup.tabButtonList[0]);
			HeroTests.Back(barracks);
		}

		[Fact]
		public void TheCollectionsShowAscendedButtonSwitchesTheGridToTheAscendedForms()
		{
			BarracksScreenController barracks = HeroTests.OpenBarracks();
			HeroCollectionDialogController collection = OpenCollection(barracks);
			Button toggle = collection.transform.Find("ShowAscendedButton").GetComponent<Button>();
			Assert.Equal(GameDataManager.getLocalizedString("hero_collection_show_ascended"), collection.showAscendedText.text);
			int count = CollectionCells(collection).Count;

			// The player's ascended Brannoc is collected in his ascended form.
			Assert.True(ClientAccountData.LocalPlayer.isHeroInCollection("knight_water_a"));
			GameSession.Click(toggle);
			Assert.Equal(GameDataManager.getLocalizedString("hero_collection_show_base"), collection.showAscendedText.text);
			// Switching forms keeps one cell per hero, so the count matches the base view's count.
			Assert.Equal(count, CollectionCells(collection).Count);
			GameSession.Click(toggle);
			Assert.Equal(GameDataManager.getLocalizedString("hero_collection_show_ascended"), collection.showAscendedText.text);

			CloseCollection(collection);
			HeroTests.Back(barracks);
		}

		[Fact]
		public void AVisitToAnInvitersBarracksListsTheHeroesTheServerSends()
		{
			GameSession.Start();
			GameSession.Click(ScreenDirector.Director.currentScreen.GetComponentInChildren<MainHUDController>(true).friendsButton);
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "Friends", 10f), "the friends screen did not open; the screen is " + GameSession.CurrentScreen);
			FriendsScreenController friends = (FriendsScreenController)ScreenDirector.Director.currentScreen;
			PlayerState player = GameSession.Server.Player;
			Messages.friends.RxFriends_FriendInfo inviter;
			// The inviter is the first entry of the server's received invitations, resolved to
			// that player's info under the lock.
			lock (player) inviter = player.Player(player.receivedInvitations[0]);

			// The invitations tab lists the inviter; the cell's visit button opens their barracks.
			Assets.Scripts.Game.Shared.TabButton tab = friends.tabButtonGroup.tabButtonList.First(t => t.tabData == "requests");
			GameSession.Click(tab);
			FriendsRequestPanel requests = tab.tabContentObject.GetComponent<FriendsRequestPanel>();
			FriendRequestContentCell cell = null;
			// The matching cell is found by the player name shown in it. GetCells may be null
			// while the list loads, and then the lambda yields null and polling continues.
			Assert.True(GameSession.RunUntil(() => (cell = requests.friendsRequestScrollViewContentController.GetCells()?.OfType<FriendRequestContentCell>().FirstOrDefault(c => c.playerInfo.playerNameText.text == inviter.accountSummary.accountName)) != null, 10f), "the inviter is not listed");
			GameSession.Click(cell.visitButton);
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "Barracks", 10f), "the barracks did not open; the screen is " + GameSession.CurrentScreen);
			BarracksScreenController barracks = (BarracksScreenController)ScreenDirector.Director.currentScreen;
			// While a visited barracks is shown, the barrack manager is not viewing the local
			// player.
			Assert.False(BarrackManager.Instance.ViewingLocalPlayer());
			// The visited barracks lists exactly one hero, the inviter's platform hero, and its
			// key and stars are compared below.
			Assert.True(GameSession.RunUntil(() => barracks.chooser.scrollView.GetCells() != null && barracks.chooser.scrollView.GetCells().Count == 1, 10f), "the barracks did not list the inviter's heroes");
			Character hero = barracks.chooser.scrollView.GetCells().Cast<CharacterChooserScrollViewContentCell>().Single().characterPortraitContainer.character;
			Assert.Equal(inviter.platformHero.hero.heroKey, hero.baseXMLName);
			Assert.Equal(inviter.platformHero.hero.stars, hero.stars);
			// The hero collection button is hidden while another player's barracks is shown.
			Assert.False(barracks.heroCollectionButton.gameObject.activeSelf);

			HeroTests.Back(barracks);
			// Going back restores the local player's view and returns to the friends screen, and a
			// second back returns to the world map.
			Assert.True(BarrackManager.Instance.ViewingLocalPlayer());
			Assert.Equal("Friends", GameSession.CurrentScreen);
			HeroTests.Back(friends);
			Assert.Equal(Program.WorldMapScreenKey, GameSession.CurrentScreen);
		}

		[Fact]
		public void AnIdolOfRankRanksUpAnAscendedHeroAtItsTop()
		{
			BarracksScreenController barracks = HeroTests.OpenBarracks();
			PlayerState player = GameSession.Server.Player;
			RxItem_HeroItem target;
			RxItem_HeroItem idol;
			long soft;
			lock (player)
			{
				target = player.Hero(new RxGukey(RankedKnight));
				idol = player.heroes.First(h => h.heroKey == "rankidol_water");
				soft = player.GetCurrency("soft_currency");
			}
			int rank = target.rank;
			// The price is the first currency amount of the offer whose id
			// Character.GetRankupOfferID gives for the hero's current rank.
			long price = player.offers.First(o => o.offerID == Character.GetRankupOfferID(rank)).price.currencyPairs[0].currencyAmount;

			// The info tab's power-up button takes the hero to fusion, where it can only rank up.
			Character hero = HeroTests.ShowHero(barracks, c => c.uniqueID == target.uniqueID);
			Barracks_InfoPanel info = barracks.tabButtonGroup.tabButtonList[0].tabContentObject.GetComponent<Barracks_InfoPanel>();
			GameSession.Click(info.powerUpButton);
			Assets.Scripts.Game.Fusion.FusionScreenController fusion = (Assets.Scripts.Game.Fusion.FusionScreenController)ScreenDirector.Director.currentScreen;
			// The fusion screen opens in its power-up panel, with the training button hidden until
			// an idol is placed.
			Assert.True(fusion.powerupPanel.activeSelf);
			Assert.False(fusion.trainingButton.gameObject.activeSelf);
			Assert.False(fusion.trainingButtonText.gameObject.activeInHierarchy);
			// Ranking shows no experience preview, nor its bar and percentage.
			Assert.False(fusion.xpBarText.gameObject.activeInHierarchy);

			// The idol's cell puts it in the slot; the rank-up button spends it and the offer's price.
			CharacterChooserScrollViewContentCell cell = null;
			// The idol's cell is matched by the server's unique id; cells without a character are
			// skipped.
			Assert.True(GameSession.RunUntil(() => (cell = fusion.characterChooser.scrollView.GetCells()?.Cast<CharacterChooserScrollViewContentCell>().FirstOrDefault(c => c.characterPortraitContainer.character != null && c.characterPortraitContainer.character.uniqueID == idol.uniqueID)) != null, 10f), "the chooser does not list the idol");
			GameSession.Click(cell);
			Assert.True(fusion.trainingButton.gameObject.activeSelf);
			// Once the idol is in the slot, the button shows the rank-up label with the soft
			// currency's localized icon string and the offer's price.
			Assert.Equal(GameDataManager.getLocalizedString("fusion_rankup_button_with_price", GameDataManager.getLocalizedString((string)GameDataManager.currencyData["soft_currency"]["iconString"]), price), fusion.trainingButtonText.text);
			AssertNoRawKeys(fusion);
			GameSession.Click(fusion.trainingButton);

			// The client's hero is awaited first; the server's rank, the removed idol and the
			// lowered gold are asserted after it.
			Assert.True(GameSession.RunUntil(() => hero.rank == rank + 1, 10f), "the hero did not rank up");
			Assert.Equal(rank + 1, target.rank);
			Assert.DoesNotContain(idol, player.heroes);
			// The client's hero list may drop the idol a few frames after the rank change, so it
			// is awaited separately.
			Assert.True(GameSession.RunUntil(() => ClientAccountData.LocalPlayer.getAllHeroes().All(h => h.uniqueID != idol.uniqueID), 5f), "the idol stayed");
			Assert.Equal(soft - price, player.GetCurrency("soft_currency"));
			Assert.True(GameSession.RunUntil(() => ClientAccountData.LocalPlayer.currency.getCurrency("soft_currency") == soft - price, 5f));
			Assert.Null(ScreenDirector.Director.currentDialog);

			HeroTests.Back(fusion);
			Assert.Equal(Program.WorldMapScreenKey, GameSession.CurrentScreen);
		}

		[Fact]
		public void TheAwakenButtonAscendsAHeroForItsCostAndShowsItAscended()
		{
			BarracksScreenController barracks = HeroTests.OpenBarracks();
			PlayerState player = GameSession.Server.Player;
			RxItem_HeroItem target;
			long soft;
			lock (player)
			{
				target = player.Hero(new RxGukey(AscendingKnight));
				soft = player.GetCurrency("soft_currency");
			}
			Assert.False(target.isAscended);
			// The awakening costs the soft currency amount in the first row of the "standard"
			// ascension cost table. Single throws unless that row lists soft currency exactly
			// once.
			long price = GameDataManager.getCurrencyPairsFromString((string)GameDataManager.statAscensionCosts["standard"][0]["cost"]).Single(p => p.currencyKey == "soft_currency").currencyAmount;

			// The ascension tab offers the hero's awakening; its button ascends the hero.
			Character hero = HeroTests.ShowHero(barracks, c => c.uniqueID == target.uniqueID);
			GameSession.Click(barracks.tabButtonGroup.tabButtonList.First(t => t.tabData == "ascension"));
			AscensionBasePanel ascension = barracks.tabButtonGroup.CurrentlySelectedTabButton.tabContentObject.GetComponent<AscensionBasePanel>();
			AscensionPanel awaken = ascension.ascensionPanel;
			Assert.True(awaken.gameObject.activeInHierarchy);
			Assert.True(awaken.awakenButton.gameObject.activeSelf);
			Assert.True(awaken.awakenButton.interactable);
			// The panel names the hero's form after ascension, which is hero.getName(true, false)
			// localized.
			Assert.Equal(GameDataManager.getLocalizedString(hero.getName(true, false)), awaken.ascendsTo.text);
			Assert.True(awaken.abilityPanel.gameObject.activeSelf);
			AssertNoRawKeys(awaken);
			GameSession.Click(awaken.awakenButton);

			// The server ascends the hero for the cost table's first row; the ascension screen shows it.
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "HeroAscend", 10f), "the ascension screen did not show; the screen is " + GameSession.CurrentScreen);
			AscensionCompleteController complete = (AscensionCompleteController)ScreenDirector.Director.currentScreen;
			Assert.True(target.isAscended);
			// Both the server's record and the client's Character are ascended by the time the
			// ascension screen shows.
			Assert.True(hero.isAscended);
			Assert.Equal(soft - price, player.GetCurrency("soft_currency"));
			Assert.True(GameSession.RunUntil(() => ClientAccountData.LocalPlayer.currency.getCurrency("soft_currency") == soft - price, 5f));
			Assert.Equal(GameDataManager.getLocalizedString("heroname_knight_water_water_a"), complete.heroInfo.characterNameText.text);
			// The ascension screen shows the name of the hero's third ability.
			Assert.Equal(hero.abilities[2].name, complete.ascensionAbility.abilityNameText.text);
			AssertNoRawKeys(complete.heroInfo);
			// The join-guild prompt, with its join button, shows for a player in no guild.
			Assert.True(complete.noGuildObject.activeSelf);
			// The join button is checked to be a child of the no-guild object, so it shows and
			// hides with the prompt.
			Assert.True(complete.joinGuildButton.transform.IsChildOf(complete.noGuildObject.transform));

			HeroTests.Back(complete);
			// Backing out of the ascension screen returns to the same barracks instance, whose
			// ascension tab now shows stat ascension.
			Assert.Same(barracks, ScreenDirector.Director.currentScreen);
			// The ascended hero's ascension tab now offers the ascension of its stats.
			Assert.True(ascension.statAscensionPanel.gameObject.activeInHierarchy);
			Assert.False(ascension.ascensionPanel.gameObject.activeSelf);
			GameSession.Click(barracks.tabButtonGroup.tabButtonList[0]);
			HeroTests.Back(barracks);
		}

		[Fact]
		public void AGuildMembersAscendButtonRaisesAStatForTheCostOfItsNextLevel()
		{
			Messages.guild.RxGuild guild = GuildTests.JoinSuggestedGuild();
			// The finally block leaves the guild even when an assertion fails, so later tests
			// start with a player in no guild.
			try
			{
				BarracksScreenController barracks = HeroTests.OpenBarracks();
				PlayerState player = GameSession.Server.Player;
				RxItem_HeroItem target;
				long soft;
				lock (player)
				{
					target = player.Hero(new RxGukey(RankedKnight));
					soft = player.GetCurrency("soft_currency");
				}
				ScrollViewCellStatAscension cell = OpenStatAscension(barracks, target, Character.StatType.Power);
				Character hero = ClientAccountData.LocalPlayer.getHeroByID(target.uniqueID);
				int level = hero.getAscensionLevelForStat(Character.StatType.Power);
				// Each next level costs the soft currency in the cost table's row at level + 1;
				// for example, a stat at level 2 costs row 3.
				long price = GameDataManager.getCurrencyPairsFromString((string)GameDataManager.statAscensionCosts["standard"][level + 1]["cost"]).Single(p => p.currencyKey == "soft_currency").currencyAmount;
				Assert.True(cell.ascendButton.gameObject.activeSelf);
				Assert.False(cell.undeadAscendButton.gameObject.activeSelf);
				AssertNoRawKeys(cell);
				// The ascend button shows and the undead ascend button is hidden while the player
				// can pay.
				GameSession.Click(cell.ascendButton);

				Assert.True(GameSession.RunUntil(() => hero.getAscensionLevelForStat(Character.StatType.Power) == level + 1, 10f), "the stat did not ascend");
				// The server keeps the count under the key "power", which rises to level + 1.
				Assert.Equal(level + 1, target.statAscensionCount.Single(c => c.key == "power").value);
				Assert.Equal(soft - price, player.GetCurrency("soft_currency"));
				Assert.True(GameSession.RunUntil(() => ClientAccountData.LocalPlayer.currency.getCurrency("soft_currency") == soft - price, 5f));
				// The cell redraws on the ascension's reply, which may come a frame after the hero's and the currency's updates.
				string shown = GameDataManager.getLocalizedString("ascension_stat_name", GameDataManager.getLocalizedString("statname_Power"), level + 1, 4, 4);
				Assert.True(GameSession.RunUntil(() => cell.statNameText.text == shown, 5f), "the cell shows " + cell.statNameText.text + ", not " + shown);
				Assert.Null(ScreenDirector.Director.currentDialog);

				GameSession.Click(barracks.tabButtonGroup.tabButtonList[0]);
				HeroTests.Back(barracks);
			}
			finally
			{
				LeaveGuild(guild);
			}
		}

		[Fact]
		public void WithoutTheMaterialsForAStatsNextLevelTheGameSaysSoAndNothingIsSpent()
		{
			Messages.guild.RxGuild guild = GuildTests.JoinSuggestedGuild();
			PlayerState player = GameSession.Server.Player;
			long spent = 0;
			try
			{
				BarracksScreenController barracks = HeroTests.OpenBarracks();
				RxItem_HeroItem target;
				lock (player) target = player.Hero(new RxGukey(RankedKnight));
				Character hero = ClientAccountData.LocalPlayer.getHeroByID(target.uniqueID);
				int level = hero.getAscensionLevelForStat(Character.StatType.Armor);
				long price = GameDataManager.getCurrencyPairsFromString((string)GameDataManager.statAscensionCosts["standard"][level + 1]["cost"]).Single(p => p.currencyKey == "soft_currency").currencyAmount;
				// The player's gold is spent elsewhere, down to one short of the next level.
				spent = player.GetCurrency("soft_currency") - (price - 1);
				ChangeGold(-spent);

				ScrollViewCellStatAscension cell = OpenStatAscension(barracks, target, Character.StatType.Armor);
				// With too little gold the normal ascend button is hidden and the undead ascend
				// button takes its place.
				Assert.False(cell.ascendButton.gameObject.activeSelf);
				Assert.True(cell.undeadAscendButton.gameObject.activeSelf);
				GameSession.Click(cell.undeadAscendButton);
				Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is BasicDialogController, 5f), "no dialog showed");
				BasicDialogController dialog = (BasicDialogController)ScreenDirector.Director.currentDialog;
				Assert.Equal(GameDataManager.getLocalizedString("ascension_stat_insufficient_materials_title"), dialog.DialogTitleText.text);
				Assert.Equal(GameDataManager.getLocalizedString("ascension_stat_insufficient_materials_message"), dialog.DialogMessage.text);
				AssertNoRawKeys(dialog);
				EngineLoop.Frame();
				GameSession.Click(dialog.ConfirmButton);
				EngineLoop.Frame();
				Assert.Null(ScreenDirector.Director.currentDialog);
				// After the dialog is dismissed the stat level and the server's gold are both
				// unchanged.
				Assert.Equal(level, hero.getAscensionLevelForStat(Character.StatType.Armor));
				Assert.Equal(price - 1, player.GetCurrency("soft_currency"));

				GameSession.Click(barracks.tabButtonGroup.tabButtonList[0]);
				HeroTests.Back(barracks);
			}
			finally
			{
				// The gold removed earlier is given back only when some was taken, before the
				// guild is left.
				if (spent > 0) ChangeGold(spent);
				LeaveGuild(guild);
			}
		}

		[Fact]
		public void TheSummonScreensShardButtonSummonsAHeroWhoseShardsThePlayerHolds()
		{
			GameSession.Start();
			PlayerState player = GameSession.Server.Player;
			long shards, otherShards;
			int heroes;
			lock (player)
			{
				shards = player.GetCurrency("shard_cleric_water");
				otherShards = player.GetCurrency("shard_pistoleer_fire");
				heroes = player.heroes.Count;
			}
			long price = player.offers.First(o => o.offerID == "summon_shard_cleric_water").price.currencyPairs[0].currencyAmount;
			// The test relies on the player holding at least the summon offer's price in cleric
			// shards.
			Assert.True(shards >= price);

			// The summon button is the HUD right button whose ScreenNavigator targets the "Summon"
			// screen.
			Button summonButton = StoreTests.Hud().rightButtons.Select(b => b.GetComponent<Button>()).First(b => b.GetComponent<ScreenNavigator>().ScreenKeyTarget == "Summon");
			GameSession.Click(summonButton);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentScreen is Assets.Scripts.Game.Summon.SummonScreenController, 10f), "the summon screen did not open");
			Assets.Scripts.Game.Summon.SummonScreenController summon = (Assets.Scripts.Game.Summon.SummonScreenController)ScreenDirector.Director.currentScreen;
			EngineLoop.Frame();

			// The shard button lists the heroes whose shards the player holds, those ready to summon first.
			Assert.True(summon.itemsPanel.heroShardButton.gameObject.activeSelf);
			GameSession.Click(summon.itemsPanel.heroShardButton);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is HeroShardsDialogController, 5f), "the shards did not open");
			HeroShardsDialogController dialog = (HeroShardsDialogController)ScreenDirector.Director.currentDialog;
			List<HeroShardsContentCell> cells = null;
			Assert.True(GameSession.RunUntil(() => (cells = dialog.scrollViewContentController.GetCells()?.Cast<HeroShardsContentCell>().ToList()) != null && cells.Count == 2, 5f), "the shards are not listed");
			Assert.Equal(GameDataManager.getLocalizedString("currency_shard_cleric_water_singular"), cells[0].titleText.text);
			// The quantity text shows the held shards against the price.
			Assert.Equal(GameDataManager.getLocalizedString("summon_shard_quantity", shards, price), cells[0].quantityText.text);
			Assert.True(cells[0].selectButton.interactable);
			// Too few shards: the game offers no summon.
			Assert.Equal(GameDataManager.getLocalizedString("currency_shard_pistoleer_fire_singular"), cells[1].titleText.text);
			Assert.False(cells[1].selectButton.interactable);
			AssertNoRawKeys(dialog);

			// The ready hero's button closes the shards and summons the hero for them.
			GameSession.Click(cells[0].selectButton);
			// The summon is done once the results panel is active and names a hero.
			Assert.True(GameSession.RunUntil(() => summon.resultsPanel.gameObject.activeSelf && summon.resultsPanel.heroNameText.text != "", 10f), "no summoned hero was shown");
			Assert.Null(ScreenDirector.Director.currentDialog);
			RxItem_HeroItem hero;
			lock (player)
			{
				Assert.Equal(heroes + 1, player.heroes.Count);
				// The new hero is taken as the last entry of the server's hero list, with the
				// count one higher than before.
				hero = player.heroes.Last();
				Assert.Equal(shards - price, player.GetCurrency("shard_cleric_water"));
				Assert.Equal(otherShards, player.GetCurrency("shard_pistoleer_fire"));
			}
			Assert.Equal("cleric_water", hero.heroKey);
			Assert.Equal(GameDataManager.getLocalizedString("heroname_cleric_water"), summon.resultsPanel.heroNameText.text);
			Assert.NotNull(ClientAccountData.LocalPlayer.getHeroByID(hero.uniqueID));
			Assert.Equal(shards - price, ClientAccountData.LocalPlayer.currency.getCurrency("shard_cleric_water"));

			GameSession.Click(summon.closeButton);
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == Program.WorldMapScreenKey, 5f));
		}

		[Fact]
		public void TheReserveBarracksMoveAHeroToTheReserveAndBack()
		{
			BarracksScreenController barracks = HeroTests.OpenBarracks();
			PlayerState player = GameSession.Server.Player;
			RxItem_HeroItem reserved, moved;
			lock (player)
			{
				// Single requires exactly one inactive hero on the server at the start; that hero
				// is the one expected in the reserve list.
				reserved = player.heroes.Single(h => !h.isActive);
				moved = player.Hero(new RxGukey(AscendingKnight));
			}
			Assert.True(moved.isActive);

			// The barracks' reserve button opens the reserve barracks, which loads the heroes kept there.
			GameSession.Click(barracks.transform.Find("ReserveBarracksButton").GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "ReserveBarracks", 10f), "the reserve barracks did not open; the screen is " + GameSession.CurrentScreen);
			Assets.Scripts.Game.ReserveBarracks.ReserveBarracksScreenController reserve = (Assets.Scripts.Game.ReserveBarracks.ReserveBarracksScreenController)ScreenDirector.Director.currentScreen;
			// The lists are ready once the reserve holds that hero and the active list holds as
			// many heroes as the client's getAllHeroes.
			Assert.True(GameSession.RunUntil(() => Listed(reserve.inactiveChooser).Contains(reserved.uniqueID) && Listed(reserve.activeChooser).Count == ClientAccountData.LocalPlayer.getAllHeroes().Count, 10f), "the lists do not show the heroes: " + Listed(reserve.activeChooser).Count);
			Assert.Contains(moved.uniqueID, Listed(reserve.activeChooser));
			Assert.DoesNotContain(reserved.uniqueID, Listed(reserve.activeChooser));
			Assert.Equal(GameDataManager.getLocalizedString("reserve_barracks_inactive_hero_count", 1, 30), reserve.inactiveChooser.heroCountText.text);
			// The move buttons stay hidden until a hero is chosen in one of the lists.
			Assert.False(reserve.deactivateButton.gameObject.activeSelf);

			// A hero chosen in the active list goes to the reserve.
			GameSession.Click(Cell(reserve.activeChooser, moved.uniqueID));
			Assert.True(reserve.deactivateButton.gameObject.activeSelf);
			GameSession.Click(reserve.deactivateButton);
			Assert.True(GameSession.RunUntil(() => Listed(reserve.inactiveChooser).Contains(moved.uniqueID), 10f), "the hero did not go to the reserve");
			Assert.False(moved.isActive);
			Assert.DoesNotContain(moved.uniqueID, Listed(reserve.activeChooser));
			// A reserved hero drops out of the client's getAllHeroes as well as out of the active
			// list.
			Assert.Null(ClientAccountData.LocalPlayer.getAllHeroes().FirstOrDefault(c => c.uniqueID == moved.uniqueID));
			// After the move the reserve holds two heroes, so the count text's first argument
			// rises from 1 to 2.
			Assert.Equal(GameDataManager.getLocalizedString("reserve_barracks_inactive_hero_count", 2, 30), reserve.inactiveChooser.heroCountText.text);

			// Chosen in the reserve, it comes back.
			GameSession.Click(Cell(reserve.inactiveChooser, moved.uniqueID));
			Assert.True(reserve.activateButton.gameObject.activeSelf);
			GameSession.Click(reserve.activateButton);
			Assert.True(GameSession.RunUntil(() => Listed(reserve.activeChooser).Contains(moved.uniqueID), 10f), "the hero did not come back");
			Assert.True(moved.isActive);
			// Only the moved hero changes; the hero that was already in the reserve stays
			// inactive.
			Assert.False(reserved.isActive);
			Assert.DoesNotContain(moved.uniqueID, Listed(reserve.inactiveChooser));

			HeroTests.Back(reserve);
			Assert.Same(barracks, ScreenDirector.Director.currentScreen);
			HeroTests.Back(barracks);
		}

		[Fact]
		public void ARecipeBesideTheSummonsCraftsItsHeroFromTheHeroesItNeeds()
		{
			GameSession.Start();
			PlayerState player = GameSession.Server.Player;
			List<RxItem_HeroItem> needed;
			long soft;
			int heroes;
			lock (player)
			{
				// One hero of each needed key is taken, the first the server lists.
				needed = new[] { "goblin_fire", "goblin_nature" }.Select(key => player.heroes.First(h => h.heroKey == key)).ToList();
				soft = player.GetCurrency("soft_currency");
				heroes = player.heroes.Count;
			}
			Assets.Scripts.Game.HeroCrafting.HeroCraftingRecipe recipe = GameDataManager.heroCraftingRecipes.Single(r => r.recipeID == "craft_knight_water");

			Button summonButton = StoreTests.Hud().rightButtons.Select(b => b.GetComponent<Button>()).First(b => b.GetComponent<ScreenNavigator>().ScreenKeyTarget == "Summon");
			GameSession.Click(summonButton);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentScreen is Assets.Scripts.Game.Summon.SummonScreenController, 10f), "the summon screen did not open");
			Assets.Scripts.Game.Summon.SummonScreenController summon = (Assets.Scripts.Game.Summon.SummonScreenController)ScreenDirector.Director.currentScreen;

			// The recipe's row shows the hero it makes and, while the player has the heroes it needs, its craft button.
			Assets.Scripts.Game.HeroCrafting.HeroCraftingRecipesPanel recipes = summon.transform.Find("HeroCraftingPanel").GetComponent<Assets.Scripts.Game.HeroCrafting.HeroCraftingRecipesPanel>();
			Assets.Scripts.Game.HeroCrafting.HeroCraftingRecipeContentCell row = null;
			// SingleOrDefault expects the crafting panel to list exactly one recipe row.
			Assert.True(GameSession.RunUntil(() => (row = recipes.scrollView.GetCells()?.Cast<Assets.Scripts.Game.HeroCrafting.HeroCraftingRecipeContentCell>().SingleOrDefault()) != null, 5f), "the recipes are not listed");
			Assert.Equal("knight_water", row.heroContainer.character.baseXMLName);
			Assert.Equal(GameDataManager.getLocalizedString("herocrafting_needed_label", GameDataManager.getLocalizedString("heroname_knight_water")), row.openUpHeaderText.text);
			Assert.True(row.craftHeroButton.gameObject.activeSelf);
			Assert.False(row.missingHeroesButton.gameObject.activeSelf);
			GameSession.Click(row.craftHeroButton);
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "HeroCrafting", 10f), "the crafting screen did not open; the screen is " + GameSession.CurrentScreen);
			Assets.Scripts.Game.HeroCrafting.HeroCraftingScreenController crafting = (Assets.Scripts.Game.HeroCrafting.HeroCraftingScreenController)ScreenDirector.Director.currentScreen;
			// The gold cost is shown as the plain number, with no localized formatting.
			Assert.Equal(recipe.goldCost.ToString(), crafting.goldCostText.text);

			// The chooser lists only the heroes that fit the recipe; each chosen fills its slot, then the craft button shows.
			List<CharacterChooserScrollViewContentCell> cells = null;
			// The chooser lists only heroes that fit the recipe, so its non-empty cells must
			// number exactly as many as the needed heroes.
			Assert.True(GameSession.RunUntil(() => (cells = crafting.characterChooser.scrollView.GetCells()?.Cast<CharacterChooserScrollViewContentCell>().Where(c => c.characterPortraitContainer.character != null).ToList()) != null && cells.Count == needed.Count, 5f), "the chooser does not list the recipe's heroes");
			foreach (RxItem_HeroItem hero in needed)
			{
				// The craft button stays hidden before each pick, so it shows only once the last
				// slot is filled.
				Assert.False(crafting.craftButton.gameObject.activeSelf);
				GameSession.Click(cells.First(c => c.characterPortraitContainer.character.uniqueID == hero.uniqueID));
			}
			Assert.True(crafting.craftButton.gameObject.activeSelf);
			GameSession.Click(crafting.craftButton);

			// The server uses up the heroes and the gold for the recipe's hero; the game goes back to the summons.
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "Summon", 10f), "the crafting was not answered; the screen is " + GameSession.CurrentScreen);
			RxItem_HeroItem made;
			lock (player)
			{
				Assert.All(needed, h => Assert.DoesNotContain(h, player.heroes));
				// The needed heroes go and one hero comes: for example, 20 heroes become 20 - 2 +
				// 1 = 19.
				Assert.Equal(heroes - needed.Count + 1, player.heroes.Count);
				made = player.heroes.Last();
				Assert.Equal(soft - recipe.goldCost, player.GetCurrency("soft_currency"));
			}
			Assert.Equal("knight_water", made.heroKey);
			// The crafted knight has 3 stars.
			Assert.Equal(3, made.stars);
			Assert.NotNull(ClientAccountData.LocalPlayer.getHeroByID(made.uniqueID));
			Assert.All(needed, h => Assert.Null(ClientAccountData.LocalPlayer.getAllHeroes().FirstOrDefault(c => c.uniqueID == h.uniqueID)));
			Assert.True(GameSession.RunUntil(() => ClientAccountData.LocalPlayer.currency.getCurrency("soft_currency") == soft - recipe.goldCost, 5f));
			// Without the heroes it needs, the recipe offers no craft, only what is missing.
			Assert.True(GameSession.RunUntil(() => !row.craftHeroButton.gameObject.activeSelf && row.missingHeroesButton.gameObject.activeSelf, 5f), "the recipe still offers a craft");
			// Its missing-heroes toggle opens the row's panel of the heroes needed, with its header.
			Assert.False(row.openUpHeaderText.gameObject.activeInHierarchy);
			GameSession.Click(row.missingHeroesButton);
			Assert.True(row.openUpHeaderText.gameObject.activeInHierarchy);
			// Opening the panel sets the row's preferred layout height to 650.
			Assert.Equal(650, row.GetComponent<UnityEngine.UI.LayoutElement>().preferredHeight);

			GameSession.Click(summon.closeButton);
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == Program.WorldMapScreenKey, 5f));
		}

		/// <summary>The ids of the heroes a chooser lists.</summary>
		static List<RxGukey> Listed(CharacterChooserScrollViewController chooser)
		{
			// Null cells, seen while a list is still loading, give an empty list, so Contains is
			// false and RunUntil keeps polling. Empty portrait cells are skipped.
			var cells = chooser.scrollView.GetCells();
			return cells == null ? new List<RxGukey>() : cells.Cast<CharacterChooserScrollViewContentCell>().Where(c => c.characterPortraitContainer.character != null).Select(c => c.characterPortraitContainer.character.uniqueID).ToList();
		}

		static CharacterChooserScrollViewContentCell Cell(CharacterChooserScrollViewController chooser, RxGukey id)
		{
			// First throws when the id is not listed, so callers tap a cell only after Listed has
			// shown the hero.
			return chooser.scrollView.GetCells().Cast<CharacterChooserScrollViewContentCell>().First(c => c.characterPortraitContainer.character != null && c.characterPortraitContainer.character.uniqueID == id);
		}

		/// <summary>Shows the hero's ascension tab and taps the stat's cell, which opens its materials and ascend button.</summary>
		static ScrollViewCellStatAscension OpenStatAscension(BarracksScreenController barracks, RxItem_HeroItem target, Character.StatType stat)
		{
			// Shows the target hero first, so that the ascension tab belongs to it.
			HeroTests.ShowHero(barracks, c => c.uniqueID == target.uniqueID);
			GameSession.Click(barracks.tabButtonGroup.tabButtonList.First(t => t.tabData == "ascension"));
			StatAscensionPanel panel = barracks.tabButtonGroup.CurrentlySelectedTabButton.tabContentObject.GetComponent<AscensionBasePanel>().statAscensionPanel;
			Assert.True(panel.gameObject.activeInHierarchy);
			List<ScrollViewCellStatAscension> cells = null;
			// The panel's list is ready once it holds six stat cells.
			Assert.True(GameSession.RunUntil(() => (cells = panel.scrollView.GetCells()?.Cast<ScrollViewCellStatAscension>().ToList()) != null && cells.Count == 6, 5f), "the stats are not listed");
			// This array gives the panel's cell order, so the stat's position in it is the index
			// of its cell. A stat outside it gives -1, and cells[-1] throws.
			int index = new[] { Character.StatType.Power, Character.StatType.HP, Character.StatType.Armor, Character.StatType.Amp, Character.StatType.Aim, Character.StatType.Dodge }.ToList().IndexOf(stat);
			GameSession.Click(cells[index]);
			return cells[index];
		}

		/// <summary>Leaves the guild from its hall, if the player is still in it.</summary>
		static void LeaveGuild(Messages.guild.RxGuild guild)
		{
			while (ScreenDirector.Director.currentDialog != null) ScreenDirector.Director.PopDialog();
			while (GameSession.CurrentScreen != Program.WorldMapScreenKey) GameSession.PressBack();
			// Dialogs are popped and back is pressed until the world map shows. The guild is left
			// only if the client still has one, so a guild the test already left is not left
			// twice.
			if (ClientAccountData.LocalPlayer.HasGuild)
			{
				GuildTests.OpenHall();
				GuildTests.LeaveGuild();
			}
		}

		/// <summary>Changes the player's gold on the server, which tells the game as it does after a purchase.</summary>
		static void ChangeGold(long amount)
		{
			// Changes gold on the server directly. It then sends the client a currency update and
			// waits until the client shows the new amount.
			PlayerState player = GameSession.Server.Player;
			Messages.currency.RxCurrency_Data data;
			lock (player)
			{
				// AlterCurrency must report success. The snapshot is taken inside the same lock,
				// so it matches the changed amount.
				Assert.True(player.AlterCurrency("soft_currency", amount));
				data = player.CurrencyData();
			}
			GameSession.Server.Send(new Messages.account.RxAccount_CurrencyUpdateMessage { accountCurrencyData = data });
			// The expected amount is read back from the server after the update is sent.
			long gold = player.GetCurrency("soft_currency");
			Assert.True(GameSession.RunUntil(() => ClientAccountData.LocalPlayer.currency.getCurrency("soft_currency") == gold, 5f), "the game did not take the gold update");
		}

		/// <summary>A part of a view that a private field holds: its placeholder, named after the field.</summary>
		static T Part<T>(Component view, string field) where T : Component
		{
			// The child object carries the field's name. Transform.Find returns null for a missing
			// name, and calling GetComponent on that null throws.
			return view.transform.Find(field).GetComponent<T>();
		}

		/// <summary>Taps the barracks' hero collection button.</summary>
		static HeroCollectionDialogController OpenCollection(BarracksScreenController barracks)
		{
			GameSession.Click(barracks.heroCollectionButton);
			// The tap opens the collection at once, and Assert.IsType both checks the dialog's
			// type and returns it cast.
			return Assert.IsType<HeroCollectionDialogController>(ScreenDirector.Director.currentDialog);
		}

		static void CloseCollection(HeroCollectionDialogController collection)
		{
			// Frames run on both sides of the close tap before the dialog stack is expected to be
			// empty.
			EngineLoop.Frame();
			GameSession.Click(collection.transform.Find("CloseButton").GetComponent<Button>());
			EngineLoop.Frame();
			Assert.Null(ScreenDirector.Director.currentDialog);
		}

		/// <summary>The collection's cells of the shown tab, once they show their heroes.</summary>
		static List<HeroCollectionContentCell> CollectionCells(HeroCollectionDialogController collection)
		{
			// The cells count as shown only when the list is non-empty and every cell has a
			// template and an active hero image, which rejects a half-filled grid.
			List<HeroCollectionContentCell> cells = null;
			Assert.True(GameSession.RunUntil(() =>
			{
				var all = collection.scrollView.GetCells();
				cells = all == null ? null : all.Cast<HeroCollectionContentCell>().ToList();
				return cells != null && cells.Count > 0 && cells.All(c => c.template != null && c.heroImage.gameObject.activeSelf);
			}, 10f), "the collection does not show its heroes");
			return cells;
		}

		/// <summary>No text of the part shows a string key: the shipped strings have every key it reads.</summary>
		internal static void AssertNoRawKeys(Component part)
		{
			// Inactive children are included, so hidden texts are checked too.
			foreach (TMPro.TMP_Text text in part.GetComponentsInChildren<TMPro.TMP_Text>(true))
			{
				// Matches letters followed by one or more underscore groups. For example,
				// "heroinfo_level" matches and fails the test, while "Level 1" has a space and no
				// underscore and passes. Null texts are skipped.
				Assert.False(text.text != null && System.Text.RegularExpressions.Regex.IsMatch(text.text, @"^[a-zA-Z]+(_[a-zA-Z0-9]+)+$"), text.name + " shows the raw key " + text.text);
			}
		}
	}
}
