using System;
using System.Linq;
using System.Threading;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.Tournament;
using Engine.Network;
using GameServer;
using Messages.account;
using Messages.friends;
using Messages.tournament;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
	/// <summary>
	/// A player's panel whose summary does not load (PlayerInfoPanel.setPlayer): the tournament's battle
	/// list shows the opponent of a battle fought, a player the game has not seen this session; the server's
	/// connection drops while the game asks for that player, and the panel's error dialog offers to load
	/// the player again once the game has reconnected.
	/// </summary>
	public class PlayerInfoErrorTests
	{
		[Fact]
		public void ThePanelsErrorDialogLoadsThePlayerAgainAfterTheGameReconnects()
		{
			GameSession.Start();
			PlayerState server = GameSession.Server.Player;
			// The player lost the open tournament's first battle to Wren, whom this session has not seen.
			RxFriends_FriendInfo wren = Stranger("Wren");
			RxTournament active = LoseTo(server, wren);
			try
			{
				// The map's tournament place shows the battles; the connection drops while the lost battle's
				// cell asks for its opponent.
				Monitor.Enter(server);
				try
				{
					GameSession.Click(Object.FindObjectsOfType<TournamentRegionController>().Single().riftOn);
					SentUnanswered<RxAccount_GetPlayerSummaryResponse>(server);
					GameSession.Server.DropConnections();
				}
				finally
				{
					Monitor.Exit(server);
				}
				Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog != null && ScreenDirector.Director.currentDialog.ScreenKey == "error", 10f), "no error dialog; the screen is " + GameSession.CurrentScreen + ", dialog " + ScreenDirector.Director.currentDialog);
				Assert.Equal("TournamentInProgress", GameSession.CurrentScreen);
				TournamentInProgressScreenController progress = (TournamentInProgressScreenController)ScreenDirector.Director.currentScreen;
				TournamentBattleResultCell lost = (TournamentBattleResultCell)progress.battlesScrollView.GetCells().First.Value;
				Assert.Equal(string.Empty, lost.opponentPlayerInfoPanel.playerNameText.text);
				BasicDialogController error = (BasicDialogController)ScreenDirector.Director.currentDialog;
				Assert.Equal("Error", error.DialogTitleText.text);
				Assert.Equal("Could not load player information", error.DialogMessage.text);
				// The code labels its confirm button Cancel and its cancel button Retry; confirm loads again.
				Assert.Equal("Cancel", error.ConfirmButtonText.text);
				Assert.Equal("Retry", error.CancelButtonText.text);
				Assert.True(error.CancelButton.gameObject.activeSelf);

				// The game reconnects and logs in again; confirming then loads Wren into the panel.
				Assert.True(GameSession.RunUntil(() => LoginManager.Instance.IsLoggedIn && CommsManager.Instance.TotalInProgressRequests == 0, 30f), "the game did not reconnect");
				Assert.Same(error, ScreenDirector.Director.currentDialog);
				GameSession.Click(error.ConfirmButton);
				Assert.True(GameSession.RunUntil(() => lost.opponentPlayerInfoPanel.playerNameText.text == "Wren", 10f), "the panel did not load the player");
				Assert.Null(ScreenDirector.Director.currentDialog);

				GameSession.PressBack();
				Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == Example.Program.WorldMapScreenKey, 5f));
			}
			finally
			{
				Restore(server, active, wren);
				// The reconnect keeps the player's data but not its chat rooms: a fresh login gives the next
				// tests their chat back.
				Assert.True(GameSession.RunUntil(() => CommsManager.Instance.TotalInProgressRequests == 0, 20f), "the game's requests were not answered");
				DebugTests.LogInAgain();
				TournamentManager again = ClientAccountData.LocalPlayer.tournamentManager;
				Assert.True(GameSession.RunUntil(() => (again.activeTournamentKey ?? "") == (active.tournamentKey ?? ""), 5f), "the game kept the battles");
			}
		}

		[Fact]
		public void TheWaitingShieldLiftsWhenTheConnectionDropsUnderTwoPlayersLoading()
		{
			GameSession.Start();
			PlayerState server = GameSession.Server.Player;
			// The player lost two battles to Wren and Tobin, whom this session has not seen: each battle's cell
			// asks for its opponent, the second ask waiting behind the first.
			RxFriends_FriendInfo wren = Stranger("Wren");
			RxFriends_FriendInfo tobin = Stranger("Tobin");
			RxTournament active = LoseTo(server, wren, tobin);
			try
			{
				// The connection drops while both asks are outstanding.
				Monitor.Enter(server);
				try
				{
					GameSession.Click(Object.FindObjectsOfType<TournamentRegionController>().Single().riftOn);
					SentUnanswered<RxAccount_GetPlayerSummaryResponse>(server);
					Assert.EndsWith(": 2", CommsManager.Instance.GetInProgressRequestData()[typeof(RxAccount_GetPlayerSummaryResponse).ToString()].Split(" - ")[0]);
					GameSession.Server.DropConnections();
				}
				finally
				{
					Monitor.Exit(server);
				}

				// Once the game has reconnected, nothing waits and the waiting shield no longer blocks the player's taps.
				Assert.True(GameSession.RunUntil(() => LoginManager.Instance.IsLoggedIn && CommsManager.Instance.TotalInProgressRequests == 0, 30f), "the game did not reconnect");
				Assert.True(GameSession.RunUntil(() => !ScreenDirector.Director.IsWaitingShieldActive, 5f), "the waiting shield stays up");

				// Each cell's error dialog loads its player again.
				while (ScreenDirector.Director.currentDialog != null && ScreenDirector.Director.currentDialog.ScreenKey == "error")
				{
					BasicDialogController error = (BasicDialogController)ScreenDirector.Director.currentDialog;
					EngineLoop.Frame();
					GameSession.Click(error.ConfirmButton);
					Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog != error && CommsManager.Instance.TotalInProgressRequests == 0, 10f), "the error dialog did not close");
				}
				Assert.Null(ScreenDirector.Director.currentDialog);
				GameSession.PressBack();
				Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == Example.Program.WorldMapScreenKey, 5f));
			}
			finally
			{
				Restore(server, active, wren, tobin);
				Assert.True(GameSession.RunUntil(() => CommsManager.Instance.TotalInProgressRequests == 0, 20f), "the game's requests were not answered");
				DebugTests.LogInAgain();
			}
		}

		/// <summary>A player the server knows and this session has not seen.</summary>
		static RxFriends_FriendInfo Stranger(string name)
		{
			RxFriends_FriendInfo stranger = new RxFriends_FriendInfo();
			stranger.accountSummary = new RxAccount_PlayerSummary { playerID = RxGukey.NewRandom().ToString(), accountName = name, accountEmblemID = "", lastGuildID = "", accountXP = 1500, lastSessionStartDate = DateTime.UtcNow, representativeHeroID = "" };
			return stranger;
		}

		/// <summary>
		/// Adds the opponents to the server's players and makes the open tournament's battles, lost to each in
		/// turn, the player's; returns the tournament that this replaces.
		/// </summary>
		static RxTournament LoseTo(PlayerState server, params RxFriends_FriendInfo[] opponents)
		{
			lock (server)
			{
				RxTournament active = server.tournaments.activeTournament;
				server.tournaments.activeTournament = new RxTournament { tournamentKey = "tournament_open", losses = opponents.Length };
				foreach (RxFriends_FriendInfo opponent in opponents)
				{
					server.players.Add(opponent);
					server.tournaments.activeTournament.battles.Add(new RxTournamentBattle { result = 0, opponentGukey = opponent.accountSummary.playerID });
				}
				return active;
			}
		}

		/// <summary>Takes the opponents out of the server's players and gives the player back its tournament.</summary>
		static void Restore(PlayerState server, RxTournament active, params RxFriends_FriendInfo[] opponents)
		{
			lock (server)
			{
				foreach (RxFriends_FriendInfo opponent in opponents) server.players.Remove(opponent);
				server.tournaments.activeTournament = active;
			}
		}

		/// <summary>
		/// Runs frames, the server answering what the game asks between them, until the game has sent the
		/// request that <typeparamref name="TReply"/> answers; the caller holds the server's player, under
		/// which the server answers, so that request stays unanswered.
		/// </summary>
		internal static void SentUnanswered<TReply>(PlayerState server)
		{
			string reply = typeof(TReply).ToString();
			DateTime end = DateTime.UtcNow.AddSeconds(10);
			while (!CommsManager.Instance.GetInProgressRequestData().ContainsKey(reply))
			{
				Assert.True(DateTime.UtcNow < end, "the game did not ask for " + reply);
				Monitor.Exit(server);
				Thread.Sleep(5);
				Monitor.Enter(server);
				EngineLoop.Frame();
			}
		}
	}
}
