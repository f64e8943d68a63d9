/*
 * Shows guild war energy against the MaxGuildWarEnergy perk value, refreshing in Awake and on each
 * currency update; level-ups are not listened for.
 */
using UnityEngine;
using TMPro;

public class GuildWarEnergyTextControl : MonoBehaviour {
    public TextMeshProUGUI textControl;

    private void Awake() {
        EventManager.addListener<AccountCurrencyData.Updated>(refresh);
        refresh();
    }
    
    private void OnDestroy() {
        EventManager.removeListener<AccountCurrencyData.Updated>(refresh);
    }
    
    /// <summary>
    /// The optional null parameter lets one method serve as both the event handler and the direct
    /// call from Awake.
    /// </summary>
    private void refresh(AccountCurrencyData.Updated eventobj = null) {
        if (ClientAccountData.LocalPlayer != null && textControl != null)
        {
            long value = ClientAccountData.LocalPlayer.currency.getCurrency("guild_war_energy");
            long max = (long)ClientAccountData.LocalPlayer.perkManager.getPerkData(Messages.account.RxAccount_PerkType.MaxGuildWarEnergy);
            textControl.text = GameDataManager.getLocalizedString("currency_value_with_max", value, max);
        }
    }
}
