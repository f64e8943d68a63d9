/*
 * Shows the local player's temple keys against the MaxKeys perk value, refreshing in Awake and on
 * each currency update. The optional null parameter lets refresh serve as both the event handler
 * and the direct call.
 */
using UnityEngine;
using TMPro;

public class TempleKeyTextControl : MonoBehaviour {
	public TextMeshProUGUI textControl;
	
	private void Awake() {
		EventManager.addListener<AccountCurrencyData.Updated>(refresh);
		refresh();
	}
	
	private void OnDestroy() {
		EventManager.removeListener<AccountCurrencyData.Updated>(refresh);
	}
	
	private void refresh(AccountCurrencyData.Updated eventobj = null) {
        if (ClientAccountData.LocalPlayer != null && textControl != null)
        {
            long value = ClientAccountData.LocalPlayer.currency.getCurrency("temple_key");
            long max = (long)ClientAccountData.LocalPlayer.perkManager.getPerkData(Messages.account.RxAccount_PerkType.MaxKeys);
            textControl.text = GameDataManager.getLocalizedString("currency_value_with_max", value, max);
        }
	}
}
