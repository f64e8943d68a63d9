/*
 * Drives the login screen: when shown, it starts platform sign-in and then the login sequence,
 * turns login callbacks into a status line and two progress sliders, and decides what happens once
 * login ends. Progress reports only set a target value, and Update eases the overall bar toward
 * it. Once both the target and the shown value reach 1, Update hands off to the completion logic,
 * which either enters the world map directly or reveals the Play and recovery buttons. Each login
 * failure runs through a coroutine that waits a growing delay, then maps the status code to a
 * dialog, a flag change or a retry through BeginLogin.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using AssetBundles;

using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.Tutorial;



using TMPro;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using EnumUtility = Engine.Utility.EnumUtility;

public class LoginScreenController : ScreenController
{
    public const string LOGIN_SCREEN_CONTROLLER_SCREEN_KEY = "LoginScreen";

    #region Variables and Properties

    [RequiredForScreen]
    [Tooltip("The text that will be displayed to describe to the user what the login system is currently doing.")]
    public TextMeshProUGUI StatusText;

    [RequiredForScreen]
    [Tooltip("The button that will be set visible and enabled when the login system is ready to allow the user to enter the game.")]
    public Button PlayButton;
    
    [RequiredForScreen]
    [Tooltip("GPG button that will be set visible and enabled when the login system is ready to allow the user to enter the game.")]
    public RumbleGPGSignInButton GPGSignInButton;

    [RequiredForScreen]
    [Tooltip("The button that will be set visible and enabled when the login system is ready to allow the user to recover their accounts from another email address.")]
    public Button RecoverAccountButton;

    [RequiredForScreen]
    [Tooltip("Text Label for displaying the build number")]
    public TextMeshProUGUI BuildNumberText;

    [RequiredForScreen]
    [Tooltip("Slider for displaying partial loading progress")]
    public Slider PartialProgressSlider;
    
    [RequiredForScreen]
    [Tooltip("Slider for displaying overall loading progress")]
    public Slider OverallLoadingBarSlider;

    public UnityEvent OnEnterGame;
    /// <summary>
    /// Last status string received. It is kept so that Update can rewrite the label every frame
    /// without a new message arriving.
    /// </summary>
    private string _statusText = string.Empty;
    /// <summary>
    /// Seconds to wait before handling the next login failure. It is reset to 0 each time the
    /// screen begins and grows by 0.5 per failure.
    /// </summary>
    private float _loginFailureRetryDelay = 0f;
    /// <summary>
    /// Target overall progress, from 0 to 1, as last reported by the login progress callback or set
    /// to 1 by LoginComplete.
    /// </summary>
    private float _loadValue = 0f;
    /// <summary>
    /// Value actually shown on the overall bar. It trails _loadValue so the bar moves smoothly
    /// instead of jumping.
    /// </summary>
    private float _loadValueLerp = 0f;
    /// <summary>
    /// Set once the shown bar has reached 1 and completion has run. After that, Update does
    /// nothing.
    /// </summary>
    private bool doneLoading = false;
    #endregion
    
    #region Public Methods

    /// <summary>
    /// Resets the failure delay so the first failure on this visit is handled at once. It hides the
    /// Play and recovery buttons until login finishes, shows the build number, then starts login.
    /// </summary>
    public override void BeginScreen()
    {
        _loginFailureRetryDelay = 0f;    // it's possible that while we were away we have a bundlecatalog previously downloaded but not shipped with the app,
                                        //  this tells it to reload the catalog again to see if has anything new.  Good timing, since we might have something
                                        // to show the user if the catalog is needed for a login asset.
        GameDataManager.Instance.DataReloadRequired();

        RecoverAccountButton.NullSafeSetActive(false);
        PlayButton.gameObject.SetActive(false);
        BuildNumberText.text = "Build Number: " + VelmeTix.GetBuildNumber();

        BeginLogin();
    }

  
    public void Update()
    {
        if (doneLoading)
        {
            return;
        }

        // If progress drops (for example, when login restarts after a failure), the shown value
        // snaps straight down rather than animating backwards.
        if(_loadValueLerp > _loadValue)
        {
            _loadValueLerp = _loadValue;
        }
        else if (_loadValueLerp < 1f)
        {
            // Moves at most 0.005 per frame toward the target. Example: target 0.5 and shown 0.49
            // gives a step of 0.005, so the bar shows 0.495. Going from 0 to 1 takes at least 200
            // frames.
            float t = Mathf.Clamp(_loadValue - _loadValueLerp, 0f,0.005f);
            // When there is no gap left to close, this frame returns early and skips the label and
            // slider refresh.
            if (t < Mathf.Epsilon)
            {
                return;
            }

            _loadValueLerp += t;
        }
        else if (_loadValue >= 1.0f)
        {
            // This is reached only when the shown value is already at least 1 and the target is
            // also at least 1, so completion fires exactly once, on the frame after the bar fills.
            doneLoading = true;
            _loadValueLerp = 1.0f;
            DelayedLoginComplete();
        }

        // The two cases above can leave the value outside the slider range, so it is clamped to
        // between 0 and 1.
        _loadValueLerp = Mathf.Clamp01(_loadValueLerp);

        SetStatusText();
    }


    /// <summary>
    /// Also called directly by DelayedLoginComplete when the player can skip the Play button.
    /// </summary>
    public void OnPlayButtonClicked()
    {
        string tutorialMissionQuestKey = TutorialManager.Instance.GetTutorialMissionKey();
        // A pending tutorial mission is launched on top of the freshly loaded world map. The login
        // screen is replaced only after the tutorial reports it has launched.
        if (tutorialMissionQuestKey.IsNullOrEmpty() == false)
        {
            SetStatusText("Loading...");
            ScreenDirector.Director.LoadScreen("WorldMap", (screen) =>
            {
                TutorialManager.Instance.LaunchTutorialMission(tutorialMissionQuestKey, () =>
                {
                    // Replace the login screen with the world map.
                    ScreenDirector.Director.ReplaceCurrentScreen(screen);
                });
            });
        }
        else
        {
            // With no tutorial pending, the world map becomes the new root screen.
            ScreenDirector.Director.ReplaceRootScreenWithKey("WorldMap");
        }
    }

    public void OnSwitchAccountButtonClicked()
    {
        UserAccountsManager.Instance.ShowRecoverAccount();
    }

    public void OnServerDebugClicked()
    {
        LoginManager.Instance.CancelLogin();
        ScreenDirector.Director.PushScreenWithKey("ServerDebug");
    }
    #endregion

    #region Private Methods

    /// <summary>
    /// Entry point for every login attempt, including each retry from a failure dialog. It resets
    /// the overall bar and hides both sliders until the first progress report.
    /// </summary>
    private void BeginLogin()
    {
        OverallLoadingBarSlider.value = 0f;
        PartialProgressSlider.NullSafeSetActive(false);
        OverallLoadingBarSlider.NullSafeSetActive(false);

        // The sign-in callback ignores its success flag, so login proceeds whether or not platform
        // sign-in succeeded.
        RumbleGPGServices.Instance.GPGSignInAndLoadNetworkID(
            (success) =>
            {
                AssetBundleManager.RequireNewManifestCheck(); // make sure we check out the latest manifest whenever we're about to login
                LoginManager.Instance.Login(OnLoginProgress, LoginFailed, LoginComplete);
            }, true);
    }

    /// <summary>
    /// Progress callback handed to LoginManager.Login. It updates the partial slider directly,
    /// while overall progress only becomes the target that Update animates toward.
    /// </summary>
    private void OnLoginProgress(string statusText, float partialProgress, float totalProgress, bool updateLoadingBar)
    {
        OverallLoadingBarSlider.NullSafeSetActive(true);
        
        // A partial progress of 0 or less hides the partial slider rather than showing it empty.
        if(partialProgress > 0f)
        {
            PartialProgressSlider.value = partialProgress;
            PartialProgressSlider.NullSafeSetActive(true);
        }
        else
        {
            PartialProgressSlider.NullSafeSetActive(false);
        }

        _loadValue = totalProgress;
        SetStatusText(statusText);
    }

    /// <summary>
    /// Only raises the target to 1. The bar still animates up, and Update calls
    /// DelayedLoginComplete once it is full.
    /// </summary>
    private void LoginComplete()
    {
        _loadValue = 1f;
    }

    /// <summary>
    /// Chooses between entering the game automatically and waiting for the player to press Play.
    /// </summary>
    private void DelayedLoginComplete()
    {
        // Players who have finished the intro tutorials, or whose launch data has the account
        // registry disabled, go straight in without seeing the buttons.
        if (ClientAccountData.LocalPlayer.questManager.IntroTutorialsCompleted() ||
            LoginManager.Instance.lastGameLaunch.AccountRegistryEnabled == false)
        {
            OnPlayButtonClicked();
        }
        else
        {
            // Otherwise, progress UI is swapped for the Play and account recovery buttons.
            OverallLoadingBarSlider.NullSafeSetActive(false);
            StatusText.NullSafeSetActive(false);
            RecoverAccountButton.NullSafeSetActive(true);
            PlayButton.gameObject.SetActive(true);
            GPGSignInButton.NullSafeSetActive(false);
            // The sign-in button is hidden first and shown again only when the platform reports no
            // authenticated user.
            if (!RumbleGPGServices.Instance.IsAuthenticated())
            {
                GPGSignInButton.NullSafeSetActive(true);
            }
        }
    }

    private void SetStatusText(string text)
    {
        _statusText = text;
        
        SetStatusText();
    }

    /// <summary>
    /// Refreshes the label from the stored text and pushes the animated value to the overall bar.
    /// Update calls it every frame that progress changes.
    /// </summary>
    private void SetStatusText()
    {
        // The label is written only while this component and its object still exist and are
        // active. Login callbacks can arrive after the screen has been left or destroyed.
        if (this != null && this.gameObject.NonNull() && this.gameObject.activeInHierarchy && StatusText.NonNull())
        {
            StatusText.text = string.Format("{0}", _statusText);
        }

        OverallLoadingBarSlider.value = _loadValueLerp;
    }

    /// <summary>
    /// Runs as a coroutine so that it can pause before reacting. Each branch either shows a dialog,
    /// sets download flags and retries, or stops.
    /// </summary>
    private IEnumerator LoginFailedCoroutine(Messages.login.RxLogin_LoginStatus statuscode, string conditionallyLocalizedReason)
    {
        // An empty reason falls back to a generic localization key before it is localized.
        if(conditionallyLocalizedReason.IsNullOrEmpty())
        {
            conditionallyLocalizedReason = "error_loginfailed_unknown";
        }

        string reason = GameDataManager.getLocalizedString(conditionallyLocalizedReason);

        // Failure handling is spaced out: the first failure waits 0 seconds, then 0.5, 1.0, 1.5
        // and so on, capped at 5 seconds.
        if(_loginFailureRetryDelay > 0f)
        {
            yield return new WaitForSeconds(_loginFailureRetryDelay);
        }
        _loginFailureRetryDelay = Math.Min(0.5f + _loginFailureRetryDelay, 5f);

        // Check if the account is suspended.
        if(statuscode == Messages.login.RxLogin_LoginStatus.STATUS_LOGIN_FAILED_SUSPENDED)
        {
            // Suspension shows a dialog with the remaining ban time, and confirming it opens the
            // support URL. Login is not retried.
            int suspensionTimeRemaining = LoginManager.Instance.lastGameLaunch.BanSecondsRemaining;
            SetStatusText(GameDataManager.getLocalizedString("error_accountsuspended"));
            BasicDialogPresenter.PresentBasicAccountSuspendedErrorDialog(suspensionTimeRemaining, suspendedDialog =>
            {
                suspendedDialog.onDialogConfirmed.AddListener(_ =>
                {
                    VelmeTixSystemAdditions.OpenURL(LoginManager.Instance.lastGameLaunch.SupportURL);
                });
            });
        }
        // Check if app needs update.
        else if((byte)statuscode == (byte)Messages.login.RxLogin_LoginStatus.STATUS_LOGIN_FAILED_VERSION_OUTDATED)
        {
            SetStatusText(GameDataManager.getLocalizedString("update_required"));
            BasicDialogPresenter.PresentBasicGameUpdatedErrorDialog(
                dialog =>
                {
                    dialog.onDialogConfirmed.AddListener(_ =>
                    {
                        VelmeTixSystemAdditions.OpenAppPage();
                    });
                },
                GameDataManager.getLocalizedString("update_required_button_text"));
        }
        // Check if we're blocked by maintenance.
        else if(statuscode == Messages.login.RxLogin_LoginStatus.STATUS_LOGIN_FAILED_USER_MAINTENANCE)
        {
            SetStatusText(GameDataManager.getLocalizedString("maintenance_wall_up"));
            PresentLoginRetryDialog(GameDataManager.getLocalizedString("maintenance_wall_up"), GameDataManager.getLocalizedString("login_maintenance"));
        }
        // Check if we need the user to confirm enabling downloads
        else if(statuscode == Messages.login.RxLogin_LoginStatus.STATUS_DOWNLOAD_PERMISSION_REQUIRED)
        {
            // Download permission is granted without asking the player, and login restarts
            // immediately.
            TelemetryManager.Instance.TrackDownloadRequested();
            
            SetStatusText(GameDataManager.getLocalizedString("bundles_downloadPermissionRequired"));
            AssetBundleManager._hasUserPermissionToDownload = true;
            BeginLogin();
        }
        else if (statuscode == Messages.login.RxLogin_LoginStatus.STATUS_FULL_DOWNLOAD_PERMISSION_REQUIRED)
        {
            SetStatusText(GameDataManager.getLocalizedString("bundles_fullDownloadRequestTitle"));
            BasicDialogPresenter.PresentDefaultBasicDialog(
                GameDataManager.getLocalizedString("bundles_fullDownloadRequestTitle"), 
                GameDataManager.getLocalizedString("bundles_fullDownloadRequestMessage"),
                (dialog) =>
                {
                    // Tapping outside the dialog is disabled, so the player must either confirm or
                    // decline. Both choices set a flag and restart login.
                    dialog.CancelOnDialogDividerClick = false;
                    dialog.onDialogConfirmed.AddListener(_ =>
                    {
                        AssetBundleManager._hasUserPermissionToDownload = true;
                        BeginLogin();
                    });
                    dialog.onDialogCancelled.AddListener(_ =>
                    {
                        AssetBundleManager._userDeniedFullDownload = true;
                        BeginLogin();
                    });
                }, true, "bundles_fullDownloadRequestConfirm", "bundles_fullDownloadRequestCancel");
        }
        else if (statuscode == Messages.login.RxLogin_LoginStatus.STATUS_FULL_DOWNLOADING_ENABLE_REQUEST_REQUIRED)
        {
            SetStatusText(GameDataManager.getLocalizedString("bundles_fullDownloadingEnable"));
            BasicDialogPresenter.PresentDefaultBasicDialog(
                GameDataManager.getLocalizedString("bundles_fullDownloadingEnable"), 
                GameDataManager.getLocalizedString("bundles_fullDownloadingEnableRequest"),
                (dialog) =>
                {
                    dialog.CancelOnDialogDividerClick = false;
                    dialog.onDialogConfirmed.AddListener(_ =>
                    {
                        // Fully download bundles (asynchronously)
                        AssetBundleManager.ShouldRequestFullDownload = true;
                        BeginLogin();
                    });
                    dialog.onDialogCancelled.AddListener(_ =>
                    {
                        // The player does not want to enable full downloading; don't offer it again
                        ClientAccountData.DoNotOfferEnablingFullDownloadsAgain = true;
                        BeginLogin();
                    });
                }, true, "bundles_fullDownloadingEnableConfirm", "bundles_fullDownloadingEnableCancel");
        }
        else if (statuscode == Messages.login.RxLogin_LoginStatus.STATUS_LOGIN_UNABLE_TO_BEGIN)
        {
            // Stops silently. The status text and sliders keep whatever the last progress report
            // set.
            yield break;
        }
        else if (statuscode == Messages.login.RxLogin_LoginStatus.STATUS_LOGIN_GEOBLOCKED)
        {
            SetStatusText(GameDataManager.getLocalizedString("error_geoblocked"));
            BasicDialogPresenter.PresentDefaultBasicDialog(
                GameDataManager.getLocalizedString("error_geoblocked"), 
                GameDataManager.getLocalizedString("error_geoblocked_message"),
                (dialog) =>
                {
                    dialog.CancelOnDialogDividerClick = false;
                    dialog.onDialogConfirmed.AddListener(_ =>
                    {
                        BeginLogin();
                    });
                }, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title");
        }
        else
        {
            // The remote log records the raw reason key, not the localized text.
            var logParams = new Dictionary<string, string>();
            logParams["reason"] = conditionallyLocalizedReason;
            RxLog.Error(
                "Login failed", 
                RxLog.ReportingMethod.LocalAndRemote,
                logParams);
        
            SetStatusText(GameDataManager.getLocalizedString("error_loginfailed"));
            // The server may supply an extra login failure message; append it to the dialog text.
            string retryDialogMessage = reason;
            // Example: a reason "Timed out" plus a server message "Try later" gives a dialog body
            // of "Timed out", then a new line, then "Try later".
            if (LoginManager.Instance.LastServerConnectionData != null && !LoginManager.Instance.LastServerConnectionData.LoginFailureMessage.IsNullOrEmpty())
            {
                retryDialogMessage += "\n";
                retryDialogMessage += LoginManager.Instance.LastServerConnectionData.LoginFailureMessage;
            }
            PresentLoginRetryDialog(GameDataManager.getLocalizedString("error_loginfailed"), retryDialogMessage);
        }
    }

    /// <summary>
    /// Failure callback for LoginManager.Login. It starts the coroutine because handling may need
    /// to wait for the retry delay.
    /// </summary>
    private void LoginFailed(Messages.login.RxLogin_LoginStatus statuscode, string reason)
    {
        StartCoroutine(LoginFailedCoroutine(statuscode, reason));
    }

    /// <summary>
    /// Shows a dialog whose confirm button restarts login. Cancel has no listener, so declining
    /// leaves the screen showing its failure status.
    /// </summary>
    private void PresentLoginRetryDialog(string title, string message)
    {
        BasicDialogPresenter.PresentDefaultBasicDialog(title, message,
            (dialog) =>
            {
                dialog.CancelOnDialogDividerClick = false;
                dialog.onDialogConfirmed.AddListener(_ =>
                {
                    BeginLogin();
                });
            }, false, "retry", "default_dialog_cancel_button_title");
    }
    #endregion
}
