using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;
using Assets.Scripts.Game.CalendarRewards;
using Example;
using Messages.@base;
using Messages.timeddialogs;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The server's notices while the player is on the world map: a system message the operators post is
	/// shown at once, in the player's language, and stands for the logins to come; a timed dialog scheduled
	/// for the player shows when the player comes back to the map, at most once an interval. (An account
	/// level-up is shown where experience brings one: QuestTests.)
	/// </summary>
	public class NotificationTests
	{
		[Fact]
		public void APostedSystemMessageShowsInThePlayersLanguage()
		{
			GameSession.Start();
			List<RxTextProperty> texts = new List<RxTextProperty>
			{
				new RxTextProperty { key = "fr_fr", value = "Maintenance ce soir." },
				new RxTextProperty { key = "en_us", value = "Maintenance tonight." }
			};
			GameSession.Server.PostSystemMessage(texts);

			BasicDialogController dialog = ShownDialog();
			Assert.Equal("System", dialog.DialogTitleText.text);
			Assert.Equal("Maintenance tonight.", dialog.DialogMessage.text);
			Assert.Equal(texts, GameSession.Server.Player.systemMessages);
			Close(dialog);
		}

		[Fact]
		public void ASystemMessageWithoutThePlayersLanguageShowsItsFirstText()
		{
			GameSession.Start();
			GameSession.Server.PostSystemMessage(new List<RxTextProperty>
			{
				new RxTextProperty { key = "de_de", value = "Wartung heute Nacht." },
				new RxTextProperty { key = "fr_fr", value = "Maintenance ce soir." }
			});

			BasicDialogController dialog = ShownDialog();
			Assert.Equal("Wartung heute Nacht.", dialog.DialogMessage.text);
			Close(dialog);
		}

		[Fact]
		public void AScheduledTimedDialogShowsWhenThePlayerComesBackToTheMapOnceAnInterval()
		{
			GameSession.Start();
			GameSession.Server.ScheduleTimedDialog(TimedDialog);
			FieldInfo schedule = typeof(TimedDialogManager).GetField("dialogsScheduled", BindingFlags.Instance | BindingFlags.NonPublic);
			Assert.True(GameSession.RunUntil(() => ((List<RxTimedDialogs_DialogData>)schedule.GetValue(ClientAccountData.LocalPlayer.timedDialogsManager)).Any(d => d.dialogID == TimedDialog), 5f), "the game did not get the schedule");

			// Back on the map from the barracks, the game shows the dialog scheduled (the day's login
			// calendar) and tells the server it was shown.
			VisitBarracks();
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is DailyLoginRewardsScreenDialogController, 5f), "the timed dialog did not show; the dialog is " + ScreenDirector.Director.currentDialog);
			RxTimedDialogs_DialogData shown = GameSession.Server.Player.timedDialogs.Single(d => d.dialogID == TimedDialog);
			Assert.True(GameSession.RunUntil(() => shown.numShown == 1, 5f), "the server did not hear the dialog was shown");
			GameSession.TapBesideDialog();
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == null, 5f));

			// Within the interval between timed dialogs, coming back again shows none.
			VisitBarracks();
			Assert.False(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog != null, 2f), "a timed dialog showed again within its interval");
			Assert.Equal(1, shown.numShown);
		}

		const string TimedDialog = "daily_login_bonus";

		/// <summary>Opens the barracks with the HUD's heroes button and comes back to the world map with its back button.</summary>
		static void VisitBarracks()
		{
			MainHUDController hud = ScreenDirector.Director.currentScreen.GetComponentInChildren<MainHUDController>(true);
			GameSession.Click(hud.leftButtons.Select(b => b.GetComponent<ScreenNavigator>()).First(n => n.ScreenKeyTarget == "Barracks").GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "Barracks", 5f), "the barracks did not open");
			GameSession.Click(ScreenDirector.Director.currentScreen.transform.Find("BackButton").GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == Program.WorldMapScreenKey, 5f), "the world map did not come back");
		}

		static BasicDialogController ShownDialog()
		{
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is BasicDialogController, 5f), "no system message showed");
			// The dialog wires its buttons when it starts, on the next frame.
			UnityEngine.EngineLoop.Frame();
			return (BasicDialogController)ScreenDirector.Director.currentDialog;
		}

		/// <summary>Closes the system message; the operators then take it back, so that later logins show none.</summary>
		static void Close(BasicDialogController dialog)
		{
			GameSession.Click(dialog.ConfirmButton);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == null, 5f));
			lock (GameSession.Server.Player) GameSession.Server.Player.systemMessages = new List<RxTextProperty>();
		}
	}
}
