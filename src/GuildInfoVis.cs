/*
 * Shows one guild's name, level, emblem, an optional score and, during a guild war, a colored
 * frame. Callers either pass a summary to SetInfo directly or give LoadAndSetInfoForGukey a key;
 * that method fetches the summary from GlobalDataCache and then calls SetInfo. HideAllElements
 * turns every element off.
 */
using Messages.guild;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class GuildInfoVis : MonoBehaviour {

	[Tooltip("If this UI is shown in the context of guild war, Set these to a list of colored frames to be configured as 0:Red, 1:Blue, 2:Yellow.")]
	public List<Image> guildWarColorFrames;	// If this UI is shown in the context of guild war, Set these to a list of colored frames to be configured as 0:Red, 1:Blue, 2:Yellow.
	public TextMeshProUGUI guildName;
	public TextMeshProUGUI guildLevel;
	public TextMeshProUGUI guildScore;
	public Image guildEmblem;

	public void LoadAndSetInfoForGukey(RxGukey guildGukey)
	{
		guildName.text = "...";
		guildLevel.NullSafeSetActive(false);
		// Until the fetch returns, the name shows "..." and the level is hidden. The this != null
		// test uses Unity's destroyed-object check, so a reply that arrives after the component is
		// gone is ignored. Only the first result is used.
		GlobalDataCache.getGuildDataSingle(guildGukey.ToString(), (success, results) =>
		{
			if (success && this != null && results.Count > 0)
			{
				SetInfo(results[0]);
			}
		}, returnDefaultOnError:false);
	}

	public void HideAllElements()
	{
		if (guildWarColorFrames != null)
		{
			foreach (var cframe in guildWarColorFrames)
				cframe.NullSafeSetActive(false);
		}

		guildName.NullSafeSetActive(false);
		guildLevel.NullSafeSetActive(false);
		guildEmblem.NullSafeSetActive(false);
		guildScore.NullSafeSetActive(false);
	}

	public void SetInfo(RxGuild_Summary summaryinfo, int score=-1)
	{
		if (summaryinfo != null)
		{
			if (guildName.NonNull())
			{
				guildName.NullSafeSetActive(true);
				guildName.text = summaryinfo.name;
			}
			if (guildLevel.NonNull())
			{
				// A guild with zero xp shows no level number.
				if (summaryinfo.xp > 0)
				{
					guildLevel.NullSafeSetActive(true);
					guildLevel.text = GameDataManager.GuildLevelForXP(summaryinfo.xp).ToString();
				}
				else
				{
					guildLevel.NullSafeSetActive(false);
				}
			}
			if (guildEmblem.NonNull())
			{
				guildEmblem.NullSafeSetActive(true);
				guildEmblem.SafeSetSpriteAsync("guild-icons", GameDataManager.emblemIDToPath(summaryinfo.emblemID, true));
			}
			if (guildWarColorFrames != null && ClientAccountData.LocalPlayer != null && ClientAccountData.LocalPlayer.guildWarManager.HasGuildWarData)
			{
				// Only the frame whose position equals the guild's war index is shown; an index
				// outside the list leaves every frame hidden.
				int idx = ClientAccountData.LocalPlayer.guildWarManager.guildWar.getIndexForGuild(summaryinfo.guildID);
				for (int ii = 0; ii < guildWarColorFrames.Count; ii++)
				{
					guildWarColorFrames[ii].NullSafeSetActive(ii == idx);
				}
			}
			// The default score of -1 leaves the score element as it was rather than hiding it.
			if (score >= 0 && guildScore.NonNull())
			{
				guildScore.text = GameDataManager.getLocalizedString("label_number", score);
				guildScore.NullSafeSetActive(true);
			}
		}
	}
}
