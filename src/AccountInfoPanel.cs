/*
 * Shows the local player's account name, level, VIP level, XP progress and emblem. It refreshes on
 * account data updates and redraws only the emblem when the emblem changes.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class AccountInfoPanel : MonoBehaviour {
    public Slider AccountXpSlider;
    public TextMeshProUGUI AccountNameTextTMP;

    public TextMeshProUGUI AccountLevelTextTMP;
    public TextMeshProUGUI VIPLevelTextTMP;

	public TextMeshProUGUI AccountXPTextTMP;

    public Image AccountEmblemImage;

    void Start() {
		// The listeners added here are removed in OnDestroy, so destroyed panels are not called
		// back. The direct call fills the UI once at start.
		EventManager.addListener<ClientAccountData.Updated>(RefreshUI);
        EventManager.addListener<PlayerEmblemChanged>(OnPlayerEmblemChanged);
		RefreshUI();
    }

    void OnPlayerEmblemChanged(PlayerEmblemChanged msg)
    {
        NullSafeLoadEmblemImage();
    }

    void OnDestroy() {
		EventManager.removeListener<ClientAccountData.Updated>(RefreshUI);
        EventManager.removeListener<PlayerEmblemChanged>(OnPlayerEmblemChanged);
    }

    /// <summary>
    /// The parameter defaults to null, so one method serves both as the event listener and as the
    /// direct refresh from Start.
    /// </summary>
    public void RefreshUI(ClientAccountData.Updated obj=null) {
        // The slider is written unconditionally. Each text field and the emblem image below is
        // skipped when it is unassigned.
        AccountXpSlider.value = ClientAccountData.LocalPlayer.PercentTowardsNextAccountLevel;
        
        if(AccountNameTextTMP != null) AccountNameTextTMP.text = ClientAccountData.LocalPlayer.AccountName;
        // Avatar

        NullSafeLoadEmblemImage();

        if (AccountLevelTextTMP != null) AccountLevelTextTMP.text = ClientAccountData.LocalPlayer.AccountLevel.ToString();
		if (VIPLevelTextTMP != null) VIPLevelTextTMP.text = GameDataManager.getLocalizedString("vip_level_prefix", ClientAccountData.LocalPlayer.AccountVIPLevel);
        // Converts the fraction to a percent with one decimal, for example 0.4567 becomes "45.7%".
        if (AccountXPTextTMP != null) AccountXPTextTMP.text = (ClientAccountData.LocalPlayer.PercentTowardsNextAccountLevel * 100.0f).ToString("F1") + "%";
    }

    private void NullSafeLoadEmblemImage()
    {
        if (AccountEmblemImage != null)
        {
            // The emblem ID is mapped to a sprite path in the "atlas-avatars" atlas.
            string spritePath = GameDataManager.emblemIDToPath(ClientAccountData.LocalPlayer.AccountEmblemID, false);
            // The path is registered with the atlas cache before the asynchronous set.
            SpriteLoader.KeepInCache("atlas-avatars", spritePath);
            AccountEmblemImage.SafeSetSpriteAsync("atlas-avatars", spritePath);
        }
    }
}
