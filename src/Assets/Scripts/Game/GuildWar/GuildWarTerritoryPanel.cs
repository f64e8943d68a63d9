/*
 * Lists the nodes of one guild war territory in a scroll view and acts as the view's data source.
 * SetTerritory looks the territory up from the local player's guild war, rebuilds every cell and
 * shows the panel. The CheckForRefresh overloads repeat that only when the changed territory or
 * node belongs to the shown territory. Refresh re-fetches the territory and reconfigures the
 * existing cells instead of recreating them.
 */
using UnityEngine;
using Assets.Scripts.Core_Library.UI_Elements;
using Messages.guildwar;
using TMPro;

namespace Assets.Scripts.Game.GuildWar
{
	public class GuildWarTerritoryPanel : MonoBehaviour, IScrollViewContentControllerDataSource {
		public TextMeshProUGUI titleText;
		public ScrollViewContentController scrollView;

		private RxGuildWar_Territory _currentTerritory = null;
	
		public void SetTerritory(string territoryID)
		{
            _currentTerritory = ClientAccountData.LocalPlayer.guildWarManager.guildWar.getTerritoryByID(territoryID);
			scrollView.RecreateAllCells();

			this.NullSafeSetActive(true); 
		}

		public void CheckForRefresh(RxGuildWar_Territory territory)
		{
			// Reads _currentTerritory without a null check, so SetTerritory must have run first;
			// the same holds for Refresh.
			if (_currentTerritory.territoryID == territory.territoryID)
			{
				SetTerritory(territory.territoryID);
			}
		}

		public void CheckForRefresh(RxGuildWar_Node node)
		{
			if (_currentTerritory.territoryID == node.territoryID)
			{
				SetTerritory(node.territoryID);
			}
		}

		public void Refresh()
		{
			_currentTerritory = ClientAccountData.LocalPlayer.guildWarManager.guildWar.getTerritoryByID(_currentTerritory.territoryID);
			scrollView.ReconfigureAllCells();
		}

		#region IScrollViewContentControllerDataSource implementation
		
		public void CellSelected (ScrollViewContentCell cell, int index)
		{
			
		}
		
		/// <summary>
		/// Node numbers shown to the player start at 1, so index 0 is passed as 1.
		/// </summary>
		public void ConfigureCellForIndex (ScrollViewContentCell cell, int index)
		{
			(cell as GuildWarNodeContentCell).configure(_currentTerritory.nodes[index], index + 1);
		}
		
		public int NumberOfCellsInTable ()
		{
			if (_currentTerritory == null)
				return 0;
			return _currentTerritory.nodes.Count;
		}
		
		#endregion
		
	}
}
