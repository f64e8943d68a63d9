/*
 * Counts the territory's nodes held by each guild and shows one row per guild in the war's guild
 * order: a slider, an "n / total" label and the guild's info. Rows with no matching guild are
 * hidden.
 */
using Messages.guildwar;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Manages the display of total guild territory control.
/// </summary>
public class GuildWarTerritoryControlPortionBar : MonoBehaviour
{
	public List<GameObject> territoryControlParents;
	public List<GuildInfoVis> guildInfos;
	public List<Slider> controlSliders;
	public List<TextMeshProUGUI> controlAmountTexts;

	public void SetTerritory(RxGuildWar_Territory territory)
	{
		Dictionary<RxGukey, int> guildNodeCounts = new Dictionary<RxGukey, int>();

		for (int i = 0; i < territory.nodes.Count; i++)
		{
			var node = territory.nodes[i];

			// Nodes with the default RxGukey as controller have no owner and are left out of every
			// guild's count.
			if (node.controllingGuildID != new RxGukey())
			{
				if (guildNodeCounts.ContainsKey(node.controllingGuildID))
				{
					guildNodeCounts[node.controllingGuildID] = guildNodeCounts[node.controllingGuildID] + 1;
				}
				else
				{
					guildNodeCounts[node.controllingGuildID] = 1;
				}
			}
		}

		var guilds = ClientAccountData.LocalPlayer.guildWarManager.guildWar.getGuilds();

		// The four lists are read by the same index, so each must have at least as many entries as
		// territoryControlParents.
		for (int i = 0; i < territoryControlParents.Count; i++)
		{
			int nodesHadByGuild = 0;

			if (guilds.Count > i)
			{
				// A guild that owns no nodes is not in the dictionary. TryGetValue then leaves the
				// count at 0.
				guildNodeCounts.TryGetValue(guilds[i].guildID, out nodesHadByGuild);

				territoryControlParents[i].NullSafeSetActive(true);
				controlAmountTexts[i].text = string.Format("{0:D} / {1:D}", nodesHadByGuild, territory.nodes.Count);
				// Example: 3 of 8 nodes gives the label "3 / 8" and a slider value of 0.375.
				controlSliders[i].value = nodesHadByGuild / (float)territory.nodes.Count;
				guildInfos[i].LoadAndSetInfoForGukey(guilds[i].guildID);
			}
			else
			{
				territoryControlParents[i].NullSafeSetActive(false);
			}
		}
	}
}
