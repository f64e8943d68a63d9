using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;
using Example;
using GameServer;
using Messages.account;
using Messages.timeddialogs;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The account from the login screen and the world map's profile button: entering the game, the player's
	/// name, the settings and links, the emblem, the registered e-mail and the account's recovery.
	/// </summary>
	public class AccountTests
	{
		[Fact]
		public void ANewPlayerEntersTheGameFromTheLoginScreensPlayButton()
		{
			GameSession.Start();
			// The launch offers the account registry: the login screen waited with its play and switch-account
			// buttons, which the session tapped as the new player, and the game went on to the world map.
			Assert.True(GameSession.EnteredByPlayButton);
			// Its switch-account button asked first for the e-mail of an account to recover (UserAccountsManager).
			Assert.Equal("Recover Account", GameSession.LoginRecoverDialogTitle);
			Assert.True(LoginManager.Instance.lastGameLaunch.AccountRegistryEnabled);
			Assert.Equal(Program.WorldMapScreenKey, GameSession.CurrentScreen);
		}

		[Fact]
		public void ThePlayerRenamesFromTheProfileAndTheServerKeepsTheName()
		{
			GameSession.Start();
			PlayerState player = GameSession.Server.Player;
			string name = player.account.accountName;
			long gems = player.GetCurrency("hard_currency");
			long price = player.offers.First(o => o.offerID == "account_change_name").price.currencyPairs[0].currencyAmount;
			try
			{
				ProfileScreenDialogController profile = OpenProfile();
				BasicDialogController edit = EditName(profile, "Wanderer Two");
				GameSession.Click(edit.ConfirmButton);
				BasicDialogController confirm = WaitForDialog("Rename");
				Assert.Equal("Change your name to Wanderer Two?", confirm.DialogMessage.text);
				// The confirm button names the rename offer's price.
				Assert.Equal("Rename <sprite name=hard_currency>" + price, confirm.ConfirmButtonText.text);
				GameSession.Click(confirm.ConfirmButton);

				// The server keeps the name and takes the price, the edit dialog closes and the profile shows the name.
				Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == profile && profile.PlayernameLabel.text == "Wanderer Two", 10f), "the profile does not show the new name");
				Assert.Equal("Wanderer Two", player.account.accountName);
				Assert.Equal("Wanderer Two", ClientAccountData.LocalPlayer.AccountName);
				Assert.Equal(gems - price, player.GetCurrency("hard_currency"));
				Assert.True(GameSession.RunUntil(() => ClientAccountData.LocalPlayer.currency.getCurrency("hard_currency") == gems - price, 5f));
				CloseDialogs();
			}
			finally
			{
				Rename(player, name);
				OfferTests.SetCurrency("hard_currency", gems);
			}
		}

		[Fact]
		public void ANameTheGameRefusesIsNotSentAndOneAnotherPlayerHoldsIsRefusedByTheServer()
		{
			GameSession.Start();
			PlayerState player = GameSession.Server.Player;
			string name = player.account.accountName;
			ProfileScreenDialogController profile = OpenProfile();
			// The player can pay for a new name: the store's edit button is hidden, with its label.
			Assert.False(profile.undeadPlayernameEditButtonText.gameObject.activeInHierarchy);
			// An empty name cannot be confirmed, and a name past 24 characters stops at 24.
			BasicDialogController edit = EditName(profile, "");
			Assert.False(edit.ConfirmButton.interactable);
			edit.InputField.text = new string('a', 30);
			Assert.Equal(24, edit.InputField.text.Length);

			// The name of another player the server knows is refused, and the game says so.
			edit.InputField.text = "Aria";
			GameSession.Click(edit.ConfirmButton);
			GameSession.Click(WaitForDialog("Rename").ConfirmButton);
			BasicDialogController refused = WaitForDialog("The name could not be changed.");
			Assert.Equal("That name is taken. Try another.", refused.DialogMessage.text);
			Assert.Equal(name, player.account.accountName);
			// The refusal carries the name kept, which the game and its profile show again.
			Assert.Equal(name, ClientAccountData.LocalPlayer.AccountName);
			Assert.Equal(name, profile.PlayernameLabel.text);
			CloseDialogs();
		}

		[Fact]
		public void TheProfilesSettingsAreKeptOnTheDeviceAndItsLinksOpen()
		{
			GameSession.Start();
			ProfileScreenDialogController profile = OpenProfile();
			bool actionCam = MissionManager.actionCamEnabled;
			bool deselect = ClientAccountData.LocalPlayer.AutoDeselectAfterEvolution;

			// Each toggle changes its setting and keeps it for the next start (PlayerPrefs); a second tap puts it back.
			GameSession.Click(profile.ActionCamToggle);
			Assert.Equal(!actionCam, MissionManager.actionCamEnabled);
			Assert.Equal(actionCam ? 0 : 1, PlayerPrefs.GetInt("actioncam_enabled", -1));
			GameSession.Click(profile.AutoDeselectAfterEvolutionToggle);
			Assert.Equal(!deselect, ClientAccountData.LocalPlayer.AutoDeselectAfterEvolution);
			Assert.Equal(deselect ? 0 : 1, PlayerPrefs.GetInt("autodeselectafterevolution", -1));
			GameSession.Click(profile.DownloadingToggle);
			Assert.True(AssetBundles.AssetBundleManager.ShouldRequestFullDownload);
			Assert.Equal(1, PlayerPrefs.GetInt("ShouldRequestFullDownload", -1));
			GameSession.Click(profile.ActionCamToggle);
			GameSession.Click(profile.AutoDeselectAfterEvolutionToggle);
			GameSession.Click(profile.DownloadingToggle);
			Assert.Equal(actionCam, MissionManager.actionCamEnabled);
			Assert.Equal(deselect, ClientAccountData.LocalPlayer.AutoDeselectAfterEvolution);
			Assert.False(AssetBundles.AssetBundleManager.ShouldRequestFullDownload);

			// The language arrows go round the game's one locale: English stays, with no warning.
			GameSession.Click(Button(profile, "languageForwardButton"));
			GameSession.Click(Button(profile, "languageBackButton"));
			Assert.Equal("English", profile.currentLocaleText.text);
			Assert.False(profile.warningmessage.gameObject.activeSelf);

			// The user id: the first tap warns, the next shows it.
			GameSession.Click(Button(profile, "userIDButton"));
			BasicDialogController warning = WaitForDialog("Your User ID");
			GameSession.Click(warning.ConfirmButton);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == profile, 5f));
			GameSession.Click(Button(profile, "userIDButton"));
			Assert.Equal("User ID: n/a", profile.UserIDText.text);
			GameSession.Click(Button(profile, "userIDButton"));
			Assert.Equal("User ID: ******", profile.UserIDText.text);

			// The links open their addresses (the engine logs each); export mails the barracks with the reserve heroes the server loads.
			List<string> opened = new List<string>();
			Application.LogCallback log = (message, stack, type) => { if (message.StartsWith("Application.OpenURL ")) opened.Add(message.Substring("Application.OpenURL ".Length)); };
			Application.logMessageReceived += log;
			try
			{
				GameSession.Click(profile.TwitterLinkButton);
				GameSession.Click(profile.FacebookLinkButton);
				GameSession.Click(profile.YoutubeLinkButton);
				GameSession.Click(profile.TwitchLinkButton);
				GameSession.Click(Button(profile, "supportButton"));
				GameSession.Click(Button(profile, "forumButton"));
				GameSession.Click(Button(profile, "redditButton"));
				GameSession.Click(Button(profile, "exportBarracksButton"));
				Assert.True(GameSession.RunUntil(() => opened.Any(u => u.StartsWith("mailto:")), 10f), "the barracks were not mailed");
			}
			finally
			{
				Application.logMessageReceived -= log;
			}
			Assert.Equal(new[] { "https://twitter.game-studio.example", "https://facebook.game-studio.example", "https://youtube.game-studio.example", "https://twitch.game-studio.example" }, opened.Take(4));
			Assert.Contains("knight_nature", System.Uri.UnescapeDataString(opened.Last()));
			GameSession.Click(Button(profile, "rateGameButton"));

			// Clearing the data logs out, clears the downloaded bundles and logs in again. With downloading on, the
			// login asks to download all content once: tapping Download fetches it, and it is not asked again.
			GameSession.Click(profile.DownloadingToggle);
			GameSession.Click(Button(profile, "clearDataButton"));
			Assert.True(AssetBundles.AssetBundleManager._userRequestedToClearCache);
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == LoginScreenController.LOGIN_SCREEN_CONTROLLER_SCREEN_KEY, 10f), "the game did not log out; the screen is " + GameSession.CurrentScreen);
			GameSession.Click(WaitForDialog("Download all content?", 120f).ConfirmButton);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == null, 5f), "the question did not close");
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == Program.WorldMapScreenKey || ScreenDirector.Director.currentDialog is BasicDialogController, 120f), "the game did not log in again; the screen is " + GameSession.CurrentScreen);
			Assert.Equal(Program.WorldMapScreenKey, GameSession.CurrentScreen);
			Assert.True(AssetBundles.AssetBundleManager.AllAssetBundlesCached);
			Assert.False(AssetBundles.AssetBundleManager._userRequestedToClearCache);
			GameSession.Start();
			CloseDialogs();
			GameSession.Click(OpenProfile().DownloadingToggle);
			Assert.False(AssetBundles.AssetBundleManager.ShouldRequestFullDownload);
			CloseDialogs();
		}

		[Fact]
		public void ThePlayerChoosesAHerosEmblemAndTheServerKeepsIt()
		{
			GameSession.Start();
			PlayerState player = GameSession.Server.Player;
			string emblem = player.account.accountEmblemID;
			try
			{
				ProfileScreenDialogController profile = OpenProfile();
				GameSession.Click(profile.editAvatarButton);
				Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is ChooseEmblemDialogController, 10f), "the emblems did not open");
				ChooseEmblemDialogController chooser = (ChooseEmblemDialogController)ScreenDirector.Director.currentDialog;

				// The one-star tab holds the default emblem; the three-star tab an emblem for each three-star hero
				// in the player's collection.
				Assert.True(GameSession.RunUntil(() => chooser.scrollView.GetCells() != null && chooser.scrollView.GetCells().Count == 1, 10f), "the default emblem is not listed");
				Assert.Equal("player_default", ((ChooseEmblemContentCell)chooser.scrollView.GetCells().First.Value).GetEmblemID());
				List<string> threeStars;
				// (an ascended hero's emblem, its ascended name, is listed by the hero's stars)
				lock (player) threeStars = player.heroes.Where(h => Assets.Scripts.Core_Library.Extensions.GenericDictionaryExtensions.GetIntWithDefault(GameDataManager.heroData[h.heroKey], "natStars", 0) == 3).SelectMany(h => h.isAscended ? new[] { h.heroKey, GameDataManager.heroData[h.heroKey]["ascendedXmlName"] } : new[] { h.heroKey }).Distinct().Select(k => "hero|" + k).OrderBy(k => k).ToList();
				Assert.Contains("hero|knight_nature", threeStars);
				GameSession.Click(chooser.tabGroup.tabButtonList[2].GetComponent<Button>());
				Assert.True(GameSession.RunUntil(() => chooser.scrollView.GetCells().Count == threeStars.Count, 10f), "the heroes' emblems are not listed");
				Assert.Equal(threeStars, chooser.scrollView.GetCells().Cast<ChooseEmblemContentCell>().Select(c => c.GetEmblemID()).OrderBy(k => k));
				ChooseEmblemContentCell knight = chooser.scrollView.GetCells().Cast<ChooseEmblemContentCell>().Single(c => c.GetEmblemID() == "hero|knight_nature");
				GameSession.Click(knight.button);
				Assert.Equal("hero|knight_nature", chooser.GetChosenEmblemID());
				GameSession.Click(Button(chooser, "ConfirmButton"));

				// The server keeps the emblem, and the game shows it.
				Assert.True(GameSession.RunUntil(() => ClientAccountData.LocalPlayer.AccountEmblemID == "hero|knight_nature", 10f), "the game did not take the emblem");
				Assert.Equal("hero|knight_nature", player.account.accountEmblemID);
				Assert.Equal(profile, ScreenDirector.Director.currentDialog);
				CloseDialogs();
			}
			finally
			{
				lock (player) player.account.accountEmblemID = emblem;
				ClientAccountData.LocalPlayer.AccountEmblemID = emblem;
			}
		}

		const string Email = "wanderer@mail.example";

		[Fact]
		public void ThePlayerRegistersAnEmailAndRecoversTheAccountWithTheCodeMailedToIt()
		{
			GameSession.Start();
			PlayerState player = GameSession.Server.Player;
			lock (player) player.registeredEmail = null;

			// The profile offers to register an e-mail; the server keeps it, and the game restarts to finish.
			ProfileScreenDialogController profile = OpenProfile();
			Assert.Equal("Register", profile.registerEmailButtonLabel.text);
			GameSession.Click(profile.registerEmailButton);
			BasicDialogController register = WaitForDialog("Register E-mail");
			register.InputField.text = Email;
			GameSession.Click(register.ConfirmButton);
			BasicDialogController registered = WaitForDialog("E-mail Registered");
			Assert.Equal(Email, player.registeredEmail);
			GameSession.Click(registered.ConfirmButton);
			Relogin();

			// The next launch names the e-mail, masked.
			profile = OpenProfile();
			Assert.Equal("Change", profile.registerEmailButtonLabel.text);
			Assert.Equal("w******r@mail.example", profile.registerEmailLabel.text);

			// Recovering the account: the e-mail, then the code the server mailed to it; the game logs in to the account.
			GameSession.Click(profile.recoverAccountButton);
			BasicDialogController recover = WaitForDialog("Recover Account");
			recover.InputField.text = Email;
			GameSession.Click(recover.ConfirmButton);
			BasicDialogController code = WaitForDialog("Enter Code");
			Assert.Equal("Enter the code we sent to w******r@mail.example.", code.DialogMessage.text);
			code.InputField.text = Replies.MailedRecoveryCode(Email);
			GameSession.Click(code.ConfirmButton);
			Relogin();
			Assert.Null(Replies.MailedRecoveryCode(Email));
			Assert.Equal(player.playerGukey, ClientAccountData.LocalPlayer.RumplayerGukey.ToString());
		}

		[Fact]
		public void AWrongRecoveryCodeOrAnEmailNoAccountHoldsIsRefused()
		{
			GameSession.Start();
			PlayerState player = GameSession.Server.Player;
			lock (player) player.registeredEmail = Email;

			// An e-mail no account is registered to gets no code.
			ProfileScreenDialogController profile = OpenProfile();
			GameSession.Click(profile.recoverAccountButton);
			BasicDialogController recover = WaitForDialog("Recover Account");
			recover.InputField.text = "stranger@mail.example";
			GameSession.Click(recover.ConfirmButton);
			Assert.Equal("No account is registered to that e-mail.", WaitForDialog("Recovery Failed").DialogMessage.text);
			CloseDialogs();

			// The registered e-mail gets a code, but another code is refused.
			profile = OpenProfile();
			GameSession.Click(profile.recoverAccountButton);
			recover = WaitForDialog("Recover Account");
			recover.InputField.text = Email;
			GameSession.Click(recover.ConfirmButton);
			BasicDialogController code = WaitForDialog("Enter Code");
			string mailed = Replies.MailedRecoveryCode(Email);
			code.InputField.text = mailed == "123456" ? "654321" : "123456";
			GameSession.Click(code.ConfirmButton);
			WaitForDialog("Recovery Failed");
			Assert.Equal(Program.WorldMapScreenKey, GameSession.CurrentScreen);
			Assert.Equal(mailed, Replies.MailedRecoveryCode(Email));
			CloseDialogs();
		}

		[Fact]
		public void TheRateGameDialogTheServerSchedulesShowsOnTheMapAfterTheNextLogin()
		{
			GameSession.Start();
			PlayerState player = GameSession.Server.Player;
			FieldInfo lastShown = typeof(TimedDialogManager).GetField("lastDialogShownTime", BindingFlags.Instance | BindingFlags.NonPublic);
			object lastShownBefore = lastShown.GetValue(ClientAccountData.LocalPlayer.timedDialogsManager);
			if (!player.timedDialogs.Any(d => d.dialogID == RateGame)) GameSession.Server.ScheduleTimedDialog(RateGame);
			RxTimedDialogs_DialogData scheduled = player.timedDialogs.Single(d => d.dialogID == RateGame);
			lock (player) scheduled.numShown = 0;
			try
			{
				// The profile's switch account button logs out; the login brings the player back to the map,
				// where the timed dialog scheduled shows and the server hears it was shown.
				GameSession.Click(Button(OpenProfile(), "switchAccountButton"));
				Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == LoginScreenController.LOGIN_SCREEN_CONTROLLER_SCREEN_KEY, 10f), "the game did not log out; the screen is " + GameSession.CurrentScreen);
				Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is RateGameDialogController, 120f), "the rate game dialog did not show; the screen is " + GameSession.CurrentScreen);
				Assert.Equal(Program.WorldMapScreenKey, GameSession.CurrentScreen);
				EngineLoop.Frame();
				RateGameDialogController rate = (RateGameDialogController)ScreenDirector.Director.currentDialog;
				Assert.Equal("Enjoying the Game?", rate.DialogTitleText.text);
				Assert.Equal("Rate the game and tell us what you think!", rate.DialogMessage.text);
				Assert.Equal("Rate", rate.ConfirmButtonText.text);
				Assert.Equal("Not now", rate.CancelButtonText.text);
				Assert.True(GameSession.RunUntil(() => scheduled.numShown == 1, 5f), "the server did not hear the dialog was shown");

				// Rating opens the game's store page and closes the dialog.
				GameSession.Click(rate.ConfirmButton);
				Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == null, 5f));
				GameSession.Start();
				CloseDialogs();
			}
			finally
			{
				lastShown.SetValue(ClientAccountData.LocalPlayer.timedDialogsManager, lastShownBefore);
			}
		}

		const string RateGame = "rate_game";

		[Fact]
		public void AnOfferBoughtWithGemsEarnsVIPExperienceAndItsFirstLevelShowsWithItsReward()
		{
			GameSession.Start();
			PlayerState player = GameSession.Server.Player;
			ClientAccountData local = ClientAccountData.LocalPlayer;
			long gems = player.GetCurrency("hard_currency");
			long scrolls = player.GetCurrency("summon_scroll");
			int vipXp = player.account.accountVIPXp;
			Assert.Equal(0, local.AccountVIPLevel);
			try
			{
				// The store's gems tab sells scrolls for gems that earn 100 VIP experience, VIP level 1.
				GameSession.Click(ScreenDirector.Director.currentScreen.GetComponentInChildren<MainHUDController>().shopButton);
				Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentScreen is StoreScreenController && !ScreenDirector.Director.IsWaitingShieldActive, 10f), "the store did not open");
				StoreScreenController store = (StoreScreenController)ScreenDirector.Director.currentScreen;
				StoreCategoryButton tab = store.categoryButtons.First(b => b.StoreCategoryKey == "gems");
				GameSession.Click(tab.GetComponent<Button>());
				StoreOfferCell cell = store.offersScrollViews[store.categoryButtons.IndexOf(tab)].scrollRect.content.GetComponentsInChildren<StoreOfferCell>().Single(c => c.offer.offerID == "vip_scrolls_10");
				GameSession.Click(cell.button);
				GameSession.Click(WaitForDialog("Confirm Purchase").ConfirmButton);
				BasicDialogController success = WaitForDialog("Purchase Successful");

				// The server took the gems, gave the scrolls and the VIP level's reward (50 gems) and bonus
				// (10 more max energy), and the game showed the new level under the purchase's success.
				Assert.Equal(vipXp + 100, player.account.accountVIPXp);
				Assert.Equal(gems - 100 + 50, player.GetCurrency("hard_currency"));
				Assert.Equal(scrolls + 10, player.GetCurrency("summon_scroll"));
				Assert.Contains(player.perks.Single(p => p.perkType == RxAccount_PerkType.MaxEnergy).mods, m => m.source == "vip level 1" && m.data == 10);
				Assert.True(ScreenDirector.Director.IsDialogActive("VIPLevelUp"), "no VIP level-up dialog");
				GameSession.Click(success.ConfirmButton);
				Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is VIPLevelUpDialogController, 5f));
				EngineLoop.Frame();
				VIPLevelUpDialogController levelUp = (VIPLevelUpDialogController)ScreenDirector.Director.currentDialog;
				Assert.Equal("You reached VIP 1!", levelUp.NewLevelTextTMP.text);
				CurrencyItem reward = (CurrencyItem)levelUp.rewardItemsGroup.GetComponentInChildren<Assets.Scripts.Game.Combat.RewardItemPanel>().item;
				Assert.Equal("hard_currency", reward.scrollCurrencyKey);
				Assert.Equal(50, reward.quantity);
				Assert.Equal(1, local.AccountVIPLevel);
				Assert.Equal(player.GetCurrency("hard_currency"), local.currency.getCurrency("hard_currency"));
				Assert.Equal(player.perks.Where(p => p.perkType == RxAccount_PerkType.MaxEnergy).SelectMany(p => p.mods).Sum(m => m.data), local.perkManager.getPerkData(RxAccount_PerkType.MaxEnergy));
				GameSession.Click(Button(levelUp, "ConfirmButton"));
				Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == null, 5f));
				GameSession.Click(store.transform.Find("CloseButton").GetComponent<Button>());
				Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == Program.WorldMapScreenKey, 5f));
			}
			finally
			{
				// Other tests count on the player's gems, scrolls, VIP level and energy as the data file has them.
				lock (player)
				{
					player.account.accountVIPXp = vipXp;
					player.AlterCurrency("hard_currency", gems - player.GetCurrency("hard_currency"));
					player.AlterCurrency("summon_scroll", scrolls - player.GetCurrency("summon_scroll"));
					player.perks.Single(p => p.perkType == RxAccount_PerkType.MaxEnergy).mods.RemoveAll(m => m.source == "vip level 1");
					GameSession.Server.Send(new RxAccount_PerksMessage { perks = player.perks });
					GameSession.Server.Send(new RxAccount_CurrencyUpdateMessage { accountCurrencyData = player.CurrencyData() });
					GameSession.Server.Send(new RxAccount_AccountUpdateMessage { accountName = player.account.accountName, accountXp = player.account.accountXp, accountVIPXp = vipXp });
				}
				Assert.True(GameSession.RunUntil(() => ClientAccountData.LocalPlayer.AccountVIPXP == vipXp && ClientAccountData.LocalPlayer.currency.getCurrency("hard_currency") == gems, 5f));
			}
		}

		/// <summary>The game logs out to the login screen, and logs in again to the world map (the intro done, at once).</summary>
		static void Relogin()
		{
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == LoginScreenController.LOGIN_SCREEN_CONTROLLER_SCREEN_KEY, 10f), "the game did not log out; the screen is " + GameSession.CurrentScreen);
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == Program.WorldMapScreenKey, 120f), "the game did not log in again; the screen is " + GameSession.CurrentScreen);
			GameSession.Start();
			CloseDialogs();
		}

		/// <summary>The HUD's profile button opens the profile.</summary>
		internal static ProfileScreenDialogController OpenProfile()
		{
			Assert.Equal(Program.WorldMapScreenKey, GameSession.CurrentScreen);
			GameSession.Click(ScreenDirector.Director.currentScreen.transform.Find("MainHUD/ProfileButton").GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is ProfileScreenDialogController, 10f), "the profile did not open");
			EngineLoop.Frame();
			return (ProfileScreenDialogController)ScreenDirector.Director.currentDialog;
		}

		/// <summary>The profile's name edit button, then the name typed in the dialog it opens.</summary>
		static BasicDialogController EditName(ProfileScreenDialogController profile, string name)
		{
			Assert.True(profile.PlayernameEditButton.gameObject.activeSelf);
			GameSession.Click(profile.PlayernameEditButton);
			BasicDialogController edit = WaitForDialog("Player Name");
			Assert.False(edit.ConfirmButton.interactable);
			edit.InputField.text = name;
			return edit;
		}

		/// <summary>Sets the account's name back on the server and tells the game, as the server does.</summary>
		static void Rename(PlayerState player, string name)
		{
			RxAccount_AccountUpdateMessage update;
			lock (player)
			{
				player.account.accountName = name;
				update = new RxAccount_AccountUpdateMessage { accountName = name, accountXp = player.account.accountXp, accountVIPXp = player.account.accountVIPXp };
			}
			GameSession.Server.Send(update);
			Assert.True(GameSession.RunUntil(() => ClientAccountData.LocalPlayer.AccountName == name, 5f));
		}

		internal static Button Button(Component view, string name)
		{
			return view.transform.Find(name).GetComponent<Button>();
		}

		/// <summary>Waits for a basic dialog of that title on top, started (its buttons wired).</summary>
		internal static BasicDialogController WaitForDialog(string title, float timeoutSeconds = 10f)
		{
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is BasicDialogController && ((BasicDialogController)ScreenDirector.Director.currentDialog).DialogTitleText.text == title, timeoutSeconds),
				"no dialog " + title + "; the dialog is " + (ScreenDirector.Director.currentDialog == null ? "none" : ScreenDirector.Director.currentDialog.ScreenKey));
			EngineLoop.Frame();
			return (BasicDialogController)ScreenDirector.Director.currentDialog;
		}

		/// <summary>
		/// The back key closes the dialogs over the world map, one at a time; a dialog the back key does not
		/// close (the name's edit) closes from its cancel button.
		/// </summary>
		internal static void CloseDialogs()
		{
			for (int i = 0; i < 6 && ScreenDirector.Director.currentDialog != null; i++)
			{
				ScreenDialogController dialog = ScreenDirector.Director.currentDialog;
				if (dialog.CancelOnDialogDividerClick) GameSession.PressBack();
				else GameSession.Click(((BasicDialogController)dialog).CancelButton);
				Assert.True(GameSession.RunUntil(() => dialog == null, 5f), "the dialog " + dialog.ScreenKey + " did not close");
			}
			Assert.Null(ScreenDirector.Director.currentDialog);
		}
	}
}
