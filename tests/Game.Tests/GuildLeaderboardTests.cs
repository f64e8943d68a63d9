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
			// Each scores what the server holds of the guild coins the tab watches: the player their own, the
			// other members none (the server holds no currency of theirs).
			long coins;
			lock (GameSession.Server.Player) coins = GameSession.Server.Player.GetCurrency("guild_currency");
			string myID = ClientAccountData.LocalPlayer.RumplayerGukey.ToString();
			Assert.True(GameSession.RunUntil(() => GuildManageTests.Cells<GuildLeaderboardContentCell>(screen.scrollViewContentController).All(r => r.scoreText.text == GameDataManager.getLocalizedString("guild_leaderboard_points_value", r._playerID == myID ? coins : 0)), 10f),
				"the members' scores are not the server's " + coins + ": " + string.Join(", ", GuildManageTests.Cells<GuildLeaderboardContentCell>(screen.scrollViewContentController).Select(r => r._playerID + "/" + r.playerInfoPanel.playerNameText.text + " " + r.scoreText.text)));

			// The temple tab ranks them too, with no points: the server holds no temple points.
			GameSession.Click(screen.tabGroup.tabButtonList[1]);
			Assert.True(GameSession.RunUntil(() => screen.descriptionText.text == "Temple progress", 5f));
			Assert.True(GameSession.RunUntil(() => GuildManageTests.Cells<GuildLeaderboardContentCell>(screen.scrollViewContentController).Count == members, 10f));
			Assert.True(GameSession.RunUntil(() => GuildManageTests.Cells<GuildLeaderboardContentCell>(screen.scrollViewContentController).All(r => r.scoreText.text == GameDataManager.getLocalizedString("guild_leaderboard_points_value", 0)), 10f), "the members have temple points");

			GameSession.Click(screen.transform.Find("BackButton").GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "GuildMain", 10f));
			GuildTests.LeaveGuild();
		}

		[Fact]
		public void TheGuildsBoardHasItsGuildsListedWhenItsRanksAreReportedLoaded()
		{
			GameSession.Start();
			int guilds;
			lock (GameSession.Server.Player) guilds = GameSession.Server.Player.guilds.Count;
			LeaderboardDataSource board = new LeaderboardDataSource("global_guild_leaderboard_conquest");
			int listed = -1;
			board.RanksLoaded.AddListener(() => listed = board.entityFocusedRanks.Count);
			board.load();
			Assert.True(GameSession.RunUntil(() => listed != -1, 10f), "the ranks were not reported loaded");
			Assert.Equal(guilds, listed);
		}

		[Fact]
		public void AGuildTempleMessageInTheChatOpensTheGuildsTempleRewards()
		{
			GuildTests.JoinSuggestedGuild();
			ChatManager chat = ClientAccountData.LocalPlayer.ChatManager;
			Assert.True(GameSession.RunUntil(() => chat.GetChatRoomForChatChannel(ChatManager.ChatChannel.Guild) != null && chat.GetChatRoomForChatChannel(ChatManager.ChatChannel.Guild).CanSendMessages, 10f));
			// A battle's temple points passed the guild's first threshold, which the game tells the guild's chat.
			ChatSpecialEvent threshold = ChatSpecialEvent.FactorySpecialEventForGuildConquestThreshold(ClientAccountData.LocalPlayer.AccountName, ClientAccountData.LocalPlayer.RumplayerGukey.ToString(), 1);
			chat.SendSpecialEventToGuildChat(threshold);

			GameSession.Click(ScreenDirector.Director.currentScreen.GetComponentInChildren<Assets.Scripts.Core_Library.UI_Elements.MainHUDController>(true).chatHudButton);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is ChatDialogController, 10f), "the chat did not open");
			ChatDialogController dialog = (ChatDialogController)ScreenDirector.Director.currentDialog;
			GameSession.Click(dialog._tabButtonGroup.tabButtonList[1]);
			// (The guild's room may replay older messages of other tests: the one sent here is looked for.)
			string text = ChatSpecialEvent.FormattedTextForSpecialEventOfType(ChatSpecialEvent.SpecialEventType.GuildConquestThreshold, threshold.PlayerName, threshold.SpecialEventData);
			ChatMessageScrollViewCell message = null;
			Assert.True(GameSession.RunUntil(() => (message = dialog._guildChatScrollView.GetCells() == null ? null : dialog._guildChatScrollView.GetCells().OfType<ChatMessageScrollViewCell>().LastOrDefault(c => c.gameObject.activeSelf && c.messageText.text.Contains(text))) != null, 10f), "the guild's message is not listed");
			GameSession.Click(message);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is ViewGuildTempleLeaderboardDialog, 10f), "the temple rewards did not open");
			ViewGuildTempleLeaderboardDialog rewards = (ViewGuildTempleLeaderboardDialog)ScreenDirector.Director.currentDialog;
			Assert.True(GameSession.RunUntil(() => GuildManageTests.Cells<GuildTempleRewardContentCell>(rewards.rewardsScrollViewContentController).Count == 3, 10f), "the thresholds are not listed");
			Assert.True(GameSession.RunUntil(() => rewards.playerRankText.text.Length > 0 && rewards.guildPointsText.text.Length > 0, 10f));
			// The guild's points are the sum of its members' temple points, none held.
			Assert.Equal(GameDataManager.getLocalizedString("guild_conquest_points_prefix", 0), rewards.guildPointsText.text);

			GameSession.Click(rewards.transform.Find("CloseButton").GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == dialog, 5f));
			// The chat dialog opens on the tab it last showed: back to the global one, as the player found it.
			GameSession.Click(dialog._tabButtonGroup.tabButtonList[0]);
			GameSession.Click(dialog.transform.Find("CloseButton").GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == null, 5f));
			GuildTests.OpenHall();
			GuildTests.LeaveGuild();
		}
	}
}
