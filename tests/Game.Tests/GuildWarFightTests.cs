using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.GuildWar;
using Example;
using GameServer;
using Messages.guild;
using Messages.guildwar;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The guild war's fights, for a member of Emberfall: the other guilds' home nodes are defended by
	/// their owners, whose heroes the game asks the server for; the player defends their guild's nodes,
	/// attacks a neutral node for guild war energy and claims the banners it leaves.
	/// </summary>
	public class GuildWarFightTests
	{
		[Fact]
		public void AnEnemyHomeShowsItsDefendersNumbersItsNodesFromOneAndCannotBeAttackedYet()
		{
			OpenWar();
			RxGuildWar_RefreshStateMessage state = ServerWar();
			RxGuildWar_Node defended = state.war.territories.Single(t => t.territoryID == "home_2").nodes[0];
			Assert.NotEqual(default(RxGukey), defended.controllingPlayerID);

			GuildWarTerritoryDialog territory = OpenTerritory("home_2");
			List<GuildWarNodeContentCell> cells = NodeCells(territory);
			Assert.Equal(new[] { 1, 2, 3 }.Select(n => GameDataManager.getLocalizedString("guildwar_territory_node_title", n)), cells.Select(c => c.nodeNumberText.text));

			// The defended node's cell shows its defender's heroes, which the game asked the server for.
			GuildWarNodeContentCell first = cells[0];
			Assert.True(GameSession.RunUntil(() => first.characterPortraits[0].gameObject.activeSelf, 10f), "the defenders did not show");
			Character hero = GlobalDataCache.getCharacterForKey(defended.controllingTeamIDs[0]);
			Assert.NotNull(hero);

			// The enemy's home is beyond the player's reach: the game says so.
			Assert.True(first.battleButton.gameObject.activeSelf && first.battleButton.interactable);
			GameSession.Click(first.battleButton);
			BasicDialogController said = GuildManageTests.WaitForDialog(territory);
			Assert.Equal(GameDataManager.getLocalizedString("guildwar_error_cantattack"), said.DialogMessage.text);
			Assert.NotEqual("guildwar_error_cantattack", said.DialogMessage.text);
			GameSession.Click(said.ConfirmButton);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == territory, 5f));
			CloseWar();
		}

		/// <summary>Joins Emberfall and opens the guild war screen from the world map's guild war place.</summary>
		internal static GuildWarScreenController OpenWar()
		{
			GuildContributionTests.JoinGuildNamed("Emberfall");
			GameSession.Click(ScreenDirector.Director.currentScreen.transform.Find("BackButton").GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == Program.WorldMapScreenKey, 10f));
			GameSession.Click(GameObject.Find("WorldMapBoard").GetComponent<WorldMapBoard>().guildWarController.GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "GuildWar2" && ClientAccountData.LocalPlayer.guildWarManager.guildWar != null, 10f), "the guild war screen did not open");
			return (GuildWarScreenController)ScreenDirector.Director.currentScreen;
		}

		internal static RxGuildWar_RefreshStateMessage ServerWar()
		{
			lock (GameSession.Server.Player) return GameSession.Server.Player.guildWars[GameSession.Server.Player.Guild().guildID.ToString()];
		}

		/// <summary>A tap on the territory on the board opens it with its nodes.</summary>
		internal static GuildWarTerritoryDialog OpenTerritory(string territoryID)
		{
			GuildWarTerritoryObject place = null;
			Assert.True(GameSession.RunUntil(() => (place = GameObject.Find("GuildWarBoard2/" + territoryID)?.GetComponent<GuildWarTerritoryObject>()) != null && place.nameText.text == ClientAccountData.LocalPlayer.guildWarManager.guildWar.getNameForTerritory(territoryID), 10f), "the board did not show");
			GameSession.Click(place.GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is GuildWarTerritoryDialog, 10f), "the territory did not open");
			GuildWarTerritoryDialog territory = (GuildWarTerritoryDialog)ScreenDirector.Director.currentDialog;
			Assert.True(GameSession.RunUntil(() => NodeCells(territory).Count == 3, 10f));
			return territory;
		}

		internal static List<GuildWarNodeContentCell> NodeCells(GuildWarTerritoryDialog territory)
		{
			return GuildManageTests.Cells<GuildWarNodeContentCell>(territory.territoryPanel.scrollView).OrderBy(c => c.transform.GetSiblingIndex()).ToList();
		}

		/// <summary>Closes the dialogs, leaves the war screen and the guild; back on the world map.</summary>
		internal static void CloseWar()
		{
			while (ScreenDirector.Director.currentDialog != null)
			{
				ScreenDialogController top = ScreenDirector.Director.currentDialog;
				GameSession.Click(top.transform.Find("CloseButton").GetComponent<Button>());
				Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog != top, 5f));
			}
			GameSession.Click(ScreenDirector.Director.currentScreen.transform.Find("BackButton").GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == Program.WorldMapScreenKey, 10f));
			GuildTests.OpenHall();
			GuildTests.LeaveGuild();
		}
	}
}
