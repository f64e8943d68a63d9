/*
 * Drives the game through a live GameSession against its in-process server, with a second XMPP
 * client standing in for a guildmate. Two tests post a co-op invitation into the guild chat room
 * and tap its cell in the chat dialog's guild tab. The outcome depends on server state: with a
 * session opened for that leader, the launch screen joins it; without one, the server refuses.
 * Server player state is read mostly under a lock on that object. Each finally block returns to
 * the world map, pops leftover dialogs and leaves the guild, so the next test starts without one.
 */
using System.Linq;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;
using Engine.Network;
using Example;
using GameServer;
using Matrix;
using Matrix.Xmpp;
using Matrix.Xmpp.Client;
using Messages.guild;
using Messages.multiplayer;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Co-op from the guild chat: a guildmate opens a co-op session (the server plays them) and their game
	/// announces it in the guild chat; the player taps the announcement and joins the session from the co-op
	/// launch screen, as its second player.
	/// </summary>
	public class CoopChatTests
	{
		/// <summary>
		/// The same value 1 goes to OpenGuildmateCoopSession and to the invitation the guildmate
		/// posts, so the tapped invitation points at this session.
		/// </summary>
		[Fact]
		public void AGuildmatesSessionAnnouncedInTheGuildChatIsJoinedFromIt()
		{
			RxGuild guild = GuildTests.JoinSuggestedGuild();
			PlayerState player = GameSession.Server.Player;
			string leader;
			// The leader is the first guild member that is not the player; First throws if the
			// suggested guild has no other member, failing the test there.
			lock (player) leader = player.Guild().members.First(m => m.playerID != player.playerGukey).playerID;
			XmppClient guildmate = null;
			ChatDialogController chat = null;
			try
			{
				RxMultiplayer_State session = GameSession.Server.OpenGuildmateCoopSession(leader, 1);
				Assert.NotNull(session);

				// The open rooms the server lists (the dungeon's debug key asks for them; this build binds no key).
				RxMultiplayer_RoomStatusResponse rooms = null;
				// The listener is added before the request is sent, so a reply can't arrive
				// unheard, and it is removed afterwards so it stops writing into this local.
				Listener<RxMultiplayer_RoomStatusResponse> listener = CommsManager.Instance.AddServerMessageListener<RxMultiplayer_RoomStatusResponse>(r => rooms = r);
				CommsManager.Instance.SendServerMessage(new RxMultiplayer_RoomStatusRequest());
				Assert.True(GameSession.RunUntil(() => rooms != null, 10f), "the server did not list the open rooms");
				CommsManager.Instance.RemoveServerMessageListener(listener);
				// Assert.Equal compares the arrays element by element, so the list must hold
				// exactly one room, the leader's, and RxGukey must compare equal by value.
				Assert.Equal(new[] { new RxGukey(leader) }, rooms.openRooms);

				// The guildmate's game announces the session in the guild chat.
				ChatRoom room = GuildRoom();
				guildmate = ChatTests.Enter(room, leader, "Aria");
				// The game's own factory builds the invitation; its name, gukey and event data go
				// into the message body, with empty text.
				ChatSpecialEvent invite = ChatSpecialEvent.FactorySpecialEventForMultiplayerInvite("Aria", leader, 1);
				guildmate.Send(new Message { Type = MessageType.groupchat, To = new Jid(room.RoomName), Body = ChatMessage.JSONChatMessageForParams(string.Empty, invite.PlayerName, invite.PlayerGukey, false, false, invite.SpecialEventData) });

				// The player taps it in the chat dialog's guild tab: the launch screen opens on the guildmate's session.
				chat = ChatTests.OpenChatDialog();
				// Index 1 of tabButtonList is the guild tab; index 0, used in cleanup, is the
				// global one.
				GameSession.Click(chat._tabButtonGroup.tabButtonList[1].GetComponent<UnityEngine.UI.Button>());
				// The expected text comes from the game's formatter with the same name and event
				// data, so the match doesn't hard-code its wording.
				string text = ChatSpecialEvent.FormattedTextForSpecialEventOfType(ChatSpecialEvent.SpecialEventType.MultiplayerInvite, "Aria", invite.SpecialEventData);
				ChatMessageScrollViewCell cell = null;
				// The ?. tolerates a list not built yet; LastOrDefault takes the newest active
				// matching cell, and the assignment inside the lambda keeps it for the click.
				Assert.True(GameSession.RunUntil(() => (cell = chat._guildChatScrollView.GetCells()?.OfType<ChatMessageScrollViewCell>().LastOrDefault(c => c.gameObject.activeSelf && c.messageText.text.Contains(text))) != null, 10f), "the guild chat does not show the invitation");
				EngineLoop.Frame();
				GameSession.Click(cell);
				Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "MissionLaunchCoop2VBoss", 20f), "the launch screen did not open; the screen is " + GameSession.CurrentScreen + ", the dialog " + ScreenDirector.Director.currentDialog);
				MissionLaunch2VBossScreenController launch = (MissionLaunch2VBossScreenController)ScreenDirector.Director.currentScreen;
				// The guildmate opened the session, so the player joins as a follower, not its
				// leader.
				Assert.False(launch.IsLocalPlayerLeader());
				lock (player)
				{
					Assert.Same(session, player.coopSession);
					// Order matters here: the leader's team comes first, the player's second.
					Assert.Equal(new[] { new RxGukey(leader), player.Gukey }, session.teams.Select(t => t.ownerGukey));
				}

				// The player picks a hero: the server's session holds the player's team beside the leader's.
				CharacterChooserCoopScrollViewController chooser = launch.GetComponentInChildren<CharacterChooserCoopScrollViewController>();
				Assert.True(GameSession.RunUntil(() => chooser.scrollView.GetCells() != null && chooser.scrollView.GetCells().Count > 0, 10f), "the barracks list no heroes");
				// (The launch screen may have chosen the team the player last took again.)
				if (chooser.SelectedCharacterIDs.Count == 0) GameSession.Click(chooser.scrollView.GetCells().First().button);
				Assert.NotEmpty(chooser.SelectedCharacterIDs);
				// teams[1] is the player's team, per the order checked above; SequenceEqual also
				// requires the heroes in the chooser's order.
				Assert.True(GameSession.RunUntil(() => { lock (player) return session.teams[1].heroes.Select(h => h.uniqueID).SequenceEqual(chooser.SelectedCharacterIDs); }, 10f), "the server did not take the player's team");

				// Back: the player leaves the session, which stays open for others.
				GameSession.PressBack();
				Assert.True(GameSession.RunUntil(() => { lock (player) return player.coopSession == null; }, 10f), "the player did not leave the session");
				// The session object still exists after the player leaves, holding only the
				// leader's team.
				lock (player) Assert.Single(session.teams);
			}
			finally
			{
				if (guildmate != null) guildmate.Close();
				// At most three back presses, stopping at the map, so a screen that won't go back
				// can't loop forever.
				for (int i = 0; i < 3 && GameSession.CurrentScreen != Program.WorldMapScreenKey; i++) GameSession.PressBack();
				// The result is ignored so the rest of the cleanup still runs if the map doesn't
				// return.
				GameSession.RunUntil(() => GameSession.CurrentScreen == Program.WorldMapScreenKey, 5f);
				// Up to three dialogs are popped, running a frame after each before checking
				// again.
				for (int i = 0; i < 3 && ScreenDirector.Director.currentDialog != null; i++)
				{
					ScreenDirector.Director.PopDialog();
					EngineLoop.Frame();
				}
				// The chat dialog opens on the tab it last showed: back to the global one, as the player found it.
				if (ScreenDirector.Director.currentDialog == null && GameSession.CurrentScreen == Program.WorldMapScreenKey)
				{
					chat = ChatTests.OpenChatDialog();
					GameSession.Click(chat._tabButtonGroup.tabButtonList[0].GetComponent<UnityEngine.UI.Button>());
					GameSession.Click(chat.transform.Find("CloseButton").GetComponent<UnityEngine.UI.Button>());
					GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == null, 5f);
				}
				// The next test asserts openCoopSessions is empty, so this session must not
				// outlive the test.
				lock (player) player.openCoopSessions.Clear();
				GameSession.RunUntil(() => player.coopSession == null, 5f);
				// WithoutAGuild tests assert the player has no guild, so the guild joined here is
				// left through its hall.
				if (ClientAccountData.LocalPlayer.HasGuild)
				{
					GuildTests.OpenHall();
					GuildTests.LeaveGuild();
				}
			}
		}

		/// <summary>
		/// No session is opened for the leader here, which the assert after posting confirms;
		/// tapping the invitation must therefore be refused.
		/// </summary>
		[Fact]
		public void ASessionItsLeaderHasLeftIsNotJoined()
		{
			GuildTests.JoinSuggestedGuild();
			PlayerState player = GameSession.Server.Player;
			string leader;
			lock (player) leader = player.Guild().members.First(m => m.playerID != player.playerGukey).playerID;
			XmppClient guildmate = null;
			try
			{
				// The guildmate announced a session, then closed it before the player tapped the announcement.
				ChatRoom room = GuildRoom();
				guildmate = ChatTests.Enter(room, leader, "Aria");
				ChatSpecialEvent invite = ChatSpecialEvent.FactorySpecialEventForMultiplayerInvite("Aria", leader, 1);
				guildmate.Send(new Message { Type = MessageType.groupchat, To = new Jid(room.RoomName), Body = ChatMessage.JSONChatMessageForParams(string.Empty, invite.PlayerName, invite.PlayerGukey, false, false, invite.SpecialEventData) });
				lock (player) Assert.Empty(player.openCoopSessions);

				ChatDialogController chat = ChatTests.OpenChatDialog();
				GameSession.Click(chat._tabButtonGroup.tabButtonList[1].GetComponent<UnityEngine.UI.Button>());
				string text = ChatSpecialEvent.FormattedTextForSpecialEventOfType(ChatSpecialEvent.SpecialEventType.MultiplayerInvite, "Aria", invite.SpecialEventData);
				ChatMessageScrollViewCell cell = null;
				Assert.True(GameSession.RunUntil(() => (cell = chat._guildChatScrollView.GetCells()?.OfType<ChatMessageScrollViewCell>().LastOrDefault(c => c.gameObject.activeSelf && c.messageText.text.Contains(text))) != null, 10f), "the guild chat does not show the invitation");
				EngineLoop.Frame();
				GameSession.Click(cell);

				// The server refuses: the game says the leader has left, and no launch screen opens.
				string left = GameDataManager.getLocalizedString("coop_dungeon_err_leader_has_left_desc");
				// The refusal is matched against the localized string exactly, and only when the
				// current dialog is a BasicDialogController.
				Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is BasicDialogController && ((BasicDialogController)ScreenDirector.Director.currentDialog).DialogMessage.text == left, 10f), "no refusal shown; the dialog is " + ScreenDirector.Director.currentDialog);
				Assert.Equal(Program.WorldMapScreenKey, GameSession.CurrentScreen);
				lock (player) Assert.Null(player.coopSession);
				EngineLoop.Frame();
				// Confirming returns to the chat dialog, showing the refusal was stacked over it.
				GameSession.Click(((BasicDialogController)ScreenDirector.Director.currentDialog).ConfirmButton);
				Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == chat, 5f), "the dialog is " + ScreenDirector.Director.currentDialog);
				// The chat dialog reopens on the tab it last showed, so it is put back on global
				// before closing.
				GameSession.Click(chat._tabButtonGroup.tabButtonList[0].GetComponent<UnityEngine.UI.Button>());
				GameSession.Click(chat.transform.Find("CloseButton").GetComponent<UnityEngine.UI.Button>());
				Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == null, 5f));
			}
			finally
			{
				if (guildmate != null) guildmate.Close();
				// This runs only when the test failed before closing its dialogs; otherwise the
				// loop finds none.
				for (int i = 0; i < 3 && ScreenDirector.Director.currentDialog != null; i++)
				{
					ScreenDirector.Director.PopDialog();
					EngineLoop.Frame();
				}
				if (ClientAccountData.LocalPlayer.HasGuild)
				{
					GuildTests.OpenHall();
					GuildTests.LeaveGuild();
				}
			}
		}

		[Fact]
		public void TheDungeonsCrownRewardAndItsHelpShowFromTheDungeon()
		{
			GameSession.Start();
			// The first CoopRegionController found on the map is the co-op place tapped.
			GameSession.Click(Object.FindObjectOfType<CoopRegionController>().riftOn);
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "TempleCoop2vBoss", 10f), "the co-op dungeon did not open; the screen is " + GameSession.CurrentScreen);
			CoopRegionsView dungeon = (CoopRegionsView)ScreenDirector.Director.currentScreen;

			// The dungeon's cell shows the crown it rewards (coopdungeon_data's item1); its button shows the crown's info.
			CoopRewardItemVis crown = dungeon.GetComponentInChildren<CoopRegionCell>().GetComponentsInChildren<CoopRewardItemVis>(true).First();
			// The crown name fills in after the dungeon opens, so it is waited for rather than
			// read at once.
			Assert.True(GameSession.RunUntil(() => crown.rewardName.text == GameDataManager.getLocalizedString("knight_bulwark"), 10f), "the cell shows no crown: " + crown.rewardName.text);
			Assert.False(crown.tooltipTapTarget.tooltipText.gameObject.activeInHierarchy);
			GameSession.Click(crown.GetComponent<UnityEngine.UI.Button>());
			// Both the type and the ScreenKey are checked, since RewardInfoPopUpDialogController
			// alone doesn't tell this popup apart.
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is RewardInfoPopUpDialogController && ScreenDirector.Director.currentDialog.ScreenKey == "CoopRewardInfo", 5f), "the crown's info did not open; the dialog is " + ScreenDirector.Director.currentDialog);
			RewardInfoPopUpDialogController info = (RewardInfoPopUpDialogController)ScreenDirector.Director.currentDialog;
			Assert.Equal(GameDataManager.getLocalizedString("knight_bulwark"), info.rewardVis.rewardName.text);
			Assert.False(info.rewardVis.tooltipTapTarget.tooltipText.gameObject.activeInHierarchy);
			HeroScreensTests.AssertNoRawKeys(info);
			GameSession.Click(info.transform.Find("CloseButton").GetComponent<UnityEngine.UI.Button>());
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == null, 5f));

			// The help button shows the co-op dungeon's help.
			GameSession.Click(dungeon.transform.Find("HelpButton").GetComponent<UnityEngine.UI.Button>());
			// The help dialog has a CloseButton child, found by name as the other dialogs' are.
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is CoopHelpDialogController, 5f), "the help did not open");
			GameSession.Click(ScreenDirector.Director.currentDialog.transform.Find("CloseButton").GetComponent<UnityEngine.UI.Button>());
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == null, 5f));

			GameSession.Click(dungeon.closeButton);
			// The map counts as back only with no dialog left over it.
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == Program.WorldMapScreenKey && ScreenDirector.Director.currentDialog == null, 10f), "the map did not come back; the screen is " + GameSession.CurrentScreen);
		}

		/// <summary>The guild chat room the game joined with the guild, once it can take messages.</summary>
		internal static ChatRoom GuildRoom()
		{
			ChatManager chat = ClientAccountData.LocalPlayer.ChatManager;
			// Polls for up to 10 seconds until the guild channel has a room that can send; joining
			// the guild makes the game join it asynchronously.
			Assert.True(GameSession.RunUntil(() =>
			{
				IChatRoom room = chat.GetChatRoomForChatChannel(ChatManager.ChatChannel.Guild);
				return room != null && room.CanSendMessages;
			}, 10f), "the game is in no guild chat room");
			// The room is fetched again after the wait, and the cast throws if it isn't a
			// ChatRoom.
			return (ChatRoom)chat.GetChatRoomForChatChannel(ChatManager.ChatChannel.Guild);
		}
	}
}
