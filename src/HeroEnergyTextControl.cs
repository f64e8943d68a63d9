/*
 * Shows hero event energy against its maximum, refreshing in Awake and on each currency update or
 * account level-up. Unlike the sibling energy labels, the maximum comes from the player's
 * GetMaxForCurrency for the same currency key rather than from a perk lookup.
 */
using UnityEngine;
using TMPro;

public class HeroEnergyTextControl : MonoBehaviour {
    public TextMeshProUGUI textControl;

    private void Awake() {
        EventManager.addListener<AccountCurrencyData.Updated>(refresh);
        EventManager.addListener<AccountLevelUpMessage>(refresh);
        refresh();
    }
    
    private void OnDestroy() {
        EventManager.removeListener<AccountCurrencyData.Updated>(refresh);
        EventManager.removeListener<AccountLevelUpMessage>(refresh);
    }
    
    private void refresh(AccountLevelUpMessage eventobj) {
        refresh();
    }
    
    private void refresh(AccountCurrencyData.Updated eventobj) {
        refresh();
    }
    
    private void refresh() {
        if (ClientAccountData.LocalPlayer != null && textControl != null)
        {
            long value = ClientAccountData.LocalPlayer.currency.getCurrency("hero_event_energy");
            // Value and max use the same key, so renaming the currency means changing both lines.
            long max = ClientAccountData.LocalPlayer.GetMaxForCurrency("hero_event_energy");
            textControl.text = GameDataManager.getLocalizedString("currency_value_with_max", value, max);
        }
    }	
}
