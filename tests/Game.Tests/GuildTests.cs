using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;
using Assets.Scripts.Game.MissionLaunch;
using Example;
using GameServer;
using Messages.guild;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Guilds from the world map, for a player in no guild: the guild search suggests the server's open
	/// guilds and joins one; the guild's hall, members and profile show it; the profile's leave button
	/// takes the player out again. The server ships the open guild Ironhold (Aria the owner, Cole).
	/// </summary>
	public class GuildTests
	{
		[Fact]
		public void APlayerJoinsAGuildFromTheSearchSeesItsHallAndMembersAndLeavesIt()
		{
			RxGuild joined = JoinSuggestedGuild();
			PlayerState server = GameSession.Server.Player;
			Assert.Equal(RxGuild_Grade.member.convertToString(), ClientAccountData.LocalPlayer.guildGrade);
			lock (server) Assert.Contains(server.Guild().members, m => m.playerID == server.playerGukey && m.grade == "member");
			// The guild's chat room is joined with the guild.
			Assert.True(GameSession.RunUntil(() => ClientAccountData.LocalPlayer.ChatManager.GetChatRoomForChatChannel(ChatManager.ChatChannel.Guild) != null, 10f));

			// The HUD's join-guild button hides for a member, its label with it.
			Assert.True(GameSession.RunUntil(() => !Hud().JoinGuildButton.gameObject.activeSelf, 5f));
			Assert.False(Hud().JoinGuildText.gameObject.activeInHierarchy);

			// The hall's members building lists the members the server keeps, the player among them.
			OpenHall();
			GameSession.Click(Button(ScreenDirector.Director.currentScreen, "MembersButton"));
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "ViewGuildMembers", 10f));
			ViewGuildMembersScreenController members = (ViewGuildMembersScreenController)ScreenDirector.Director.currentScreen;
			List<string> memberNames;
			lock (server) memberNames = server.Guild().members.Select(m => m.playerID == server.playerGukey ? server.account.accountName : server.Player(m.playerID).accountSummary.accountName).OrderBy(n => n).ToList();
			Assert.True(GameSession.RunUntil(() => Cells<GuildMembersContentCell>(members.membersScrollViewController.scrollView).Select(c => c.playerInfoPanel.playerNameText.text).OrderBy(n => n).SequenceEqual(memberNames), 10f));
			Assert.Equal(joined.name, members.guildName.text);
			GameSession.Click(Button(members, "BackButton"));
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "GuildMain", 10f));

			LeaveGuild();
			Assert.False(ClientAccountData.LocalPlayer.HasGuild);
			Assert.Null(ClientAccountData.LocalPlayer.ChatManager.GetChatRoomForChatChannel(ChatManager.ChatChannel.Guild));
			lock (server) Assert.DoesNotContain(server.guilds.First(g => g.guildID == joined.guildID).members, m => m.playerID == server.playerGukey);
		}

		[Fact]
		public void APlayerFoundsAGuildForItsPriceLeadsItAndDisbandsIt()
		{
			PlayerState server = StartWithoutGuild();
			Messages.store.RxStore_OfferItem offer;
			long softBefore;
			lock (server)
			{
				offer = server.offers.First(o => o.offerID == "guild_create");
				softBefore = server.GetCurrency("soft_currency");
			}
			Assert.Equal("soft_currency", offer.price.currencyPairs[0].currencyKey);
			long price = offer.price.currencyPairs[0].currencyAmount;
			Assert.Equal(softBefore, ClientAccountData.LocalPlayer.currency.getCurrency("soft_currency"));
			string name = "Wanderers " + System.Guid.NewGuid().ToString("N").Substring(0, 6);

			// The guild search's create button opens the founding dialog; the player can pay, so the
			// create button shows with the price.
			GuildCreateDialogController create = OpenGuildCreate();
			Assert.True(create.createGuildButton.gameObject.activeSelf);
			Assert.False(create.undeadCreateGuildButton.gameObject.activeSelf);
			Assert.False(create.undeadCreateGuildButtonText.gameObject.activeInHierarchy);
			create.guildNameInput.text = name;
			create.guildMottoInput.text = "Onward";
			GameSession.Click(create.createGuildButton);

			// Once the game has reloaded its guild it says so; confirming opens the guild's hall.
			BasicDialogController founded = null;
			Assert.True(GameSession.RunUntil(() => (founded = ScreenDirector.Director.currentDialog as BasicDialogController) != null && founded != create, 10f), "the guild was not founded");
			EngineLoop.Frame();
			Assert.Equal(GameDataManager.getLocalizedString("guild_create_success_title"), founded.DialogTitleText.text);
			GameSession.Click(founded.ConfirmButton);
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "GuildMain" && ScreenDirector.Director.currentDialog == null, 10f), "the guild's hall did not open");

			Assert.Equal(name, ClientAccountData.LocalPlayer.guildData.name);
			Assert.Equal("Onward", ClientAccountData.LocalPlayer.guildData.motto);
			Assert.Equal(RxGuild_Grade.owner.convertToString(), ClientAccountData.LocalPlayer.guildGrade);
			lock (server)
			{
				Assert.Equal(name, server.Guild().name);
				Assert.Equal(new[] { server.playerGukey }, server.Guild().members.Select(m => m.playerID));
				Assert.Equal(softBefore - price, server.GetCurrency("soft_currency"));
			}
			Assert.True(GameSession.RunUntil(() => ClientAccountData.LocalPlayer.currency.getCurrency("soft_currency") == softBefore - price, 5f));

			// The owner cannot leave, but disbands the guild from the hall's profile building.
			GameSession.Click(Button(ScreenDirector.Director.currentScreen, "ProfileButton"));
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "ViewGuildProfile", 10f));
			ViewGuildProfileScreenController profile = (ViewGuildProfileScreenController)ScreenDirector.Director.currentScreen;
			Assert.False(profile.leaveGuildButton.gameObject.activeSelf);
			Assert.True(profile.disbandGuildButton.gameObject.activeSelf);
			GameSession.Click(profile.disbandGuildButton);
			BasicDialogController confirm = WaitForDialog();
			GameSession.Click(confirm.ConfirmButton);
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "Outpost" && ScreenDirector.Director.currentDialog is BasicDialogController && ScreenDirector.Director.currentDialog != confirm, 10f), "the game did not return to the outpost");
			Assert.False(ClientAccountData.LocalPlayer.HasGuild);
			lock (server)
			{
				Assert.Null(server.Guild());
				Assert.DoesNotContain(server.guilds, g => g.name == name);
			}
			BackToWorldMap();
			// The founding's gold back, as other tests spend the player's gold too.
			OfferTests.SetCurrency("soft_currency", softBefore);
		}

		[Fact]
		public void AFoundedGuildWhoseReloadGoesUnansweredEndsInTheConnectionErrorNotAStuckShield()
		{
			PlayerState server = StartWithoutGuild();
			long softBefore;
			lock (server) softBefore = server.GetCurrency("soft_currency");
			GuildCreateDialogController create = OpenGuildCreate();
			create.guildNameInput.text = "Stragglers " + System.Guid.NewGuid().ToString("N").Substring(0, 6);

			// The server founds the guild but leaves the game's reload of it unanswered until the game
			// has given up on it (its clock a second a frame meanwhile).
			System.Threading.Monitor.Enter(server);
			try
			{
				GameSession.Click(create.createGuildButton);
				PlayerInfoErrorTests.SentUnanswered<RxGuild_GetMyGuildInfoResponse>(server);
				Time.captureFramerate = 1;
				Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is BasicDialogController && ScreenDirector.Director.currentDialog != create && !ScreenDirector.Director.IsWaitingShieldActive, 10f), "the waiting shield still blocks the player");
			}
			finally
			{
				Time.captureFramerate = 0;
				// The founded guild goes again, as the other tests start without one.
				server.guilds.Remove(server.Guild());
				System.Threading.Monitor.Exit(server);
			}
			// The connection error dialog logs out; the game logs in again, to the world map.
			BasicDialogController error = (BasicDialogController)ScreenDirector.Director.currentDialog;
			EngineLoop.Frame();
			Assert.EndsWith(GameDataManager.getLocalizedString("errormessage_serverfailedrespond"), error.DialogMessage.text);
			GameSession.Click(error.ConfirmButton);
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == LoginScreenController.LOGIN_SCREEN_CONTROLLER_SCREEN_KEY, 10f), "the game did not log out");
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == Program.WorldMapScreenKey && LoginManager.Instance.IsLoggedIn, 60f), "the game did not log in again");
			Assert.False(ClientAccountData.LocalPlayer.HasGuild);
			OfferTests.SetCurrency("soft_currency", softBefore);
		}

		[Fact]
		public void AGuildNameInUseIsRefusedAndThePlayerStaysWithoutGuildAndPrice()
		{
			PlayerState server = StartWithoutGuild();
			string taken;
			long softBefore;
			lock (server)
			{
				taken = server.guilds.First().name;
				softBefore = server.GetCurrency("soft_currency");
			}

			GuildCreateDialogController create = OpenGuildCreate();
			GuildSearchDialogController search = (GuildSearchDialogController)ScreenDirector.Director.DialogsOnStack().First(d => d is GuildSearchDialogController);
			create.guildNameInput.text = taken.ToUpperInvariant();
			GameSession.Click(create.createGuildButton);

			BasicDialogController refused = null;
			Assert.True(GameSession.RunUntil(() => (refused = ScreenDirector.Director.currentDialog as BasicDialogController) != null && refused != create, 10f), "nothing was said");
			EngineLoop.Frame();
			Assert.Equal(GameDataManager.getLocalizedString("guild_create_failure_name_unavailable_title"), refused.DialogTitleText.text);
			Assert.False(ClientAccountData.LocalPlayer.HasGuild);
			lock (server)
			{
				Assert.Null(server.Guild());
				Assert.Equal(softBefore, server.GetCurrency("soft_currency"));
			}

			// Closing the founding dialog and the search leaves the world map as it was.
			GameSession.Click(refused.ConfirmButton);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == create, 5f));
			GameSession.Click(Button(create, "CloseButton"));
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == search, 5f));
			GameSession.Click(Button(search, "CloseButton"));
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == null, 5f));
		}

		/// <summary>
		/// Joins the guild the guild search (from the HUD's join-guild button) suggests: an open guild
		/// is joined at once, on both sides, and the game closes the search.
		/// </summary>
		internal static RxGuild JoinSuggestedGuild()
		{
			PlayerState server = StartWithoutGuild();
			RxGuild suggested;
			lock (server) suggested = server.guilds.First(g => g.open && g.members.Count < g.maxMembers);
			GuildSearchDialogController search = OpenGuildSearch();
			Assert.True(GameSession.RunUntil(() => Cells<JoinGuildContentCell>(search.scrollView).Any(c => c.guildName.text == suggested.name), 10f), "the search suggests " + string.Join(", ", Cells<JoinGuildContentCell>(search.scrollView).Select(c => c.guildName.text)));
			JoinGuildContentCell cell = Cells<JoinGuildContentCell>(search.scrollView).First(c => c.guildName.text == suggested.name);
			Assert.Equal(GameDataManager.getLocalizedString("guild_search_guild_open"), cell.openStatusText.text);
			GameSession.Click(cell.joinButton);
			Assert.True(GameSession.RunUntil(() => ClientAccountData.LocalPlayer.HasGuild && ScreenDirector.Director.currentDialog == null, 10f), "the player did not join");
			Assert.Equal(suggested.guildID, ClientAccountData.LocalPlayer.guildData.guildID);
			lock (server) Assert.Equal(suggested.guildID, server.Guild().guildID);
			return suggested;
		}

		/// <summary>The guild's hall, from the HUD's view-guild button (shown instead of join-guild to a member); its header names the guild.</summary>
		internal static void OpenHall()
		{
			MainHUDController hud = Hud();
			Assert.True(GameSession.RunUntil(() => hud.ViewGuildButton.gameObject.activeSelf && !hud.JoinGuildButton.gameObject.activeSelf, 5f));
			GameSession.Click(hud.ViewGuildButton);
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "GuildMain" && GameObject.Find("GuildMainPrefab") != null, 10f), "the guild's hall did not show");
			GuildInfoPanel hall = GameObject.Find("GuildMainPrefab").GetComponent<GuildInfoPanel>();
			Assert.True(GameSession.RunUntil(() => hall.guildNameText.text == ClientAccountData.LocalPlayer.guildData.name, 5f));
		}

		/// <summary>
		/// From the hall, the profile building's leave button (a member's; the owner disbands instead), once
		/// confirmed, takes the player out of the guild on both sides; the game goes back to the outpost,
		/// and by the outpost's map button to the world map.
		/// </summary>
		internal static void LeaveGuild()
		{
			GameSession.Click(Button(ScreenDirector.Director.currentScreen, "ProfileButton"));
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "ViewGuildProfile", 10f));
			ViewGuildProfileScreenController profile = (ViewGuildProfileScreenController)ScreenDirector.Director.currentScreen;
			Assert.Equal(ClientAccountData.LocalPlayer.guildData.name, profile.guildNameText.text);
			Assert.False(profile.disbandGuildButton.gameObject.activeSelf);
			GameSession.Click(profile.leaveGuildButton);
			BasicDialogController confirm = WaitForDialog();
			GameSession.Click(confirm.ConfirmButton);
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "Outpost" && ScreenDirector.Director.currentDialog is BasicDialogController && ScreenDirector.Director.currentDialog != confirm, 10f), "the game did not return to the outpost");
			lock (GameSession.Server.Player) Assert.Null(GameSession.Server.Player.Guild());
			BackToWorldMap();
		}

		/// <summary>The game at the world map, its player in no guild on both sides.</summary>
		static PlayerState StartWithoutGuild()
		{
			GameSession.Start();
			PlayerState server = GameSession.Server.Player;
			lock (server) Assert.Null(server.Guild());
			Assert.False(ClientAccountData.LocalPlayer.HasGuild);
			return server;
		}

		static MainHUDController Hud()
		{
			return ScreenDirector.Director.currentScreen.GetComponentInChildren<MainHUDController>(true);
		}

		/// <summary>A button of a view that no field holds (its back, close, building... button).</summary>
		static UnityEngine.UI.Button Button(Component view, string name)
		{
			return view.transform.Find(name).GetComponent<UnityEngine.UI.Button>();
		}

		/// <summary>The guild search, from the world map HUD's join-guild button.</summary>
		static GuildSearchDialogController OpenGuildSearch()
		{
			// Without a guild the HUD offers the join-guild button, not the view-guild one.
			MainHUDController hud = Hud();
			Assert.True(GameSession.RunUntil(() => hud.JoinGuildButton.gameObject.activeSelf && !hud.ViewGuildButton.gameObject.activeSelf, 5f), "the HUD offers no join-guild button");
			GameSession.Click(hud.JoinGuildButton);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is GuildSearchDialogController, 10f), "the guild search did not open");
			return (GuildSearchDialogController)ScreenDirector.Director.currentDialog;
		}

		/// <summary>The founding dialog, from the guild search's create button.</summary>
		static GuildCreateDialogController OpenGuildCreate()
		{
			GuildSearchDialogController search = OpenGuildSearch();
			GameSession.Click(Button(search, "CreateButton"));
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is GuildCreateDialogController, 10f), "the founding dialog did not open");
			EngineLoop.Frame();
			return (GuildCreateDialogController)ScreenDirector.Director.currentDialog;
		}

		static List<T> Cells<T>(ScrollViewContentController list) where T : ScrollViewContentCell
		{
			if (list.GetCells() == null) return new List<T>();
			return list.GetCells().OfType<T>().Where(c => c.gameObject.activeSelf).ToList();
		}

		static BasicDialogController WaitForDialog()
		{
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is BasicDialogController, 10f), "no dialog showed");
			EngineLoop.Frame();
			return (BasicDialogController)ScreenDirector.Director.currentDialog;
		}

		/// <summary>Closes the dialog the outpost shows and goes to the world map by the outpost's map button.</summary>
		static void BackToWorldMap()
		{
			BasicDialogController said = (BasicDialogController)ScreenDirector.Director.currentDialog;
			EngineLoop.Frame();
			GameSession.Click(said.ConfirmButton);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == null, 5f));
			GameSession.Click(Button(ScreenDirector.Director.currentScreen, "MapButton"));
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == Program.WorldMapScreenKey && ScreenDirector.Director.currentDialog == null, 10f), "not back on the world map: " + GameSession.CurrentScreen);
		}
	}
}
