/*
 * Shows the local player's arena energy against its perk-based maximum in a text label. It
 * refreshes once in Awake and again on each currency update or account level-up. The typed refresh
 * overloads only adapt the event signatures to the shared parameterless refresh.
 */
using UnityEngine;
using TMPro;

public class ArenaKeysTextControl : MonoBehaviour {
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
        // Does nothing until both the local player and the label exist, so an early call from
        // Awake does not throw.
        if (ClientAccountData.LocalPlayer != null && textControl != null)
        {
            long value = ClientAccountData.LocalPlayer.currency.getCurrency("arena_energy");
            long max = (long)ClientAccountData.LocalPlayer.perkManager.getPerkData(Messages.account.RxAccount_PerkType.MaxArenaTokens);

            textControl.text = GameDataManager.getLocalizedString("currency_value_with_max", value, max);
        }
	}
}
