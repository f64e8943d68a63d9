// The one player the server stand-in keeps, in the game's own message classes, seeded from player.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Messages.account;
using Messages.@base;
using Messages.building;
using Messages.copyserverdata;
using Messages.currency;
using Messages.dailyloginrewards;
using Messages.equipment;
using Messages.friends;
using Messages.guild;
using Messages.hero;
using Messages.inventory;
using Messages.item;
using Messages.multiplayer;
using Messages.permissions;
using Messages.quest;
using Messages.store;
using Messages.timeddialogs;
using Messages.voucher;
using Messages.worldmap;

namespace GameServer
{
	public sealed class PlayerState
	{
		// Launch: who the player is and the token the game connection checks.
		public string playerGukey;
		public string accessToken;
		public string registeredEmail;
		public DateTime dateCreated;
		public string country;
		public string region;

		public RxAccount_AccountLoginData account;
		public RxPermissions_PermissionsData permissions;
		public List<RxCurrency_Pair> currencies;
		public List<RxItem_BuildingItem> buildings;
		public List<Messages.battleship.RxItem_BattleshipItem> battleships;
		public List<RxItem_HeroItem> heroes;
		public List<RxTeam_TeamData> teams;
		public List<RxItem_EquipmentItem> equipment;
		public List<RxItem_JewelItem> jewels;
		public RxWorldMap_WorldMap worldMap;
		public RxQuest_QuestInstanceStatusMessage quests;
		// The tutorials the game reported started and finished, by script name, in the order reported.
		public List<string> startedTutorials;
		public List<string> finishedTutorials;
		// The login calendars: which one the player is on and how many of its days were granted.
		public RxDailyLoginRewards_UpdateMessage dailyLoginRewards;
		// The timed dialogs scheduled for the player, with how often and when each was last shown.
		public List<RxTimedDialogs_DialogData> timedDialogs;
		// The operators' standing system message, one text per locale (empty: none).
		public List<RxTextProperty> systemMessages;
		public List<RxAccount_Perk> perks;
		public RxInventory_InventoryData inventory;
		public string representativeHeroID;
		public List<string> unseenHeroes;
		public List<RxStore_OfferItem> offers;
		public List<RxStore_ShopLayout> shopLayouts;
		public List<RxItem_VoucherItem> vouchers;
		public List<RxGukey> ignoreList;
		public int maxNumFriends;
		public int maxHeroUsage;
		public Messages.tournament.RxTournamentStatusMessage tournaments;
		public Messages.pathoftheancients.RxPathOfTheAncients_PlayerData pathOfTheAncients;
		// The player's vote on each hero rated (the hero's key and its rating), and the votes of all
		// players on each hero, keyed "heroKey/rating".
		public List<RxTextProperty> heroRatings;
		public List<RxProperty> heroRatingCounts;

		// The other players the server knows (their summaries and shared heroes) and, by their player
		// ids, the player's friends, the players who invited the player and those the player invited.
		public List<RxFriends_FriendInfo> players;
		public List<string> friends;
		public List<string> receivedInvitations;
		public List<string> sentInvitations;

		// The guilds the server knows, their members among the players above; the player is in the
		// one whose members name the player. A guild the player founds takes guildMaxMembers.
		public List<RxGuild> guilds;
		public int guildMaxMembers;
		// The requests to join closed guilds, the player's and other players'.
		public List<RxGuildRequest> guildRequests;

		// The multiplayer session the player is in, or null (a property: the data file's blank messages
		// are fields).
		public RxMultiplayer_State coopSession { get; set; }

		// The guild wars the player's guilds are in, by guild id (properties, kept in memory only).
		public Dictionary<string, Messages.guildwar.RxGuildWar_RefreshStateMessage> guildWars { get; } = new Dictionary<string, Messages.guildwar.RxGuildWar_RefreshStateMessage>();
		// The player's pvp teams by their type (the guild's friendly duel team, ...), kept in memory only.
		public Dictionary<Messages.pvp.RxPVP_TeamType, List<RxGukey>> pvpTeams { get; } = new Dictionary<Messages.pvp.RxPVP_TeamType, List<RxGukey>>();
		// The co-op sessions other players lead and the player may join (open rooms), by their leaders.
		public List<RxMultiplayer_State> openCoopSessions { get; set; } = new List<RxMultiplayer_State>();

		// The server's own tables that the client copies at login (CopyCSV).
		public List<RxTimeSpanData> timeSpans;

		// Friends' search, gifts and referrals: whether other players' searches find the player (and in which
		// language), whether the launch reply allows gifts, the friends gifted since the last daily reset, who
		// referred the player and whom the player referred (player ids), the referral rewards claimed, and the
		// addresses the player's referral e-mails went to.
		public bool friendSearchEnabled;
		public string friendSearchLocale;
		public bool allowFriendGifting;
		public DateTime lastGiftRollover;
		public List<string> giftsRecipientsForDay;
		public string referredBy;
		public List<string> referrals;
		public List<RxFriendsReferral_RewardStatus> referralRewardsClaimed;
		public List<string> referralEmails;

		// The data file the player was read from (a reset account starts from it again).
		public string dataFile;

		/// <summary>Reads the player from a data file: a JSON object naming the fields above.</summary>
		public static PlayerState Load(string file)
		{
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
			{
				PlayerState player = (PlayerState)DataBinder.Read(doc.RootElement, typeof(PlayerState));
				player.dataFile = file;
				return player;
			}
		}

		public RxGukey Gukey { get { return new RxGukey(playerGukey); } }

		public long GetCurrency(string key)
		{
			RxCurrency_Pair pair = currencies.FirstOrDefault(p => p.currencyKey == key);
			return pair == null ? 0 : pair.currencyAmount;
		}

		/// <summary>Adds (or, with a negative amount, takes) currency; false if the player cannot pay.</summary>
		public bool AlterCurrency(string key, long amount)
		{
			RxCurrency_Pair pair = currencies.FirstOrDefault(p => p.currencyKey == key);
			if (pair == null)
			{
				pair = new RxCurrency_Pair { currencyKey = key, currencyAmount = 0 };
				currencies.Add(pair);
			}
			if (pair.currencyAmount + amount < 0) return false;
			pair.currencyAmount += amount;
			return true;
		}

		/// <summary>Whether the player holds every amount of <paramref name="price"/>.</summary>
		public bool CanAfford(IEnumerable<RxCurrency_Pair> price)
		{
			return price.All(p => GetCurrency(p.currencyKey) >= p.currencyAmount);
		}

		public void Pay(IEnumerable<RxCurrency_Pair> price)
		{
			foreach (RxCurrency_Pair p in price) AlterCurrency(p.currencyKey, -p.currencyAmount);
		}

		public RxCurrency_Data CurrencyData()
		{
			return new RxCurrency_Data { currencyPairs = currencies.Select(p => new RxCurrency_Pair { currencyKey = p.currencyKey, currencyAmount = p.currencyAmount }).ToList() };
		}

		public RxFriends_FriendInfo Player(string playerID) { return players.FirstOrDefault(p => p.accountSummary.playerID == playerID); }

		/// <summary>The player's guild, or null.</summary>
		public RxGuild Guild() { return guilds.FirstOrDefault(g => g.members.Any(m => m.playerID == playerGukey)); }

		/// <summary>The player's own summary, as other players see it.</summary>
		public RxAccount_PlayerSummary Summary()
		{
			return new RxAccount_PlayerSummary
			{
				playerID = playerGukey,
				accountName = account.accountName,
				accountEmblemID = account.accountEmblemID,
				lastGuildID = "",
				accountXP = account.accountXp,
				vipXP = account.accountVIPXp,
				lastSessionStartDate = DateTime.UtcNow,
				representativeHeroID = representativeHeroID ?? ""
			};
		}

		public RxItem_HeroItem Hero(RxGukey id) { return heroes.FirstOrDefault(h => h.uniqueID == id); }
		public RxItem_EquipmentItem Equipment(RxGukey id) { return equipment.FirstOrDefault(e => e.uniqueID == id); }
		public RxItem_JewelItem Jewel(RxGukey id) { return jewels.FirstOrDefault(j => j.uniqueID == id); }
	}
}
