using System.Linq;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.Combat;
using Assets.Scripts.Game.MissionLaunch;
using Assets.Scripts.Game.Tournament;
using Example;
using GameServer;
using Messages.mission;
using Messages.tournament;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// An entered tournament's battles, from the tournament's place on the world map: its rewards a win
	/// each, then each battle cell's fight button against the opponent the server finds, fought from the
	/// launch screen and scored by the server, until the tournament's wins or losses end it; its results'
	/// restart button goes back to the tournaments' list.
	/// </summary>
	public class TournamentBattleTests
	{
		[Fact]
		public void TheTournamentsBattlesAreFoughtAndScoredUntilItEndsAndItsResultsGoBackToTheList()
		{
			GameSession.Start();
			PlayerState player = GameSession.Server.Player;
			TournamentManager tournaments = ClientAccountData.LocalPlayer.tournamentManager;
			// The tournament before this one, put back when done: the next to come from the map finds the list, not these results.
			RxTournament before = player.tournaments.lastTournament;
			try
			{
				GameSession.Click(Object.FindObjectsOfType<TournamentRegionController>().Single().riftOn);
				Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "Tournament" || GameSession.CurrentScreen == "TournamentInProgress", 5f), "screen " + GameSession.CurrentScreen);
				if (GameSession.CurrentScreen == "Tournament")
				{
					// Not entered yet: the card's rewards button shows the rewards a win each; its enter button enters.
					TournamentOpenCell card = ((TournamentScreenController)ScreenDirector.Director.currentScreen).tournamentCells[0];
					GameSession.Click(card.showRewardsButton);
					TournamentRewardPanel rewards = Assert.IsType<TournamentRewardPanel>(ScreenDirector.Director.currentDialog);
					Assert.Equal(3, rewards.NumberOfCellsInTable());
					Assert.StartsWith("Ends in ", rewards.tournamentExpiresText.text);
					EngineLoop.Frame();
					TournamentRewardContentCell win = (TournamentRewardContentCell)rewards.transform.Find("Rewards").GetComponent<Assets.Scripts.Core_Library.UI_Elements.ScrollViewContentController>().GetCells().First.Value;
					Assert.False(win.rewardVis.tooltipTapTarget.tooltipText.gameObject.activeInHierarchy);
					GameSession.TapBesideDialog();
					Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == null, 5f));
					GameSession.Click(card.enterTournamentButton);
					BasicDialogController confirm = Assert.IsType<BasicDialogController>(ScreenDirector.Director.currentDialog);
					EngineLoop.Frame();
					GameSession.Click(confirm.ConfirmButton);
					Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "TournamentInProgress", 5f), "screen " + GameSession.CurrentScreen);
				}
				TournamentInProgressScreenController progress = (TournamentInProgressScreenController)ScreenDirector.Director.currentScreen;
				RxTournament entered = player.tournaments.activeTournament;
				Assert.Equal("tournament_open", entered.tournamentKey);

				// The battles: the next one's fight button finds the opponent, whose team the launch screen shows.
				while (!string.IsNullOrEmpty(player.tournaments.activeTournament.tournamentKey))
				{
					int wins = entered.wins, losses = entered.losses;
					long softCurrency = player.GetCurrency("soft_currency");
					Assert.True(GameSession.RunUntil(() => progress.battlesScrollView.GetCells() != null && progress.battlesScrollView.GetCells().Count == entered.battles.Count + 1, 5f), "the battles are not listed");
					TournamentBattleResultCell next = (TournamentBattleResultCell)progress.battlesScrollView.GetCells().Last.Value;
					// The battles played name their opponent, the server's rival, by the rival's name.
					Assert.True(GameSession.RunUntil(() => progress.battlesScrollView.GetCells().Take(entered.battles.Count).All(c => ((TournamentBattleResultCell)c).opponentPlayerInfoPanel.playerNameText.text == "Fenn"), 5f), "the battles played do not name the rival");
					Assert.True(next.fightButton.gameObject.activeSelf);
					GameSession.Click(next.fightButton);
					Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "MissionLaunch", 10f), "screen " + GameSession.CurrentScreen);
					MissionLaunchScreenController launch = (MissionLaunchScreenController)ScreenDirector.Director.currentScreen;
					Assert.True(GameSession.RunUntil(() => launch.opponentPlayerInfoPanel.playerNameText.text == "Fenn", 5f), "the launch does not name the rival: " + launch.opponentPlayerInfoPanel.playerNameText.text);
					TeamChooser teams = launch.GetComponentInChildren<TeamChooser>();
					Assert.True(GameSession.RunUntil(() => teams.scrollView.GetCells() != null && teams.scrollView.GetCells().Count == 1, 10f), "the saved team is not listed");
					GameSession.Click(teams.scrollView.GetCells().First.Value.button);
					GameSession.Click(launch.transform.Find("confirmButton").GetComponent<Button>());

					Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "Combat", 20f), "the battle did not start; the screen is " + GameSession.CurrentScreen + ", dialog " + ScreenDirector.Director.currentDialog);
					MissionInstanceVisualizer combat = MissionInstanceVisualizer.currentInstance;
					MissionInstance mission = combat.getMissionInstance();
					Assert.Equal(MissionType.Tournament, mission.missionInfo.missionType);
					Assert.Equal(new[] { "goblin_fire", "goblin_water" }, mission.getCharactersFromTeam(Team.TeamType.Opponent).Select(c => c.baseXMLName).OrderBy(k => k));
					Autoplay.Fastest(combat.autoplayHUD, mission);
					Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is RewardDialogController, 240f), "no result screen; the screen is " + GameSession.CurrentScreen);

					// Scored: a win pays the tier's reward for it (300 gold the first), a loss counts.
					bool won = mission.missionResult == RxMission_MissionResult.Victory;
					Assert.Equal(won ? wins + 1 : wins, entered.wins);
					Assert.Equal(won ? losses : losses + 1, entered.losses);
					Assert.Equal(won ? 1 : 0, entered.battles.Last().result);
					if (won && wins == 0) Assert.Equal(softCurrency + 300, player.GetCurrency("soft_currency"));
					Assert.Equal(player.GetCurrency("soft_currency"), ClientAccountData.LocalPlayer.currency.getCurrency("soft_currency"));
					EngineLoop.Frame();
					GameSession.Click(((RewardDialogController)ScreenDirector.Director.currentDialog).rewardPanel.GetComponent<Button>());
					// The rewards show: items in panels, closed by the dialog's confirm button; currencies alone
					// float up, and the dialog closes by itself.
					ItemRewardDialog confirmed = null;
					Assert.True(GameSession.RunUntil(() =>
					{
						ItemRewardDialog items = ScreenDirector.Director.currentDialog as ItemRewardDialog;
						Transform confirm = items != null && items != confirmed ? items.transform.Find("ConfirmButton") : null;
						if (confirm != null && confirm.gameObject.activeInHierarchy)
						{
							confirmed = items;
							GameSession.Click(confirm.GetComponent<Button>());
						}
						return GameSession.CurrentScreen == "TournamentInProgress" && ScreenDirector.Director.currentDialog == null;
					}, 30f), "the game did not go back to the tournament; the screen is " + GameSession.CurrentScreen);
					progress = (TournamentInProgressScreenController)ScreenDirector.Director.currentScreen;
				}

				// Its wins or losses reached, it is the player's last tournament, whose results show.
				Assert.True(entered.wins == 3 || entered.losses == 2);
				Assert.Same(entered, player.tournaments.lastTournament);
				Assert.Equal("tournament_open", tournaments.lastTournamentKey);
				Assert.True(string.IsNullOrEmpty(tournaments.activeTournamentKey));
				Assert.True(GameSession.RunUntil(() => progress.resultsView.gameObject.activeSelf, 5f), "the results do not show");
				Assert.Equal(entered.wins == 3, progress.resultsView.successLabel.gameObject.activeSelf);

				// The results' restart button goes back to the list, where the tournament may be entered again.
				GameSession.Click(progress.resultsView.transform.Find("RestartButton").GetComponent<Button>());
				Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "Tournament", 5f), "screen " + GameSession.CurrentScreen);
				Assert.Equal(1, player.tournaments.lastTournament.tournamentEnded);
				Assert.True(tournaments.tournamentEnded);
				Assert.True(((TournamentScreenController)ScreenDirector.Director.currentScreen).tournamentCells[0].enterTournamentButton.gameObject.activeSelf);

				GameSession.PressBack();
				Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == Program.WorldMapScreenKey && ScreenDirector.Director.currentDialog == null, 10f), "screen " + GameSession.CurrentScreen);
			}
			finally
			{
				player.tournaments.lastTournament = before;
				GameSession.Server.Send(player.tournaments);
				GameSession.RunUntil(() => (tournaments.lastTournamentKey ?? "") == (before.tournamentKey ?? ""), 5f);
			}
		}
	}
}
