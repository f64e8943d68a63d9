using System.Linq;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;
using Assets.Scripts.Game.Leaderboards;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The world map HUD's event buttons: the server's events answer names the scheduled events on now,
	/// the HUD shows a button for each, and a tap opens the event's dialog, whose button opens the event's
	/// leaderboard.
	/// </summary>
	public class HudEventTests
	{
		const string ArenaWeek = "event_arena_week";

		[Fact]
		public void TheArenaWeeksButtonOpensItsDialogAndItsLeaderboard()
		{
			GameSession.Start();
			MainHUDController hud = ScreenDirector.Director.currentScreen.GetComponentInChildren<MainHUDController>(true);
			StandardEventButtonController button = null;
			Assert.True(GameSession.RunUntil(() => (button = hud.eventButtonsParent.GetComponentsInChildren<StandardEventButtonController>().FirstOrDefault(b => b.eventID == ArenaWeek)) != null, 10f), "the HUD shows no button for the arena week");
			Assert.True(hud.eventButtonsParent.activeInHierarchy);
			Assert.Equal("Arena Week", button.eventNameText.text);
			Assert.Contains(ArenaWeek, ClientAccountData.LocalPlayer.GetActiveEventIDs());

			// A button the HUD just made wires its tap when it starts, on the next frame.
			EngineLoop.Frame();
			GameSession.Click(button);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is EventDialog_Standard, 10f), "the event's dialog did not open");
			EventDialog_Standard dialog = (EventDialog_Standard)ScreenDirector.Director.currentDialog;
			Assert.Equal("Event", dialog.titleText.text);
			Assert.Equal("Arena Week", dialog.eventNameText.text);
			Assert.Equal("Climb the arena leaderboard this week.", dialog.descText1.text);
			Assert.Equal("Leaderboard", dialog.button1Text.text);
			Assert.True(dialog.button1.gameObject.activeSelf);
			Assert.False(dialog.okButton.gameObject.activeSelf);
			Assert.True(GameSession.RunUntil(() => dialog.countdownText.text.EndsWith(" left"), 5f), "the countdown is not shown: " + dialog.countdownText.text);

			// The event's button opens its leaderboard: the arena's, served by the server, the player on it.
			GameSession.Click(dialog.button1);
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "GenericEventLeaderboard", 10f), "the leaderboard did not open; the screen is " + GameSession.CurrentScreen);
			GenericEventLeaderboardScreenController board = (GenericEventLeaderboardScreenController)ScreenDirector.Director.currentScreen;
			Assert.Equal("Arena", board.titleText.text);
			string me = ClientAccountData.LocalPlayer.AccountName;
			Assert.True(GameSession.RunUntil(() => GuildManageTests.Cells<GuildLeaderboardContentCell>(board.leaderboardView.scrollViewContentController).Any(c => c.playerInfoPanel.playerNameText.text == me), 10f), "the player is not ranked on the event's leaderboard");

			GameSession.Click(board.transform.Find("BackButton").GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "WorldMap", 10f), "the game did not go back to the map; the screen is " + GameSession.CurrentScreen);
			if (ScreenDirector.Director.currentDialog is EventDialog_Standard)
			{
				GameSession.TapBesideDialog();
			}
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == null, 10f), "the event's dialog stayed open");
		}

		[Fact]
		public void TheHeroEventsButtonOpensItsDialogWithTheEventsHeroes()
		{
			GameSession.Start();
			MainHUDController hud = ScreenDirector.Director.currentScreen.GetComponentInChildren<MainHUDController>(true);
			HeroEventButtonController button = null;
			Assert.True(GameSession.RunUntil(() => (button = hud.eventButtonsParent.GetComponentsInChildren<HeroEventButtonController>().FirstOrDefault(b => b.eventID == "hero_event_ember")) != null, 10f), "the HUD shows no button for the hero event");
			Assert.Equal("Ember Week", button.eventNameText.text);

			// A button the HUD just made wires its tap when it starts, on the next frame.
			EngineLoop.Frame();
			GameSession.Click(button);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is EventDialog_HeroEvent1, 10f), "the hero event's dialog did not open");
			EventDialog_HeroEvent1 dialog = (EventDialog_HeroEvent1)ScreenDirector.Director.currentDialog;
			Assert.Equal("Ember Heroes' Rift", dialog.eventNameText.text);
			Assert.Equal("Ember leads the fire heroes through the rift.", dialog.descText1.text);
			// The event's hero is shown; the second portrait has none to show.
			Assert.True(dialog.portraits[0].gameObject.activeSelf);
			Assert.Equal("pistoleer_fire", dialog.portraits[0].template.xmlName);
			Assert.False(dialog.portraits[1].gameObject.activeSelf);

			// With no button of its own, its OK button closes it.
			Assert.False(dialog.button1.gameObject.activeSelf);
			Assert.True(dialog.okButton.gameObject.activeSelf);
			GameSession.Click(dialog.okButton);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == null, 10f), "the hero event's dialog stayed open");
			Assert.Equal("WorldMap", GameSession.CurrentScreen);
		}

		[Fact]
		public void TheFestivalsButtonOpensItsDialogWithTheFestivalsReward()
		{
			GameSession.Start();
			MainHUDController hud = ScreenDirector.Director.currentScreen.GetComponentInChildren<MainHUDController>(true);
			FestivalEventButtonController button = null;
			Assert.True(GameSession.RunUntil(() => (button = hud.eventButtonsParent.GetComponentsInChildren<FestivalEventButtonController>().FirstOrDefault(b => b.eventID == "harvest")) != null, 10f), "the HUD shows no button for the festival");
			Assert.Equal("Harvest Festival", button.eventNameText.text);

			// A button the HUD just made wires its tap when it starts, on the next frame.
			EngineLoop.Frame();
			GameSession.Click(button);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is EventDialog_FestivalEvent_Base, 10f), "the festival's dialog did not open");
			EventDialog_FestivalEvent_Base dialog = (EventDialog_FestivalEvent_Base)ScreenDirector.Director.currentDialog;
			Assert.Equal("The Harvest Festival", dialog.eventNameText.text);
			// The festival has no currencies of its own, and one reward.
			Assert.False(dialog.currencies[0].gameObject.activeSelf);
			Assert.True(dialog.rewards[0].gameObject.activeSelf);
			Assert.False(dialog.rewards[1].gameObject.activeSelf);
			Assert.False(dialog.rewards[0].tooltipTapTarget.tooltipText.gameObject.activeInHierarchy);

			GameSession.Click(dialog.okButton);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == null, 10f), "the festival's dialog stayed open");
		}
	}
}
