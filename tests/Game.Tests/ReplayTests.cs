using System.IO;
using System.Linq;
using System.Net.Http;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.Combat;
using Assets.Scripts.Game.Replay;
using Example;
using GameServer;
using Matrix;
using Matrix.Xmpp;
using Matrix.Xmpp.Client;
using Messages.mission;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Replays of finished battles: saved when a battle ends, listed in the profile's replays, played
	/// back to their end, and shared to the server and the guild's chat, from which they are downloaded by their id.
	/// </summary>
	public class ReplayTests
	{
		[Fact]
		public void ASavedReplayIsWatchedFromTheProfileToItsEnd()
		{
			GameSession.Start();
			string replayID = FightAndSaveReplay();

			ReplayListDialogController list = OpenReplayList();
			ScrollViewContentCellReplay row = (ScrollViewContentCellReplay)list.scrollView.GetCells().First.Value;
			Assert.Equal("Victory", row.resultText.text);

			// The row's view button plays the replay: it loads like a battle and waits for the play button.
			GameSession.Click(row.transform.Find("viewButton").GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "Replay", 20f), "the replay did not start; the screen is " + GameSession.CurrentScreen);
			ReplayVisualizer replay = ReplayVisualizer.instance;
			Assert.Equal(replayID, replay.getReplayData().uniqueID.ToString());
			ReplayHUD hud = replay.GetComponentInChildren<ReplayHUD>();
			// A stage's banner holds its texts, shown and hidden with it.
			Assert.True(replay.stageHUD.transitStageText.transform.IsChildOf(replay.stageHUD.stageTransit.transform));
			EngineLoop.Frame();
			GameSession.Click(hud.autoplayButton);
			Assert.Equal(BaseMissionData.AutoplayState.Active, replay.getReplayData().autoPlayState);

			// Every recorded step is played, and the end shows the battle's result.
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is ReplayCompleteDialogController, 240f), "the replay did not end");
			Assert.Equal(replay.getReplayData().allGroups.Count, replay.getReplayData().currentReplayGroupIndex);
			ReplayCompleteDialogController end = (ReplayCompleteDialogController)ScreenDirector.Director.currentDialog;
			Assert.Equal("Victory!", end.playerVictoryText.text);
			Assert.Equal("Forest Edge", end.missionNameTextTMP.text);
			Assert.Equal(MissionType.RegionRaid, ReplayManager.instance.sortedEntries.Single(e => e.uniqueID == replayID).missionType);

			EngineLoop.Frame();
			GameSession.Click(end.transform.Find("okButton").GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == Program.WorldMapScreenKey && !(ScreenDirector.Director.currentDialog is ReplayCompleteDialogController), 30f), "the replay did not close; the screen is " + GameSession.CurrentScreen);
			CloseDialogs();
		}

		[Fact]
		public void AReplaySharedFromTheListIsOpenedFromTheGuildChatAndDownloadedByItsId()
		{
			GameSession.Start();
			string replayID = FightAndSaveReplay();
			GuildTests.JoinSuggestedGuild();
			PlayerState player = GameSession.Server.Player;
			XmppClient guildmate = null;
			try
			{
				ChatRoom room = CoopChatTests.GuildRoom();

				// Sharing puts the replay's file on the server, at the address the launch reply names, and tells the guild's chat.
				ReplayListDialogController list = OpenReplayList();
				ScrollViewContentCellReplay row = (ScrollViewContentCellReplay)list.scrollView.GetCells().First.Value;
				GameSession.Click(row.shareButton);
				Assert.False(row.shareButton.interactable);
				string url = LoginManager.Instance.LastServerConnectionData.ReplayDownloadURL + replayID + ".replay";
				Assert.StartsWith("http://127.0.0.1:" + GameSession.Server.LaunchPort + "/", url);
				byte[] shared = null;
				Assert.True(GameSession.RunUntil(() => (shared = Download(url)) != null, 10f), "the replay did not reach the server");
				Assert.Equal(File.ReadAllBytes(Path.Combine(Application.persistentDataPath, replayID + ".replay")), shared);
				CloseDialogs();

				// Its message in the chat dialog's guild tab opens it by its id: it downloads and can be viewed.
				ChatDialogController chat = ChatTests.OpenChatDialog();
				GameSession.Click(chat._tabButtonGroup.tabButtonList[1].GetComponent<Button>());
				ReplayViewShareDialog sharedDialog = OpenSharedReplay(chat, 1);
				Button view = sharedDialog.transform.Find("viewButton").GetComponent<Button>();
				Assert.True(GameSession.RunUntil(() => view.interactable, 10f), "the shared replay did not download");
				GameSession.TapBesideDialog();
				Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == chat, 5f));

				// A replay nobody shared, which a guildmate's message names, is not found, and the dialog offers to try again.
				string mate;
				lock (player) mate = player.Guild().members.First(m => m.playerID != player.playerGukey).playerID;
				guildmate = ChatTests.Enter(room, mate, "Aria");
				ChatSpecialEvent unshared = ChatSpecialEvent.FactorySpecialEventForReplayShared("Aria", mate, RxGukey.NewRandom().ToString());
				guildmate.Send(new Message { Type = MessageType.groupchat, To = new Jid(room.RoomName), Body = ChatMessage.JSONChatMessageForParams(string.Empty, unshared.PlayerName, unshared.PlayerGukey, false, false, unshared.SpecialEventData) });
				sharedDialog = OpenSharedReplay(chat, 2);
				GameObject retry = sharedDialog.transform.Find("retryButton").gameObject;
				Assert.True(GameSession.RunUntil(() => retry.activeSelf, 10f), "the missing replay was not reported");
				Assert.False(sharedDialog.transform.Find("viewButton").GetComponent<Button>().interactable);
				GameSession.TapBesideDialog();
				Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == chat, 5f));

				// The chat dialog opens on the tab it last showed: back to the global one, as the player found it.
				GameSession.Click(chat._tabButtonGroup.tabButtonList[0].GetComponent<Button>());
				GameSession.Click(chat.transform.Find("CloseButton").GetComponent<Button>());
				Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == null, 5f));
			}
			finally
			{
				if (guildmate != null) guildmate.Close();
				GuildTests.OpenHall();
				GuildTests.LeaveGuild();
			}
		}

		/// <summary>
		/// Taps the last of the guild tab's shared-replay messages (the player's and Aria's) once it lists that many:
		/// the shared replay's dialog.
		/// </summary>
		static ReplayViewShareDialog OpenSharedReplay(ChatDialogController chat, int count)
		{
			ChatMessageScrollViewCell[] cells = null;
			string[] texts = new[] { ClientAccountData.LocalPlayer.AccountName, "Aria" }.Select(name => ChatSpecialEvent.FormattedTextForSpecialEventOfType(ChatSpecialEvent.SpecialEventType.ShareReplay, name, null)).ToArray();
			Assert.True(GameSession.RunUntil(() => (cells = chat._guildChatScrollView.GetCells()?.OfType<ChatMessageScrollViewCell>().Where(c => c.gameObject.activeSelf && texts.Any(t => c.messageText.text.Contains(t))).ToArray() ?? new ChatMessageScrollViewCell[0]).Length == count, 10f), "the guild chat does not show the shared replay");
			EngineLoop.Frame();
			HeroScreensTests.AssertNoRawKeys(cells.Last());
			GameSession.Click(cells.Last());
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is ReplayViewShareDialog, 5f), "the shared replay did not open; the dialog is " + ScreenDirector.Director.currentDialog);
			return (ReplayViewShareDialog)ScreenDirector.Director.currentDialog;
		}

		/// <summary>
		/// The first story node fought by the game's auto-battle, as a story raid fights it: the battle's
		/// replay is saved when it ends. Returns the replay's id.
		/// </summary>
		static string FightAndSaveReplay()
		{
			ClientAccountData player = ClientAccountData.LocalPlayer;
			StoryRegion region = player.worldMap.GetStoryRegionForKey("story1");
			string missionXML = GameDataManager.LoadString("story1_mission1");
			RxMission_MissionResultInfo result = null;
			MissionInstance mission = player.MissionManager.SimulateCombat(player.teams.Values.First().getCharacters().Select(c => c.uniqueID).ToList(),
				new RxGukey(), region.regionID, "story1_node1", missionXML, null, r => result = r, true);
			Assert.True(GameSession.RunUntil(() => result != null, 120f), "the battle did not end");
			Assert.Equal(RxMission_MissionResult.Victory, result.result);
			string replayID = mission.missionInfo.ticketID.ToString();
			Assert.True(ReplayManager.instance.HasEntryForUniqueID(replayID));
			return replayID;
		}

		/// <summary>The HUD's profile button, then the profile's replays button: the saved replays, newest first.</summary>
		static ReplayListDialogController OpenReplayList()
		{
			Assert.Equal(Program.WorldMapScreenKey, GameSession.CurrentScreen);
			GameSession.Click(ScreenDirector.Director.currentScreen.transform.Find("MainHUD/ProfileButton").GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is ProfileScreenDialogController, 10f), "the profile did not open");
			GameSession.Click(ScreenDirector.Director.currentDialog.transform.Find("replaysButton").GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is ReplayListDialogController, 10f), "the replays did not open");
			ReplayListDialogController list = (ReplayListDialogController)ScreenDirector.Director.currentDialog;
			Assert.True(GameSession.RunUntil(() => list.scrollView.GetCells() != null && list.scrollView.GetCells().Count == ReplayManager.instance.sortedEntries.Count, 10f), "the replays are not listed");
			return list;
		}

		/// <summary>A tap beside the dialogs over the world map closes them, one at a time.</summary>
		static void CloseDialogs()
		{
			for (int i = 0; i < 5 && ScreenDirector.Director.currentDialog != null; i++)
			{
				ScreenDialogController dialog = ScreenDirector.Director.currentDialog;
				GameSession.TapBesideDialog();
				Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog != dialog, 5f), "the dialog " + dialog.ScreenKey + " did not close");
			}
			Assert.Null(ScreenDirector.Director.currentDialog);
		}

		static byte[] Download(string url)
		{
			using (HttpClient http = new HttpClient())
			{
				HttpResponseMessage response = http.GetAsync(url).GetAwaiter().GetResult();
				return response.IsSuccessStatusCode ? response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult() : null;
			}
		}
	}
}
