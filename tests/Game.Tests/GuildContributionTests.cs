using System.Linq;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;
using Assets.Scripts.Game.Combat;
using GameServer;
using Messages.guild;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Contributing to a guild from the hall's contribution building: the contribution's currency goes
	/// to the player and raises the guild's experience on the server; reaching a guild level pays its
	/// reward and shows the level-up dialog. The server ships Emberfall, open, 50 experience short of
	/// guild level 2.
	/// </summary>
	public class GuildContributionTests
	{
		[Fact]
		public void AMemberContributesAndTheGuildReachesItsNextLevel()
		{
			RxGuild guild = JoinGuildNamed("Emberfall");
			PlayerState server = GameSession.Server.Player;
			int xpBefore;
			long coinsBefore;
			lock (server)
			{
				xpBefore = server.Guild().xp;
				coinsBefore = server.GetCurrency("guild_currency");
			}
			Assert.Equal(1, GameDataManager.GuildLevelForXP(xpBefore));

			GameSession.Click(ScreenDirector.Director.currentScreen.transform.Find("ContributeButton").GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "ViewGuildContribution" && !ScreenDirector.Director.IsWaitingShieldActive, 10f), "the contribution screen did not open");
			ViewGuildContributionScreenController screen = (ViewGuildContributionScreenController)ScreenDirector.Director.currentScreen;
			Assert.Equal(guild.name, screen.guildNameText.text);
			Assert.Equal(GameDataManager.getLocalizedString("guild_contribute_free_title"), screen.contributeFree.titleText.text);
			// No offer is on sale: none shows a sale text.
			Assert.All(new[] { screen.contributeFree, screen.contributeGold, screen.contributeHonor }, c => Assert.False(c.saleText.gameObject.activeInHierarchy));
			// The next level's reward names itself only in its tooltip, while it is held.
			Assert.True(GameSession.RunUntil(() => screen.rewardPanels[0].gameObject.activeSelf, 5f), "the next level's reward is not shown");
			Assert.False(screen.rewardPanels[0].tooltipTapTarget.tooltipText.gameObject.activeInHierarchy);

			// Honor the player has none of: the game refuses before asking the server.
			Assert.True(GameSession.RunUntil(() => screen.contributeHonor.contributeButton.interactable, 5f));
			GameSession.Click(screen.contributeHonor.contributeButton);
			BasicDialogController refused = GuildManageTests.WaitForDialog(null);
			Assert.Equal(GameDataManager.getLocalizedString("guild_contribute_insufficient_currency"), refused.DialogMessage.text);
			GameSession.Click(refused.ConfirmButton);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == null, 5f));

			// The free contribution: its guild coins to the player, as much experience to the guild,
			// which reaches level 2 and pays that level's reward.
			GameSession.Click(screen.contributeFree.contributeButton);
			// The coins float up as the reward (the reward dialog closes itself); the level-up dialog stays.
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is GuildLevelUpDialogController, 10f), "no level-up showed");
			lock (server)
			{
				Assert.Equal(xpBefore + 100, server.Guild().xp);
				Assert.Equal(coinsBefore + 100 + 100, server.GetCurrency("guild_currency"));
			}
			Assert.Equal(xpBefore + 100, ClientAccountData.LocalPlayer.guildData.xp);
			Assert.True(GameSession.RunUntil(() => ClientAccountData.LocalPlayer.currency.getCurrency("guild_currency") == coinsBefore + 200, 5f));
			GuildLevelUpDialogController levelUp = ScreenDirector.Director.DialogsOnStack().OfType<GuildLevelUpDialogController>().First();
			Assert.Equal(GameDataManager.getLocalizedString("guild_level_up_dialog_message", guild.name, 2), levelUp.NewLevelTextTMP.text);
			Assert.Contains(levelUp.rewardItemsGroup.GetComponentsInChildren<RewardItemPanel>(), p => p.gameObject.activeInHierarchy);
			while (ScreenDirector.Director.currentDialog != null)
			{
				ScreenDialogController top = ScreenDirector.Director.currentDialog;
				GameSession.Click(top.transform.Find("ConfirmButton").GetComponent<Button>());
				Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog != top, 5f));
			}
			Assert.True(GameSession.RunUntil(() => screen.guildLevelText.text == GameDataManager.getLocalizedString("guild_contribute_level", 2), 5f));
			// The members' leaderboard (the guild's XP leaderboard the server keeps) ranks the player among them.
			Assert.True(GameSession.RunUntil(() => screen.membersDataSource.entityRank != null && screen.membersDataSource.entityRank.entityID == ClientAccountData.LocalPlayer.RumplayerGukey.ToString(), 10f));
			Assert.Equal(GameDataManager.getLocalizedString("guild_xp_leaderboard_player_rank", screen.membersDataSource.entityRank.rank), screen.playerRankText.text);

			GameSession.Click(screen.transform.Find("BackButton").GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "GuildMain", 10f));
			GuildTests.LeaveGuild();
		}

		/// <summary>Joins the open guild of that name from the guild search's suggestions and opens its hall.</summary>
		internal static RxGuild JoinGuildNamed(string name)
		{
			GameSession.Start();
			Assert.False(ClientAccountData.LocalPlayer.HasGuild);
			MainHUDController hud = ScreenDirector.Director.currentScreen.GetComponentInChildren<MainHUDController>(true);
			Assert.True(GameSession.RunUntil(() => hud.JoinGuildButton.gameObject.activeSelf, 5f));
			GameSession.Click(hud.JoinGuildButton);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is GuildSearchDialogController, 10f));
			GuildSearchDialogController search = (GuildSearchDialogController)ScreenDirector.Director.currentDialog;
			JoinGuildContentCell cell = null;
			Assert.True(GameSession.RunUntil(() => (cell = GuildManageTests.Cells<JoinGuildContentCell>(search.scrollView).FirstOrDefault(c => c.guildName.text == name)) != null, 10f), name + " is not suggested");
			GameSession.Click(cell.joinButton);
			Assert.True(GameSession.RunUntil(() => ClientAccountData.LocalPlayer.HasGuild && ScreenDirector.Director.currentDialog == null, 10f), "the player did not join");
			GuildTests.OpenHall();
			lock (GameSession.Server.Player) return GameSession.Server.Player.Guild();
		}
	}
}
