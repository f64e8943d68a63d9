/*
 * Shows the local player's VIP level, XP toward the next level and a progress slider. It also
 * serves as the data source for a scroll list with one cell per VIP level.
 */
using UnityEngine;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;
using TMPro;

public class VIPDialogController : ScreenDialogController, IScrollViewContentControllerDataSource {

	public TextMeshProUGUI vipLevelText;
	public TextMeshProUGUI vipExpText;
	public UnityEngine.UI.Slider vipProgressSlider;

	private int _vipLevel;
	
	// Use this for initialization
	void Start () {
		_vipLevel = ClientAccountData.LocalPlayer.AccountVIPLevel;
		
		vipLevelText.text = GameDataManager.getLocalizedString("vip_level", _vipLevel.ToString());
		
		// Below the maximum level, the text shows current XP against the XP needed for the next
		// level. At the maximum it shows the maxed message instead.
		if (_vipLevel < ClientAccountData.MaximumAccountVIPLevel) {
			vipExpText.text = GameDataManager.getLocalizedString("vip_exp_progress", ClientAccountData.LocalPlayer.AccountVIPXP, ClientAccountData.VIPXPForLevel(_vipLevel + 1));
		} else {
			vipExpText.text = GameDataManager.getLocalizedString("vip_exp_maxed");
		}
		// The slider runs from 0 to 1, so the player value is read as a fraction.
		vipProgressSlider.minValue = 0.0f;
		vipProgressSlider.maxValue = 1.0f;
		vipProgressSlider.value = ClientAccountData.LocalPlayer.PercentTowardsNextVIPLevel;
	}



    #region ScrollViewContentController Implementation

    public virtual int NumberOfCellsInTable() {
        return ClientAccountData.MaximumAccountVIPLevel;
    }

    /// <summary>
    /// Cell indices start at 0 but levels start at 1: index 0 configures level 1, and the last
    /// index shows the maximum level.
    /// </summary>
    public virtual void ConfigureCellForIndex(ScrollViewContentCell cell, int index) {
        VIPLevelScrollViewContentCell cellController = cell as VIPLevelScrollViewContentCell;
        cellController.SetLevel(index + 1);
    }

    public virtual void CellSelected(ScrollViewContentCell cell, int index) {
        
    }

    #endregion
}
