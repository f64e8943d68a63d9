/*
 * Fills the single co-op dungeon card from the current dungeon data row: localized header, title
 * and description, a countdown to the region's expiration, up to three reward slots and a region
 * image. SetTemple stores the region resolved from the world map by key, and SetView then draws
 * from the data row. When no row exists, SetView shows fallback error text and hides the reward
 * slots and the crown.
 */
using System.Collections.Generic;
using System.Linq;
using BasicUI;
using Random = UnityEngine.Random;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Messages.multiplayer;

public class CoopRegionCell : MonoBehaviour
{
	//=================================================
	// Data
	//=================================================

	protected CoopRegion _region = null;

	[SerializeField] private TextMeshProUGUI headerText = null;
	[SerializeField] private TextMeshProUGUI titleText = null;
	[SerializeField] private TextMeshProUGUI descriptionText = null;
	[SerializeField] private TextMeshProUGUI timespanText = null;
	[SerializeField] private List< RewardItemCell > items = null;
	[SerializeField] private Image regionImage = null;
	[SerializeField] private GameObject crownDesc = null;

	//=================================================
	// Accessors
	//=================================================

	protected string _regionKey
	{
		get 
		{ 
			return _region.regionKey; 
		}
	}

	//=================================================
	// Public Functions
	//=================================================

	public void SetTemple( CoopRegion region, CoopRegionsView view )
	{
		// Re-resolves the region by its key, so _region is the world map's current instance rather
		// than the one passed in.
		_region = ClientAccountData.LocalPlayer.worldMap.GetCoopRegionForKey( region.regionKey );
	}

	public void SetView()
	{
		CoopRegion.CoopDungeonData row = null;
		if (CoopRegion.TryGetCurrentCoopDungeonData(out row))
		{
			headerText.NullSafeSetTextFromLoc(row.row.GetStringWithDefault("header", string.Empty));
			titleText.NullSafeSetTextFromLoc(row.row.GetStringWithDefault("title", string.Empty));
			descriptionText.NullSafeSetTextFromLoc(row.row.GetStringWithDefault("description", string.Empty));
			// If any of the three texts comes out empty, the timer, rewards and image are left as
			// they were.
			if (headerText.text.IsNullOrEmpty() || titleText.text.IsNullOrEmpty() || descriptionText.text.IsNullOrEmpty())
			{
				return;
			}
			BasicUI.UpdatingTimerText timeText = timespanText.gameObject.AddMissingComponent<BasicUI.UpdatingTimerText>();
			// The countdown uses the region named by the row's "id" column, not _region, and ends
			// at that region's expiration task completion date.
			timeText.Init(timespanText, ClientAccountData.LocalPlayer.worldMap.GetCoopRegionForKey(row.row.GetStringWithDefault("id", string.Empty)).expirationTask.CompleteDate(), "worldmap_temple_open_for");
			// Slots map to the columns item1 to item3; the first empty column stops the loop and
			// leaves the later slots untouched.
			for (int i = 0; i < 3; i++)
			{
				string itemCellName = "item" + (i + 1);
				string itemString = row.row.GetStringWithDefault(itemCellName,string.Empty);
				if (itemString.IsNullOrEmpty())
				{
					break;
				}

				List<string> rewardList = itemString.Split('|').ToList();
				bool success = false;
				// Tries random candidates without repeats until one sets successfully. For
				// example, with "a|b|c" where only "c" is valid, it may try a, then b, then c. If
				// every candidate fails, the list empties and the slot is hidden.
				while (!success)
				{
					if (rewardList.Count == 0)
					{
						items[i].NullSafeSetActive(false);
						break;
					}
					int index = Random.Range(0, rewardList.Count);
					string rewardItem = rewardList[index];
					rewardList.Remove(rewardItem);
					success = items[i].SetRewardByKey(rewardItem, 1, 1);
				}
			}
			regionImage.SafeSetSpriteAsync("events_popups", row.row.GetStringWithDefault("regionImage"));
		}
		else
		{
			timespanText.NullSafeSetTextFromLoc(string.Empty);
			titleText.NullSafeSetTextFromLoc("title_coop_dungeon_001");
			descriptionText.NullSafeSetTextFromLoc("coop_dungeon_err_cant_find_region");
			for (int i = 0; i < 3; i++)
			{
				items[i].NullSafeSetActive(false);
			}
			crownDesc.NullSafeSetActive(false);
		}
	}
}
