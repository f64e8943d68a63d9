using System.Linq;
using Assets.Scripts.Core_Library.Screen_Management;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>The guild's leaderboards from the hall's leaderboard building: the members ranked on each tab.</summary>
	public class GuildLeaderboardTests
	{
		[Fact]
		public void AMemberSeesTheMembersRankedOnTheGuildsLeaderboards()
		{
			Messages.guild.RxGuild guild = GuildTests.JoinSuggestedGuild();
			GuildTests.OpenHall();
			int members = guild.members.Count;
			GameSession.Click(ScreenDirector.Director.currentScreen.transform.Find("LeaderboardButton").GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "ViewGuildLeaderboard", 10f), "the leaderboards did not open");
			ViewGuildLeaderboardScreenController screen = (ViewGuildLeaderboardScreenController)ScreenDirector.Director.currentScreen;

			// The XP tab ranks every member, the player among them, from 1.
			string me = ClientAccountData.LocalPlayer.AccountName;
			Assert.True(GameSession.RunUntil(() => GuildManageTests.Cells<GuildLeaderboardContentCell>(screen.scrollViewContentController).Count == members, 10f), "the members are not ranked");
			var rows = GuildManageTests.Cells<GuildLeaderboardContentCell>(screen.scrollViewContentController);
			Assert.Contains(rows, r => r.playerInfoPanel.playerNameText.text == me);
			Assert.Contains(rows, r => r.rankText.text == "1" || r.rankText.text.Contains("1"));

			// The temple tab ranks them too.
			GameSession.Click(screen.tabGroup.tabButtonList[1]);
			Assert.True(GameSession.RunUntil(() => screen.descriptionText.text == "Temple progress", 5f));
			Assert.True(GameSession.RunUntil(() => GuildManageTests.Cells<GuildLeaderboardContentCell>(screen.scrollViewContentController).Count == members, 10f));

			GameSession.Click(screen.transform.Find("BackButton").GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "GuildMain", 10f));
			GuildTests.LeaveGuild();
		}
	}
}
