using System.Linq;
using Assets.Scripts.Core_Library.Screen_Management;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The spire from its place on the world map: the guild rating leagues, each with its first guilds
	/// as the server ranks them (the guild rating leaderboard), and the player's guild's place in its league;
	/// its back button goes back to the map.
	/// </summary>
	public class SpireTests
	{
		[Fact]
		public void TheSpireShowsTheGuildRatingLeagues()
		{
			GameSession.Start();
			SpireScreenController spire = OpenSpire();

			// The server's guilds, without rating yet, are in the first league; the top league has none.
			string[] guilds;
			lock (GameSession.Server.Player) guilds = GameSession.Server.Player.guilds.Select(g => g.name).OrderBy(n => n).ToArray();
			SpireLeaderboardLeagueContentCell bronze = spire.leagueCells[0];
			Assert.Equal("Bronze League", bronze.leagueNameText.text);
			Assert.Equal("0 - 999", bronze.ratingRangeText.text);
			Assert.Equal(guilds, bronze.topGuildNameTexts.Where(t => t.gameObject.activeSelf).Select(t => t.text).OrderBy(n => n));
			Assert.Equal("Silver League", spire.leagueCells[1].leagueNameText.text);
			Assert.Equal("Gold League", spire.masterTopThreeGuilds.leagueNameText.text);
			Assert.DoesNotContain(spire.masterTopThreeGuilds.topGuildNameTexts, t => t.gameObject.activeSelf);

			Back(spire);
		}

		[Fact]
		public void AGuildInTheTopLeagueSeesItsRankAndScoreThere()
		{
			// The player's guild scores what its members hold of guild rating: the player's 2,000 put it in the gold league.
			GuildTests.JoinSuggestedGuild();
			try
			{
				OfferTests.SetCurrency("guild_rating", 2000);
				SpireScreenController spire = OpenSpire();
				Assert.True(spire.masterTopThreeGuilds.myGuildObject.activeSelf);
				Assert.Equal("1", spire.masterTopThreeGuilds.myGuildRankText.text);
				Assert.Equal("2000", spire.masterTopThreeGuilds.myGuildScoreText.text);
				Back(spire);
			}
			finally
			{
				OfferTests.SetCurrency("guild_rating", 0);
			}
			GuildTests.OpenHall();
			GuildTests.LeaveGuild();
		}

		/// <summary>The spire from its place on the world map, once its leagues are loaded.</summary>
		static SpireScreenController OpenSpire()
		{
			SpireController place = Object.FindObjectOfType<SpireController>();
			Assert.Equal("The Spire (closed)", place.title.text);
			GameSession.Click(place.GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "Spire", 10f), "the spire did not open; the screen is " + GameSession.CurrentScreen);
			SpireScreenController spire = (SpireScreenController)ScreenDirector.Director.currentScreen;
			Assert.True(GameSession.RunUntil(() => !spire.loader.activeSelf, 10f), "the leagues were not loaded");
			return spire;
		}

		static void Back(SpireScreenController spire)
		{
			GameSession.Click(spire.transform.Find("BackButton").GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == Program.WorldMapScreenKey, 10f), "the game did not go back to the world map; the screen is " + GameSession.CurrentScreen);
		}
	}
}
