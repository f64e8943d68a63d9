using System.Linq;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.Combat;
using Assets.Scripts.Game.MissionLaunch;
using Example;
using GameServer;
using Messages.worldmap;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The daily dungeons from the world map: the equipment dungeon's place and the lost dungeon's place
	/// each open the dungeons screen with their dungeon; the lost dungeon's node is won for a dungeon key.
	/// </summary>
	public class DungeonTests
	{
		[Fact]
		public void TheDungeonsPlacesOpenTheirDungeonsAndALostDungeonNodeIsWonForADungeonKey()
		{
			GameSession.Start();
			PlayerState player = GameSession.Server.Player;
			WorldMapBoard board = Object.FindObjectOfType<WorldMapBoard>();

			// The equipment dungeon's place shows its one open dungeon.
			TempleRegionCell cell = OpenDungeon(board.equipmentDungeonController, "ForgeVaultButton", "Forge Vault");
			CloseDungeons();

			// The lost dungeon's node is fought for a dungeon key.
			long keys = player.GetCurrency("dungeon_event_key");
			long gold = player.GetCurrency("soft_currency");
			cell = OpenDungeon(board.lostDungeonController, "LostCatacombsButton", "Lost Catacombs");
			GameSession.Click(cell.nodeVisList[cell.nodeVisList.Count - 1].button);
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "MissionLaunch", 10f), "the launch screen did not open; the screen is " + GameSession.CurrentScreen);
			Autoplay.StartWithSavedTeam();
			Assert.Equal(keys - 1, player.GetCurrency("dungeon_event_key"));

			Autoplay.PlayToVictory();
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "Temples" && ScreenDirector.Director.currentDialog == null, 60f), "the game did not go back to the dungeons; the screen is " + GameSession.CurrentScreen);

			// The server paid the node's gold and moved the dungeon past it; the game holds the same.
			RxWorldMap_TempleProgress progress = player.worldMap.templeProgress.Single(p => p.templeRegionKey == "dungeon_lost");
			Assert.Equal(gold + 350, player.GetCurrency("soft_currency"));
			Assert.Equal(1, progress.currentNodeIndex);
			Assert.Equal(1, ClientAccountData.LocalPlayer.worldMap.GetTempleProgress("dungeon_lost"));
			Assert.Equal(player.GetCurrency("dungeon_event_key"), ClientAccountData.LocalPlayer.currency.getCurrency("dungeon_event_key"));
			CloseDungeons();
		}

		/// <summary>Taps a dungeon place's button for its one open dungeon: the dungeons screen lists it.</summary>
		static TempleRegionCell OpenDungeon(TempleRegionsController place, string button, string title)
		{
			Button dungeonButton = place.transform.Find(button).GetComponent<Button>();
			Assert.True(dungeonButton.gameObject.activeSelf, "the place does not show its dungeon");
			GameSession.Click(dungeonButton);
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "Temples", 10f), "the dungeons screen did not open; the screen is " + GameSession.CurrentScreen);
			TempleRegionsView dungeons = (TempleRegionsView)ScreenDirector.Director.currentScreen;
			Assert.Equal("Dungeons", dungeons.title.text);
			Assert.True(GameSession.RunUntil(() => dungeons.scrollView.GetCells() != null && dungeons.scrollView.GetCells().Count == 1, 10f), "the dungeon is not listed");
			TempleRegionCell cell = (TempleRegionCell)dungeons.scrollView.GetCells().First.Value;
			Assert.Equal(title, cell.titleText.text);
			return cell;
		}

		static void CloseDungeons()
		{
			GameSession.Click(((TempleRegionsView)ScreenDirector.Director.currentScreen).closeButton);
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == Program.WorldMapScreenKey && ScreenDirector.Director.currentDialog == null, 20f), "the game did not go back to the world map; the screen is " + GameSession.CurrentScreen);
		}
	}
}
