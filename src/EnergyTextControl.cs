/*
 * Keeps a label showing the local player's energy against the MaxEnergy perk value. It refreshes
 * once in Awake and then on every currency update or account level-up. The event overloads just
 * forward to the parameterless refresh.
 */
using UnityEngine;
using TMPro;

public class EnergyTextControl : MonoBehaviour {
    public TextMeshProUGUI textControl;

    private void Awake() {
        EventManager.addListener<AccountCurrencyData.Updated>(refresh);
        EventManager.addListener<AccountLevelUpMessage>(refresh);
        refresh();
    }
    
    private void OnDestroy() {
        // Must remove exactly the handlers added in Awake, so the two lists have to change
        // together.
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
            long value = ClientAccountData.LocalPlayer.currency.getCurrency("energy");
            long max = (long)ClientAccountData.LocalPlayer.perkManager.getPerkData(Messages.account.RxAccount_PerkType.MaxEnergy);
            textControl.text = GameDataManager.getLocalizedString("currency_value_with_max", value, max);
        }
    }	
}
