/*
 * Lists every guild war node the local player currently defends, across all territories, along
 * with the player's total banner income. The scroll view pulls its rows through the data-source
 * methods. refresh rebuilds the node list and total, then recreates all cells. Any state,
 * territory or node refresh message from the server triggers a full refresh while the screen is
 * open.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;
using Messages.guildwar;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GuildWarTeamManagerDialog : ScreenDialogController, IScrollViewContentControllerDataSource
{
	/// <summary>
	/// Is null until BeginScreen first calls refresh, and NumberOfCellsInTable depends on that.
	/// </summary>
	private List<RxGuildWar_Node> occupiedNodes;

	[SerializeField, RequiredForScreen]
	private TextMeshProUGUI totalBannersEarningText;

	[SerializeField, RequiredForScreen]
	private ScrollViewContentController scrollView;

	public override void BeginScreen()
	{
		base.BeginScreen();

		// Each listener added here is removed in EndScreen, so that handlers do not outlive the
		// screen.
		CommsManager.Instance.AddServerMessageListener<RxGuildWar_RefreshStateMessage>(OnRefreshStateMessage);
		CommsManager.Instance.AddServerMessageListener<RxGuildWar_RefreshTerritoryMessage>(OnRefreshTerritoryMessage);
		CommsManager.Instance.AddServerMessageListener<RxGuildWar_RefreshNodeMessage>(OnRefreshNodeMessage);

		refresh();
	}

	public override void EndScreen()
	{
		base.EndScreen();

		CommsManager.Instance.RemoveServerMessageListener<RxGuildWar_RefreshStateMessage>(OnRefreshStateMessage);
		CommsManager.Instance.RemoveServerMessageListener<RxGuildWar_RefreshTerritoryMessage>(OnRefreshTerritoryMessage);
		CommsManager.Instance.RemoveServerMessageListener<RxGuildWar_RefreshNodeMessage>(OnRefreshNodeMessage);
	}

	private void refresh()
	{
		RxGukey playerGukey = ClientAccountData.LocalPlayer.RumplayerGukey;

		// A new list is built each time, so nodes the player no longer holds disappear. The totals
		// add up; for example, nodes paying 3 and 5 per tick show 8.
		occupiedNodes = new List<RxGuildWar_Node>();
		int bannersPerTick = 0;

		foreach (var territory in ClientAccountData.LocalPlayer.guildWarManager.guildWar.territories.Values)
		{
			foreach (var node in territory.nodes)
			{
				if (node.controllingPlayerID.Equals(playerGukey))
				{
					occupiedNodes.Add(node);
					bannersPerTick += node.bannersPerTick;
				}
			}
		}

		totalBannersEarningText.text = GameDataManager.getLocalizedString("guildwar_node_banner_defended", bannersPerTick);
		// Recreating the cells calls back into NumberOfCellsInTable and ConfigureCellForIndex with
		// the new list.
		scrollView.RecreateAllCells();
	}

	private void OnRefreshStateMessage(RxGuildWar_RefreshStateMessage msg)
	{
		refresh();
	}

	private void OnRefreshTerritoryMessage(RxGuildWar_RefreshTerritoryMessage msg)
	{
		refresh();
	}

	private void OnRefreshNodeMessage(RxGuildWar_RefreshNodeMessage msg)
	{
		refresh();
	}

	#region IScrollViewContentControllerDataSource

	public int NumberOfCellsInTable()
    {
		return occupiedNodes.Count;
    }

	public void ConfigureCellForIndex(ScrollViewContentCell cell, int index)
    {
		// Cells of any other type are skipped without configuration.
		GuildWarTeamManagerContentCell teamCell = cell as GuildWarTeamManagerContentCell;
		if (teamCell != null)
		{
			teamCell.configure(occupiedNodes[index]);
		}
	}

	public void CellSelected(ScrollViewContentCell cell, int index)
	{
	}

	#endregion
}
