/*
 * Shows one arena leaderboard row with the rank, trophy score, player info and that player's last
 * arena team as portraits. setPlayer first hides every portrait and then asks GlobalDataCache for
 * the player's summary. The row is filled only inside that callback, and only when the request
 * succeeded with at least one result. Each hero summary in lastArenaTeam is rebuilt into a
 * Character and placed in the portrait container at the same index.
 */
using UnityEngine;
using System.Collections.Generic;
using TMPro;

using Assets.Scripts.Game.MissionLaunch;
using Assets.Scripts.Core_Library.UI_Elements;

namespace Assets.Scripts.Game.DuelingHall {
	public class ArenaLeaderboardContentCell : ScrollViewContentCell {
		public PlayerInfoPanel playerInfoPanel				= null;
		public TextMeshProUGUI trophyCountText				= null;
		public TextMeshProUGUI rankText						= null;

		public ArenaTeamCharacterPortraitContainer[] characters;

		/// <summary>
		/// This delegate is handed to each portrait container's Setup together with the player ID
		/// and slot index.
		/// </summary>
		public delegate Character GetCharacter(Messages.hero.RxItem_PlatformHeroItem heroItem);
		public GetCharacter getCharacterDelegate;

		// Set Cell player info
		//
		public void setPlayer(int rank, string playerID, int score) {
			List<string> iDs = new List<string>();
			iDs.Add(playerID);

			// Hiding every container first keeps a reused cell from showing an earlier player's
			// portraits. Slots beyond the new team's size stay hidden.
			for (int i = 0; i < this.characters.Length; ++i)
			{
				ArenaTeamCharacterPortraitContainer container = characters[i];
				if (container != null)
				{
					container.gameObject.NullSafeSetActive(false);
				}
			}

			// Request the PlayerSummary from the GlobalDataCache
			//
			GlobalDataCache.getPlayerData(iDs, (bool success, List<Messages.account.RxAccount_PlayerSummary> results) => {
				// Clear the old player
				//
				this.playerInfoPanel.clearPlayer();

				// Populate the cell with the result fields
				//
				if (success && results.Count > 0) {
					// results[0] is the single requested player. clearPlayer runs before the
					// success check, so a failed lookup leaves the panel empty.
					playerInfoPanel.setPlayer(results[0], true);

					// The score and the rank are both formatted through the same "label_number"
					// string.
					trophyCountText.text = GameDataManager.getLocalizedString("label_number", score);
					rankText.text = GameDataManager.getLocalizedString("label_number", rank);

					List<Messages.account.RxAccount_ArenaHeroSummary> team = results[0].lastArenaTeam;
					for (int i = 0; i < team.Count; ++i)
					{
						ArenaTeamCharacterPortraitContainer container = characters[i];
						Character character = null;

						Messages.account.RxAccount_ArenaHeroSummary summary = team[i];
						// Only the key, stars, xp, ascension and rank come from the summary, and
						// the remaining arguments are fixed values.
						character = Character.factoryBaseCharacter(
							summary.heroKey, 
							summary.stars,
							summary.xp,
							summary.isAscended,
							summary.rank,
							false,
							default(RxGukey),
							false
						);

						if (container != null && character != null) {
							container.Setup(playerID, i, getCharacterDelegate);
							container.gameObject.NullSafeSetActive(true);
							container.setCharacter(null);
							container.setCharacter(character);
						}
					}
				}
			});
		}
	}
}
