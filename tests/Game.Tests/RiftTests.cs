using System.Linq;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.Combat;
using Assets.Scripts.Game.MissionLaunch;
using Assets.Scripts.Game.WorldMapScreen;
using Example;
using GameServer;
using Messages.region;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// A rift region from its place on the world map: its exploration panel sends a team of the player's
	/// heroes and the airship exploring (the launch screen), calls them back, sends them again and speeds
	/// the exploration up for gems; the explored region's rewards are claimed, which reveals its treasure
	/// node, whose place claims the treasure. The map's panels close with their close buttons.
	/// </summary>
	public class RiftTests
	{
		const string Region = "rift_fire";

		[Fact]
		public void ARiftIsExploredCancelledExploredAgainSpedUpAndClaimedAndItsTreasureTaken()
		{
			GameSession.Start();
			PlayerState player = GameSession.Server.Player;
			RxWorldMap_ServerRegion serverRegion = player.worldMap.regions.Single(r => r.regionKey == Region);
			WorldMapScreenController map = (WorldMapScreenController)ScreenDirector.Director.currentScreen;
			StaticRiftRegionController place = Object.FindObjectsOfType<StaticRiftRegionController>().Single(c => c.regionKey == Region);
			RiftExploreDialogController view = map.riftExploreView;
			// The map's billboards show their collect label only with their collect button.
			Assert.All(Object.FindObjectsOfType<RiftRegionBillboard>(), b => Assert.Equal(b.collectButton.gameObject.activeInHierarchy, b.collectButtonText.gameObject.activeInHierarchy));

			// The place opens the region's exploration panel, which offers to explore it.
			GameSession.Click(place.GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => view.gameObject.activeSelf, 5f), "the exploration panel did not open");
			RiftRegion region = place.Region;
			Assert.Equal("Ember Rift", view.riftName.text);
			Assert.True(view.exploreButton.gameObject.activeSelf);
			Assert.Equal(GameDataManager.getLocalizedString("worldmap_region_explore_in", TimeTools.GetPrettyStringForSeconds(15 * 60)), view.exploreTime.text);
			// The other buttons are hidden, their labels with them.
			Assert.All(new[] { view.speedUpPriceText, view.stopExploreText, view.claimRewardsText, view.sellRewardsText, view.markSellAllText }, t => Assert.False(t.gameObject.activeInHierarchy));

			// A team goes exploring, and is called back.
			Explore(view);
			Assert.False(serverRegion.explorationTask.isNull);
			Assert.Equal(4, serverRegion.explorationTask.participantIDs.Count);
			Assert.True(view.stopExploreButton.gameObject.activeSelf && view.speedUpButton.gameObject.activeSelf);
			GameSession.Click(view.stopExploreButton);
			Confirm("Stop Exploring");
			Assert.True(GameSession.RunUntil(() => region.explorationTask == null && view.exploreButton.gameObject.activeSelf, 5f), "the exploration was not called off");
			Assert.True(serverRegion.explorationTask.isNull);

			// Sent again, the exploration is sped up for the gems its time left costs.
			Explore(view);
			long gems = player.GetCurrency("hard_currency");
			int cost = region.ExplorationSpeedUpHardCurrencyCost();
			Assert.True(cost > 0);
			Assert.Equal(GameDataManager.getLocalizedString("worldmap_speedup_price_text", cost), view.speedUpPriceText.text);
			GameSession.Click(view.speedUpButton);
			Confirm("Speed Up");
			Assert.True(GameSession.RunUntil(() => region.regionState == RxWorldMap_ServerRegionState.RiftRegionStateExplored && view.claimRewardsButton.gameObject.activeSelf, 5f), "the region was not explored");
			Assert.Equal(gems - cost, player.GetCurrency("hard_currency"));
			Assert.Equal(RxWorldMap_ServerRegionState.RiftRegionStateExplored, serverRegion.regionState);

			// Its rewards: the exploration's gold, and experience to the heroes who explored.
			long gold = player.GetCurrency("soft_currency");
			long[] xp = serverRegion.lastUsedTeam.Select(id => player.Hero(id).xp).ToArray();
			GameSession.Click(view.claimRewardsButton);
			Assert.True(GameSession.RunUntil(() => view.sellRewardsButton.gameObject.activeSelf, 5f), "the rewards were not shown");
			Assert.Equal(RxWorldMap_ServerRegionState.RiftRegionStateExploredRewardsClaimed, serverRegion.regionState);
			Assert.Equal(gold + 200, player.GetCurrency("soft_currency"));
			Assert.Equal(xp.Select(x => x + 20), serverRegion.lastUsedTeam.Select(id => player.Hero(id).xp));
			Assert.Single(view.cellContainer.GetComponentsInChildren<ExploreScrollViewContentCell>());
			Assert.Equal("Reward", view.cellContainer.GetComponentInChildren<ExploreScrollViewContentCell>().headerText.text);
			// The gold cannot be sold: its panel shows neither the sell button nor the button's label.
			RewardItemPanel goldPanel = view.cellContainer.GetComponentInChildren<ExploreScrollViewContentCell>().rewardItemPanels.Single(p => p.gameObject.activeSelf);
			Assert.IsType<CurrencyItem>(goldPanel.item);
			Assert.False(goldPanel.sellButtonText.gameObject.activeInHierarchy);
			// Its name shows only in its tooltip, while it is held.
			Assert.False(goldPanel.tooltipTapTarget.tooltipText.gameObject.activeInHierarchy);
			HeroScreensTests.AssertNoRawKeys(view.cellContainer.transform);
			Assert.Null(region.explorationTask);
			GameSession.Click(view.transform.Find("CloseButton").GetComponent<Button>());
			Assert.False(view.gameObject.activeSelf);

			// The treasure the exploration revealed is claimed from its place.
			RiftNodeController treasure = place.GetComponentsInChildren<RiftNodeController>(true).Single();
			Assert.True(GameSession.RunUntil(() => treasure.gameObject.activeSelf, 5f), "the treasure's place did not show");
			gold = player.GetCurrency("soft_currency");
			GameSession.Click(treasure.GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is ItemRewardDialog, 5f), "the treasure's rewards were not shown");
			Assert.Equal(gold + 300, player.GetCurrency("soft_currency"));
			Assert.Empty(region.GetNodes());
			GameSession.Click(ScreenDirector.Director.currentDialog.transform.Find("ConfirmButton").GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == null && !treasure.gameObject.activeSelf, 10f));
		}

		[Fact]
		public void TheStoryPanelsCloseButtonHidesIt()
		{
			GameSession.Start();
			WorldMapScreenController map = (WorldMapScreenController)ScreenDirector.Director.currentScreen;
			StoryRegionController place = Object.FindObjectsOfType<StoryRegionController>().Single(c => c.storyKey == "story1");
			GameSession.Click(place.riftOn);
			Assert.True(GameSession.RunUntil(() => map.storyRegionView.gameObject.activeSelf, 5f), "the story panel did not open");
			GameSession.Click(map.storyRegionView.transform.Find("CloseButton").GetComponent<Button>());
			Assert.False(map.storyRegionView.gameObject.activeSelf);
		}

		/// <summary>The explore button's launch screen: the player's saved team and the airship go exploring.</summary>
		static void Explore(RiftExploreDialogController view)
		{
			GameSession.Click(view.exploreButton);
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "MissionLaunch", 10f), "the launch screen did not open; the screen is " + GameSession.CurrentScreen);
			MissionLaunchScreenController launch = (MissionLaunchScreenController)ScreenDirector.Director.currentScreen;
			TeamChooser teams = launch.GetComponentInChildren<TeamChooser>();
			Assert.True(GameSession.RunUntil(() => teams.scrollView.GetCells() != null && teams.scrollView.GetCells().Count == 1, 10f), "the saved team is not listed");
			GameSession.Click(teams.scrollView.GetCells().First.Value.button);
			GameSession.Click(launch.transform.Find("confirmButton").GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == Program.WorldMapScreenKey && view.speedUpButton.gameObject.activeSelf, 10f), "the team did not go exploring; the screen is " + GameSession.CurrentScreen);
		}

		/// <summary>Confirms the dialog with that title that the tap showed.</summary>
		static void Confirm(string title)
		{
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is BasicDialogController, 5f), "no " + title + " dialog");
			BasicDialogController dialog = (BasicDialogController)ScreenDirector.Director.currentDialog;
			Assert.Equal(title, dialog.DialogTitleText.text);
			EngineLoop.Frame();
			GameSession.Click(dialog.ConfirmButton);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == null, 5f), "the " + title + " dialog did not close");
		}
	}
}
