using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.MissionLaunch;
using GameServer;
using Messages.pvp;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The guild hall's friendly duel team: the hall's request to set it (nothing in the shipped views
	/// asks for it, so the test raises the hall's event) opens the launch screen, whose team the server
	/// keeps as the player's friendly duel team.
	/// </summary>
	public class GuildTeamTests
	{
		[Fact]
		public void AMemberSetsTheirFriendlyDuelTeamFromTheGuildHall()
		{
			GuildTests.JoinSuggestedGuild();
			GuildTests.OpenHall();
			EventManager.fire(new GuildOpenSetFriendlyDefenseScreenEvent());
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "MissionLaunch", 10f), "the launch screen did not open");
			MissionLaunchScreenController launch = (MissionLaunchScreenController)ScreenDirector.Director.currentScreen;
			TeamChooser teams = launch.GetComponentInChildren<TeamChooser>();
			Assert.True(GameSession.RunUntil(() => teams.scrollView.GetCells() != null && teams.scrollView.GetCells().Count == 1, 10f), "the saved team is not listed");
			GameSession.Click(teams.scrollView.GetCells().First.Value.button);
			List<RxGukey> chosen = launch.currentTeam.Where(c => c != null).Select(c => c.uniqueID).ToList();
			Assert.NotEmpty(chosen);
			GameSession.Click(launch.transform.Find("confirmButton").GetComponent<Button>());
			PlayerState server = GameSession.Server.Player;
			Assert.True(GameSession.RunUntil(() => { lock (server) return server.pvpTeams.ContainsKey(RxPVP_TeamType.FRIENDLY_DUEL); }, 10f), "the server has no friendly duel team");
			lock (server) Assert.Equal(chosen.OrderBy(id => id.ToString()), server.pvpTeams[RxPVP_TeamType.FRIENDLY_DUEL].OrderBy(id => id.ToString()));

			if (GameSession.CurrentScreen == "MissionLaunch") GameSession.PressBack();
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "GuildMain", 10f), "not back in the hall: " + GameSession.CurrentScreen);
			GuildTests.LeaveGuild();
		}
	}
}
