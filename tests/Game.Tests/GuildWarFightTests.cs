/*
 * Drives the game client through its own buttons during the guild war and checks each outcome
 * twice: on the client's war model and on the in-process server's PlayerState, which is always
 * read or changed under a lock on that object. Every test opens the war with OpenWar, which joins
 * a guild and goes from the world map to the war screen, and ends with CloseWar, which closes the
 * dialogs and leaves the guild so the next test again starts without one. OpenTerritory and
 * NodeCells reach a territory's three node cells in on-screen order, and PickSavedTeam fills the
 * launch screen with the player's one saved team. Tests that change the server's energy or war
 * times put the old values back in a finally block.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.Combat;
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
			// The node object belongs to the server's live war, so later reads of it show whatever
			// the server has changed since.
			RxGuildWar_Node defended = state.war.territories.Single(t => t.territoryID == "home_2").nodes[0];
			// The default key stands for "no one"; the server sets it back to default when a
			// defense is removed (see the second test).
			Assert.NotEqual(default(RxGukey), defended.controllingPlayerID);

			GuildWarTerritoryDialog territory = OpenTerritory("home_2");
			List<GuildWarNodeContentCell> cells = NodeCells(territory);
			// Node titles count from 1: the localized title formatted with 1, 2 and 3 must match
			// the cells in sibling order, and OpenTerritory has already waited for exactly three
			// cells.
			Assert.Equal(new[] { 1, 2, 3 }.Select(n => GameDataManager.getLocalizedString("guildwar_territory_node_title", n)), cells.Select(c => c.nodeNumberText.text));

			// The defended node's cell shows its defender's heroes, which the game asked the server for.
			GuildWarNodeContentCell first = cells[0];
			// The portraits only turn on once the defender's heroes have arrived, so this waits
			// rather than checks once.
			Assert.True(GameSession.RunUntil(() => first.characterPortraits[0].gameObject.activeSelf, 10f), "the defenders did not show");
			// The defender's first hero must be in the client's character cache under the key the
			// server gave.
			Character hero = GlobalDataCache.getCharacterForKey(defended.controllingTeamIDs[0]);
			Assert.NotNull(hero);

			// The enemy's home is beyond the player's reach: the game says so.
			Assert.True(first.battleButton.gameObject.activeSelf && first.battleButton.interactable);
			// The defense text stays hidden on another guild's node; only the battle button is on
			// offer.
			Assert.False(first.defenseButtonText.gameObject.activeInHierarchy);
			GameSession.Click(first.battleButton);
			// The refusal comes back as a basic dialog above the territory.
			BasicDialogController said = GuildManageTests.WaitForDialog(territory);
			Assert.Equal(GameDataManager.getLocalizedString("guildwar_error_cantattack"), said.DialogMessage.text);
			// Rules out the bare key, so a missing string entry cannot pass the check above by
			// comparing the key with itself.
			Assert.NotEqual("guildwar_error_cantattack", said.DialogMessage.text);
			GameSession.Click(said.ConfirmButton);
			// Confirming the refusal closes only that dialog; the territory stays open beneath it.
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == territory, 5f));
			CloseWar();
		}

		[Fact]
		public void AMemberDefendsTheirGuildsNodeAndTakesTheTeamOffFromTheirDefenses()
		{
			OpenWar();
			// The node is read from the server so that its banners per tick and, later, its
			// controller can be checked against the live object.
			RxGuildWar_Node node = ServerWar().war.territories.Single(t => t.territoryID == "home_1").nodes[0];
			// The client's key for the player, compared below with the key the server records as
			// the node's controller.
			RxGukey me = ClientAccountData.LocalPlayer.RumplayerGukey;

			// The guild's own undefended node says what defending it earns; its defense button opens the
			// launch screen (no attack order to pick), where the player's saved team is sent to defend it.
			GuildWarTerritoryDialog territory = OpenTerritory("home_1");
			GuildWarNodeContentCell cell = NodeCells(territory)[0];
			// The undefended text has the node's banners per tick filled in; the next line makes
			// sure a real string was found and not just its key.
			Assert.Equal(GameDataManager.getLocalizedString("guildwar_node_banner_undefended", node.bannersPerTick), cell.bannerDefenseText.text);
			Assert.NotEqual("guildwar_node_banner_undefended", cell.bannerDefenseText.text);
			Assert.True(GameSession.RunUntil(() => cell.defenseButton.gameObject.activeSelf && cell.defenseButton.interactable, 5f));
			GameSession.Click(cell.defenseButton);
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "MissionLaunch", 10f), "the launch screen did not open");
			Assets.Scripts.Game.MissionLaunch.MissionLaunchScreenController launch = (Assets.Scripts.Game.MissionLaunch.MissionLaunchScreenController)ScreenDirector.Director.currentScreen;
			// A defense has no attack order, so both the panel and its change button stay hidden.
			Assert.False(launch.attackOrderPanel.activeSelf);
			Assert.False(launch.changeAttackOrderButton.gameObject.activeInHierarchy);
			PickSavedTeam(launch);
			GameSession.Click(launch.transform.Find("confirmButton").GetComponent<Button>());
			// Waits both for the return to the war screen and for the client's own war model to
			// show the player holding the node, so the client has taken in the server's update.
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "GuildWar2" && ClientAccountData.LocalPlayer.guildWarManager.guildWar.getNodeByID(node.nodeID).controllingPlayerID == me, 10f), "the node is not defended");
			List<RxGukey> team;
			lock (GameSession.Server.Player)
			{
				Assert.Equal(me, node.controllingPlayerID);
				// Copied under the lock so the team is read while the server is not changing it.
				team = new List<RxGukey>(node.controllingTeamIDs);
			}
			Assert.NotEmpty(team);
			// Each defending id must be one of the player's heroes on the server.
			Assert.All(team, id => Assert.NotNull(GameSession.Server.Player.Hero(id)));
			// Closes dialogs from the top down; waiting for the top to change before the next
			// click keeps the same dialog from being clicked twice.
			while (ScreenDirector.Director.currentDialog != null)
			{
				ScreenDialogController top = ScreenDirector.Director.currentDialog;
				GameSession.Click(top.transform.Find("CloseButton").GetComponent<Button>());
				Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog != top, 5f));
			}

			// The teams button lists the player's defense; its remove button takes the team off.
			GameSession.Click(ScreenDirector.Director.currentScreen.transform.Find("TeamsButton").GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is GuildWarTeamManagerDialog, 10f), "the defenses did not open");
			GuildWarTeamManagerDialog defenses = (GuildWarTeamManagerDialog)ScreenDirector.Director.currentDialog;
			// The wrapper reads the dialog's private list anew on each access, so the waits below
			// see rows added and removed.
			ScrollViewList list = new ScrollViewList(defenses);
			Assert.True(GameSession.RunUntil(() => list.Cells.Count == 1, 5f));
			GuildWarTeamManagerContentCell row = list.Cells[0];
			Assert.Equal(ClientAccountData.LocalPlayer.guildWarManager.guildWar.getNameForTerritory("home_1"), row.territoryNameText.text);
			// The remove button is only clicked once it is interactable and the team's portraits
			// have shown.
			Assert.True(GameSession.RunUntil(() => row.characterPortraits[0].gameObject.activeSelf && row.removeTeamButton.interactable, 5f));
			GameSession.Click(row.removeTeamButton);
			Assert.True(GameSession.RunUntil(() => list.Cells.Count == 0, 10f), "the defense is still listed");
			lock (GameSession.Server.Player)
			{
				// Removing the team clears the node on the server: no controller and an empty team
				// list.
				Assert.Equal(default(RxGukey), node.controllingPlayerID);
				Assert.Empty(node.controllingTeamIDs);
			}
			CloseWar();
		}

		[Fact]
		public void AMemberTakesANeutralNodeForGuildWarEnergyAndClaimsItsBanners()
		{
			OpenWar();
			PlayerState server = GameSession.Server.Player;
			RxGuildWar_RefreshStateMessage war = ServerWar();
			// The center's first node is attacked; the test expects it neutral and next to the
			// guild's home.
			RxGuildWar_Node node = war.war.territories.Single(t => t.territoryID == "center").nodes[0];
			RxGukey mine = ClientAccountData.LocalPlayer.guildData.guildID;
			long energy;
			int score;
			lock (server)
			{
				energy = server.GetCurrency("guild_war_energy");
				// Energy and score are read together under one lock as the base values for every
				// check after the fight.
				score = war.war.guilds.Single(g => g.guildID == mine).score;
			}

			// The center, next to the guild's home, is attacked from its first node's battle button (no attack
			// order to pick).
			GuildWarTerritoryDialog territory = OpenTerritory("center");
			GuildWarNodeContentCell cell = NodeCells(territory)[0];
			// The battle button is only clicked once the node's enemies show, so the mission is
			// known before launching.
			Assert.True(GameSession.RunUntil(() => cell.battleButton.interactable && cell.characterPortraits[0].gameObject.activeSelf, 10f), "the node's enemies did not show");
			GameSession.Click(cell.battleButton);
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "MissionLaunch", 10f), "the launch screen did not open");
			Assets.Scripts.Game.MissionLaunch.MissionLaunchScreenController launch = (Assets.Scripts.Game.MissionLaunch.MissionLaunchScreenController)ScreenDirector.Director.currentScreen;
			Assert.False(launch.attackOrderPanel.activeSelf);
			Assert.False(launch.changeAttackOrderButton.gameObject.activeInHierarchy);
			PickSavedTeam(launch);
			GameSession.Click(launch.transform.Find("confirmButton").GetComponent<Button>());
			// Combat may take longer to load than other screens, hence the longer wait.
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "Combat", 20f), "the battle did not start; the screen is " + GameSession.CurrentScreen);
			// The node's energy cost is charged when the battle starts, before any fight: for
			// example 10 energy and a cost of 2 leave 8.
			lock (server) Assert.Equal(energy - node.energyCost, server.GetCurrency("guild_war_energy"));
			Fight();
			RewardDialogController result = (RewardDialogController)ScreenDirector.Director.currentDialog;
			EngineLoop.Frame();
			// Tapping the reward panel dismisses the result and starts the return to the war
			// screen, which can take up to a minute.
			GameSession.Click(result.rewardPanel.GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "GuildWar2" && !(ScreenDirector.Director.currentDialog is RewardDialogController), 60f), "the game did not go back to the war; the screen is " + GameSession.CurrentScreen);

			// Won: the node is the guild's, the guild scored the win, and the node's banner waits for the player.
			lock (server)
			{
				Assert.Equal(mine, node.controllingGuildID);
				// The win adds exactly four to the guild's score in this setup.
				Assert.Equal(score + 4, war.war.guilds.Single(g => g.guildID == mine).score);
				// Single requires one unclaimed entry for the player, holding one tick's banners.
				Assert.Equal(node.bannersPerTick, node.unclaimedBanners.Single(b => b.playerID == server.Gukey).banners);
			}
			Assert.True(GameSession.RunUntil(() => ClientAccountData.LocalPlayer.guildWarManager.guildWar.getNodeByID(node.nodeID).controllingGuildID == mine, 10f));
			// The client's energy must match the server's charged value, so the client heard of
			// the charge.
			Assert.Equal(energy - node.energyCost, ClientAccountData.LocalPlayer.currency.getCurrency("guild_war_energy"));

			// The territory's claim button turns the banner into the guild's score.
			while (ScreenDirector.Director.currentDialog != null && !(ScreenDirector.Director.currentDialog is GuildWarTerritoryDialog))
			{
				ScreenDialogController top = ScreenDirector.Director.currentDialog;
				GameSession.Click(top.transform.Find("CloseButton").GetComponent<Button>());
				Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog != top, 5f));
			}
			territory = ScreenDirector.Director.currentDialog as GuildWarTerritoryDialog ?? OpenTerritory("center");
			GameSession.Click(territory.transform.Find("ClaimButton").GetComponent<Button>());
			// Claiming empties the node's unclaimed list on the server.
			Assert.True(GameSession.RunUntil(() => { lock (server) return node.unclaimedBanners.Count == 0; }, 10f), "the banner was not claimed");
			// The claimed banners add to the score after the win: for example score 10, the win's
			// 4 and 3 banners per tick give 17.
			lock (server) Assert.Equal(score + 4 + node.bannersPerTick, war.war.guilds.Single(g => g.guildID == mine).score);
			CloseWar();
		}

		[Fact]
		public void WithoutGuildWarEnergyTheServerRefusesTheAttack()
		{
			OpenWar();
			PlayerState server = GameSession.Server.Player;
			// The server's energy ran out (spent elsewhere); the game still shows what it last heard.
			long energy;
			lock (server)
			{
				energy = server.GetCurrency("guild_war_energy");
				// Subtracting the whole balance sets the server's energy to zero while the client
				// keeps its last known amount.
				server.AlterCurrency("guild_war_energy", -energy);
			}
			try
			{
				GuildWarTerritoryDialog territory = OpenTerritory("center");
				// The first node whose battle button shows is used, whichever it is.
				GuildWarNodeContentCell cell = NodeCells(territory).First(c => c.battleButton.gameObject.activeSelf);
				Assert.True(GameSession.RunUntil(() => cell.battleButton.interactable && cell.characterPortraits[0].gameObject.activeSelf, 10f));
				GameSession.Click(cell.battleButton);
				Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "MissionLaunch", 10f), "the launch screen did not open");
				Assets.Scripts.Game.MissionLaunch.MissionLaunchScreenController launch = (Assets.Scripts.Game.MissionLaunch.MissionLaunchScreenController)ScreenDirector.Director.currentScreen;
				PickSavedTeam(launch);
				GameSession.Click(launch.transform.Find("confirmButton").GetComponent<Button>());
				// With no dialog to wait above, the error dialog may sit straight on the launch
				// screen.
				BasicDialogController error = GuildManageTests.WaitForDialog(null);
				Assert.Equal(GameDataManager.getLocalizedString("error_not_enough_guild_war_energy"), error.DialogMessage.text);
				// The refusal leaves the player on the launch screen with no mission instance, so
				// no battle began.
				Assert.Equal("MissionLaunch", GameSession.CurrentScreen);
				Assert.Null(MissionInstanceVisualizer.currentInstance);
				GameSession.Click(error.ConfirmButton);
				EngineLoop.Frame();
				// After the error is dismissed and a frame has passed, back returns to the war
				// screen.
				GameSession.PressBack();
				Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "GuildWar2", 10f));
				CloseWar();
			}
			finally
			{
				// Adds the difference back: for example 5 before and 0 now adds 5, whatever the
				// balance is at this point.
				lock (server) server.AlterCurrency("guild_war_energy", energy - server.GetCurrency("guild_war_energy"));
			}
		}

		static void Fight()
		{
			MissionManager missions = ClientAccountData.LocalPlayer.MissionManager;
			// The mission manager's default autoplay state and speed are saved so the finally
			// block can restore them after the fastest autoplay, even if the fight fails.
			BaseMissionData.AutoplayState chosenAutoplay = missions.DefaultAutoplayState;
			BaseMissionData.AutoplaySpeedSettings chosenSpeed = MissionManager.defaultAutoplaySpeed;
			try
			{
				MissionInstance mission = MissionInstanceVisualizer.currentInstance.getMissionInstance();
				Autoplay.Fastest(MissionInstanceVisualizer.currentInstance.autoplayHUD, mission);
				// A whole battle on autoplay may take up to four minutes before the reward dialog
				// shows.
				Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is RewardDialogController, 240f), "no result screen; the screen is " + GameSession.CurrentScreen);
			}
			finally
			{
				missions.DefaultAutoplayState = chosenAutoplay;
				MissionManager.defaultAutoplaySpeed = chosenSpeed;
			}
		}

		[Fact]
		public void AMemberReadsTheWarsToastsClaimsTheirBannersAndSeesTheirDefensesReplays()
		{
			GuildWarScreenController screen = OpenWar();
			PlayerState server = GameSession.Server.Player;
			RxGuildWar_RefreshStateMessage war = ServerWar();
			RxGukey mine = ClientAccountData.LocalPlayer.guildData.guildID;
			RxGuildWar_Node held, defended;
			int score;
			// A fresh random id, so this test's defense event cannot clash with any other.
			RxGukey messageID = RxGukey.NewRandom();
			lock (server)
			{
				// The second and third nodes of the guild's home: one holds the inserted banners,
				// the other is defended by the player.
				held = war.war.territories.Single(t => t.territoryID == "home_1").nodes[1];
				defended = war.war.territories.Single(t => t.territoryID == "home_1").nodes[2];
				score = war.war.guilds.Single(g => g.guildID == mine).score;
				// Meanwhile, Aria attacked the player's guild's node and lost, and the node held earned the player a banner.
				war.events.Add(new RxGuildWar_DefenseEvent { messageID = messageID, nodeID = held.nodeID, timestamp = System.DateTime.UtcNow, attackerReplayID = RxGukey.NewRandom(), attackerAccountID = new RxGukey("e1000000000000000000000000000001"), defenseSuccess = true });
				// Two unclaimed banners for the player on the node that held; the score check
				// below expects exactly these two.
				held.unclaimedBanners.Add(new RxGuildWar_Node_UnclaimedBanners { playerID = server.Gukey, banners = 2 });
			}

			// Setting a defense brings the war's news: a toast of the defense and one of the banners.
			GuildWarTerritoryDialog territory = OpenTerritory("home_1");
			// The third cell, in sibling order, is the node the player defends.
			GuildWarNodeContentCell cell = NodeCells(territory)[2];
			Assert.True(GameSession.RunUntil(() => cell.defenseButton.gameObject.activeSelf && cell.defenseButton.interactable, 5f));
			GameSession.Click(cell.defenseButton);
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "MissionLaunch", 10f), "the launch screen did not open");
			Assets.Scripts.Game.MissionLaunch.MissionLaunchScreenController launch = (Assets.Scripts.Game.MissionLaunch.MissionLaunchScreenController)ScreenDirector.Director.currentScreen;
			PickSavedTeam(launch);
			GameSession.Click(launch.transform.Find("confirmButton").GetComponent<Button>());
			// Coming back to the war screen after setting the defense brings both pieces of news,
			// one toast each.
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "GuildWar2" && Toasts(screen).Count == 2, 10f), "the toasts did not show");
			while (ScreenDirector.Director.currentDialog != null)
			{
				ScreenDialogController top = ScreenDirector.Director.currentDialog;
				GameSession.Click(top.transform.Find("CloseButton").GetComponent<Button>());
				Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog != top, 5f));
			}

			// The defense replays button lists the defense.
			GameSession.Click(screen.ReplaysButton.GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is Assets.Scripts.Game.Replay.ReplayListDialogController, 10f), "the defense replays did not open");
			Assets.Scripts.Game.Replay.ReplayListDialogController replays = (Assets.Scripts.Game.Replay.ReplayListDialogController)ScreenDirector.Director.currentDialog;
			Assert.True(GameSession.RunUntil(() => replays.scrollView.GetCells() != null && replays.scrollView.GetCells().Count(c => c.gameObject.activeSelf) >= 1, 5f), "the defense is not listed");
			// A tap beside the replay list closes it.
			GameSession.TapBesideDialog();
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == null, 5f));

			// A tap on each toast: the defense message is read (gone on the server), the banners claimed.
			while (Toasts(screen).Count > 0)
			{
				int left = Toasts(screen).Count;
				GameSession.Click(Toasts(screen)[0]);
				Assert.True(GameSession.RunUntil(() => Toasts(screen).Count < left, 5f));
			}
			// Reading the defense toast removes the event on the server, and the banner toast
			// claims the banners.
			Assert.True(GameSession.RunUntil(() => { lock (server) return war.events.Count == 0 && held.unclaimedBanners.Count == 0; }, 10f), "the toasts were not cleared on the server");
			// The two claimed banners raise the guild's score by two.
			lock (server) Assert.Equal(score + 2, war.war.guilds.Single(g => g.guildID == mine).score);

			// The defense set is taken off again from the player's defenses.
			GameSession.Click(screen.transform.Find("TeamsButton").GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is GuildWarTeamManagerDialog, 10f));
			ScrollViewList list = new ScrollViewList((GuildWarTeamManagerDialog)ScreenDirector.Director.currentDialog);
			Assert.True(GameSession.RunUntil(() => list.Cells.Count == 1 && list.Cells[0].removeTeamButton.interactable, 5f));
			GameSession.Click(list.Cells[0].removeTeamButton);
			Assert.True(GameSession.RunUntil(() => list.Cells.Count == 0, 10f));
			CloseWar();
		}

		[Fact]
		public void AWarInItsLastPhaseOpensWithItsEnd()
		{
			// Joining directly, not through OpenWar, so the war's times can be changed between two
			// visits.
			GuildContributionTests.JoinGuildNamed("Emberfall");
			GameSession.Click(ScreenDirector.Director.currentScreen.transform.Find("BackButton").GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == Program.WorldMapScreenKey, 10f));
			// The war, once opened, is known to the server; then its day all but passes.
			RxGuildWar_RefreshStateMessage war;
			System.DateTime start, end;
			// The first visit makes the server hold the guild's war, which ServerWar then looks
			// up.
			GameSession.Click(GameObject.Find("WorldMapBoard").GetComponent<WorldMapBoard>().guildWarController.GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "GuildWar2", 10f));
			war = ServerWar();
			GameSession.Click(ScreenDirector.Director.currentScreen.transform.Find("BackButton").GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == Program.WorldMapScreenKey, 10f));
			lock (GameSession.Server.Player)
			{
				start = war.startTime;
				end = war.endTime;
				// The end is moved to half the post phase from now, with the start a day earlier:
				// a post phase of 60 minutes puts the end 30 minutes ahead, so the war opens in
				// its last phase.
				war.endTime = System.DateTime.UtcNow.AddMinutes(war.postTimeInMins / 2);
				war.startTime = war.endTime.AddDays(-1);
			}
			try
			{
				GameSession.Click(GameObject.Find("WorldMapBoard").GetComponent<WorldMapBoard>().guildWarController.GetComponent<Button>());
				Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "GuildWar2" && ScreenDirector.Director.currentDialog is GuildWarStartDialogController, 10f), "the war's end did not show");
				GuildWarStartDialogController ended = (GuildWarStartDialogController)ScreenDirector.Director.currentDialog;
				// The start dialog is reused for the war's end and tells the two apart by its
				// screen key.
				Assert.Equal("GuildWarEnd", ended.ScreenKey);
				// Every guild entry on the end dialog must turn on.
				Assert.True(GameSession.RunUntil(() => ended.guildInfos.All(g => g.gameObject.activeSelf), 5f));
				Assert.True(ClientAccountData.LocalPlayer.guildWarManager.guildWar.inPostPhase());
				CloseWar();
			}
			finally
			{
				lock (GameSession.Server.Player)
				{
					// Puts the war's real times back even if the checks above failed.
					war.startTime = start;
					war.endTime = end;
				}
			}
		}

		[Fact]
		public void ANeutralNodeShowsItsPoolEnemiesWithTheStarsAndRankOfItsLevel()
		{
			OpenWar();
			List<RxGuildWar_Node> nodes = ServerWar().war.territories.Single(t => t.territoryID == "center").nodes;
			// The last neutral node of the center, found by a default controlling guild.
			RxGuildWar_Node node = nodes.Last(n => n.controllingGuildID == default(RxGukey));
			var level = GameDataManager.nodeLevelsData[node.nodeLevel];
			// The level's enemy stars and rank, with 1 where the level gives none, are what every
			// enemy must show.
			int stars = Assets.Scripts.Core_Library.Extensions.GenericDictionaryExtensions.GetIntWithDefault(level, "enemyStars", 1);
			int rank = Assets.Scripts.Core_Library.Extensions.GenericDictionaryExtensions.GetIntWithDefault(level, "enemyRank", 1);

			// The node's mission draws its enemies from its pool, whose tag gives them the stars and rank of the node's level.
			GuildWarTerritoryDialog territory = OpenTerritory("center");
			// The cell index is the node's index in the server's list, so cells in sibling order
			// must follow that list.
			GuildWarNodeContentCell cell = NodeCells(territory)[nodes.IndexOf(node)];
			Assert.True(GameSession.RunUntil(() => cell.characterPortraits[0].gameObject.activeSelf, 10f), "the node's enemies did not show");
			List<Character> enemies = cell.characterPortraits.Where(p => p.gameObject.activeSelf).Select(p => p.character).ToList();
			// The node's mission shows exactly three enemy portraits.
			Assert.Equal(3, enemies.Count);
			Assert.All(enemies, e => Assert.Equal(stars, e.stars));
			Assert.All(enemies, e => Assert.Equal(rank, e.rank));
			CloseWar();
		}

		/// <summary>The war screen's toasts.</summary>
		static List<Assets.Scripts.Core_Library.UI_Elements.ScrollViewContentCell> Toasts(GuildWarScreenController screen)
		{
			// Only cells whose game objects are active count, as with the other lists.
			return GuildManageTests.Cells<Assets.Scripts.Core_Library.UI_Elements.ScrollViewContentCell>(screen.toastScrollView.scrollView);
		}

		/// <summary>The rows of the defenses dialog (its list is not public).</summary>
		class ScrollViewList
		{
			readonly Assets.Scripts.Core_Library.UI_Elements.ScrollViewContentController m_list;
			public ScrollViewList(GuildWarTeamManagerDialog dialog)
			{
				// Reads the dialog's non-public "scrollView" field by reflection; the lookup fails
				// at once if the field is renamed.
				m_list = (Assets.Scripts.Core_Library.UI_Elements.ScrollViewContentController)typeof(GuildWarTeamManagerDialog).GetField("scrollView", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(dialog);
			}
			/// <summary>
			/// Read anew on each access, so a wait sees the current rows.
			/// </summary>
			public List<GuildWarTeamManagerContentCell> Cells { get { return GuildManageTests.Cells<GuildWarTeamManagerContentCell>(m_list); } }
		}

		/// <summary>The launch screen's saved team.</summary>
		static void PickSavedTeam(Assets.Scripts.Game.MissionLaunch.MissionLaunchScreenController launch)
		{
			TeamChooser teams = launch.GetComponentInChildren<TeamChooser>();
			// The player has exactly one saved team; the first cell of the list is it.
			Assert.True(GameSession.RunUntil(() => teams.scrollView.GetCells() != null && teams.scrollView.GetCells().Count == 1, 10f), "the saved team is not listed");
			GameSession.Click(teams.scrollView.GetCells().First.Value.button);
		}

		/// <summary>Joins Emberfall and opens the guild war screen from the world map's guild war place.</summary>
		internal static GuildWarScreenController OpenWar()
		{
			GuildContributionTests.JoinGuildNamed("Emberfall");
			GameSession.Click(ScreenDirector.Director.currentScreen.transform.Find("BackButton").GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == Program.WorldMapScreenKey, 10f));
			GameSession.Click(GameObject.Find("WorldMapBoard").GetComponent<WorldMapBoard>().guildWarController.GetComponent<Button>());
			// Also waits for the client's war model, since the screen can show before the war has
			// loaded.
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "GuildWar2" && ClientAccountData.LocalPlayer.guildWarManager.guildWar != null, 10f), "the guild war screen did not open");
			return (GuildWarScreenController)ScreenDirector.Director.currentScreen;
		}

		internal static RxGuildWar_RefreshStateMessage ServerWar()
		{
			// The server keys its wars by the guild's id as a string; the live message is
			// returned, so callers lock before changing it.
			lock (GameSession.Server.Player) return GameSession.Server.Player.guildWars[GameSession.Server.Player.Guild().guildID.ToString()];
		}

		/// <summary>A tap on the territory on the board opens it with its nodes.</summary>
		internal static GuildWarTerritoryDialog OpenTerritory(string territoryID)
		{
			GuildWarTerritoryObject place = null;
			// The board is ready once the territory's object exists under the board and shows the
			// name the client's war model gives it.
			Assert.True(GameSession.RunUntil(() => (place = GameObject.Find("GuildWarBoard2/" + territoryID)?.GetComponent<GuildWarTerritoryObject>()) != null && place.nameText.text == ClientAccountData.LocalPlayer.guildWarManager.guildWar.getNameForTerritory(territoryID), 10f), "the board did not show");
			GameSession.Click(place.GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is GuildWarTerritoryDialog, 10f), "the territory did not open");
			GuildWarTerritoryDialog territory = (GuildWarTerritoryDialog)ScreenDirector.Director.currentDialog;
			// Every territory is expected to hold three nodes; callers index the cells on that
			// basis.
			Assert.True(GameSession.RunUntil(() => NodeCells(territory).Count == 3, 10f));
			return territory;
		}

		internal static List<GuildWarNodeContentCell> NodeCells(GuildWarTerritoryDialog territory)
		{
			// Sorted by sibling index so that list positions match the on-screen order of the
			// nodes.
			return GuildManageTests.Cells<GuildWarNodeContentCell>(territory.territoryPanel.scrollView).OrderBy(c => c.transform.GetSiblingIndex()).ToList();
		}

		/// <summary>Closes the dialogs, leaves the war screen and the guild; back on the world map.</summary>
		internal static void CloseWar()
		{
			// Dialogs are closed top down before the back button can reach the war screen.
			while (ScreenDirector.Director.currentDialog != null)
			{
				ScreenDialogController top = ScreenDirector.Director.currentDialog;
				GameSession.Click(top.transform.Find("CloseButton").GetComponent<Button>());
				Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog != top, 5f));
			}
			GameSession.Click(ScreenDirector.Director.currentScreen.transform.Find("BackButton").GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == Program.WorldMapScreenKey, 10f));
			// LeaveGuild starts from the guild's hall, so the hall is opened first; afterwards the
			// player is back on the world map without a guild.
			GuildTests.OpenHall();
			GuildTests.LeaveGuild();
		}
	}
}
