using System.Linq;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.Tournament;
using GameServer;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Tournaments, from the tournament's place on the world map: the tournaments open now with the
	/// player's status from the server, and entering one for its price.
	/// </summary>
	public class TournamentTests
	{
		[Fact]
		public void TheOpenTournamentIsEnteredForItsPriceFromItsPlaceOnTheMap()
		{
			GameSession.Start();
			PlayerState player = GameSession.Server.Player;
			long hardCurrency = player.GetCurrency("hard_currency");
			TournamentManager tournaments = ClientAccountData.LocalPlayer.tournamentManager;
			Assert.True(string.IsNullOrEmpty(tournaments.activeTournamentKey));

			// The place's open rift asks the server for the player's tournaments; none entered, it shows
			// the open ones.
			GameSession.Click(Object.FindObjectsOfType<TournamentRegionController>().Single().riftOn);
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "Tournament", 5f), "screen " + GameSession.CurrentScreen);
			TournamentScreenController screen = (TournamentScreenController)ScreenDirector.Director.currentScreen;
			TournamentOpenCell cell = screen.tournamentCells[0];
			Assert.Equal("Open Tournament", cell.titleLabel.text);
			Assert.Equal("<sprite name=hard_currency> 50", cell.entryCostCurrencyAmountText.text);
			// Its rewards, the last for its three wins.
			Assert.Equal("Rewards for 3 wins", cell.rewardTierText.text);
			Assert.False(cell.rewardPanels[0].tooltipTapTarget.tooltipText.gameObject.activeInHierarchy);
			Assert.True(cell.enterTournamentButton.gameObject.activeSelf);

			// The card's enter button asks to confirm the price; confirming enters.
			GameSession.Click(cell.enterTournamentButton);
			BasicDialogController confirm = Assert.IsType<BasicDialogController>(ScreenDirector.Director.currentDialog);
			Assert.Equal("Enter the Open Tournament?", confirm.DialogMessage.text);
			EngineLoop.Frame();
			GameSession.Click(confirm.ConfirmButton);
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "TournamentInProgress", 5f), "screen " + GameSession.CurrentScreen);

			Assert.Equal("tournament_open", player.tournaments.activeTournament.tournamentKey);
			Assert.Equal(hardCurrency - 50, player.GetCurrency("hard_currency"));
			Assert.Equal(hardCurrency - 50, ClientAccountData.LocalPlayer.currency.getCurrency("hard_currency"));
			Assert.Equal("tournament_open", tournaments.activeTournamentKey);
			TournamentInProgressScreenController progress = (TournamentInProgressScreenController)ScreenDirector.Director.currentScreen;
			Assert.Equal("Wins 0/3", progress.winsLabel.text);
			// The first battle is next, to be fought.
			Assert.True(GameSession.RunUntil(() => progress.battlesScrollView.GetCells() != null && progress.battlesScrollView.GetCells().Count == 1, 5f));
			Assert.True(((TournamentBattleResultCell)progress.battlesScrollView.GetCells().First.Value).fightButton.gameObject.activeSelf);
			Assert.False(((TournamentBattleResultCell)progress.battlesScrollView.GetCells().First.Value).rewardItemVis.tooltipTapTarget.tooltipText.gameObject.activeInHierarchy);

			// Back to the map (the back key; the screen replaced the list, so one step back).
			GameSession.PressBack();
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == Example.Program.WorldMapScreenKey, 5f));
		}
	}
}
