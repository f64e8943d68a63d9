using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;
using Assets.Scripts.Game.GuildWar;
using Example;
using GameServer;
using Messages.guild;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The guild war from the world map's guild war place: for a player in a guild the server reports
	/// the war of the player's guild; the guild war screen shows its standings over the board, and a
	/// tap on a territory opens it with its nodes. A player in no guild is sent to the guild search.
	/// </summary>
	public class GuildWarTests
	{
		[Fact]
		public void AGuildMemberSeesTheWarOfTheirGuildAndOpensATerritory()
		{
			RxGuild guild = GuildTests.JoinSuggestedGuild();

			OpenWarPlace();
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "GuildWar2", 10f), "the guild war screen did not open; the screen is " + GameSession.CurrentScreen);
			GuildWarScreenController screen = (GuildWarScreenController)ScreenDirector.Director.currentScreen;
			GuildWarData war = ClientAccountData.LocalPlayer.guildWarManager.guildWar;
			Assert.NotNull(war);
			Assert.Equal(guild.guildID, war.slotToGuild[1]);

			// The standings list the guilds in the war by name, the player's guild among them.
			List<string> names;
			lock (GameSession.Server.Player) names = new[] { guild.name }.Concat(GameSession.Server.Player.guilds.Where(g => g.guildID != guild.guildID).Take(2).Select(g => g.name)).OrderBy(n => n).ToList();
			Assert.True(GameSession.RunUntil(() => screen.leaderboardCells.Where(c => c.gameObject.activeSelf).Select(c => c.guildNameText.text).OrderBy(n => n).SequenceEqual(names), 10f),
				"the standings show " + string.Join(", ", screen.leaderboardCells.Select(c => c.guildNameText.text)));
			Assert.All(screen.leaderboardCells.Where(c => c.gameObject.activeSelf), c => Assert.Equal("0", c.scoreText.text));

			// The player's guild holds its home territory; a tap on the board's crossing opens it.
			Assert.True(war.guildControlsTerritory(guild.guildID, "home_1"));
			GuildWarTerritoryObject center = GameObject.Find("GuildWarBoard2/center").GetComponent<GuildWarTerritoryObject>();
			Assert.True(GameSession.RunUntil(() => center.nameText.text == war.getNameForTerritory("center"), 10f));
			GameSession.Click(center.GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is GuildWarTerritoryDialog, 10f), "the territory did not open");
			GuildWarTerritoryDialog territory = (GuildWarTerritoryDialog)ScreenDirector.Director.currentDialog;
			Assert.Equal(GameDataManager.getLocalizedString("guildwar_territory_center"), territory.titleText.text);
			Assert.True(GameSession.RunUntil(() => territory.territoryPanel.scrollView.GetCells() != null && territory.territoryPanel.scrollView.GetCells().Count == war.getTerritoryByID("center").nodes.Count, 10f));

			GameSession.Click(territory.transform.Find("CloseButton").GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == null, 5f));
			GameSession.Click(screen.transform.Find("BackButton").GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == Program.WorldMapScreenKey, 10f));
			GuildTests.OpenHall();
			GuildTests.LeaveGuild();
		}

		[Fact]
		public void APlayerInNoGuildIsSentToTheGuildSearch()
		{
			GameSession.Start();
			Assert.False(ClientAccountData.LocalPlayer.HasGuild);
			lock (GameSession.Server.Player) Assert.Null(GameSession.Server.Player.Guild());

			OpenWarPlace();
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is GuildSearchDialogController, 10f), "the guild search did not open");
			Assert.Equal(Program.WorldMapScreenKey, GameSession.CurrentScreen);
			GameSession.Click(ScreenDirector.Director.currentDialog.transform.Find("CloseButton").GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == null, 5f));
		}

		/// <summary>Taps the world map's guild war place on its board.</summary>
		static void OpenWarPlace()
		{
			Assert.Equal(Program.WorldMapScreenKey, GameSession.CurrentScreen);
			GameSession.Click(GameObject.Find("WorldMapBoard").GetComponent<WorldMapBoard>().guildWarController.GetComponent<Button>());
		}
	}
}
