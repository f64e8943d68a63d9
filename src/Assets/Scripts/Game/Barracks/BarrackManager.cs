/*
 * Keeps one shared record of whose heroes the barracks is showing: the viewed player's key, that
 * player's account name and their hero list. ShowBarracks stores the key and fetches the heroes.
 * Fetching asks the player-data cache for the account name and the server for the hero list, and a
 * received response pushes the barracks screen. ResetHeroes returns the state to the local player,
 * and ViewingLocalPlayer lets screens decide whether edit features apply.
 */
using Assets.Scripts.Core_Library.Screen_Management;
using Engine.Network;
using System;
using System.Collections.Generic;
using Messages.account;
using Messages.hero;

namespace Assets.Scripts.Game.Barracks
{
    public class BarrackManager
    {
        /// <summary>
        /// Stays null until the player-data callback in GetAllHeroesFromUserGukey sets it;
        /// ResetHeroes clears it again.
        /// </summary>
        private string playerName;
        private RxGukey playerInView;
        private List<Character> heroes = new List<Character>();
        
		private static BarrackManager _instance;
        public static BarrackManager Instance
        {
            get
            {
                // Created on first access, which reads the local player's key, so
                // ClientAccountData.LocalPlayer has to be set before anything touches Instance.
                if (_instance == null)
                {
                    _instance = new BarrackManager();
                    _instance.playerInView = ClientAccountData.LocalPlayer.RumplayerGukey;
                }
                return _instance;
            }
        }

        public List<Character> GetHeroesInBarracks()
        {
            return this.heroes;
        }

        public string GetViewedPlayerName()
        {
            return this.playerName;
        }

        public RxGukey GetPlayerInViewGukey()
        {
            return this.playerInView;
        }

        public void ResetHeroes()
        {
            this.heroes.Clear();
            this.playerInView = ClientAccountData.LocalPlayer.RumplayerGukey;
            this.playerName = null;
        }
		
		// use before any code uses the 'edit' functions so that those
		// features are disabled when we're looking at a different player's heroes
		public bool ViewingLocalPlayer()
		{
			// A missing key is logged and treated as the local player, so edit features stay on
			// rather than being hidden.
			if ( RxExtensions.IsNull (playerInView) )
			{
				UnityEngine.Debug.LogError ("BarrackManager.ViewingLocalPlayer playerInView is null");
				return true;
			}
            return this.playerInView.Equals(ClientAccountData.LocalPlayer.RumplayerGukey);
		}

        public void ShowBarracks(RxGukey userGukey)
        {
            playerInView = userGukey;
            RequestPlayerHeroes(userGukey);
        }

        private void RequestPlayerHeroes(RxGukey userGukey)
        {
            // Clearing before reassigning also empties the list object that earlier callers of
            // GetHeroesInBarracks may still hold.
            heroes.Clear();
            heroes = GetAllHeroesFromUserGukey(userGukey);
        }
        public List<Character> GetAllHeroesFromUserGukey(RxGukey userGukey, bool showBarracksScreen = true, Action callback = null)
        {
            List<Character> heroesTemp = new List<Character>();

            GlobalDataCache.getPlayerData(new List<string> { userGukey.ToString() }, delegate (bool summarySuccess, List<RxAccount_PlayerSummary> list)
            {
                // Only the first summary's name is used; an empty list leaves playerName as it
                // was.
                if (list.Count > 0)
                {
                    this.playerName = list[0] != null ? list[0].accountName : null;
                }
            }, true, false);

            CommsManager.Instance.RequestServerResponse<RxHero_GetHeroListResponse>(
                new RxHero_GetHeroListRequest()
                {
                    playerGukey = userGukey
                },
                delegate (bool responseReceived, RxHero_GetHeroListResponse response)
                {
                    // Without a response nothing is added, no screen is pushed and the callback is
                    // not invoked.
                    if (responseReceived)
                    {

                        foreach (var platformHero in response.platformHeroes)
                        {
                            var heroTemp = GlobalDataCache.characterFromPlatformItem(platformHero, true);
                            // Items that do not convert to a character are skipped.
                            if (heroTemp != null)
                            {
                                heroesTemp.Add(heroTemp);
                            }
                        }
                        if (showBarracksScreen)
                        {
                            //Go to Barracks screen once we have the info
                            ScreenDirector.Director.PushScreenWithKey("Barracks", null);
                        }
						
						if ( callback.NonNull() )
						{
							callback();
						}
                    }
                }, true, 10f);

            // Returned as soon as the requests are issued; the list is filled inside the response
            // callback, so if that callback runs later the caller first sees it empty.
            return heroesTemp;
        }
    }
}
