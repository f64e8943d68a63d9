using System.Linq;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.Guilds;
using Engine.Network;
using Example;
using GameServer;
using Messages.coop;
using Messages.guild;
using Messages.mission;
using Messages.region;
using Messages.worldmap;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The co-op dungeon as the player reaches it: the co-op region's place on the world map, its
	/// floor selector, a session the player leads on the chosen floor, the launch screen where a
	/// guildmate (played by the server) joins once the player picks a hero, both ready, the battle
	/// computed on the player's device and played back, its rewards, and back to the map.
	/// </summary>
	public class CoopTests
	{
		const string Region = "coop1";

		[Fact]
		public void AGuildmateJoinsTheSessionThePlayerStartsAndTheirBattleWinsTheFirstFloor()
		{
			// Co-op is played with a guildmate: the player joins the server's open guild first.
			RxGuild guild = GuildTests.JoinSuggestedGuild();
			PlayerState player = GameSession.Server.Player;
			RxGukey partner;
			lock (player) partner = new RxGukey(player.Guild().members.First(m => m.playerID != player.playerGukey).playerID);
			RxWorldMap_CoopRegion serverRegion = player.worldMap.coopRegions.Single(r => r.regionKey == Region);
			long energy = player.GetCurrency("coop_dungeon_energy");
			long gold = player.GetCurrency("soft_currency");
			int defeated = serverRegion.floorsDefeated;
			try
			{
				CoopRegionsView dungeon = OpenDungeon();
				GameSession.Click(dungeon.GetComponentInChildren<BaseTempleDifficultySelector>().confirmButton);

				// The server forms the session with the player as its leader; the launch screen opens on it.
				Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "MissionLaunchCoop2VBoss", 20f), "the launch screen did not open; the screen is " + GameSession.CurrentScreen);
				MissionLaunch2VBossScreenController launch = (MissionLaunch2VBossScreenController)ScreenDirector.Director.currentScreen;
				Assert.Equal(player.Gukey, player.coopSession.leaderGukey);
				Assert.Equal("coop1_mission1", player.coopSession.missionXML);
				Assert.True(launch.IsLocalPlayerLeader());

				// The player picks a hero; the guildmate joins the room with the hero it shares.
				CharacterChooserCoopScrollViewController chooser = launch.GetComponentInChildren<CharacterChooserCoopScrollViewController>();
				Assert.True(GameSession.RunUntil(() => chooser.scrollView.GetCells() != null && chooser.scrollView.GetCells().Count > 0, 10f), "the barracks list no heroes");
				GameSession.Click(chooser.scrollView.GetCells().First().button);
				MissionLaunch2VBossScreenController.PlayerInformation follower = launch.playerInformations.Single(p => p.alias == "Follower");
				Assert.True(GameSession.RunUntil(() => follower.key == partner, 10f), "the guildmate did not join");
				Assert.Equal(2, player.coopSession.teams.Count);

				// Both ready: the countdown runs out and the battle begins; the server takes the floor's
				// co-op energy and the region holds the co-op task, which the player's game computes.
				GameSession.Click(ConfirmButton(launch));
				Assert.True(GameSession.RunUntil(() => !serverRegion.coopTask.isNull, 20f), "the battle did not begin; the screen is " + GameSession.CurrentScreen);
				Assert.Equal(energy - 2, player.GetCurrency("coop_dungeon_energy"));
				Assert.Single(serverRegion.coopTask.participantIDs);
				Assert.Equal(partner, serverRegion.coopTask.teams.Single().ownerGukey);

				// The computed battle's replay plays (by itself), and a victory shows the floor's rewards.
				Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "CoopReplay", 120f), "the replay did not play; the screen is " + GameSession.CurrentScreen);
				// A replay cannot be continued: its defeat window's continue buttons hide, each with its price.
				GameOverWindow defeat = ((Assets.Scripts.Game.Combat.CoopReplayVisualizer)ScreenDirector.Director.currentScreen).gameOverWindow;
				Assert.True(defeat.continueButtonPriceTextTMP.transform.IsChildOf(defeat.continueButton.transform));
				Assert.Equal(RxCoop_CoopState.ReplayCompleted, serverRegion.coopTask.coopState);
				Assert.Equal(RxMission_MissionResult.Victory, serverRegion.coopTask.result);
				Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is ItemRewardDialog, 240f), "no rewards shown; the screen is " + GameSession.CurrentScreen);
				ItemRewardDialog rewards = (ItemRewardDialog)ScreenDirector.Director.currentDialog;

				// Taking them ends the co-op task: the server pays them and the floor is defeated.
				EngineLoop.Frame();
				GameSession.Click(rewards.transform.Find("ConfirmButton").GetComponent<UnityEngine.UI.Button>());
				Assert.True(GameSession.RunUntil(() => serverRegion.coopTask.isNull && GameSession.CurrentScreen == "TempleCoop2vBoss" && ScreenDirector.Director.currentDialog == null, 30f), "the battle did not end; the screen is " + GameSession.CurrentScreen);
				Assert.Equal(gold + 200, player.GetCurrency("soft_currency"));
				Assert.Equal(defeated + 1, serverRegion.floorsDefeated);
				Assert.Null(player.coopSession);
				CoopRegion region = ClientAccountData.LocalPlayer.worldMap.GetCoopRegionForKey(Region);
				Assert.Null(region.coopTask);
				Assert.Equal(serverRegion.floorsDefeated, region._floorsDefeated);
				Assert.Equal(player.GetCurrency("soft_currency"), ClientAccountData.LocalPlayer.currency.getCurrency("soft_currency"));
				Assert.Equal(energy - 2, ClientAccountData.LocalPlayer.currency.getCurrency("coop_dungeon_energy"));
				Assert.Equal(Messages.region.RxWorldMap_ServerRegionState.RiftRegionStateExploredRewardsClaimed, region.regionState);

				// The dungeon's close button goes back to the map.
				GameSession.Click(dungeon.closeButton);
				Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == Program.WorldMapScreenKey && ScreenDirector.Director.currentDialog == null, 10f), "the map did not come back; the screen is " + GameSession.CurrentScreen);
			}
			finally
			{
				LeaveSessionAndGuild(player);
			}
		}

		[Fact]
		public void ALeaderWhoseReplayUploadFailsIsToldSo()
		{
			GameSession.Start();
			PlayerState player = GameSession.Server.Player;
			RxWorldMap_CoopRegion serverRegion = player.worldMap.coopRegions.Single(r => r.regionKey == Region);
			int attempted = serverRegion.floorsAttempted;
			RxWorldMap_ServerRegionState state = serverRegion.regionState;
			long energy = player.GetCurrency("coop_dungeon_energy");
			GameLaunchData launch = LoginManager.Instance.LastServerConnectionData;
			string uploadURL = launch.ReplayUploadURL;
			CoopRegion region = ClientAccountData.LocalPlayer.worldMap.GetCoopRegionForKey(Region);
			try
			{
				// The replay server cannot be reached when the player's game has computed the first floor's battle
				// it leads (begun as the launch screen begins it): the upload fails, and the game says so instead
				// of leaving the player and the guildmates waiting for the replay.
				typeof(GameLaunchData).GetProperty(nameof(GameLaunchData.ReplayUploadURL)).SetValue(launch, "http://127.0.0.1:1/replays/");
				CoopLaunchScreenResult team = new CoopLaunchScreenResult { leaderKey = ClientAccountData.LocalPlayer.RumplayerGukey };
				team.selectedHeroIDs.Add(ClientAccountData.LocalPlayer.teams.Values.First().getCharacters().First().uniqueID);
				CoopRegion.BeginBattleStatic(team, region, (CoopNode)region.GetNodes()[0]);
				Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is BasicDialogController d && d.DialogTitleText.text == "Error", 120f), "the failed upload was not reported; the screen is " + GameSession.CurrentScreen);
				BasicDialogController error = (BasicDialogController)ScreenDirector.Director.currentDialog;
				Assert.Contains("The server did not respond.", error.DialogMessage.text);
				Assert.Equal(RxCoop_CoopState.PreComputing, serverRegion.coopTask.coopState);

				// OK closes it, and the player stays in the game.
				EngineLoop.Frame();
				GameSession.Click(error.ConfirmButton);
				Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == null, 5f), "the error did not close");
				Assert.True(LoginManager.Instance.IsLoggedIn && CommsManager.Instance.IsConnected);
				Assert.Equal(Program.WorldMapScreenKey, GameSession.CurrentScreen);
			}
			finally
			{
				// The dungeon is as it was: no task (the game's, which it drops, stops waiting for its report, as the
				// report would make it), and the energy the battle took.
				if (region.coopTask != null)
				{
					CommsManager.Instance.RemoveServerMessageListener((Listener<RxCoop_ReportReplayCompletedResponse>)System.Delegate.CreateDelegate(typeof(Listener<RxCoop_ReportReplayCompletedResponse>), region.coopTask, "OnReplayUploaded"));
				}
				typeof(GameLaunchData).GetProperty(nameof(GameLaunchData.ReplayUploadURL)).SetValue(launch, uploadURL);
				lock (player)
				{
					serverRegion.coopTask.isNull = true;
					serverRegion.floorsAttempted = attempted;
					serverRegion.regionState = state;
				}
				GameSession.Server.Send(new RxWorldMap_UpdateWorldMessage { map = player.worldMap });
				OfferTests.SetCurrency("coop_dungeon_energy", energy);
			}
		}

		/// <summary>
		/// Whatever failed, the screens a test opened go (leaving the session), and the player leaves the guild
		/// from its hall.
		/// </summary>
		static void LeaveSessionAndGuild(PlayerState player)
		{
			for (int i = 0; i < 3 && GameSession.CurrentScreen != Program.WorldMapScreenKey; i++)
			{
				GameSession.PressBack();
			}
			GameSession.RunUntil(() => player.coopSession == null, 5f);
			if (ClientAccountData.LocalPlayer.HasGuild)
			{
				GuildTests.OpenHall();
				GuildTests.LeaveGuild();
			}
		}

		[Fact]
		public void TheDungeonRefillsTheMissingCoopEnergyForGemsAndTheSessionStarts()
		{
			GuildTests.JoinSuggestedGuild();
			PlayerState player = GameSession.Server.Player;
			ClientAccountData local = ClientAccountData.LocalPlayer;
			long energy = player.GetCurrency("coop_dungeon_energy");
			long gems = player.GetCurrency("hard_currency");
			OfferTests.SetCurrency("coop_dungeon_energy", 1);
			OfferTests.SetCurrency("hard_currency", 10);
			try
			{
				// A floor costs 2 co-op energy; the 9 missing up to the maximum (10) cost 2 gems each, more
				// than the player has: the server refuses and the game says why.
				CoopRegionsView dungeon = OpenDungeon();
				UnityEngine.UI.Button enter = dungeon.GetComponentInChildren<BaseTempleDifficultySelector>().confirmButton;
				GameSession.Click(enter);
				BasicDialogController refill = StoreTests.WaitForDialog("Refill Co-op Energy");
				Assert.Equal("Refill your co-op energy for 18 Gems?", refill.DialogMessage.text);
				GameSession.Click(refill.ConfirmButton);
				BasicDialogController refused = StoreTests.WaitForDialog("Refill Failed");
				Assert.Equal("You do not have enough currency.", refused.DialogMessage.text);
				Assert.Equal(1, player.GetCurrency("coop_dungeon_energy"));
				Assert.Equal(10, player.GetCurrency("hard_currency"));
				Assert.Equal(1, local.currency.getCurrency("coop_dungeon_energy"));
				Assert.Equal(10, local.currency.getCurrency("hard_currency"));
				GameSession.Click(refused.ConfirmButton);
				Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == null, 5f), "the refusal did not close");
				Assert.Equal("TempleCoop2vBoss", GameSession.CurrentScreen);
				Assert.Null(player.coopSession);

				// With the gems, the refill fills the energy up on both sides and the session starts.
				OfferTests.SetCurrency("hard_currency", 100);
				GameSession.Click(enter);
				GameSession.Click(StoreTests.WaitForDialog("Refill Co-op Energy").ConfirmButton);
				Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "MissionLaunchCoop2VBoss", 20f), "the launch screen did not open; the screen is " + GameSession.CurrentScreen);
				Assert.Equal(10, player.GetCurrency("coop_dungeon_energy"));
				Assert.Equal(82, player.GetCurrency("hard_currency"));
				Assert.Equal(10, local.currency.getCurrency("coop_dungeon_energy"));
				Assert.Equal(82, local.currency.getCurrency("hard_currency"));
				Assert.Equal(player.Gukey, player.coopSession.leaderGukey);
				MissionLaunch2VBossScreenController launch = (MissionLaunch2VBossScreenController)ScreenDirector.Director.currentScreen;
				CharacterChooserCoopScrollViewController chooser = launch.GetComponentInChildren<CharacterChooserCoopScrollViewController>();
				Assert.True(GameSession.RunUntil(() => chooser.scrollView.GetCells() != null && chooser.scrollView.GetCells().Count > 0, 10f), "the barracks list no heroes");

				// Back (the device's back key) leaves the session, and the dungeon's close button goes to the map.
				GameSession.PressBack();
				Assert.True(GameSession.RunUntil(() => player.coopSession == null && GameSession.CurrentScreen == "TempleCoop2vBoss", 10f), "the session was not left; the screen is " + GameSession.CurrentScreen);
				GameSession.Click(dungeon.closeButton);
				Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == Program.WorldMapScreenKey && ScreenDirector.Director.currentDialog == null, 10f), "the map did not come back; the screen is " + GameSession.CurrentScreen);
			}
			finally
			{
				OfferTests.SetCurrency("hard_currency", gems);
				OfferTests.SetCurrency("coop_dungeon_energy", energy);
				LeaveSessionAndGuild(player);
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

		[Fact]
		public void TheLaunchScreensGuildChatStillShowsItsMessagesWhenItsTabIsTappedAgain()
		{
			GuildTests.JoinSuggestedGuild();
			PlayerState player = GameSession.Server.Player;
			string mate;
			lock (player) mate = player.Guild().members.First(m => m.playerID != player.playerGukey).playerID;
			Matrix.Xmpp.Client.XmppClient guildmate = null;
			try
			{
				// A guildmate says hello in the guild chat.
				ChatRoom room = CoopChatTests.GuildRoom();
				guildmate = ChatTests.Enter(room, mate, "Aria");
				guildmate.Send(new Matrix.Xmpp.Client.Message { Type = Matrix.Xmpp.MessageType.groupchat, To = new Matrix.Jid(room.RoomName), Body = ChatMessage.JSONChatMessageForParams("Hello from Aria", "Aria", mate) });

				// On the launch screen the player taps the chat's guild tab, which shows the hello; tapped again, it still does.
				CoopRegionsView dungeon = OpenDungeon();
				GameSession.Click(dungeon.GetComponentInChildren<BaseTempleDifficultySelector>().confirmButton);
				Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "MissionLaunchCoop2VBoss", 20f), "the launch screen did not open; the screen is " + GameSession.CurrentScreen);
				ChatCoopDialogController chat = ScreenDirector.Director.currentScreen.GetComponentInChildren<ChatCoopDialogController>();
				UnityEngine.UI.Button guildTab = chat.GetComponentInChildren<Assets.Scripts.Game.Shared.TabButtonGroup>().tabButtonList[1].GetComponent<UnityEngine.UI.Button>();
				System.Func<bool> showsHello = () => chat.GetComponentsInChildren<Assets.Scripts.Core_Library.UI_Elements.ScrollViewContentController>(true).Any(v => v.GetCells() != null && v.GetCells().OfType<ChatMessageScrollViewCell>().Any(c => c.gameObject.activeSelf && c.messageText.text.Contains("Hello from Aria")));
				GameSession.Click(guildTab);
				Assert.True(GameSession.RunUntil(showsHello, 5f), "the guild's tab does not show the hello");
				GameSession.Click(guildTab);
				Assert.True(GameSession.RunUntil(showsHello, 5f), "the guild's tab, tapped again, does not show the hello");
			}
			finally
			{
				if (guildmate != null) guildmate.Close();
				LeaveSessionAndGuild(player);
			}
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
			return launch.transform.Find("confirmButton").GetComponent<UnityEngine.UI.Button>();
		}
	}
}
