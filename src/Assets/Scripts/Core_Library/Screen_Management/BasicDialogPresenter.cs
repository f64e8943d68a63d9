/*
 * Builds and shows dialog screens for the screen manager. Most entry points funnel into
 * PresentBasicDialog, which loads a screen by key, sets which widgets are visible, fills in the
 * texts and optionally pushes the dialog. The caller's callback then receives the controller to
 * attach listeners. PresentSystemDialog is a parallel path that always localizes and pushes
 * through the alliance director's system-dialog stack. The error presenters layer fixed titles,
 * messages, logout handling and tutorial shutdown on top of PresentDefaultBasicDialog. The
 * instance side (OnPresent) drives the same routine from the public model fields and routes the
 * dialog's buttons back to this presenter.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Game.Tutorial;

namespace Assets.Scripts.Core_Library.Screen_Management
{
  /// <summary>
  /// BasicDialogPresenter is a ScreenDialogPresenter that is used to present a basic dialog to the screen manager
  /// It takes the same parameters as the ScreenDialogPresenter, plus some extra for BasicDialogModel
  /// </summary>
  public class BasicDialogPresenter : ScreenDialogPresenter
  {
    /// <summary>
    /// The screen keys name the prefabs that LoadDialogScreen loads. The two button-title constants
    /// are localization keys, not display text, unless a caller sets alreadyLocalized.
    /// </summary>
    public const string
      DEFAULT_BASIC_DIALOG_SCREEN_KEY = "BasicDialog",
      DEFAULT_BASIC_DIALOG_CLOSE_SCREEN_KEY = "BasicDialogClose",
      DEFAULT_SYSTEM_DIALOG_SCREEN_KEY = "SystemDialog",
      DEFAULT_CANCEL_BUTTON_TITLE = "default_dialog_cancel_button_title",
      DEFAULT_CONFIRM_BUTTON_TITLE = "default_dialog_confirm_button_title";

    /// <summary>
    /// The argument can be null: PresentBasicDialog and PresentSystemDialog still invoke the
    /// callback when the loaded controller is not a BasicDialogController.
    /// </summary>
    public delegate void OnBasicDialogControllerOperationCompleted(BasicDialogController basicDialog);

    #region BasicDialogModel Parameters
    /// <summary>
    /// Title and Message are passed as localization keys, because OnPresent leaves alreadyLocalized
    /// at its default of false.
    /// </summary>
    public string Title;
    public string Message;
    /// <summary>
    /// This defaults to true for instance presenters, while the static PresentDefault* helpers
    /// default showsCancelButton to false.
    /// </summary>
    public bool ShowsCancelButton = true;
    public string CancelButtonTitle = DEFAULT_CANCEL_BUTTON_TITLE;
    public string ConfirmButtonTitle = DEFAULT_CONFIRM_BUTTON_TITLE;

    public bool ShowInputText = false;
    #endregion

    public override void OnPresent()
    {
      // Uses the inherited ScreenKey and always pushes. Confirm button and title bar keep their
      // default visibility of true.
      PresentBasicDialog(
        ScreenKey,
        Title,
        Message,
        ShowInputText,
        ShowsCancelButton,
        ConfirmButtonTitle,
        CancelButtonTitle,
        true,
        (BasicDialogController basicDialog) =>
        {
          // Forwards the dialog's cancel and confirm events to this presenter's own handlers, so
          // presenter subclasses react without touching the controller.
          basicDialog.onDialogCancelled.AddListener(OnDialogCancelled);
          basicDialog.onDialogConfirmed.AddListener(OnDialogConfirmed);
        }
      );
    }

    /// <summary>
    /// Same as PresentBasicDialog, with the screen key fixed to the default basic dialog. Cancel is
    /// hidden unless asked for.
    /// </summary>
    public static void PresentDefaultBasicDialog(
      string title, string message,
      OnBasicDialogControllerOperationCompleted callback = null,
      bool showsCancelButton = false,
      string confirmButtonTitle = DEFAULT_CONFIRM_BUTTON_TITLE,
      string cancelButtonTitle = DEFAULT_CANCEL_BUTTON_TITLE,
      bool pushDialog = true,
      bool showInputText = false,
      bool alreadyLocalized = false,
      bool showConfirmButton = true,
      bool showTitleBar = true)
    {
      PresentBasicDialog(
        DEFAULT_BASIC_DIALOG_SCREEN_KEY,
        title,
        message,
        showInputText,
        showsCancelButton,
        confirmButtonTitle,
        cancelButtonTitle,
        pushDialog,
        callback,
        alreadyLocalized,
        showConfirmButton,
        showTitleBar
      );
    }

    // Presents the basic dialog on the close dialog screen.
    public static void PresentDefaultBasicCloseDialog(
      string title, string message,
      OnBasicDialogControllerOperationCompleted callback = null,
      bool showsCancelButton = false,
      string confirmButtonTitle = DEFAULT_CONFIRM_BUTTON_TITLE,
      string cancelButtonTitle = DEFAULT_CANCEL_BUTTON_TITLE,
      bool pushDialog = true,
      bool showInputText = false,
      bool alreadyLocalized = false)
    {
      // Passes no showConfirmButton or showTitleBar, so the close dialog always gets both at their
      // default of true.
      PresentBasicDialog(
        DEFAULT_BASIC_DIALOG_CLOSE_SCREEN_KEY,
        title,
        message,
        showInputText,
        showsCancelButton,
        confirmButtonTitle,
        cancelButtonTitle,
        pushDialog,
        callback,
        alreadyLocalized
      );
    }

    /// <summary>
    /// Loads the dialog screen, fills its texts and optionally pushes it. Each widget is touched
    /// only if the prefab has it, and empty button titles keep the prefab's own text.
    /// showConfirmButton and showTitleBar show or hide the confirm button and the title.
    /// </summary>
    public static void PresentBasicDialog(
      string screenKey,
      string title, string message,
      bool showsInputText = false,
      bool showsCancelButton = false,
      string confirmButtonTitle = DEFAULT_CONFIRM_BUTTON_TITLE, string cancelButtonTitle = DEFAULT_CANCEL_BUTTON_TITLE,
      bool pushDialog = true,
      OnBasicDialogControllerOperationCompleted callback = null,
      bool alreadyLocalized = false,
      bool showConfirmButton = true,
      bool showTitleBar = true)
    {
      // All the setup happens in the callback that LoadDialogScreen invokes with the loaded
      // controller, not when this method returns.
      ScreenDirector.Director.LoadDialogScreen(screenKey, (dialogController) =>
      {
        // The as-cast yields null when the screen at this key has a different controller type, and
        // that case takes the warning branch.
        var basicDialog = dialogController as BasicDialogController;
        if (basicDialog == null)
        {
          RxLog.Warning("Failed to load BasicDialogController with key: ",
            RxLog.ReportingMethod.LocalAndRemote,
            new Dictionary<string, string>()
            {
              { "requestedScreenKey", screenKey }
            });
        }
        else
        {
          basicDialog.CancelButton.NullSafeSetActive(showsCancelButton);
          basicDialog.ConfirmButton.NullSafeSetActive(showConfirmButton);
          basicDialog.DialogTitleText.NullSafeSetActive(showTitleBar);
          basicDialog.InputField.NullSafeSetActive(showsInputText);
          // Each text picks the raw string when alreadyLocalized is true, and otherwise looks it
          // up as a key. For example, the default confirm title with alreadyLocalized false
          // displays getLocalizedString("default_dialog_confirm_button_title").
          if (!cancelButtonTitle.IsNullOrEmpty() && basicDialog.CancelButtonText.NonNull())
            basicDialog.CancelButtonText.text = alreadyLocalized ? cancelButtonTitle : GameDataManager.getLocalizedString(cancelButtonTitle);
          // Unlike the button titles, the title and message are written even when null or empty.
          // The title text is also filled when showTitleBar has hidden it.
          if (basicDialog.DialogTitleText.NonNull())
            basicDialog.DialogTitleText.text = alreadyLocalized ? title : GameDataManager.getLocalizedString(title);
          if (basicDialog.DialogMessage.NonNull())
            basicDialog.DialogMessage.text = alreadyLocalized ? message : GameDataManager.getLocalizedString(message);
          if (!confirmButtonTitle.IsNullOrEmpty() && basicDialog.ConfirmButtonText.NonNull())
            basicDialog.ConfirmButtonText.text = alreadyLocalized ? confirmButtonTitle : GameDataManager.getLocalizedString(confirmButtonTitle);
          // With pushDialog false, the dialog is configured but not shown. The callback then owns
          // the decision to push it.
          if (pushDialog)
            ScreenDirector.Director.PushDialog(basicDialog);
        }

        // Runs after pushing, so listeners added here are attached to a dialog that may already be
        // on screen.
        if (callback != null)
          callback(basicDialog);
      });
    }

    public static void PresentBasicConnectionErrorDialog(string conditionallyLocalizedErrorCode = null, bool forceLogout = true)
    {
      // The reason is only looked up for a non-null code. If the lookup returns null or empty, the
      // reason line is left out of the message.
      var reason = conditionallyLocalizedErrorCode == null ? null : GameDataManager.getLocalizedString(conditionallyLocalizedErrorCode);
      var message = GameDataManager.getLocalizedString("errormessage_unabletoconnect");
      if (!reason.IsNullOrEmpty())
      {
        // Example: with a code whose text is "Timeout", the message becomes the unable-to-connect
        // text, a blank line, then the reason label, a space and "Timeout".
        message += "\n\n" + GameDataManager.getLocalizedString("errormessage_unabletoconnect_reason") + " " + reason;
      }
      var additionalParams = new Dictionary<string, string>();
      // The raw code, possibly null, is reported rather than its localized text.
      additionalParams.Add("errorCode", conditionallyLocalizedErrorCode);
      RxLog.Error("Client forced to logout", RxLog.ReportingMethod.LocalAndRemote, true, additionalParams);
      PresentDefaultBasicDialog(
        GameDataManager.getLocalizedString("label_error"),
        message,
        (basicDialog) =>
        {
          // Divider clicks do not cancel this dialog.
          basicDialog.CancelOnDialogDividerClick = false;
          if (forceLogout)
          {
            // The disconnect happens as soon as the dialog loads, before the player presses
            // anything. Both buttons then lead to ForcedLogout.
            CommsManager.Instance.Disconnect();
            basicDialog.onDialogConfirmed.AddListener(ForcedLogout);
            basicDialog.onDialogCancelled.AddListener(ForcedLogout);
          }
        },
        false,
        forceLogout ? GameDataManager.Instance.IsDataLoaded ? GameDataManager.getLocalizedString("connection_error_logout") : GameDataManager.getLocalizedString("connection_error_logout") : GameDataManager.getLocalizedString(DEFAULT_CONFIRM_BUTTON_TITLE),
        DEFAULT_CANCEL_BUTTON_TITLE,
        true,
        false,
        true);

      // Runs right after the load is requested, not after the player dismisses the dialog.
      TutorialManager.Instance.EndAllTutorials();
    }

    public static void PresentBasicGameUpdatedErrorDialog(OnBasicDialogControllerOperationCompleted callback = null, string logoutButtonTitle = null)
    {
      // Only null falls back to the localized logout label. An empty string passes through, and
      // PresentBasicDialog then leaves the prefab's confirm text.
      if (logoutButtonTitle == null)
        logoutButtonTitle = GameDataManager.getLocalizedString("connection_error_logout");
      
      PresentDefaultBasicDialog(
        GameDataManager.getLocalizedString("update_required"),
        GameDataManager.getLocalizedString("update_required_message"),
        (dialog) => {
          dialog.CancelOnDialogDividerClick = false;
          // Only confirm is wired, since the positional false below hides the cancel button.
          dialog.onDialogConfirmed.AddListener((ScreenDialogController arg0) =>
          {
            CommsManager.Instance.Disconnect();
            LoginManager.Instance.ForceLogout();
          });
          // The caller's callback runs after the logout listener is added, so it can add further
          // listeners to the same dialog.
          if (callback != null)
            callback(dialog);
        },
        false,
        logoutButtonTitle,
        DEFAULT_CANCEL_BUTTON_TITLE,
        true,
        false,
        false);

      TutorialManager.Instance.EndAllTutorials();
    }

    public static void PresentBasicAccountSuspendedErrorDialog(int secondsRemaining, OnBasicDialogControllerOperationCompleted callback)
    {
      string message;
      // Any positive value selects the temporary message, and zero or negative selects the
      // permanent one. The number itself is not put into the text.
      if (secondsRemaining > 0)
      {
        message = GameDataManager.getLocalizedString("login_suspended_temporary_message");
      }
      else
      {
        message = GameDataManager.getLocalizedString("login_suspended_message");
      }
      
      PresentDefaultBasicDialog(
        GameDataManager.getLocalizedString("login_suspended_title"),
        message,
        (dialog) => {
          dialog.CancelOnDialogDividerClick = false;
          // The confirm button carries the support label, but pressing it disconnects and forces
          // logout.
          dialog.onDialogConfirmed.AddListener((ScreenDialogController arg0) =>
          {
            CommsManager.Instance.Disconnect();
            LoginManager.Instance.ForceLogout();
          });
          if (callback != null)
            callback(dialog);
        },
        false,
        GameDataManager.getLocalizedString("login_suspended_support"),
        DEFAULT_CANCEL_BUTTON_TITLE,
        true,
        false,
        false);

      TutorialManager.Instance.EndAllTutorials();
    }

    /// <summary>
    /// Presents a default dialog on the system dialog screen. System dialogs appear
    /// on top of everything, whatever screen is showing.
    /// </summary>
    /// <param name="title">Title.</param>
    /// <param name="message">Message.</param>
    /// <param name="callback">Callback.</param>
    /// <param name="showsCancelButton">If set to <c>true</c> shows the cancel button.</param>
    /// <param name="confirmButtonTitle">Confirm button title.</param>
    /// <param name="cancelButtonTitle">Cancel button title.</param>
    public static void PresentDefaultSystemDialog(
      string title, string message,
      OnBasicDialogControllerOperationCompleted callback = null,
      bool showsCancelButton = false,
      string confirmButtonTitle = DEFAULT_CONFIRM_BUTTON_TITLE,
      string cancelButtonTitle = DEFAULT_CANCEL_BUTTON_TITLE,
      bool pushDialog = true,
      bool showInputText = false)
    {
      // Routes to the system-dialog path, which has no alreadyLocalized, showConfirmButton or
      // showTitleBar options.
      PresentSystemDialog(
        DEFAULT_SYSTEM_DIALOG_SCREEN_KEY,
        title,
        message,
        showInputText,
        showsCancelButton,
        confirmButtonTitle,
        cancelButtonTitle,
        pushDialog,
        callback
      );
    }

    /// <summary>
    /// Presents the basic dialog with the specified screenKey as a system dialog.
    /// </summary>
    /// <param name="screenKey">Screen key.</param>
    /// <param name="title">Title.</param>
    /// <param name="message">Message.</param>
    /// <param name="showsCancelButton">If set to <c>true</c> shows cancel button.</param>
    /// <param name="confirmButtonTitle">Confirm button title.</param>
    /// <param name="cancelButtonTitle">Cancel button title.</param>
    public static void PresentSystemDialog(
      string screenKey,
      string title, string message,
      bool showsInputText,
      bool showsCancelButton,
      string confirmButtonTitle, string cancelButtonTitle,
      bool pushDialog,
      OnBasicDialogControllerOperationCompleted callback)
    {
      // Mirrors PresentBasicDialog, except that every string is always localized as a key and the
      // confirm button and title visibility are left untouched.
      ScreenDirector.Director.LoadDialogScreen(screenKey, (dialogController) =>
      {
        var basicDialog = dialogController as BasicDialogController;
        if (basicDialog == null)
        {
          RxLog.Warning("Failed to load BasicDialogController with key: ", RxLog.ReportingMethod.LocalAndRemote,
            new Dictionary<string, string>()
            {
              { "requestedScreenKey", screenKey }
            });
        }
        else
        {
          basicDialog.CancelButton.NullSafeSetActive(showsCancelButton);
          basicDialog.InputField.NullSafeSetActive(showsInputText);
          if (!cancelButtonTitle.IsNullOrEmpty() && basicDialog.CancelButtonText.NonNull())
            basicDialog.CancelButtonText.text = GameDataManager.getLocalizedString(cancelButtonTitle);
          if (basicDialog.DialogTitleText.NonNull())
            basicDialog.DialogTitleText.text = GameDataManager.getLocalizedString(title);
          if (basicDialog.DialogMessage.NonNull())
            basicDialog.DialogMessage.text = GameDataManager.getLocalizedString(message);
          if (!confirmButtonTitle.IsNullOrEmpty() && basicDialog.ConfirmButtonText.NonNull())
            basicDialog.ConfirmButtonText.text = GameDataManager.getLocalizedString(confirmButtonTitle);
          // The explicit cast throws InvalidCastException if ScreenDirector.Director is not an
          // AllianceScreenDirector, so system dialogs need that director.
          if (pushDialog)
            ((AllianceScreenDirector)ScreenDirector.Director).PushSystemDialog(basicDialog);
        }

        if (callback != null)
          callback(basicDialog);
      });
    }

    /// <summary>
    /// Has the listener signature that onDialogConfirmed and onDialogCancelled expect. The dialog
    /// argument is ignored.
    /// </summary>
    private static void ForcedLogout(ScreenDialogController dialog)
    {
      LoginManager.Instance.ForceLogout();
    }
  }
}
