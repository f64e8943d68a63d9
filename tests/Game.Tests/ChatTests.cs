using System.Linq;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;
using Matrix;
using Matrix.Xmpp;
using Matrix.Xmpp.Client;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Chat as the logged-in game has it: the login connected ChatManager to the chat host of the
	/// launch reply and joined the global room; the chat dialog shows that room and sends into it.
	/// Another player is a second chat client of the same chat host.
	/// </summary>
	public class ChatTests
	{
		const string OtherGukey = "fedcba9876543210fedcba9876543210";

		[Fact]
		public void AHelloInTheGlobalRoomShowsInTheChatDialog()
		{
			ChatRoom global = GlobalRoom();
			ChatDialogController dialog = OpenChatDialog();

			XmppClient other = Enter(global, OtherGukey, "Bryn");
			other.Send(new Message
			{
				Type = MessageType.groupchat,
				To = new Jid(global.RoomName),
				Body = ChatMessage.JSONChatMessageForParams("Hello from Bryn", "Bryn", OtherGukey)
			});

			Assert.True(GameSession.RunUntil(() => ShownLines(dialog).Any(l => l.Contains("Hello from Bryn")), 10f), "the dialog shows " + string.Join(" | ", ShownLines(dialog)));
			ChatChannelMessage received = global.Messages.Last();
			Assert.Equal("Hello from Bryn", received.MessageText);
			Assert.Equal("Bryn", received.SenderNickname);
			// The global room pins no guild announcement.
			Assert.False(dialog.stickyMessageController.messageText.gameObject.activeInHierarchy);

			other.Close();
			CloseDialog(dialog);
		}

		[Fact]
		public void AMessageTypedInTheChatDialogReachesAnotherPlayer()
		{
			ChatRoom global = GlobalRoom();
			ChatDialogController dialog = OpenChatDialog();

			XmppClient other = Enter(global, OtherGukey, "Bryn");
			System.Collections.Concurrent.ConcurrentQueue<Message> heard = new System.Collections.Concurrent.ConcurrentQueue<Message>();
			other.OnMessage += (sender, e) => heard.Enqueue(e.Message);

			// The player taps the input field, types, and leaves the field: the edit ends and the
			// dialog sends the text to the room it shows.
			ExecuteEvents.Execute(dialog.inputField.gameObject, new BaseEventData(EventSystem.current), ExecuteEvents.selectHandler);
			dialog.inputField.text = "Hi Bryn";
			ExecuteEvents.Execute(dialog.inputField.gameObject, new BaseEventData(EventSystem.current), ExecuteEvents.deselectHandler);

			Assert.Equal(string.Empty, dialog.inputField.text);
			Assert.True(GameSession.RunUntil(() => heard.Any(m => m.Body != null && m.Body.Contains("Hi Bryn")), 10f), "the other player heard nothing");
			ChatMessage sent = new ChatMessage(heard.First(m => m.Body.Contains("Hi Bryn")));
			Assert.Equal(ClientAccountData.LocalPlayer.AccountName, sent.SenderNickname);
			Assert.Equal(ClientAccountData.LocalPlayer.NorlarioGukey, sent.SenderGukey);
			// The room echoes the message back, so the dialog lists it too.
			Assert.True(GameSession.RunUntil(() => ShownLines(dialog).Any(l => l.Contains("Hi Bryn")), 10f));

			other.Close();
			CloseDialog(dialog);
		}

		/// <summary>The global room the login joined, once it can take messages, from the world map.</summary>
		public static ChatRoom GlobalRoom()
		{
			GameSession.Start();
			return CurrentGlobalRoom();
		}

		/// <summary>The global room the game is in, once it can take messages.</summary>
		public static ChatRoom CurrentGlobalRoom()
		{
			ChatManager chat = ClientAccountData.LocalPlayer.ChatManager;
			Assert.True(GameSession.RunUntil(() =>
			{
				IChatRoom room = chat.GetChatRoomForChatChannel(ChatManager.ChatChannel.Global);
				return room != null && room.CanSendMessages;
			}, 10f), "the game is in no global chat room");
			return (ChatRoom)chat.GetChatRoomForChatChannel(ChatManager.ChatChannel.Global);
		}

		/// <summary>The chat dialog, from the world map HUD's chat button, on the tab it last showed.</summary>
		public static ChatDialogController OpenChatDialog()
		{
			GameSession.Click(ScreenDirector.Director.currentScreen.GetComponentInChildren<MainHUDController>(true).chatHudButton);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is ChatDialogController, 10f), "the chat dialog did not open");
			return (ChatDialogController)ScreenDirector.Director.currentDialog;
		}

		/// <summary>Another player's chat client (the player's id, the name shown) in the room, under the launch reply's chat host.</summary>
		internal static XmppClient Enter(ChatRoom room, string gukey, string nickname)
		{
			XmppClient other = new XmppClient { SetUsername = gukey, SetXmppDomain = LoginManager.Instance.lastGameLaunch.ChatServerAddress };
			bool joined = false;
			other.OnPresence += (sender, e) => joined |= e.Presence.MucUser != null && e.Presence.MucUser.HasStatus(Matrix.Xmpp.Muc.User.StatusCode.SelfPresence);
			other.Open();
			new MucManager(other).EnterRoom(new Jid(room.RoomName), nickname, null);
			Assert.True(GameSession.RunUntil(() => joined, 10f), nickname + " did not enter " + room.RoomName);
			return other;
		}

		/// <summary>The text of the message cells the dialog's global list shows.</summary>
		static string[] ShownLines(ChatDialogController dialog)
		{
			return dialog._globalChatScrollView.GetCells().OfType<ChatMessageScrollViewCell>().Where(c => c.gameObject.activeSelf).Select(c => c.messageText.text).ToArray();
		}

		/// <summary>The dialog's close button.</summary>
		static void CloseDialog(ChatDialogController dialog)
		{
			GameSession.Click(dialog.transform.Find("CloseButton").GetComponent<UnityEngine.UI.Button>());
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == null, 5f));
		}
	}
}
