using UnityEngine;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.EquipmentManagement;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Events;

[System.Serializable]
public class OnDialogConfirmedReplaceEquipmentEvent : UnityEvent<ScreenDialogController>
{

}

/// <summary>
/// Asks the player what to do with the item already in a slot when equipping another: destroy it
/// (confirm), or unequip it for soft currency and keep it (replace), the cost shown.
/// </summary>
public class EquipmentDestroyConfirmDialog : ScreenDialogController
{
    public EquipmentVis                             existingVis;
    public EquipmentVis                             replacementVis;
    public Button                                   replacementButton;
    public TextMeshProUGUI                          replacementCostText;
    public OnDialogConfirmedReplaceEquipmentEvent   onDialogConfirmedReplace = new OnDialogConfirmedReplaceEquipmentEvent();
    public Button                                   undeadReplacementButton;
    public TextMeshProUGUI                          undeadReplacementCostText;

    public Button                                   destroyButton;

    private Equipment                               _existingEquipment;

    /// <summary>
    /// existing must be non-null. The replacement view is hidden when there is no replacement,
    /// and the destroy button follows showDestroy.
    /// </summary>
    public void setEquipment(Equipment existing, Equipment replacement = null, bool showDestroy = true)
    {
        _existingEquipment = existing;

        if (existingVis != null)
        {
            existingVis.setEquipment(existing);
        }

        if (replacementVis != null)
        {
            if (replacement != null)
            {
                replacementVis.setEquipment(replacement);
            }
            else
            {
                replacementVis.gameObject.SetActive(false);
            }
        }

        int cost                = UnequipCost();
        long playersHeldCurrency = ClientAccountData.LocalPlayer.currency.getCurrency(Currency.soft_currency);
        bool canAfford          = cost <= playersHeldCurrency;

        // The normal and alternate replace buttons are opposites; the alternate one only leads to
        // the store.
        replacementButton.NullSafeSetActive(canAfford);
        undeadReplacementButton.NullSafeSetActive(!canAfford);

        if (replacementCostText != null)
        {
            replacementCostText.text = "" + cost;
        }

        if (undeadReplacementCostText != null)
        {
            undeadReplacementCostText.text = "" + cost;
        }

        destroyButton.NullSafeSetActive(showDestroy);
    }

    /// <summary>
    /// Fires the replace event, then pops the dialog only when it is still on top.
    /// </summary>
    public virtual void DialogDidConfirmReplace()
    {
        onDialogConfirmedReplace.Invoke(this);

        if (DismissAutomatically && ScreenDirector.Director.currentDialog == this)
        {
            ScreenDirector.Director.PopDialog();
        }
    }

    /// <summary>
    /// A player short of the unequip cost is sent to the store for soft currency.
    /// </summary>
    public void OnUndeadReplacementButtonClicked()
    {
        if (ClientAccountData.LocalPlayer.currency.getCurrency(Currency.soft_currency) < UnequipCost())
        {
            StorePresenter.PresentStoreContextualDialogForCurrencyID("StoreContextual", Currency.soft_currency);
        }
    }

    private int UnequipCost()
    {
        return GameDataManager.getUnequipCostForEquipment(_existingEquipment.stars, _existingEquipment.level, _existingEquipment.IsCrown());
    }
}
