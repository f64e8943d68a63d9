/*
 * Fills the rate-the-game dialog with localized texts and, on confirm, passes an app id or URL to
 * OpenURL.
 */
using Assets.Scripts.Core_Library.Screen_Management;

public class RateGameDialogController : BasicDialogController
{
    public RateGameDialogController() : base() { }
    protected override void Start()
    {
        base.Start();

        DialogTitleText.text = GameDataManager.getLocalizedString("rate_game_title");
        DialogMessage.text = GameDataManager.getLocalizedString("rate_game_desc");
        CancelButtonText.text = GameDataManager.getLocalizedString("rate_game_cancel");
        ConfirmButtonText.text = GameDataManager.getLocalizedString("rate_game_confirm");
    }

    public override void DialogDidConfirm()
    {
        base.DialogDidConfirm();
        string appId = null;

        appId = LoginManager.Instance.lastGameLaunch.androidAppId;

        // A non-null debug value replaces the id from the last game launch.
        if (DebugManager.RateAppURL != null)
        {
            appId = DebugManager.RateAppURL;
        }

        // Nothing is opened when neither source gives a value.
        if (appId.IsNullOrEmpty()) { return; }

        VelmeTixSystemAdditions.OpenURL(appId);
    }
}
