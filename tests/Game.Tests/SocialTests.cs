using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.Shared;
using Assets.Scripts.Logic;
using Example;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Friends beyond the list: the friend search the login turns on, gifts, removing several friends at once,
	/// the representative hero and a player's card. The server ships other players: Aria a friend, Bryn who
	/// has invited the player, Cole neither.
	/// </summary>
	public class SocialTests
	{
		[Fact]
		public void TheLoginPutsThePlayerInTheFriendSearchInTheGamesLanguage()
		{
			GameSession.Start();
			PlayerState server = GameSession.Server.Player;
			// The shipped player's friend list has room, so the game asked to be found.
			Assert.True(ClientAccountData.LocalPlayer.GetFriendsManager().GetNumFriends() < ClientAccountData.LocalPlayer.GetFriendsManager().GetMaxNumFriends());
			lock (server)
			{
				Assert.True(server.friendSearchEnabled);
				Assert.Equal(GameDataManager.GetCurrentLocale(), server.friendSearchLocale);
			}
		}
	}
}
