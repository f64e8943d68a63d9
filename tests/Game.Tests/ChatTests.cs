using System.Collections.Generic;
using Engine.Network;
using Matrix;
using Matrix.Xmpp;
using Matrix.Xmpp.Client;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// One engine frame loop and one local player: tests that run frames take turns.
	public class ChatTests
	{
		const string PlayerGukey = "0123456789abcdef0123456789abcdef";
		const string OtherGukey = "fedcba9876543210fedcba9876543210";
		const string ChatHost = "127.0.0.1";
		const string GlobalChatDomain = "global.127.0.0.1";

		/// <summary>
		/// The chat part of the launch reply, as the server stand-in sends it.
		/// </summary>
		static GameLaunchData LaunchReply()
		{
			return new GameLaunchData(new JsonObject(
				"{\"success\":true,\"clientvars\":{},\"playerGukey\":\"" + PlayerGukey + "\",\"playerAccessToken\":\"token\"," +
				"\"gameServerHost\":\"127.0.0.1\",\"gameServerPort\":9001,\"availableRegions\":{}," +
				"\"chatHost\":\"" + ChatHost + "\",\"chatUsername\":\"" + PlayerGukey + "\",\"chatPassword\":\"secret\",\"chatResource\":\"game\"," +
				"\"chatGlobal\":\"" + GlobalChatDomain + "\",\"chatGuild\":\"guild.127.0.0.1\",\"chatTown\":\"town.127.0.0.1\"}"));
		}

		[Fact]
		public void MessageSentToTheGlobalRoomReachesTheChatDialogsRoom()
		{
			// Reading the launch reply consults the first scene's debug manager.
			new GameObject("DebugManager").AddComponent<DebugManager>();
			ClientAccountData player = TestPlayer.SignIn(PlayerGukey, "Aria");
			player.ChatManager.SelectedChatRegion = ChatManager.GLOBAL_CHAT_DEFAULT_REGION;
			player.ChatManager.PlayerDidLogin(LaunchReply());

			Assert.True(EngineLoop.RunUntil(() =>
			{
				IChatRoom global = player.ChatManager.GetChatRoomForChatChannel(ChatManager.ChatChannel.Global);
				return global != null && global.CanSendMessages;
			}, 10f));

			// The chat dialog shows the room ChatManager keeps for its channel and listens to it.
			IChatRoom dialogRoom = player.ChatManager.GetChatRoomForChatChannel(ChatManager.ChatChannel.Global);
			List<ChatChannelMessage> shown = new List<ChatChannelMessage>();
			dialogRoom.OnChatMessageReceived += shown.Add;

			// Another player, in the default region's first global room, says hello.
			XmppClient other = new XmppClient { SetUsername = OtherGukey, SetXmppDomain = ChatHost };
			other.Open();
			Jid globalRoom = new Jid("global@" + GlobalChatDomain);
			new MucManager(other).EnterRoom(globalRoom, "Bryn", null);
			other.Send(new Message
			{
				Type = MessageType.groupchat,
				To = globalRoom,
				Body = ChatMessage.JSONChatMessageForParams("Hello from Bryn", "Bryn", OtherGukey)
			});

			Assert.True(EngineLoop.RunUntil(() => shown.Count > 0, 10f));
			Assert.Equal("Hello from Bryn", shown[0].MessageText);
			Assert.Equal("Bryn", shown[0].SenderNickname);
			Assert.Contains(shown[0], dialogRoom.Messages);

			other.Close();
			player.ChatManager.PlayerDidLogout();
		}
	}
}
