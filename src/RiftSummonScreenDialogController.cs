/*
 * Drives a dialog that lists the rift scroll currencies the local player holds, one per cell, and
 * spends a chosen scroll through a server request. The list is built lazily from the currency
 * table, keeping keys flagged riftScroll that have a positive balance. It stays cached until a
 * successful spend clears it and the scroll view recreates its cells. _freeLocations starts at 0,
 * so SetFreeLocations must be given a positive count before any selection can send a request; each
 * success lowers it by one.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;
using Engine.Network;
using Messages.worldmap;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the UI references that ConfigureCellForIndex fills for one scroll.
/// </summary>
public class RiftSummonCell : ScrollViewContentCell
{
    public TextMeshProUGUI RiftScrollTitleText;
    public TextMeshProUGUI RiftScrollDetailText;
    public TextMeshProUGUI RiftScrollExploreTimeText;
    public Image RiftScrollCurrencyIcon;
}


public class RiftSummonScreenDialogController : ScreenDialogController, IScrollViewContentControllerDataSource
{
    [RequiredForScreen]
    public ScrollViewContentController scrollView;

    /// <summary>
    /// The number of rifts that may still be added. Zero or less makes CellSelected refuse with a
    /// dialog.
    /// </summary>
    private int _freeLocations;
    /// <summary>
    /// Cache behind OrderedRiftScrolls; null means it is rebuilt on the next access.
    /// </summary>
    private List<string> _orderedRiftScrolls;

    private List<string> OrderedRiftScrolls
    {
        get
        {
            if (_orderedRiftScrolls == null)
            {
                AccountCurrencyData currency = ClientAccountData.LocalPlayer.currency;
                List<string> riftScrolls = new List<string>();
                // Keys keep the order in which currencyData enumerates them; no sorting happens
                // here.
                foreach (var kvp in GameDataManager.currencyData)
                {
                    if (kvp.Value.GetBoolWithDefault("riftScroll", false)
                        && currency.getCurrency(kvp.Key) > 0)
                    {
                        riftScrolls.Add(kvp.Key);
                    }
                }
                _orderedRiftScrolls = riftScrolls;
            }
            return _orderedRiftScrolls;
        }
    }

    public void SetFreeLocations(int freeLocations)
    {
        _freeLocations = freeLocations;
    }

    public int NumberOfCellsInTable()
    {
        return OrderedRiftScrolls.Count;
    }

    public void ConfigureCellForIndex(ScrollViewContentCell cell, int index)
    {
        var specificCell = cell as RiftSummonCell;
        // The key is looked up before the cell type check, so the index must lie inside the cached
        // list even for other cell types.
        string scrollKey = OrderedRiftScrolls[index];
        if (specificCell != null)
        {
            long count = ClientAccountData.LocalPlayer.currency.getCurrency(scrollKey);
            string loc = GameDataManager.currencyData[scrollKey].GetStringWithDefault("titleSingular");
            specificCell.RiftScrollTitleText.text = GameDataManager.getLocalizedString(loc);
            specificCell.RiftScrollDetailText.text = GameDataManager.getLocalizedString("riftsummon_you_own", count);
            specificCell.RiftScrollCurrencyIcon.SafeSetSpriteAsync("atlas-items", AccountCurrencyData.GetIconSpritePathForCurrencyKey(scrollKey));

            // The explore time appears only when the cell has the label and the scroll key also
            // appears in the region types table.
            if (specificCell.RiftScrollExploreTimeText != null && GameDataManager.regionTypesData.ContainsKey(scrollKey))
            {
                CSVDataRow regionScrollData = GameDataManager.regionTypesData[scrollKey];

                int seconds = GameDataManager.GetExploreTimeForKey(regionScrollData.GetStringWithDefault("baseExploreTime", "explored"));
                // Seconds are truncated to whole minutes. For example, 150 seconds gives 2
                // minutes, and anything under 60 seconds gives 0, which hides the label.
                int minutes = seconds / 60;

                if (minutes > 0)
                {
                    TimeSpan ts = new TimeSpan(0, minutes, 0);
                    string exploreString = "Explore Time: " + TimeTools.GetPrettyStringForTime(ts);
                    specificCell.RiftScrollExploreTimeText.text = exploreString;
                    specificCell.RiftScrollExploreTimeText.gameObject.SetActive(true);
                }
                else
                {
                    specificCell.RiftScrollExploreTimeText.gameObject.SetActive(false);
                }
            }
        }
    }

    public void CellSelected(ScrollViewContentCell cell, int index)
    {
        // With no free location, the failure dialog is shown and no request is sent.
        if (_freeLocations <= 0)
        {
            BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString("riftsummon_failed"), GameDataManager.getLocalizedString("riftsummon_too_many_rifts"),
                                                           null, false, "default_dialog_confirm_button_title", string.Empty, true, false, false);
            return ;
        }

        string scrollKey = OrderedRiftScrolls[index];

        CommsManager.Instance.RequestServerResponse<RxWorldMap_SpendRiftScrollResponse>(
            new RxWorldMap_SpendRiftScrollRequest { riftScrollCurrencyKey = scrollKey },
            new CommsManagerNetMessageResponse<RxWorldMap_SpendRiftScrollResponse>((success, response) =>
            {
                // The outer flag is the request outcome; a false value shows the connection error.
                // The inner response.success tells whether the server accepted the spend.
                if (success)
                {
                    if (response.success)
                    {
                        // The region message returned by the server is handed back to CommsManager
                        // before the success dialog opens.
                        CommsManager.Instance.ReceiveForwardedServerMessage(response.addedRegionMessage);
                        BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString("riftsummon_success_title"),
                                                                       GameDataManager.getLocalizedString("riftsummon_success_message"),
                                                                       null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
                        // Clearing the cache makes RecreateAllCells rebuild the list from the
                        // balances held at that moment.
                        _orderedRiftScrolls = null;

                        scrollView.RecreateAllCells();

                        // The free count drops only after an accepted spend.
                        _freeLocations--;
                    }
                    else
                    {
                        // The server's fail reason is used as a localization key.
                        BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString("riftsummon_failed"),
                                                                       GameDataManager.getLocalizedString(response.failReasonStr),
                                                                       null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
                    }
                }
                else
                {
                    BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString("riftsummon_failed"),
                                                                   GameDataManager.getLocalizedString("connection_error_please_try_again"),
                                                                   null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
                }
            }),
            true,
            10f);
    }
}
