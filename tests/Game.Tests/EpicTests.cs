using System.Linq;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.Combat;
using Assets.Scripts.Game.MissionLaunch;
using Example;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// An epic region: when its time comes the operators open it and the map says so; its boss, on the
	/// epic's place, is fought from the launch screen for energy, and the victory pays the boss's rewards
	/// and clears the epic from the map.
	/// </summary>
	public class EpicTests
	{
		[Fact]
		public void AnEpicRegionAppearsAndItsBossIsDefeated()
		{
			GameSession.Start();
			PlayerState player = GameSession.Server.Player;
			EpicRegionController place = Object.FindObjectsOfType<EpicRegionController>().Single();
			RiftNodeController boss = place.GetComponentsInChildren<RiftNodeController>(true).Single();
			Assert.False(boss.gameObject.activeSelf);

			GameSession.Server.OpenEpic();
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is MapUnlockDialog, 10f), "the map did not show the epic appeared");
			Assert.Equal("An epic rift appeared!", ((MapUnlockDialog)ScreenDirector.Director.currentDialog).titleText.text);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == null && boss.gameObject.activeSelf, 5f), "the epic's boss did not show");

			long energy = player.GetCurrency("energy");
			long gold = player.GetCurrency("soft_currency");
			GameSession.Click(boss.GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "MissionLaunch", 10f), "the launch screen did not open; the screen is " + GameSession.CurrentScreen);
			Autoplay.StartWithSavedTeam();
			Assert.Equal(energy - 6, player.GetCurrency("energy"));

			Autoplay.PlayToVictory();
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == Program.WorldMapScreenKey && ScreenDirector.Director.currentDialog == null, 60f), "the game did not go back to the world map; the screen is " + GameSession.CurrentScreen);

			// The boss's gold is paid, and the epic is cleared on both sides.
			Assert.Equal(gold + 500, player.GetCurrency("soft_currency"));
			Assert.Empty(player.worldMap.epicRegions);
			// The map's board was made again for the return from the battle.
			Assert.Empty(ClientAccountData.LocalPlayer.worldMap.ActiveRegions().OfType<EpicRegion>());
			boss = Object.FindObjectOfType<WorldMapBoard>().GetComponentInChildren<EpicRegionController>(true).GetComponentsInChildren<RiftNodeController>(true).Single();
			Assert.True(GameSession.RunUntil(() => !boss.gameObject.activeSelf, 5f), "the cleared epic's boss is still on the map");
		}
	}
}
