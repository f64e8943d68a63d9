using System.Linq;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.MissionLaunch;
using Engine.Network;
using Example;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The gem mine: the operators open it and the map says so; its place claims the yields the player's
	/// mine has made, and its node place sets the mine's defenders through the launch screen.
	/// </summary>
	public class MineTests
	{
		[Fact]
		public void AnOpenedMinesYieldsAreClaimedAndItsDefendersSet()
		{
			GameSession.Start();
			PlayerState player = GameSession.Server.Player;
			MineRegionController place = Object.FindObjectsOfType<MineRegionController>().Single();
			Assert.False(place.mineOn.gameObject.activeSelf);
			try
			{
				// The map shows the mine opened; the notice goes by itself.
				GameSession.Server.OpenMine();
				Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is MapUnlockDialog, 10f), "the map did not show the mine opened");
				Assert.Equal("Gem Mine is open!", ((MapUnlockDialog)ScreenDirector.Director.currentDialog).titleText.text);
				Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == null, 5f), "the notice did not go");
				Assert.True(place.mineOn.gameObject.activeSelf);

				// Two yields are waiting: the mine's button claims them.
				long guildCurrency = player.GetCurrency("guild_currency");
				GameSession.Click(place.mineOn);
				Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is ItemRewardDialog, 5f), "the yields were not shown");
				Assert.Equal(guildCurrency + 100, player.GetCurrency("guild_currency"));
				Assert.True(GameSession.RunUntil(() => ClientAccountData.LocalPlayer.currency.getCurrency("guild_currency") == player.GetCurrency("guild_currency"), 5f));
				Assert.Equal(0, ((MineNode)place.Region.GetNodes()[0]).NumberOfYields());
				GameSession.Click(ScreenDirector.Director.currentDialog.transform.Find("ConfirmButton").GetComponent<Button>());
				Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == null, 10f));

				// The mine's node place sets its defenders: the saved team and the airship.
				MineNodeController node = place.GetComponentsInChildren<MineNodeController>(true).Single();
				Assert.True(GameSession.RunUntil(() => node.gameObject.activeSelf, 5f), "the mine's node place did not show");
				GameSession.Click(node.GetComponent<Button>());
				Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "MissionLaunch", 10f), "the launch screen did not open; the screen is " + GameSession.CurrentScreen);
				MissionLaunchScreenController launch = (MissionLaunchScreenController)ScreenDirector.Director.currentScreen;
				TeamChooser teams = launch.GetComponentInChildren<TeamChooser>();
				Assert.True(GameSession.RunUntil(() => teams.scrollView.GetCells() != null && teams.scrollView.GetCells().Count == 1, 10f), "the saved team is not listed");
				GameSession.Click(teams.scrollView.GetCells().First.Value.button);
				GameSession.Click(launch.transform.Find("confirmButton").GetComponent<Button>());
				Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == Program.WorldMapScreenKey, 10f), "the defenders were not set; the screen is " + GameSession.CurrentScreen);
				JsonObject serverNode = new JsonObject(player.worldMap.mineRegion.nodesJsonData).GetJsonArray("nodes").Cast<JsonObject>().Single();
				Assert.Equal(4, serverNode.GetStringArray("defenders").Length);
				Assert.Equal(4, ((MineNode)place.Region.GetNodes()[0]).defenderIDs.Count);
			}
			finally
			{
				// The operators close the mine again, which frees its defenders.
				GameSession.Server.CloseMine();
				Assert.True(GameSession.RunUntil(() => ClientAccountData.LocalPlayer.worldMap.GetMineRegion() == null && ScreenDirector.Director.currentDialog == null, 10f), "the mine did not close");
			}
		}
	}
}
