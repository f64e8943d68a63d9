using System.Linq;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;
using Example;
using GameServer;
using Messages.guild;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// A guild's owner runs the guild from its hall: the profile's manage dialog changes the emblem (the
	/// emblem chooser), the name (for the rename offer's price), motto and announcement; the hall's
	/// settings dialog disbands it.
	/// </summary>
	public class GuildManageTests
	{
		[Fact]
		public void AnOwnerChangesTheGuildsEmblemNameAndMottoAndDisbandsItFromTheSettings()
		{
			FoundGuild();
			PlayerState server = GameSession.Server.Player;
			GuildManageDialogController manage = OpenManage();

			// The emblem button opens the chooser with the game data's guild emblems; the one chosen
			// and confirmed is the guild's on both sides.
			GameSession.Click(manage.changeEmblemButton);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is ChooseEmblemDialogController, 10f), "the emblem chooser did not open");
			ChooseEmblemDialogController chooser = (ChooseEmblemDialogController)ScreenDirector.Director.currentDialog;
			Assert.True(GameSession.RunUntil(() => Cells<ChooseEmblemContentCell>(chooser.scrollView).Count == 2, 5f));
			GameSession.Click(Cells<ChooseEmblemContentCell>(chooser.scrollView).First(c => c.GetEmblemID() == "guild_shield"));
			Assert.Equal("guild_shield", chooser.GetChosenEmblemID());
			GameSession.Click(chooser.transform.Find("ConfirmButton").GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => ClientAccountData.LocalPlayer.guildData.emblemID == "guild_shield" && ScreenDirector.Director.currentDialog == manage, 10f), "the emblem did not change");
			lock (server) Assert.Equal("guild_shield", server.Guild().emblemID);

			// An emptied name is refused by the server, as the dialog says.
			string oldName = ClientAccountData.LocalPlayer.guildData.name;
			manage.guildNameInput.text = "";
			GameSession.Click(manage.ConfirmButton);
			BasicDialogController dialog = WaitForDialog(manage);
			GameSession.Click(dialog.ConfirmButton);
			dialog = WaitForDialog(manage, dialog);
			Assert.Equal(GameDataManager.getLocalizedString("guild_update_failure_name_unavailable_message"), dialog.DialogMessage.text);
			GameSession.Click(dialog.ConfirmButton);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == manage, 5f));
			lock (server) Assert.Equal(oldName, server.Guild().name);

			// A new name, motto and announcement are saved once the rename's price is confirmed.
			long soft;
			long price;
			lock (server)
			{
				soft = server.GetCurrency("soft_currency");
				price = server.offers.First(o => o.offerID == "guild_change_name").price.currencyPairs[0].currencyAmount;
			}
			string name = "Renamed " + System.Guid.NewGuid().ToString("N").Substring(0, 6);
			manage.guildNameInput.text = name;
			manage.guildMottoInput.text = "Hold the line";
			manage.guildAnnouncementInput.text = "War at dawn";
			Assert.True(manage.ConfirmButton.gameObject.activeSelf);
			Assert.False(manage.UndeadConfirmButtonText.gameObject.activeInHierarchy);
			GameSession.Click(manage.ConfirmButton);
			dialog = WaitForDialog(manage);
			Assert.Equal(GameDataManager.getLocalizedString("guild_update_confirm_title"), dialog.DialogTitleText.text);
			GameSession.Click(dialog.ConfirmButton);
			dialog = WaitForDialog(manage, dialog);
			Assert.Equal(GameDataManager.getLocalizedString("guild_update_success_title"), dialog.DialogTitleText.text);
			Assert.DoesNotContain(manage, ScreenDirector.Director.DialogsOnStack());
			lock (server)
			{
				Assert.Equal(name, server.Guild().name);
				Assert.Equal("Hold the line", server.Guild().motto);
				Assert.Equal("War at dawn", server.Guild().announcement);
				Assert.Equal(soft - price, server.GetCurrency("soft_currency"));
			}
			Assert.True(GameSession.RunUntil(() => ClientAccountData.LocalPlayer.currency.getCurrency("soft_currency") == soft - price, 5f));
			Assert.Equal(name, ClientAccountData.LocalPlayer.guildData.name);
			GameSession.Click(dialog.ConfirmButton);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == null, 5f));
			ViewGuildProfileScreenController profile = (ViewGuildProfileScreenController)ScreenDirector.Director.currentScreen;
			Assert.Equal("Hold the line", profile.guildMottoText.text);

			// The hall's settings building opens the guild settings, whose disband button ends the guild.
			GameSession.Click(profile.transform.Find("BackButton").GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "GuildMain", 10f));
			DisbandFromSettings();
		}

		[Fact]
		public void TheAnnouncementIsPostedToTheGuildChatOnlyWhenItChanges()
		{
			FoundGuild();
			ChatRoom room = CoopChatTests.GuildRoom();
			string announcement = "Muster at noon " + System.Guid.NewGuid().ToString("N").Substring(0, 6);
			System.Func<int> posted = () => room.Messages.Count(m => m.IsGuildAnnouncement && m.MessageText.Contains(announcement));
			// Confirms the manage dialog and the rename's price; the guild is saved, back on the profile.
			void SaveManage(GuildManageDialogController manage)
			{
				GameSession.Click(manage.ConfirmButton);
				BasicDialogController dialog = WaitForDialog(manage);
				Assert.Equal(GameDataManager.getLocalizedString("guild_update_confirm_title"), dialog.DialogTitleText.text);
				GameSession.Click(dialog.ConfirmButton);
				dialog = WaitForDialog(manage, dialog);
				Assert.Equal(GameDataManager.getLocalizedString("guild_update_success_title"), dialog.DialogTitleText.text);
				GameSession.Click(dialog.ConfirmButton);
				Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == null, 5f));
			}

			// A new name and announcement, saved for the rename's price, post the announcement to the
			// guild's chat.
			GuildManageDialogController manage = OpenManage();
			manage.guildNameInput.text = "Renamed " + System.Guid.NewGuid().ToString("N").Substring(0, 6);
			manage.guildAnnouncementInput.text = announcement;
			SaveManage(manage);
			Assert.True(GameSession.RunUntil(() => posted() == 1, 10f), "the announcement was not posted");

			// Saved again with another name and motto, the unchanged announcement is not posted again.
			ViewGuildProfileScreenController profile = (ViewGuildProfileScreenController)ScreenDirector.Director.currentScreen;
			manage = OpenManage(profile);
			manage.guildNameInput.text = "Renamed " + System.Guid.NewGuid().ToString("N").Substring(0, 6);
			manage.guildMottoInput.text = "Hold the line";
			SaveManage(manage);
			lock (GameSession.Server.Player) Assert.Equal("Hold the line", GameSession.Server.Player.Guild().motto);
			Assert.False(GameSession.RunUntil(() => posted() > 1, 2f), "the unchanged announcement was posted again");

			GameSession.Click(profile.transform.Find("BackButton").GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "GuildMain", 10f));
			DisbandFromSettings();
		}

		[Fact]
		public void FoundingAGuildWithoutANameIsRefused()
		{
			GameSession.Start();
			Assert.False(ClientAccountData.LocalPlayer.HasGuild);
			GuildCreateDialogController create = OpenGuildCreate();
			create.guildNameInput.text = "";
			GameSession.Click(create.createGuildButton);
			BasicDialogController said = WaitForDialog(create);
			Assert.Equal(GameDataManager.getLocalizedString("guild_create_empty_name_message"), said.DialogMessage.text);
			Assert.NotEqual("guild_create_empty_name_message", said.DialogMessage.text);
			GameSession.Click(said.ConfirmButton);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == create, 5f));
			lock (GameSession.Server.Player) Assert.Null(GameSession.Server.Player.Guild());
			CloseAllDialogs();
		}

		/// <summary>
		/// Founds a guild through the guild search's create button, for its price, and opens its hall;
		/// the player is its owner on both sides.
		/// </summary>
		internal static RxGuild FoundGuild()
		{
			GameSession.Start();
			Assert.False(ClientAccountData.LocalPlayer.HasGuild);
			s_goldBeforeFounding = GameSession.Server.Player.GetCurrency("soft_currency");
			GuildCreateDialogController create = OpenGuildCreate();
			create.guildNameInput.text = "Keepers " + System.Guid.NewGuid().ToString("N").Substring(0, 6);
			GameSession.Click(create.createGuildButton);
			BasicDialogController founded = WaitForDialog(create);
			GameSession.Click(founded.ConfirmButton);
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "GuildMain" && ScreenDirector.Director.currentDialog == null, 10f), "the guild's hall did not open");
			Assert.Equal(RxGuild_Grade.owner.convertToString(), ClientAccountData.LocalPlayer.guildGrade);
			lock (GameSession.Server.Player) return GameSession.Server.Player.Guild();
		}

		/// <summary>From the hall, the settings building's dialog disbands the guild on both sides; back to the world map.</summary>
		internal static void DisbandFromSettings()
		{
			GameSession.Click(ScreenDirector.Director.currentScreen.transform.Find("SettingsButton").GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is GuildSettingsAndCreateScreenController, 10f), "the settings did not open");
			GuildSettingsAndCreateScreenController settings = (GuildSettingsAndCreateScreenController)ScreenDirector.Director.currentDialog;
			EngineLoop.Frame();
			Assert.Equal(GameDataManager.getLocalizedString("guild_settings"), settings.TitleText.text);
			GameSession.Click(settings.DisbandGuildButton);
			BasicDialogController done = WaitForDialog(settings);
			Assert.False(ClientAccountData.LocalPlayer.HasGuild);
			lock (GameSession.Server.Player) Assert.Null(GameSession.Server.Player.Guild());
			GameSession.Click(done.ConfirmButton);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == null, 5f));
			GameSession.Click(ScreenDirector.Director.currentScreen.transform.Find("BackButton").GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == Program.WorldMapScreenKey, 10f), "not back on the world map: " + GameSession.CurrentScreen);
			// The gold the guild cost back, as other tests spend the player's gold too.
			OfferTests.SetCurrency("soft_currency", s_goldBeforeFounding);
		}

		static long s_goldBeforeFounding;

		/// <summary>The owner's manage dialog, from the hall's profile building's manage button.</summary>
		static GuildManageDialogController OpenManage()
		{
			GameSession.Click(ScreenDirector.Director.currentScreen.transform.Find("ProfileButton").GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "ViewGuildProfile", 10f));
			return OpenManage((ViewGuildProfileScreenController)ScreenDirector.Director.currentScreen);
		}

		/// <summary>The manage dialog, from the guild's profile screen.</summary>
		static GuildManageDialogController OpenManage(ViewGuildProfileScreenController profile)
		{
			Assert.True(profile.manageGuildButton.gameObject.activeSelf);
			GameSession.Click(profile.manageGuildButton);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is GuildManageDialogController, 10f), "the manage dialog did not open");
			EngineLoop.Frame();
			return (GuildManageDialogController)ScreenDirector.Director.currentDialog;
		}

		static GuildCreateDialogController OpenGuildCreate()
		{
			MainHUDController hud = ScreenDirector.Director.currentScreen.GetComponentInChildren<MainHUDController>(true);
			Assert.True(GameSession.RunUntil(() => hud.JoinGuildButton.gameObject.activeSelf, 5f));
			GameSession.Click(hud.JoinGuildButton);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is GuildSearchDialogController, 10f), "the guild search did not open");
			GameSession.Click(ScreenDirector.Director.currentDialog.transform.Find("CreateButton").GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is GuildCreateDialogController, 10f), "the founding dialog did not open");
			EngineLoop.Frame();
			return (GuildCreateDialogController)ScreenDirector.Director.currentDialog;
		}

		/// <summary>Closes the dialogs on the world map by their close buttons.</summary>
		internal static void CloseAllDialogs()
		{
			while (ScreenDirector.Director.currentDialog != null)
			{
				ScreenDialogController top = ScreenDirector.Director.currentDialog;
				GameSession.Click(top.transform.Find("CloseButton").GetComponent<Button>());
				Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog != top, 5f));
			}
		}

		/// <summary>The basic dialog shown over the given dialog (another than the one named as seen before).</summary>
		internal static BasicDialogController WaitForDialog(ScreenDialogController over, BasicDialogController before = null)
		{
			BasicDialogController said = null;
			Assert.True(GameSession.RunUntil(() => (said = ScreenDirector.Director.currentDialog as BasicDialogController) != null && said != over && said != before && said.GetType() == typeof(BasicDialogController), 10f), "no dialog showed");
			EngineLoop.Frame();
			return said;
		}

		internal static System.Collections.Generic.List<T> Cells<T>(ScrollViewContentController list) where T : ScrollViewContentCell
		{
			if (list.GetCells() == null) return new System.Collections.Generic.List<T>();
			return list.GetCells().OfType<T>().Where(c => c.gameObject.activeSelf).ToList();
		}
	}
}
