using System.Linq;
using System.Reflection;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.MissionLaunch;
using Assets.Scripts.Game.WorldMapScreen;
using Example;
using GameServer;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The refills a mission launch offers when the player lacks the energy it costs: the server takes the
	/// gems the game's definitions price the missing energy at and fills it up, and the launch goes on.
	/// </summary>
	public class RefillTests
	{
		const string Region = "story1";

		/// <summary>
		/// Opens the story region's first node from its place on the map, picks the saved team and taps the
		/// raid button (the region's difficulty is beaten), which first checks the energy.
		/// </summary>
		static MissionLaunchScreenController TapRaid(out WorldMapScreenController map)
		{
			GameSession.Start();
			map = (WorldMapScreenController)ScreenDirector.Director.currentScreen;
			GameSession.Click(Object.FindObjectsOfType<StoryRegionController>().First(c => c.storyKey == Region).riftOn);
			WorldMapScreenController shown = map;
			Assert.True(GameSession.RunUntil(() => shown.storyRegionView.gameObject.activeSelf && shown.storyRegionView.scrollView.GetCells() != null && shown.storyRegionView.scrollView.GetCells().Count == 3, 10f), "the story region panel did not show its missions");
			GameSession.Click(map.storyRegionView.scrollView.GetCells().First.Value.button);
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "MissionLaunch", 10f), "the launch screen did not open; the screen is " + GameSession.CurrentScreen);
			MissionLaunchScreenController launch = (MissionLaunchScreenController)ScreenDirector.Director.currentScreen;
			TeamChooser teams = (TeamChooser)typeof(MissionLaunchScreenController).GetField("_teamChooser", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(launch);
			Assert.True(GameSession.RunUntil(() => teams.scrollView.GetCells() != null && teams.scrollView.GetCells().Count == 1, 10f), "the saved team is not listed");
			GameSession.Click(teams.scrollView.GetCells().First.Value.button);
			GameSession.Click(launch.raidAllButton);
			return launch;
		}

		/// <summary>Backs out of the launch screen (the back key) and closes the region's panel (its close button).</summary>
		static void BackToMap(MissionLaunchScreenController launch, WorldMapScreenController map)
		{
			Assert.Null(ScreenDirector.Director.currentDialog);
			GameSession.PressBack();
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == Program.WorldMapScreenKey && ScreenDirector.Director.currentDialog == null, 20f));
			GameSession.Click(map.storyRegionView.transform.Find("CloseButton").GetComponent<UnityEngine.UI.Button>());
		}

		[Fact]
		public void TheLaunchRefillsTheMissingEnergyForGemsAndGoesOnToTheRaid()
		{
			PlayerState server = GameSession.Server.Player;
			ClientAccountData local = ClientAccountData.LocalPlayer;
			long energy = server.GetCurrency("energy");
			long gems = server.GetCurrency("hard_currency");
			OfferTests.SetCurrency("energy", 2);
			OfferTests.SetCurrency("hard_currency", 100);
			try
			{
				// The energy missing up to the player's maximum (60 at the start) costs one gem each.
				int max = local.GetMaxForCurrency("energy");
				MissionLaunchScreenController launch = TapRaid(out WorldMapScreenController map);
				BasicDialogController refill = StoreTests.WaitForDialog("Refill Energy");
				Assert.Equal("Refill your energy for " + (max - 2) + " Gems?", refill.DialogMessage.text);
				GameSession.Click(refill.ConfirmButton);

				Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is RaidAmountDialogController, 10f), "the raid did not go on after the refill");
				Assert.Equal(max, server.GetCurrency("energy"));
				Assert.Equal(100 - (max - 2), server.GetCurrency("hard_currency"));
				Assert.Equal(max, local.currency.getCurrency("energy"));
				Assert.Equal(100 - (max - 2), local.currency.getCurrency("hard_currency"));

				EngineLoop.Frame();
				GameSession.Click(((RaidAmountDialogController)ScreenDirector.Director.currentDialog).CancelButton);
				EngineLoop.Frame();
				BackToMap(launch, map);
			}
			finally
			{
				OfferTests.SetCurrency("hard_currency", gems);
				OfferTests.SetCurrency("energy", energy);
			}
		}

		[Fact]
		public void TheServerRefusesARefillThePlayerHasTooFewGemsForAndTheLaunchStays()
		{
			PlayerState server = GameSession.Server.Player;
			long energy = server.GetCurrency("energy");
			long gems = server.GetCurrency("hard_currency");
			OfferTests.SetCurrency("energy", 2);
			OfferTests.SetCurrency("hard_currency", 10);
			try
			{
				MissionLaunchScreenController launch = TapRaid(out WorldMapScreenController map);
				GameSession.Click(StoreTests.WaitForDialog("Refill Energy").ConfirmButton);

				BasicDialogController refused = StoreTests.WaitForDialog("Refill Failed");
				Assert.Equal("You do not have enough currency.", refused.DialogMessage.text);
				Assert.Equal(2, server.GetCurrency("energy"));
				Assert.Equal(10, server.GetCurrency("hard_currency"));
				Assert.Equal("MissionLaunch", GameSession.CurrentScreen);
				GameSession.Click(refused.ConfirmButton);
				EngineLoop.Frame();
				BackToMap(launch, map);
			}
			finally
			{
				OfferTests.SetCurrency("hard_currency", gems);
				OfferTests.SetCurrency("energy", energy);
			}
		}
	}
}
