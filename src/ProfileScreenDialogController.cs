/*
 * Drives the player profile and settings dialog. It shows account details and the emblem, and
 * passes slider and toggle changes on to the sound, mission and asset bundle managers, to the
 * local player and to PlayerPrefs. BeginScreen wires the listeners, subscribes to account updates
 * that rerun Refresh, and uses the last game launch data to decide which email and social buttons
 * appear; EndScreen drops that subscription. The language picker cycles through the available
 * locales and keeps the pending pick in changedLocale. That pick is applied only if the dialog is
 * cancelled and the player confirms, followed by a forced logout. Emblem changes go through the
 * server and update local state only on success.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Core_Library.Screen_Management;
using Messages.store;
using Messages.account;
using TMPro;
using UnityEngine.UI;

public class ProfileScreenDialogController : ScreenDialogController
{
    [RequiredForScreen]
    public TMPro.TextMeshProUGUI PlayernameLabel;

    [RequiredForScreen]
    public UnityEngine.UI.Button PlayernameEditButton;

    [RequiredForScreen]
    public TMPro.TextMeshProUGUI PlayernameEditButtonText;
    
    [RequiredForScreen]
    public UnityEngine.UI.Button undeadPlayernameEditButton;

    [RequiredForScreen]
    public TMPro.TextMeshProUGUI undeadPlayernameEditButtonText;

    [RequiredForScreen]
    public TextMeshProUGUI PlayerLevelText;
    public TextMeshProUGUI PlayerXPText;
    public Slider PlayerXPSlider;

    [RequiredForScreen]
    public TextMeshProUGUI PlayerVIPLevelText;

    [RequiredForScreen]
    public TextMeshProUGUI BuildNumberText;

    [RequiredForScreen]
    public TextMeshProUGUI UserIDText;

    [RequiredForScreen]
    public UnityEngine.UI.Image PlayerAccountEmblem;

    [RequiredForScreen]
    public Toggle ActionCamToggle;

    [RequiredForScreen]
    public Toggle AutoDeselectAfterEvolutionToggle;

    [RequiredForScreen]
    public Toggle DownloadingToggle;

    public Slider musicVolumeSlider;
    public Slider sfxVolumeSlider;

    /// <summary>
    /// Chooses between the revealed and the masked user ID text; OnToggleUserID flips it only after
    /// the warning has been shown.
    /// </summary>
    private bool _isShowingUserID = false;
    /// <summary>
    /// Static, so it is shared by every instance of this dialog for the rest of the app session.
    /// </summary>
    private static bool _hasWarnedAboutUserID = false;

    public Button editAvatarButton;

    [RequiredForScreen]
    public TextMeshProUGUI currentLocaleText;

    /// <summary>
    /// Fetched once when the component instance is created; currentLocaleIndex indexes into this
    /// list in both InitializeLocale and OnLanguageChanged.
    /// </summary>
    List<string> availableLocales = GameDataManager.GetAvailableLocales();

    [RequiredForScreen]
    public Button registerEmailButton;

    [RequiredForScreen]
    public TextMeshProUGUI registerEmailButtonLabel;

    [RequiredForScreen]
    public TextMeshProUGUI registerEmailLabel;
    
    [RequiredForScreen]
    public Button recoverAccountButton;

    public Button FacebookLinkButton;
    public Button TwitterLinkButton;
    public Button YoutubeLinkButton;
    public Button TwitchLinkButton;

    /// <summary>
    /// Position in availableLocales of the locale the picker shows; stays 0 when the current locale
    /// is not in the list.
    /// </summary>
    private int currentLocaleIndex;
    /// <summary>
    /// Stays null if the current locale has no localeData entry. DialogDidCancel skips the locale
    /// prompt while it is null.
    /// </summary>
    private string changedLocale;
    public TextMeshProUGUI warningmessage;

    public override void BeginScreen()
    {
        base.BeginScreen();
        // Subscribing before the first Refresh means account updates that arrive later redraw the
        // labels; EndScreen removes this same handler.
        EventManager.addListener<ClientAccountData.Updated>(OnClientAccountDataUpdated);
        Refresh();

        editAvatarButton.onClick.AddListener(() =>
        {
            Director.LoadDialogScreen("ChooseEmblemDialog", (controller) =>
            {
                ChooseEmblemDialogController emblemDialog = controller as ChooseEmblemDialogController;
                // The filter and the default emblem are set from the emblem dialog's begin event,
                // so the player's current AccountEmblemID starts selected.
                emblemDialog.onBeginScreenEvent.AddListener(() =>
                {
                    emblemDialog.setFilter(ChooseEmblemDialogController.DisplayType.PlayerEmblems);
                    emblemDialog.setDefault(ClientAccountData.LocalPlayer.AccountEmblemID);
                });
                // Confirming only sends the chosen emblem ID to the server; nothing changes
                // locally until OnSetAccountImage sees a successful response.
                emblemDialog.onDialogConfirmed.AddListener((sdc) =>
                {
                    RxAccount_SetAccountImageRequest rxAccountRequest = new RxAccount_SetAccountImageRequest();
                    rxAccountRequest.emblemID = emblemDialog.GetChosenEmblemID();
                    CommsManager.Instance.RequestServerResponse<RxAccount_SetAccountImageResponse>(rxAccountRequest, (success, setImageResponse) => { OnSetAccountImage(success, setImageResponse); });
                });
                Director.PushDialog(emblemDialog);
            });
        });

        // The stored volume is assigned before the listener is attached, because setting
        // Slider.value raises onValueChanged and would otherwise call changeMusicVolume with the
        // value just read.
        musicVolumeSlider.value = SoundManager.instance.getMusicVolume();
        musicVolumeSlider.onValueChanged.AddListener(delegate (float value)
        {
            SoundManager.instance.changeMusicVolume(value, true);
        });

        // Same order as the music slider, for the effects volume.
        sfxVolumeSlider.value = SoundManager.instance.getSFXVolume();
        sfxVolumeSlider.onValueChanged.AddListener(delegate (float value)
        {
            SoundManager.instance.changeSFXVolume(value, true);
        });

        // The toggles mirror the current settings; the change handlers further down write them
        // back to MissionManager, the local player and AssetBundleManager.
        ActionCamToggle.isOn = MissionManager.actionCamEnabled;
        AutoDeselectAfterEvolutionToggle.isOn = ClientAccountData.LocalPlayer.AutoDeselectAfterEvolution;
        DownloadingToggle.isOn = AssetBundles.AssetBundleManager.ShouldRequestFullDownload;

        undeadPlayernameEditButton.onClick.AddListener(OnUndeadPlayernameEditButtonClicked);

        InitializeLocale();

        // When account registry is disabled in the last game launch, both the email button and the
        // recovery button are hidden and their labels are left untouched.
        if (LoginManager.Instance.lastGameLaunch.AccountRegistryEnabled)
        {
            string labelButtonText = GameDataManager.getLocalizedString("profileRegisterEmail_button");
            string labelText = GameDataManager.getLocalizedString("profileRegisterEmail_label"); ;

            string email = LoginManager.Instance.lastGameLaunch.RegisteredEmail;
            // A non-null registered email switches the button to the change-email text and shows
            // the email as returned by MaskEmail; null keeps the register texts.
            if (null != email)
            {
                labelButtonText = GameDataManager.getLocalizedString("profileChangeEmail_button");
                labelText = UserAccountsManager.Instance.MaskEmail(email);
            }
            registerEmailButtonLabel.text = labelButtonText;
            registerEmailLabel.text = labelText;
        }
        else
        {
            registerEmailButton.NullSafeSetActive(false);
            recoverAccountButton.NullSafeSetActive(false);
        }

        // Each social button shows only when its URL is non-empty; the click handlers read the URL
        // when clicked, not now.
        TwitterLinkButton.NullSafeSetActive(!(LoginManager.Instance.lastGameLaunch.TwitterURL.IsNullOrEmpty()));
        YoutubeLinkButton.NullSafeSetActive(!(LoginManager.Instance.lastGameLaunch.YoutubeURL.IsNullOrEmpty()));
        TwitchLinkButton.NullSafeSetActive(!(LoginManager.Instance.lastGameLaunch.TwitchURL.IsNullOrEmpty()));
        FacebookLinkButton.NullSafeSetActive(!(LoginManager.Instance.lastGameLaunch.FacebookURL.IsNullOrEmpty()));

        if (TwitterLinkButton != null)
        {
            TwitterLinkButton.onClick.AddListener(() =>
            {
                Application.OpenURL(LoginManager.Instance.lastGameLaunch.TwitterURL);
            });
        }

        if (YoutubeLinkButton != null)
        {
            YoutubeLinkButton.onClick.AddListener(() =>
            {
                Application.OpenURL(LoginManager.Instance.lastGameLaunch.YoutubeURL);
            });
        }

        if (TwitchLinkButton != null)
        {
            TwitchLinkButton.onClick.AddListener(() =>
            {
                Application.OpenURL(LoginManager.Instance.lastGameLaunch.TwitchURL);
            });
        }

        if (FacebookLinkButton != null)
        {
            FacebookLinkButton.onClick.AddListener(() =>
            {
                Application.OpenURL(LoginManager.Instance.lastGameLaunch.FacebookURL);
            });
        }
    }

    public override void EndScreen()
    {
        base.EndScreen();
        EventManager.removeListener<ClientAccountData.Updated>(OnClientAccountDataUpdated);
    }

    /// <summary>
    /// base.DialogDidCancel runs right after the prompt is presented, without waiting for an
    /// answer; declining leaves the locale unchanged, and a pick equal to the current locale shows
    /// no prompt.
    /// </summary>
    public override void DialogDidCancel()
    {
        if (changedLocale != null && changedLocale.Equals(GameDataManager.GetCurrentLocale()) == false)
        {
            BasicDialogPresenter.PresentDefaultBasicDialog("change_locale_confirmation_dialog_title", "change_locale_confirmation_dialog_message", (basicDialog) =>
            {
                basicDialog.onDialogConfirmed.AddListener((dialog) =>
                {
                    GameDataManager.RequestSetCurrentLocale(changedLocale);

                    // After the request, GetCurrentLocale returns the locale that was actually
                    // accepted, and that is what gets stored; an empty changedLocale stores an
                    // empty string instead.
                    string currentLocale = changedLocale.Length > 0 ? GameDataManager.GetCurrentLocale() : string.Empty;
                    PlayerPrefs.SetString("user_locale", currentLocale);
                    RxLog.Log("set locale: desired '" + changedLocale + "'  valid '" + GameDataManager.GetCurrentLocale() + "'");

                    LoginManager.Instance.ForceLogout();
                });
            },
            true);
        }
        base.DialogDidCancel();
    }

    private void OnClientAccountDataUpdated(ClientAccountData.Updated arg)
    {
        this.Refresh();
    }

    public void ViewReplays()
    {
        Director.PushDialogWithKey("ReplayList", (sc) => { });
    }

    public void OnActionCamValueChanged()
    {
        MissionManager.actionCamEnabled = ActionCamToggle.isOn;
        PlayerPrefs.SetInt("actioncam_enabled", MissionManager.actionCamEnabled ? 1 : 0);
    }

    public void OnEvolveDeselectValueChanged()
    {
        ClientAccountData.LocalPlayer.AutoDeselectAfterEvolution = AutoDeselectAfterEvolutionToggle.isOn;
        PlayerPrefs.SetInt("autodeselectafterevolution", ClientAccountData.LocalPlayer.AutoDeselectAfterEvolution ? 1 : 0);
    }

    public void OnDownloadingValueChanged()
    {
        // Unlike the other two toggles, this setting is not written to PlayerPrefs here.
        AssetBundles.AssetBundleManager.ShouldRequestFullDownload = DownloadingToggle.isOn;
    }

    public void OnSwitchAccountSelected()
    {
        LoginManager.Instance.ForceLogout();
    }

    public void OnEditPlayerNameSelected()
    {
        UserAccountsManager.Instance.ShowEditPlayerName();
    }

    public void OnShowSupportWebsiteSelected()
    {
        VelmeTixSystemAdditions.OpenURL(LoginManager.Instance.lastGameLaunch.SupportURL);
    }

    public void OnExportBarracksSelected()
    {
        DebugManager.Instance.DumpBarracksJSONToEmail();
    }

    /// <summary>
    /// The first press in a session only shows the warning dialog, with no callback, and leaves the
    /// ID unchanged; later presses switch between revealed and masked text.
    /// </summary>
    public void OnToggleUserID()
    {
        if (_hasWarnedAboutUserID)
        {
            _isShowingUserID = !_isShowingUserID;
            ConfigureUserID();
        }
        else
        {
            _hasWarnedAboutUserID = true;
            string title = "account_user_id_warning_title";
            string description = "account_user_id_warning_desc";
            string confirmLabel = GameDataManager.getLocalizedString("account_user_id_warning_confirm");
            BasicDialogPresenter.PresentDefaultBasicDialog(title, description, null, false, confirmLabel, "default_dialog_cancel_button_title", true);
        }
    }

    private void Refresh()
    {
        // Unity's overloaded equality makes a destroyed component compare equal to null, so a late
        // account event or emblem response returns before touching destroyed labels.
        if (this == null)
        {
            return;
        }

        PlayernameLabel.text = ClientAccountData.LocalPlayer.AccountName;

        PlayerLevelText.text = GameDataManager.getLocalizedString("account_level_prefix", ClientAccountData.LocalPlayer.AccountLevel);
        if (PlayerXPText.NonNull())
        {
            // Positive remaining XP shows the XP-to-next-level text and the fill fraction; zero or
            // negative shows the max text with a full slider.
            if (ClientAccountData.LocalPlayer.RemainingXPToNextLevel > 0)
            {
                PlayerXPText.NullSafeSetActive(true);

                PlayerXPText.text = GameDataManager.getLocalizedString("level_up_xp_until", ClientAccountData.LocalPlayer.RemainingXPToNextLevel);
                PlayerXPSlider.value = ClientAccountData.LocalPlayer.PercentTowardsNextAccountLevel;
            }
            else
            {
                PlayerXPText.text = GameDataManager.getLocalizedString("reward_character_xp_max");
                PlayerXPSlider.value = 1f;
            }
        }

        PlayerVIPLevelText.text = GameDataManager.getLocalizedString("vip_level_prefix", ClientAccountData.LocalPlayer.AccountVIPLevel);

        BuildNumberText.text = GameDataManager.getLocalizedString("settings_buildnumber", VelmeTix.GetBuildNumber());

        PlayerAccountEmblem.SafeSetSpriteAsync("atlas-avatars", GameDataManager.emblemIDToPath(ClientAccountData.LocalPlayer.AccountEmblemID, false));

        // The regular rename button shows when the rename offer is affordable; otherwise the
        // undead button takes its place and sends the player to the store. Both buttons get the
        // same label.
        string offerID = UserAccountsManager.Instance.GetRenameOfferID();
        bool showUndeadButton = !ClientAccountData.LocalPlayer.storeManager.CanAffordStoreOffer(offerID);
        PlayernameEditButton.NullSafeSetActive(!showUndeadButton);
        undeadPlayernameEditButton.NullSafeSetActive(showUndeadButton);

        string playernameEditText = UserAccountsManager.Instance.GetPlayerNameEditText("account_user_id_rename_button", "account_user_id_rename_button_with_price");
        // Falls back to the generic edit label when the rename text comes back null or empty.
        if (playernameEditText.IsNullOrEmpty())
        {
            playernameEditText = GameDataManager.getLocalizedString("profileEdit_button");
        }

        PlayernameEditButtonText.text = playernameEditText;
        undeadPlayernameEditButtonText.text = playernameEditText;
    }

    private void ConfigureUserID()
    {
        // Both states use the same localized prefix: the revealed state with the literal n/a text,
        // the masked state with six asterisks.
        if (_isShowingUserID)
        {
            UserIDText.text = GameDataManager.getLocalizedString("account_user_id_prefix", "n/a");
        }
        else
        {
            UserIDText.text = GameDataManager.getLocalizedString("account_user_id_prefix", "******");
        }
    }

    /// <summary>
    /// Only the first currency pair of the offer price is checked. When the player holds less than
    /// that amount, the store dialog opens for that currency. Otherwise the state is logged as an
    /// error locally and remotely, since Refresh shows this button only when CanAffordStoreOffer is
    /// false.
    /// </summary>
    private void OnUndeadPlayernameEditButtonClicked()
    {
        RxLog.Log("OnUndeadPlayernameEditButtonClicked");
        string offerID = UserAccountsManager.Instance.GetRenameOfferID();
        RxStore_OfferItem renameOffer = ClientAccountData.LocalPlayer.storeManager.GetStoreOfferForOfferID(offerID);
        string priceKey = renameOffer.price.currencyPairs[0].currencyKey;
        long priceValue = renameOffer.price.currencyPairs[0].currencyAmount;

        long localCurrencyValue = ClientAccountData.LocalPlayer.currency.getCurrency(priceKey);
        if(localCurrencyValue < priceValue)
        {
            StorePresenter.PresentStoreContextualDialogForCurrencyID("StoreContextual", priceKey);
        }
        else
        {
            RxLog.Error("invalid account rename state", RxLog.ReportingMethod.LocalAndRemote);
        }
    }

    public void OnRecoverAccountSelected()
    {
        UserAccountsManager.Instance.ShowRecoverAccount();
    }

    public void OnRegisterEmailSelected()
    {
        UserAccountsManager.Instance.ShowRegisterEmail();
    }

    /// <summary>
    /// A non-null DebugManager.RateAppURL overrides androidAppId; the chosen value is opened as a
    /// URL, and a null or empty one opens nothing.
    /// </summary>
    public void OnRateGameSelected()
    {
        string url = null;
        url = LoginManager.Instance.lastGameLaunch.androidAppId;
        if (DebugManager.RateAppURL != null)
        {
            url = DebugManager.RateAppURL;
        }

        if (url.IsNullOrEmpty())
        {
            return;
        }

        VelmeTixSystemAdditions.OpenURL(url);
    }

    public void OnForumSelected()
    {
        string url = LoginManager.Instance.lastGameLaunch.ForumURL;
        if (!url.IsNullOrEmpty())
            VelmeTixSystemAdditions.OpenURL(url);
    }

    public void OnRedditSelected()
    {
        string url = LoginManager.Instance.lastGameLaunch.RedditURL;
        if (!url.IsNullOrEmpty())
            VelmeTixSystemAdditions.OpenURL(url);
    }

    public void OnClearDataSelected()
    {
        // Sets the asset bundle manager's clear-cache request flag before the forced logout.
        AssetBundles.AssetBundleManager._userRequestedToClearCache = true;
        LoginManager.Instance.ForceLogout();
    }

    /// <summary>
    /// With no localeData entry for the current locale, the label and changedLocale stay unset. The
    /// loop leaves currentLocaleIndex at the last matching position, or unchanged when nothing
    /// matches.
    /// </summary>
    private void InitializeLocale()
    {
        string currentLocale = GameDataManager.GetCurrentLocale();
        if (GameDataManager.localeData.ContainsKey(currentLocale) == true)
        {
            currentLocaleText.text = GameDataManager.getLocalizedString(GameDataManager.localeData[currentLocale].GetStringWithDefault("nativeName"));
            changedLocale = currentLocale;
        }

        for (int index = 0; index < availableLocales.Count; ++index)
        {
            if (availableLocales[index].Equals(currentLocale) == true)
            {
                currentLocaleIndex = index;
            }
        }
    }

    /// <summary>
    /// Steps the index with wraparound. With 3 locales, forward from 2 reaches 3 and resets to 0;
    /// back from 0 reaches -1 and becomes 2. A locale missing from localeData keeps the previous
    /// pick and label, but the index still moves, so the next press continues from there.
    /// </summary>
    public void OnLanguageChanged(bool forward)
    {
        if (forward == true)
        {
            ++currentLocaleIndex;
            if (currentLocaleIndex == availableLocales.Count)
            {
                currentLocaleIndex = 0;
            }
        }
        else
        {
            --currentLocaleIndex;
            if (currentLocaleIndex < 0)
            {
                currentLocaleIndex = availableLocales.Count - 1;
            }
        }
        string locale = availableLocales[currentLocaleIndex];
        if (GameDataManager.localeData.ContainsKey(locale) == true)
        {
            changedLocale = locale;
            currentLocaleText.text = GameDataManager.getLocalizedString(GameDataManager.localeData[locale].GetStringWithDefault("nativeName"));
        }

        // The warning shows whenever the pending pick differs from the locale in use, including
        // while changedLocale is still null.
        warningmessage.NullSafeSetActive(changedLocale != GameDataManager.GetCurrentLocale());
    }

    /// <summary>
    /// Looks up the locale after currentLocale in a freshly fetched list, wrapping at the end: with
    /// [a, b, c], c gives a. A locale not in the list is returned unchanged.
    /// </summary>
    public static string GetNextLocaleForCurrentLocale(string currentLocale)
    {
        string nextLocale = currentLocale;
        List<string> availableLocales = GameDataManager.GetAvailableLocales();
        int desiredIndex = availableLocales.IndexOf(currentLocale);
        if (desiredIndex == -1)
        {
            // assume currentLocale is invalid and fail gracefully
            return currentLocale;
        }

        int newIndex = desiredIndex + 1;
        if (newIndex == availableLocales.Count)
        {
            nextLocale = availableLocales[0];
        }
        else
        {
            nextLocale = availableLocales[newIndex];
        }
        return nextLocale;
    }

    /// <summary>
    /// Steps backward the same way: with [a, b, c], a gives c; an unknown locale is returned
    /// unchanged.
    /// </summary>
    public static string GetPreviousLocaleForCurrentLocale(string currentLocale)
    {
        string previousLocale = currentLocale;
        List<string> availableLocales = GameDataManager.GetAvailableLocales();
        int desiredIndex = availableLocales.IndexOf(currentLocale);
        if (desiredIndex == -1)
        {
            // assume currentLocale is invalid and fail gracefully
            return currentLocale;
        }

        int next = desiredIndex - 1;
        if (next < 0)
        {
            previousLocale = availableLocales[availableLocales.Count - 1];
        }
        else
        {
            previousLocale = availableLocales[next];
        }
        return previousLocale;
    }

    /// <summary>
    /// Requires transport success, a non-null response and the server's success flag; otherwise
    /// nothing happens here. On success, the local player, the cached summary if present,
    /// PlayerPrefs-free listeners of PlayerEmblemChanged and the on-screen emblem all take the
    /// server's emblemID.
    /// </summary>
    void OnSetAccountImage(bool success, RxAccount_SetAccountImageResponse setImageResponse)
    {
        if (success && setImageResponse != null && setImageResponse.success == true)
        {
            ClientAccountData.LocalPlayer.AccountEmblemID = setImageResponse.emblemID;

            // Update the cached player summary with the new emblem as well
            RxAccount_PlayerSummary playerDataInCache = GlobalDataCache.getPlayerData(ClientAccountData.LocalPlayer.RumplayerGukey.ToString());
            if(playerDataInCache != null) playerDataInCache.accountEmblemID = setImageResponse.emblemID;

            EventManager.fire(new PlayerEmblemChanged());
            Refresh();
        }
    }
}
