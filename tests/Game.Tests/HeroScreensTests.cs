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
		const string Knight = "knight_nature";
		// Brannoc ascended, at the top of six stars.
		const string RankedKnight = "a100000000000000000000000000000a";
		[Fact]
		public void AHeroOfTheCollectionOpensItsInfo()
		{
			BarracksScreenController barracks = HeroTests.OpenBarracks();
			HeroCollectionDialogController collection = OpenCollection(barracks);
			HeroCollectionContentCell cell = CollectionCells(collection).First();
			string xmlName = cell.template.xmlName;

			// The cell's tap shows the hero's info over the collection.
			GameSession.Click(cell);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is HeroCollectionCharacterSummaryDialog, 5f), "the hero's info did not open");
			HeroCollectionCharacterSummaryDialog info = (HeroCollectionCharacterSummaryDialog)ScreenDirector.Director.currentDialog;
			Assert.Equal("HeroCollectionHeroInfo", info.ScreenKey);
			Assert.Equal(GameDataManager.getLocalizedString((string)GameDataManager.heroData[xmlName]["heroName"]), info.heroInfo.characterNameText.text);
			Assert.Equal(GameDataManager.getLocalizedString("heroinfo_level", 1), info.heroInfo.levelText.text);
			AssertNoRawKeys(info.heroInfo);
			Assert.True(info.previousButton.gameObject.activeSelf);

			EngineLoop.Frame();
			GameSession.Click(info.transform.Find("CloseButton").GetComponent<Button>());
			EngineLoop.Frame();
			Assert.Same(collection, ScreenDirector.Director.currentDialog);
			CloseCollection(collection);
			HeroTests.Back(barracks);
		}

		[Fact]
		public void ALongPressOnATeamPortraitShowsTheHerosSummary()
		{
			GameSession.Start();
			StoryRegionController place = Object.FindObjectsOfType<StoryRegionController>().Single(c => c.storyKey == "story1");
			GameSession.Click(place.riftOn);
			WorldMapScreenController map = (WorldMapScreenController)ScreenDirector.Director.currentScreen;
			Assert.True(GameSession.RunUntil(() => map.storyRegionView.gameObject.activeSelf && map.storyRegionView.scrollView.GetCells() != null && map.storyRegionView.scrollView.GetCells().Count > 0, 10f), "the story region panel did not show its missions");
			GameSession.Click(map.storyRegionView.scrollView.GetCells().First().button);
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "MissionLaunch", 10f), "the launch screen did not open; the screen is " + GameSession.CurrentScreen);
			MissionLaunchScreenController launch = (MissionLaunchScreenController)ScreenDirector.Director.currentScreen;
			TeamChooser teams = launch.GetComponentInChildren<TeamChooser>();
			Assert.True(GameSession.RunUntil(() => teams.scrollView.GetCells() != null && teams.scrollView.GetCells().Count > 0, 10f), "the saved team is not listed");
			GameSession.Click(teams.scrollView.GetCells().First.Value.button);
			CharacterPortraitContainer_Clickable_MissionLaunch portrait = launch.playerContainers.First(p => p.character != null);
			Character hero = portrait.character;

			// Held past a long press, the portrait shows the hero's summary.
			ExecuteEvents.Execute(portrait.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerDownHandler);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is CharacterSummaryDialog, 5f), "the summary did not open");
			ExecuteEvents.Execute(portrait.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerUpHandler);
			CharacterSummaryDialog summary = (CharacterSummaryDialog)ScreenDirector.Director.currentDialog;
			Assert.Equal("CharacterSummaryDialog", summary.ScreenKey);
			Assert.Equal(hero.localizedName, summary.heroInfo.characterNameText.text);
			Assert.Equal(GameDataManager.getLocalizedString("heroinfo_level", hero.level), summary.heroInfo.levelText.text);
			AssertNoRawKeys(summary.heroInfo);

			EngineLoop.Frame();
			GameSession.Click(summary.transform.Find("CloseButton").GetComponent<Button>());
			EngineLoop.Frame();
			Assert.Null(ScreenDirector.Director.currentDialog);
			launch.OnBackButtonClicked();
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == Program.WorldMapScreenKey && ScreenDirector.Director.currentDialog == null, 20f));
			map.OnBackButtonClicked();
			Assert.False(map.storyRegionView.gameObject.activeSelf);
		}

		[Fact]
		public void TheInfoTabLocksTheHeroAndRatesItAsTheServerKeeps()
		{
			BarracksScreenController barracks = HeroTests.OpenBarracks();
			Character knight = HeroTests.ShowHero(barracks, Knight);
			Barracks_InfoPanel info = barracks.tabButtonGroup.tabButtonList[0].tabContentObject.GetComponent<Barracks_InfoPanel>();
			PlayerState player = GameSession.Server.Player;
			RxItem_HeroItem hero = player.Hero(knight.uniqueID);
			Assert.False(info.lockedToggle.isOn);

			// The lock toggle locks the hero on both sides, and unlocks it.
			GameSession.Click(info.lockedToggle);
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
			TMPro.TMP_Text status = Part<TMPro.TMP_Text>(rating, "currentRatingStatusLabel");
			Assert.True(GameSession.RunUntil(() => status.text == GameDataManager.getLocalizedString("heroRating_currentRating"), 5f), "the rating shows " + status.text);
			int high, votes;
			lock (player)
			{
				high = player.heroRatingCounts.Where(c => c.key == Knight + "/global_high_hero_ratings").Sum(c => c.value);
				votes = player.heroRatingCounts.Where(c => c.key.StartsWith(Knight + "/")).Sum(c => c.value);
			}
			Assert.Equal(GameDataManager.getLocalizedString("heroRating_percentage", Mathf.RoundToInt(100f * high / votes)), Part<TMPro.TMP_Text>(rating, "highAmount").text);
			AssertNoRawKeys(rating);
			Button send = Part<Button>(rating, "rateHeroButton");
			Assert.False(send.interactable);
			GameSession.Click(Part<Button>(rating, "lowRatingButton"));
			Assert.True(send.interactable);
			GameSession.Click(send);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == null, 5f), "the vote was not answered");
			lock (player)
			{
				Assert.Contains(player.heroRatings, r => r.key == Knight && r.value == "global_low_hero_ratings");
				Assert.Equal(1, player.heroRatingCounts.Where(c => c.key == Knight + "/global_low_hero_ratings").Sum(c => c.value));
			}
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
			Assert.Equal(knight.abilities.Count(a => a.showInAbilityPanel), abilities.abilityPanelButtons.Count(b => b.gameObject.activeSelf));
			Assert.Equal(knight.abilities.First(a => a.showInAbilityPanel && !a.isPassive()).name, abilities.abilityNameText.text);
			Assert.DoesNotContain("ability_upgrade", abilities.abilityDescText.text);
			AssertNoRawKeys(abilities);

			// The ascension tab: a hero with no ascended form cannot awaken.
			GameSession.Click(barracks.tabButtonGroup.tabButtonList.First(t => t.tabData == "ascension"));
			AscensionBasePanel ascension = barracks.tabButtonGroup.CurrentlySelectedTabButton.tabContentObject.GetComponent<AscensionBasePanel>();
			Assert.True(ascension.ascensionPanel.gameObject.activeInHierarchy);
			Assert.False(ascension.statAscensionPanel.gameObject.activeSelf);
			Assert.True(ascension.ascensionPanel.noAscendText.gameObject.activeSelf);
			Assert.False(ascension.ascensionPanel.awakenButton.gameObject.activeSelf);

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

			GameSession.Click(toggle);
			Assert.Equal(GameDataManager.getLocalizedString("hero_collection_show_base"), collection.showAscendedText.text);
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
			lock (player) inviter = player.Player(player.receivedInvitations[0]);

			// The invitations tab lists the inviter; the cell's visit button opens their barracks.
			Assets.Scripts.Game.Shared.TabButton tab = friends.tabButtonGroup.tabButtonList.First(t => t.tabData == "requests");
			GameSession.Click(tab);
			FriendsRequestPanel requests = tab.tabContentObject.GetComponent<FriendsRequestPanel>();
			FriendRequestContentCell cell = null;
			Assert.True(GameSession.RunUntil(() => (cell = requests.friendsRequestScrollViewContentController.GetCells()?.OfType<FriendRequestContentCell>().FirstOrDefault(c => c.playerInfo.playerNameText.text == inviter.accountSummary.accountName)) != null, 10f), "the inviter is not listed");
			GameSession.Click(cell.visitButton);
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "Barracks", 10f), "the barracks did not open; the screen is " + GameSession.CurrentScreen);
			BarracksScreenController barracks = (BarracksScreenController)ScreenDirector.Director.currentScreen;
			Assert.False(BarrackManager.Instance.ViewingLocalPlayer());
			Assert.True(GameSession.RunUntil(() => barracks.chooser.scrollView.GetCells() != null && barracks.chooser.scrollView.GetCells().Count == 1, 10f), "the barracks did not list the inviter's heroes");
			Character hero = barracks.chooser.scrollView.GetCells().Cast<CharacterChooserScrollViewContentCell>().Single().characterPortraitContainer.character;
			Assert.Equal(inviter.platformHero.hero.heroKey, hero.baseXMLName);
			Assert.Equal(inviter.platformHero.hero.stars, hero.stars);
			Assert.False(barracks.heroCollectionButton.gameObject.activeSelf);

			HeroTests.Back(barracks);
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
			long price = player.offers.First(o => o.offerID == Character.GetRankupOfferID(rank)).price.currencyPairs[0].currencyAmount;

			// The info tab's power-up button takes the hero to fusion, where it can only rank up.
			Character hero = HeroTests.ShowHero(barracks, c => c.uniqueID == target.uniqueID);
			Barracks_InfoPanel info = barracks.tabButtonGroup.tabButtonList[0].tabContentObject.GetComponent<Barracks_InfoPanel>();
			GameSession.Click(info.powerUpButton);
			Assets.Scripts.Game.Fusion.FusionScreenController fusion = (Assets.Scripts.Game.Fusion.FusionScreenController)ScreenDirector.Director.currentScreen;
			Assert.True(fusion.powerupPanel.activeSelf);
			Assert.False(fusion.trainingButton.gameObject.activeSelf);

			// The idol's cell puts it in the slot; the rank-up button spends it and the offer's price.
			CharacterChooserScrollViewContentCell cell = null;
			Assert.True(GameSession.RunUntil(() => (cell = fusion.characterChooser.scrollView.GetCells()?.Cast<CharacterChooserScrollViewContentCell>().FirstOrDefault(c => c.characterPortraitContainer.character != null && c.characterPortraitContainer.character.uniqueID == idol.uniqueID)) != null, 10f), "the chooser does not list the idol");
			GameSession.Click(cell);
			Assert.True(fusion.trainingButton.gameObject.activeSelf);
			Assert.Equal(GameDataManager.getLocalizedString("fusion_rankup_button_with_price", GameDataManager.getLocalizedString((string)GameDataManager.currencyData["soft_currency"]["iconString"]), price), fusion.trainingButtonText.text);
			GameSession.Click(fusion.trainingButton);

			Assert.True(GameSession.RunUntil(() => hero.rank == rank + 1, 10f), "the hero did not rank up");
			Assert.Equal(rank + 1, target.rank);
			Assert.DoesNotContain(idol, player.heroes);
			Assert.True(GameSession.RunUntil(() => ClientAccountData.LocalPlayer.getAllHeroes().All(h => h.uniqueID != idol.uniqueID), 5f), "the idol stayed");
			Assert.Equal(soft - price, player.GetCurrency("soft_currency"));
			Assert.True(GameSession.RunUntil(() => ClientAccountData.LocalPlayer.currency.getCurrency("soft_currency") == soft - price, 5f));
			Assert.Null(ScreenDirector.Director.currentDialog);

			HeroTests.Back(fusion);
			Assert.Equal(Program.WorldMapScreenKey, GameSession.CurrentScreen);
		}

		/// <summary>A part of a view that a private field holds: its placeholder, named after the field.</summary>
		static T Part<T>(Component view, string field) where T : Component
		{
			return view.transform.Find(field).GetComponent<T>();
		}

		/// <summary>Taps the barracks' hero collection button.</summary>
		static HeroCollectionDialogController OpenCollection(BarracksScreenController barracks)
		{
			GameSession.Click(barracks.heroCollectionButton);
			return Assert.IsType<HeroCollectionDialogController>(ScreenDirector.Director.currentDialog);
		}

		static void CloseCollection(HeroCollectionDialogController collection)
		{
			EngineLoop.Frame();
			GameSession.Click(collection.transform.Find("CloseButton").GetComponent<Button>());
			EngineLoop.Frame();
			Assert.Null(ScreenDirector.Director.currentDialog);
		}

		/// <summary>The collection's cells of the shown tab, once they show their heroes.</summary>
		static List<HeroCollectionContentCell> CollectionCells(HeroCollectionDialogController collection)
		{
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
			foreach (TMPro.TMP_Text text in part.GetComponentsInChildren<TMPro.TMP_Text>(true))
			{
				Assert.False(text.text != null && System.Text.RegularExpressions.Regex.IsMatch(text.text, @"^[a-zA-Z]+(_[a-zA-Z0-9]+)+$"), text.name + " shows the raw key " + text.text);
			}
		}
	}
}
