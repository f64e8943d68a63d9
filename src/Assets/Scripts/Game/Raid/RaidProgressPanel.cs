using System;
using System.Collections.Generic;
using Assets.Scripts.Core_Library.Screen_Management;
using Engine.Network;
using Messages.reward;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Game.Raid
{
	/// <summary>
	/// Raid progress panel that is shown to the player somewhere, client centric
	///
	/// </summary>
	public class RaidProgressPanel : MonoBehaviour
	{
		public TextMeshProUGUI raidHeader;					// Raid progress header
		public List<Image> raidHeroImages;					// The heroes in the raid
		public TextMeshProUGUI raidBtnText;					// Button label

		private RxRaidTask _raidTask;

		/// <summary>
		/// Sets the raid data for the banner to show / track
		/// </summary>
		/// <param name="raidTask"></param>
		public void SetRaidTask(RxRaidTask raidTask)
		{
			_raidTask = raidTask;
			if (_raidTask != null)
			{
				var heroCharacters = new List<Character>();
				// Participants the local player does not own, or that do not resolve to a hero,
				// are skipped, so image slots fill only with heroes that can be shown.
				foreach (var heroId in raidTask.GetParticipants())
				{
					if (ClientAccountData.LocalPlayer.checkHeroIDExists(heroId))
					{
						var hero = ClientAccountData.LocalPlayer.getHeroByID(heroId, true);
						if (hero != null)
						{
							heroCharacters.Add(hero);
						}
					}
				}

				// Spare image slots are hidden; heroes beyond the number of slots are not shown.
				for (int i=0; i<raidHeroImages.Count; ++i)
				{
					if (i < heroCharacters.Count)
					{
						raidHeroImages[i].gameObject.SetActive(true);
						raidHeroImages[i].SafeSetSpriteAsync("atlas-avatars", heroCharacters[i].bundle.ToLower());							
					}
					else
					{
						raidHeroImages[i].gameObject.SetActive(false);
					}
				}

				if (_raidTask.IsComplete())
				{
					raidHeader.text = "worldmap_raid_complete".getLocalizedString();
					raidBtnText.text = "worldmap_raid_view_results".getLocalizedString();
				}
				else
				{
					raidHeader.text = "worldmap_raid_raiding".getLocalizedString();
					raidBtnText.text = "worldmap_raid_view_progress".getLocalizedString();
				}
			}
		}

		/// <summary>
		/// Is the panel displaying a raid
		/// </summary>
		/// <returns>True if raid data has been set</returns>
		public bool isInitialized()
		{
			return _raidTask != null;
		}

		/// <summary>
		/// Update the raid panel, monitor if the raid has finished
		/// </summary>
		private void Update()
		{
			// The labels are refreshed every frame, so the panel switches to the complete text as
			// soon as the raid finishes, without another SetRaidTask call.
			if (_raidTask != null)
			{
				if (_raidTask.IsComplete())
				{
					raidHeader.text = "worldmap_raid_complete".getLocalizedString();
					raidBtnText.text = "worldmap_raid_view_results".getLocalizedString();
				}
				else
				{
					raidHeader.text = "worldmap_raid_raiding".getLocalizedString();
					raidBtnText.text = "worldmap_raid_view_progress".getLocalizedString();
				}
			}
		}
	}
}
