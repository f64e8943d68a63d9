/*
 * Shows one war territory: SetTerritory fills the title from the war data, looks up the
 * controlling guild's name asynchronously, and hands the territory ID to the panel. Between
 * BeginScreen and EndScreen the dialog listens for server territory and node refreshes and passes
 * each one to the panel unfiltered. The claim button fires a claim event for the territory last
 * given to SetTerritory.
 */
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.GuildWar;
using Messages.guildwar;
using TMPro;
using UnityEngine;

/// <summary>
/// One guild war territory: its name, the guild holding it and its nodes, kept up to date while
/// the dialog is open. The claim button claims the banners the player has earned there.
/// </summary>
public class GuildWarTerritoryDialog : ScreenDialogController
{
	public TextMeshProUGUI titleText;
	public TextMeshProUGUI ownerText;

	[RequiredForScreen]
	public GuildWarTerritoryPanel territoryPanel;

	private RxGuildWar_Territory _territory;

	public override void BeginScreen()
	{
		base.BeginScreen();
		// These listeners are removed in EndScreen with the same method references, so each
		// registration here needs its matching removal there.
		CommsManager.Instance.AddServerMessageListener<RxGuildWar_RefreshTerritoryMessage>(OnRefreshTerritoryMessage);
		CommsManager.Instance.AddServerMessageListener<RxGuildWar_RefreshNodeMessage>(OnRefreshNodeMessage);
	}

	public override void EndScreen()
	{
		CommsManager.Instance.RemoveServerMessageListener<RxGuildWar_RefreshTerritoryMessage>(OnRefreshTerritoryMessage);
		CommsManager.Instance.RemoveServerMessageListener<RxGuildWar_RefreshNodeMessage>(OnRefreshNodeMessage);
		base.EndScreen();
	}

	public void SetTerritory(RxGuildWar_Territory territory)
	{
		_territory = territory;
		GuildWarData war = ClientAccountData.LocalPlayer.guildWarManager.guildWar;

		titleText.NullSafeSetText(war.getNameForTerritory(territory.territoryID));

		if (ownerText != null)
		{
			// Cleared first, so it stays empty when nobody holds the territory or the guild lookup
			// fails.
			ownerText.text = string.Empty;
			if (territory.controllingGuildID != default(RxGukey))
			{
				GlobalDataCache.getGuildDataSingle(territory.controllingGuildID.ToString(), (success, results) =>
				{
					// The callback can arrive after the dialog is destroyed, which Unity's null
					// check catches here.
					if (this != null && success && results.Count > 0 && results[0] != null)
					{
						ownerText.text = results[0].name;
					}
				}, false);
			}
		}

		territoryPanel.SetTerritory(territory.territoryID);
	}

	public void OnClaimPointsClicked()
	{
		// Carries null if SetTerritory has not been called yet.
		EventManager.fire(new GuildWarClaimPointsMessage(_territory));
	}

	private void OnRefreshTerritoryMessage(RxGuildWar_RefreshTerritoryMessage msg)
	{
		territoryPanel.CheckForRefresh(msg.territory);
	}

	private void OnRefreshNodeMessage(RxGuildWar_RefreshNodeMessage msg)
	{
		territoryPanel.CheckForRefresh(msg.node);
	}
}
