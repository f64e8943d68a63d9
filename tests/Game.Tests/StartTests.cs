using System.Linq;
using Example;
using GameServer;
using Xunit;

namespace Game.Tests
{
	/// <summary>The start: the first scene, the server stand-in's launch reply and game connection, login, the world map.</summary>
	public class StartTests
	{
		[Fact]
		public void TheGameLogsInAndShowsTheWorldMapWithThePlayersHeroesAndCurrencies()
		{
			GameSession.Start();
			Assert.Equal(Program.WorldMapScreenKey, GameSession.CurrentScreen);

			PlayerState player = GameSession.Server.Player;
			ClientAccountData local = ClientAccountData.LocalPlayer;
			Assert.Equal(player.account.accountName, local.AccountName);
			// The login sends the active heroes; those in the reserve come with the reserve barracks.
			Assert.Equal(player.heroes.Where(h => h.isActive).Select(h => h.heroKey).OrderBy(k => k), local.getAllHeroes().Select(h => h.baseXMLName).OrderBy(k => k));
			Assert.Equal(player.GetCurrency("soft_currency"), local.currency.getCurrency("soft_currency"));
			Assert.Equal(player.GetCurrency("hard_currency"), local.currency.getCurrency("hard_currency"));
			// The map holds the player's first story region, its nodes from the shipped game data.
			StoryRegion story = local.worldMap.GetStoryRegionForKey("story1");
			Assert.NotNull(story);
			Assert.Equal(new[] { "story1_node1", "story1_node2", "story1_node3" }, story.NodesForDifficulty("diff1").Select(n => n.nodeKey));
		}
	}
}
