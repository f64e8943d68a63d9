using Assets.Scripts.Core_Library.UI_Elements;
using Assets.Scripts.Game.EquipmentManagement;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A row of the equipment inventory panel: the item, and in sell mode its price and whether it is
/// marked for sale.
/// </summary>
public class EquipmentContentCell : ScrollViewContentCell
{
    public EquipmentVis equipmentVis;
    public TextMeshProUGUI softCurrencyPriceText;
    public Image checkMarkImage;

    [HideInInspector]
    public Equipment equipment;

    public void setEquipment(Equipment e)
    {
        equipment = e;
        if (equipmentVis != null)
        {
            equipmentVis.setEquipment(e);
        }
    }

    /// <summary>
    /// Outside sell mode the price and the mark are hidden.
    /// </summary>
    public void setSellMode(bool sellMode, bool markedForSale)
    {
        softCurrencyPriceText.NullSafeSetActive(sellMode);
        if (sellMode && softCurrencyPriceText != null)
        {
            softCurrencyPriceText.text = equipment.GetSellPriceString();
        }
        checkMarkImage.NullSafeSetActive(sellMode && markedForSale);
    }
}
