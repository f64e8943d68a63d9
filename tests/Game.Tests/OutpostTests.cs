using System.Linq;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;
using Assets.Scripts.Game.Quest;
using Assets.Scripts.Game.Summon;
using Example;
using GameServer;
using Messages.hero;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The outpost's buildings: the forge quest's go button (the quests screen) takes the player to the
	/// outpost, where the forge, still to build, opens its build dialog; the server builds it for the
	/// build offer's price and scores the quest, and the built forge opens its screen, as the barracks
	/// and the summoning circle open theirs; the outpost's map button goes back to the world map.
	/// </summary>
	public class OutpostTests
	{
		[Fact]
		public void TheForgeIsBuiltAtTheOutpostAndEachBuildingOpensItsScreen()
		{
			GameSession.Start();
			PlayerState player = GameSession.Server.Player;

			// The forge quest's go button leads to the outpost.
			GameSession.Click(Object.FindObjectOfType<MainHUDController>().questsButton);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is QuestDialogController, 5f), "the quests screen did not open");
			QuestDialogController quests = (QuestDialogController)ScreenDirector.Director.currentDialog;
			ScrollViewCellQuest cell = null;
			Assert.True(GameSession.RunUntil(() => (cell = quests.questsScrollView.GetComponentsInChildren<ScrollViewCellQuest>().FirstOrDefault(c => c.questInstance != null && c.questInstance.questInfo.questKey == "daily_build_forge")) != null, 5f), "the forge quest is not listed");
			Assert.True(cell.goButton.gameObject.activeSelf);
			EngineLoop.Frame();
			GameSession.Click(cell.goButton);
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "Outpost" && ScreenDirector.Director.currentDialog == null, 10f), "the outpost did not open; the screen is " + GameSession.CurrentScreen);

			// The forge is still to build: its build dialog offers it for its price.
			BuildingControllerV2 forge = null;
			Assert.True(GameSession.RunUntil(() => (forge = Object.FindObjectsOfType<BuildingControllerV2>().FirstOrDefault(b => b.buildingKey == "fusion")) != null, 10f), "the outpost shows no forge");
			GameSession.Click(forge.GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is BuildingUpgradeDialogController, 5f), "the build dialog did not open");
			BuildingUpgradeDialogController build = (BuildingUpgradeDialogController)ScreenDirector.Director.currentDialog;
			Assert.Equal("The Forge", build.DialogTitleText.text);
			Assert.Equal("Fuse your heroes", build.DialogSubTitleText.text);
			Assert.True(build.ConfirmButton.gameObject.activeSelf);
			Assert.False(build.UndeadConfirmButtonText.gameObject.activeInHierarchy);
			long gold = player.GetCurrency("soft_currency");
			EngineLoop.Frame();
			GameSession.Click(build.ConfirmButton);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is BasicDialogController, 5f), "the build was not announced");
			BasicDialogController built = (BasicDialogController)ScreenDirector.Director.currentDialog;
			Assert.Equal("Built!", built.DialogTitleText.text);
			Assert.Equal(1, player.buildings.Single(b => b.buildingKey == "fusion").level);
			Assert.Equal(gold - 1000, player.GetCurrency("soft_currency"));
			Assert.Contains("daily_build_forge", player.quests.completedInstances);
			Assert.Equal(1, ClientAccountData.LocalPlayer.GetBuildingByBuildingKey("fusion").GetLevel());
			EngineLoop.Frame();
			GameSession.Click(built.ConfirmButton);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == null, 5f));

			// Built, each building opens its screen.
			OpenAndLeave(forge.GetComponent<Button>(), "Fusion", s => s.transform.Find("BackButton").GetComponent<Button>());
			OpenAndLeave(Object.FindObjectsOfType<BuildingControllerV2>().Single(b => b.buildingKey == "barracks").GetComponent<Button>(), "Barracks", s => s.transform.Find("BackButton").GetComponent<Button>());
			OpenAndLeave(Object.FindObjectsOfType<BuildingController>().Single(b => b.buildingKey == "summon").GetComponent<Button>(), "Summon", s => ((SummonScreenController)s).closeButton);

			GameSession.Click(ScreenDirector.Director.currentScreen.transform.Find("MapButton").GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == Program.WorldMapScreenKey && ScreenDirector.Director.currentDialog == null, 20f), "the game did not go back to the world map; the screen is " + GameSession.CurrentScreen);
		}

		/// <summary>Taps a building: its screen opens, and its back button goes back to the outpost.</summary>
		static void OpenAndLeave(Button building, string screen, System.Func<ScreenController, Button> backButton)
		{
			GameSession.Click(building);
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == screen, 10f), screen + " did not open; the screen is " + GameSession.CurrentScreen);
			GameSession.Click(backButton(ScreenDirector.Director.currentScreen));
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "Outpost" && ScreenDirector.Director.currentDialog == null, 10f), "the game did not go back to the outpost; the screen is " + GameSession.CurrentScreen);
		}
	}
}
