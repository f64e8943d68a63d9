using System.Linq;
using System.Reflection;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.Guilds;
using Example;
using GameServer;
using Messages.coop;
using Messages.guild;
using Messages.region;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The co-op dungeon as the player reaches it: the co-op region's place on the world map, its
	/// floor selector, a session the player leads on the chosen floor, the launch screen where a
	/// guildmate (played by the server) joins once the player picks a hero, and back to the map.
	/// </summary>
	public class CoopTests
	{
		const string Region = "coop1";

		[Fact]
		public void AGuildmateJoinsTheSessionThePlayerStartsOnTheFirstFloor()
		{
			GameSession.Start();
			PlayerState player = GameSession.Server.Player;
			// Co-op is played with a guildmate: the player is in a guild (joining one is the guild's own path).
			SetGuild(DataBindGuild());
			try
			{
				CoopRegionsView dungeon = OpenDungeon();
				BaseTempleDifficultySelector floors = dungeon.GetComponentInChildren<BaseTempleDifficultySelector>();
				GameSession.Click(floors.confirmButton);

				// The server forms the session with the player as its leader; the launch screen opens on it.
				Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "MissionLaunchCoop2VBoss", 20f), "the launch screen did not open; the screen is " + GameSession.CurrentScreen);
				MissionLaunch2VBossScreenController launch = (MissionLaunch2VBossScreenController)ScreenDirector.Director.currentScreen;
				Assert.NotNull(player.coopSession);
				Assert.Equal(player.Gukey, player.coopSession.leaderGukey);
				Assert.Equal("coop1_mission1", player.coopSession.missionXML);
				Assert.True(launch.IsLocalPlayerLeader());

				// The player picks a hero; the guildmate joins the room with a team of its own.
				CharacterChooserCoopScrollViewController chooser = launch.GetComponentInChildren<CharacterChooserCoopScrollViewController>();
				Assert.True(GameSession.RunUntil(() => chooser.scrollView.GetCells() != null && chooser.scrollView.GetCells().Count > 0, 10f), "the barracks list no heroes");
				GameSession.Click(chooser.scrollView.GetCells().First().button);
				MissionLaunch2VBossScreenController.PlayerInformation follower = launch.playerInformations.Single(p => p.alias == "Follower");
				Assert.True(GameSession.RunUntil(() => follower.key == player.coopPartner.ownerGukey, 10f), "the guildmate did not join");
				Assert.Equal(2, player.coopSession.teams.Count);
				Assert.Single(player.coopSession.teams[0].heroes);

				// Both ready: the countdown runs out and the battle begins; the server takes the floor's
				// co-op energy and the region holds the co-op task, which the player's game computes.
				long energy = player.GetCurrency("coop_dungeon_energy");
				RxWorldMap_CoopRegion serverRegion = player.worldMap.coopRegions.Single(r => r.regionKey == Region);
				GameSession.Click(ConfirmButton(launch));
				Assert.True(GameSession.RunUntil(() => !serverRegion.coopTask.isNull, 20f), "the battle did not begin; the screen is " + GameSession.CurrentScreen);
				Assert.Equal(energy - 2, player.GetCurrency("coop_dungeon_energy"));
				Assert.Single(serverRegion.coopTask.participantIDs);
				Assert.Equal(player.coopPartner.ownerGukey, serverRegion.coopTask.teams.Single().ownerGukey);
				Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "CoopReplay", 120f), "DEBUG no replay; the screen is " + GameSession.CurrentScreen + " dialog " + ScreenDirector.Director.currentDialog + (ScreenDirector.Director.currentDialog is BasicDialogController ? ((BasicDialogController)ScreenDirector.Director.currentDialog).DialogMessage.text : ""));
				Assert.Equal(RxCoop_CoopState.ReplayCompleted, serverRegion.coopTask.coopState);
				Assets.Scripts.Game.Combat.ReplayVisualizer replay = Assets.Scripts.Game.Combat.ReplayVisualizer.instance;
				Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is ItemRewardDialog, 60f), "DEBUG no reward; the screen is " + GameSession.CurrentScreen + " dialog " + ScreenDirector.Director.currentDialog + " " + replay.getReplayData().currentReplayGroupIndex + "/" + replay.getReplayData().allGroups.Count + " " + replay.getReplayData().autoPlayState + " " + replay.gameObject.activeInHierarchy);
				Assert.True(GameSession.RunUntil(() => false, 10f), "DEBUG after; the screen is " + GameSession.CurrentScreen + " dialog " + ScreenDirector.Director.currentDialog + " " + serverRegion.coopTask.result);
			}
			finally
			{
				// Whatever failed, the screens this test opened go (leaving the session) and the map shows.
				for (int i = 0; i < 2 && GameSession.CurrentScreen != Program.WorldMapScreenKey; i++)
				{
					ScreenDirector.Director.PopScreen();
				}
				GameSession.RunUntil(() => player.coopSession == null, 5f);
				SetGuild(null);
			}
		}

		[Fact]
		public void WithoutAGuildTheGameOffersOneAndStartsNoSession()
		{
			GameSession.Start();
			PlayerState player = GameSession.Server.Player;
			Assert.False(ClientAccountData.LocalPlayer.HasGuild);

			CoopRegionsView dungeon = OpenDungeon();
			GameSession.Click(dungeon.GetComponentInChildren<BaseTempleDifficultySelector>().confirmButton);

			// The dungeon closes and the game's dialog asks the player to join a guild first.
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is BasicDialogController, 10f), "no dialog shown");
			BasicDialogController dialog = (BasicDialogController)ScreenDirector.Director.currentDialog;
			Assert.Equal("Join a guild to play co-op dungeons with a guildmate.", dialog.DialogMessage.text);
			Assert.Equal(Program.WorldMapScreenKey, GameSession.CurrentScreen);
			Assert.Null(player.coopSession);

			// The player closes it (its confirm button would look for a guild).
			EngineLoop.Frame();
			GameSession.Click(dialog.transform.Find("CloseButton").GetComponent<UnityEngine.UI.Button>());
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == null, 10f), "the dialog did not close");
		}

		/// <summary>Taps the co-op region's place on the map; the dungeon opens with its first floor chosen.</summary>
		static CoopRegionsView OpenDungeon()
		{
			CoopRegionController place = Object.FindObjectOfType<CoopRegionController>();
			GameSession.Click(place.riftOn);
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "TempleCoop2vBoss", 10f), "the co-op dungeon did not open; the screen is " + GameSession.CurrentScreen);
			CoopRegionsView dungeon = (CoopRegionsView)ScreenDirector.Director.currentScreen;
			BaseTempleDifficultySelector floors = dungeon.GetComponentInChildren<BaseTempleDifficultySelector>();
			Assert.True(floors.validDifficultySelected);
			Assert.Equal(1, floors._currentDifficulty);
			Assert.Equal("Enter (2)", dungeon.GetComponentsInChildren<TMPro.TextMeshProUGUI>(true).Select(t => t.text).FirstOrDefault(t => t != null && t.StartsWith("Enter")));
			return dungeon;
		}

		static UnityEngine.UI.Button ConfirmButton(MissionLaunch2VBossScreenController launch)
		{
			return (UnityEngine.UI.Button)typeof(Assets.Scripts.Game.MissionLaunch.MissionLaunchBaseScreenController).GetField("confirmButton", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(launch);
		}

		static RxGuild DataBindGuild()
		{
			RxGuild guild = (RxGuild)DataBinder.Blank(typeof(RxGuild));
			guild.guildID = new RxGukey("c2000000000000000000000000000001");
			guild.name = "Ironhold";
			return guild;
		}

		static void SetGuild(RxGuild guild)
		{
			typeof(ClientAccountData).GetField("_guildData", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(ClientAccountData.LocalPlayer, guild == null ? null : new PlayerGuild(guild));
		}
	}
}
