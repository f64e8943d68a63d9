/*
 * A base list cell for one guild war node that shows the node's defending heroes and, for nodes
 * the local guild controls, a banner rate. configure stores only the node ID; later reads go
 * through the node property, which looks the node up again each time. Portraits come from the
 * global character cache. Missing heroes are fetched from the server first and cached, then drawn
 * by refresh. Subclasses supply the time-dependent part, which runs once on Start.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Assets.Scripts.Core_Library.UI_Elements;
using Messages.guildwar;
using UnityEngine.Events;

public abstract class GuildWarTeamContentCell : ScrollViewContentCell, IScrollViewCellTimeSensitiveContent
{
	/// <summary>
	/// A fresh lookup on every access, so a late callback sees the node's current state rather than
	/// the one passed to configure.
	/// </summary>
	protected RxGuildWar_Node node => ClientAccountData.LocalPlayer.guildWarManager.guildWar.getNodeByID(nodeID);

	private string nodeID;

	public TextMeshProUGUI attackedInText;
	public TextMeshProUGUI bannersText;
	public List <CharacterPortraitContainer> characterPortraits = new List <CharacterPortraitContainer>();

	private void Start()
	{
		UpdateTimeSensitiveContent();
	}

	/// <summary>
	/// Resets every portrait and the banner text first, so a reused cell never keeps an earlier
	/// node's content. A default RxGukey means no controller.
	/// </summary>
	public virtual void configure(RxGuildWar_Node node)
	{
		nodeID = node.nodeID;

		for (int i = 0; i < characterPortraits.Count; i++)
		{
			characterPortraits[i].gameObject.SetActive(false);
		}

		bannersText.text = string.Empty;

		if (node.controllingGuildID != new RxGukey())
		{
			if (node.controllingGuildID == ClientAccountData.LocalPlayer.guildData.guildID)
			{
				// The banner rate is shown only when the local guild holds the node and a player
				// is defending it.
				if (node.controllingPlayerID != new RxGukey())
				{
					bannersText.text = GameDataManager.getLocalizedString("guildwar_node_banner_defended", node.bannersPerTick);
				}
				else
				{
					bannersText.text = string.Empty;
				}
			}

			if (node.controllingTeamIDs.Count > 0)
			{
				List<RxGukey> uncachedHeroIDs = new List<RxGukey>();

				foreach (RxGukey heroID in node.controllingTeamIDs)
				{
					if (GlobalDataCache.getCharacterForKey(heroID) == null)
					{
						uncachedHeroIDs.Add(heroID);
					}
				}

				if (uncachedHeroIDs.Count > 0)
				{
					RxGuildWar_GetTeamRequest request = new RxGuildWar_GetTeamRequest
					{
						characterIDs = uncachedHeroIDs
					};

					CommsManager.Instance.RequestServerResponse<RxGuildWar_GetTeamResponse>(request, (bool receivedResponse, RxGuildWar_GetTeamResponse response) =>
					{
						if (receivedResponse && response.success)
						{
							foreach (var rxItem in response.team.heroes)
							{
								Character character = GlobalDataCache.characterFromPlatformItem(rxItem);
								if (character != null)
								{
									GlobalDataCache.addCharacterData(character);
								}
							}

							if (this != null)
							{
								refresh(); // cell does not reconfigure itself when things are cached later on
							}
						}
					});
				}
				else if (this != null)
				{
					refresh();
				}
			}
		}
	}

	private void refresh()
	{
		int index = 0;
		// Activates one portrait per team ID in order, so the portrait list must hold at least as
		// many entries as the node's team.
		foreach (RxGukey heroID in node.controllingTeamIDs)
		{
			characterPortraits[index].gameObject.SetActive(true);
			characterPortraits[index].setCharacter(GlobalDataCache.getCharacterForKey(heroID));
			++index;
		}
	}

	public abstract void UpdateTimeSensitiveContent();
}
