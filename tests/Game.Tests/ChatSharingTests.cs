using System.Linq;
using System.Reflection;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;
using Matrix;
using Matrix.Xmpp;
using Matrix.Xmpp.Client;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The chat dialog's settings, and what other players share in chat: a hero or a piece of equipment in a
	/// message, which a tap shows. The other player is a second chat client of the chat host (Bryn).
	/// </summary>
	public class ChatSharingTests
	{
		const string Bryn = "e1000000000000000000000000000002";
		const string BrynsHero = "f1000000000000000000000000000002";

		[Fact]
		public void TheChatSettingsMoveTheGlobalChatToAnotherChannel()
		{
			ChatTests.GlobalRoom();
			ChatManager chat = ClientAccountData.LocalPlayer.ChatManager;
			int before = chat.SelectedGlobalChannelIndex;
			int channels = chat.AvailableChatChannelsForRegion(chat.SelectedChatRegion);
			Assert.True(channels > 0, "the launch reply names no channels");
			ChatDialogController dialog = OpenChatDialog();

			// Next channel, confirmed: the global chat is joined again, in that channel's room.
			int next = before == channels ? ChatManager.GLOBAL_CHAT_DEFAULT_CHANNEL : before + 1;
			ChatSettingsDialogController settings = OpenSettings(dialog);
			Assert.Equal(GameDataManager.getLocalizedString("English"), settings.SelectedChatLanguage.text);
			Assert.Equal(Label(before), settings.SelectedChatChannel.text);
			GameSession.Click(settings.transform.Find("ChannelNextButton").GetComponent<UnityEngine.UI.Button>());
			Assert.Equal(Label(next), settings.SelectedChatChannel.text);
			GameSession.Click(settings.transform.Find("ConfirmButton").GetComponent<UnityEngine.UI.Button>());
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == dialog, 5f));
			Assert.Equal(next, chat.SelectedGlobalChannelIndex);
			ChatRoom room = ChatTests.CurrentGlobalRoom();
			Assert.Equal(next != ChatManager.GLOBAL_CHAT_DEFAULT_CHANNEL, room.RoomName.Split('@')[0].EndsWith("-" + next));

			// Back to the channel the player had, through the next channel button.
			settings = OpenSettings(dialog);
			while (settings.SelectedChatChannel.text != Label(before)) GameSession.Click(settings.transform.Find("ChannelNextButton").GetComponent<UnityEngine.UI.Button>());
			GameSession.Click(settings.transform.Find("ConfirmButton").GetComponent<UnityEngine.UI.Button>());
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == dialog, 5f));
			Assert.Equal(before, chat.SelectedGlobalChannelIndex);
			ChatTests.CurrentGlobalRoom();
			CloseDialog(dialog);
		}

		[Fact]
		public void AHeroSharedInChatShowsAsItsOwnerHasItNow()
		{
			ChatRoom global = ChatTests.GlobalRoom();
			ChatDialogController dialog = OpenChatDialog();
			XmppClient bryn = ChatTests.Enter(global, Bryn, "Bryn");
			try
			{
				// Bryn tells the chat his knight is maxed out; the message carries a snapshot (2 stars) and his hero's id.
				ChatSpecialEvent maxed = ChatSpecialEvent.FactorySpecialEventForHeroMax(Character.factoryBaseCharacterWithLevel("knight_nature", 2, 1, false, 1), "Bryn", Bryn);
				maxed.SpecialEventData.PutString("igk", BrynsHero);
				Send(bryn, global, maxed);
				ChatMessageScrollViewCell cell = ShownCell(dialog, ChatSpecialEvent.FormattedTextForSpecialEventOfType(ChatSpecialEvent.SpecialEventType.HeroMax, "Bryn", maxed.SpecialEventData));

				// A tap shows the hero's summary, which the server's answer brings up to date (3 stars, as Bryn has him).
				GameSession.Click(cell);
				Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is CharacterSummaryDialog, 5f), "the hero's summary did not open; the dialog is " + ScreenDirector.Director.currentDialog);
				CharacterSummaryDialog summary = (CharacterSummaryDialog)ScreenDirector.Director.currentDialog;
				FieldInfo shown = typeof(CharacterSummaryDialog).GetField("_character", BindingFlags.Instance | BindingFlags.NonPublic);
				Assert.True(GameSession.RunUntil(() => ((Character)shown.GetValue(summary)).stars == 3, 10f), "the summary shows no hero of the server's");
				Assert.Equal("knight_nature", ((Character)shown.GetValue(summary)).baseXMLName);
				Assert.Equal("Faction: Berserker", summary.heroInfo.factionText.text);
				HeroScreensTests.AssertNoRawKeys(summary.heroInfo);
				GameSession.Click(summary.transform.Find("CloseButton").GetComponent<UnityEngine.UI.Button>());
				Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == dialog, 5f));
			}
			finally
			{
				bryn.Close();
			}
			CloseDialog(dialog);
		}

		[Fact]
		public void EquipmentSharedInChatShowsWithItsJewelSlots()
		{
			ChatRoom global = ChatTests.GlobalRoom();
			ChatDialogController dialog = OpenChatDialog();
			XmppClient bryn = ChatTests.Enter(global, Bryn, "Bryn");
			try
			{
				Equipment equipment = ClientAccountData.LocalPlayer.getAllEquipment().First();
				ChatSpecialEvent maxed = ChatSpecialEvent.FactorySpecialEventforEquipmentMax(equipment, "Bryn", Bryn);
				Send(bryn, global, maxed);
				ChatMessageScrollViewCell cell = ShownCell(dialog, ChatSpecialEvent.FormattedTextForSpecialEventOfType(ChatSpecialEvent.SpecialEventType.EquipmentMax, "Bryn", maxed.SpecialEventData));

				GameSession.Click(cell);
				Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is ChatItemInfoDialog, 5f), "the item's info did not open; the dialog is " + ScreenDirector.Director.currentDialog);
				ChatItemInfoDialog info = (ChatItemInfoDialog)ScreenDirector.Director.currentDialog;
				Assert.Equal(equipment.equipmentKey, info.equipment.equipmentKey);
				Assert.Equal(equipment.stars, info.equipment.stars);
				// One stat line shows for each jewel slot.
				Assert.Equal(equipment.jewelSlots.Count, info.jewelStats.Count(t => t.gameObject.activeSelf));
				GameSession.Click(info.transform.Find("CloseButton").GetComponent<UnityEngine.UI.Button>());
				Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == dialog, 5f));
			}
			finally
			{
				bryn.Close();
			}
			CloseDialog(dialog);
		}

		[Fact]
		public void PressingTheTextFieldBringsTheListToItsEndAndLeavingItSendsTheText()
		{
			ChatRoom global = ChatTests.GlobalRoom();
			ChatDialogController dialog = OpenChatDialog();
			XmppClient bryn = ChatTests.Enter(global, Bryn, "Bryn");
			System.Collections.Concurrent.ConcurrentQueue<Message> heard = new System.Collections.Concurrent.ConcurrentQueue<Message>();
			bryn.OnMessage += (sender, e) => heard.Enqueue(e.Message);
			// The scene's event system, which keeps what a press selects (the host's first scene makes none).
			GameObject events = new GameObject("EventSystem");
			events.AddComponent<UnityEngine.EventSystems.EventSystem>();
			try
			{
				// The player had scrolled up the list; a press on the text field selects it, and the dialog brings the list back to its end.
				FieldInfo away = typeof(ScrollViewContentController).GetField("_userDraggedAwayFromBottom", BindingFlags.Instance | BindingFlags.NonPublic);
				away.SetValue(dialog._globalChatScrollView, true);
				UnityEngine.EventSystems.ExecuteEvents.Execute(dialog.inputField.gameObject, new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current), UnityEngine.EventSystems.ExecuteEvents.pointerDownHandler);
				Assert.True(dialog.inputField.isFocused);
				Assert.False((bool)away.GetValue(dialog._globalChatScrollView));

				// Typed, then a press elsewhere ends the edit: the text goes to the room.
				dialog.inputField.text = "Over to you, Bryn";
				UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
				Assert.Equal(string.Empty, dialog.inputField.text);
				Assert.True(GameSession.RunUntil(() => heard.Any(m => m.Body != null && m.Body.Contains("Over to you, Bryn")), 10f), "Bryn heard nothing");
			}
			finally
			{
				Object.DestroyImmediate(events);
				bryn.Close();
			}
			Assert.Null(UnityEngine.EventSystems.EventSystem.current);
			CloseDialog(dialog);
		}

		static string Label(int channel)
		{
			return channel == ChatManager.GLOBAL_CHAT_DEFAULT_CHANNEL ? GameDataManager.getLocalizedString("chat_default_chat_channel") : channel.ToString();
		}

		/// <summary>The chat dialog's settings button's dialog.</summary>
		static ChatSettingsDialogController OpenSettings(ChatDialogController dialog)
		{
			GameSession.Click(dialog.transform.Find("SettingsButton").GetComponent<UnityEngine.UI.Button>());
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is ChatSettingsDialogController, 5f), "the chat settings did not open");
			return (ChatSettingsDialogController)ScreenDirector.Director.currentDialog;
		}

		/// <summary>The chat dialog, from the world map HUD's chat button, on its global tab.</summary>
		static ChatDialogController OpenChatDialog()
		{
			ChatDialogController dialog = ChatTests.OpenChatDialog();
			GameSession.Click(dialog._tabButtonGroup.tabButtonList[0].GetComponent<UnityEngine.UI.Button>());
			return dialog;
		}

		/// <summary>A special event into the room, as another player's game sends it.</summary>
		static void Send(XmppClient client, ChatRoom room, ChatSpecialEvent specialEvent)
		{
			client.Send(new Message
			{
				Type = MessageType.groupchat,
				To = new Jid(room.RoomName),
				Body = ChatMessage.JSONChatMessageForParams(string.Empty, specialEvent.PlayerName, specialEvent.PlayerGukey, false, false, specialEvent.SpecialEventData)
			});
		}

		/// <summary>The last shown message cell of the global list whose text holds <paramref name="text"/>.</summary>
		static ChatMessageScrollViewCell ShownCell(ChatDialogController dialog, string text)
		{
			ChatMessageScrollViewCell cell = null;
			Assert.True(GameSession.RunUntil(() => (cell = dialog._globalChatScrollView.GetCells().OfType<ChatMessageScrollViewCell>().LastOrDefault(c => c.gameObject.activeSelf && c.messageText.text.Contains(text))) != null, 10f), "the dialog shows no message " + text);
			EngineLoop.Frame();
			return cell;
		}

		/// <summary>The dialog's close button.</summary>
		static void CloseDialog(ChatDialogController dialog)
		{
			GameSession.Click(dialog.transform.Find("CloseButton").GetComponent<UnityEngine.UI.Button>());
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == null, 5f));
		}
	}
}
