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
	/// as the server ranks them (the guild rating leaderboard); its back button goes back to the map.
	/// </summary>
	public class SpireTests
	{
		[Fact]
		public void TheSpireShowsTheGuildRatingLeagues()
		{
			GameSession.Start();
			SpireController place = Object.FindObjectOfType<SpireController>();
			Assert.Equal("The Spire (closed)", place.title.text);
			GameSession.Click(place.GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "Spire", 10f), "the spire did not open; the screen is " + GameSession.CurrentScreen);
			SpireScreenController spire = (SpireScreenController)ScreenDirector.Director.currentScreen;
			Assert.True(GameSession.RunUntil(() => !spire.loader.activeSelf, 10f), "the leagues were not loaded");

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

			GameSession.Click(spire.transform.Find("BackButton").GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == Program.WorldMapScreenKey, 10f), "the game did not go back to the world map; the screen is " + GameSession.CurrentScreen);
		}
	}
}
