using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.Tutorial;
using UnityEngine;


/*
 * 	AllianceScreenDirector
 * 
 * 	Customized game implementation of the ScreenStackManager.
 *	Can manage sub-screens and full-screens. Has dialog manager.
 * 
 */
public class AllianceScreenDirector : Assets.Scripts.Core_Library.Screen_Management.ScreenDirector
{
	[SerializeField]
	[Tooltip("Set this to the global TutorialOverlay object")]
	private GameObject tutorialOverlay;
	[SerializeField]
	[Tooltip("Set this to the global SystemOverlay object")]
	private GameObject systemOverlay;

	// Stack of system dialogs (dialogs which should appear over everything else)
	protected Stack<ScreenDialogController> systemDialogStack;

	protected override void LogException(string message, Exception e)
	{
		var properties = new Dictionary<string, string> ();
		properties ["exception"] = e.GetType ().ToString();
		properties ["exceptionMessage"] = e.Message;
		RxLog.Error (message, RxLog.ReportingMethod.LocalAndRemote, true, properties);
	}
	
	// Unity Methods //
	
	#region Unity_Methods

	protected override void Start()
	{
		// The stack is created after base.Start, so nothing that runs inside the base setup may
		// push or pop a system dialog yet.
		base.Start ();
		systemDialogStack = new Stack<ScreenDialogController> ();

		applicationQuitRequestedEvent += OnApplicationQuitRequested;

		// The overlay stays hidden until the first system dialog is pushed, and it is hidden again
		// once the last one is popped.
		systemOverlay.NullSafeSetActive (false);
	}

	private void OnApplicationQuitRequested()
	{
		// On platforms where the app cannot be quit, a quit request does nothing and no prompt
		// appears.
		if (VelmeTix.IsApplicationQuittable ())
		{
			// Don't allow background presenter success to remove the screen overlay
			// if the user decides they don't want to quit the app
			BasicDialogPresenter.PresentDefaultSystemDialog ("default_dialog_quit_game_confirm_title",
			"default_dialog_quit_game_confirm_message",
			(BasicDialogController basicDialog) =>
			{
				// Only confirming quits the app. Cancelling just closes the prompt.
				basicDialog.onDialogConfirmed.AddListener((ScreenDialogController arg0) => 
				{
					VelmeTix.QuitApplication ();
				});
			},true,
			"default_dialog_quit_game_confirm_title",
			"default_dialog_cancel_button_title",
			true,
			false);
		}
	}

	public override void PopScreen()
	{
		base.PopScreen ();

		// Popping can empty the stack, so the score call is skipped when no screen is left to
		// count as entered.
		if(screenStack.Count > 0 && currentScreen != null && ClientAccountData.LocalPlayer != null && ClientAccountData.LocalPlayer.questManager != null)
		{
			ClientAccountData.LocalPlayer.questManager.CheckAndScoreLocalObjective(Messages.quest.RxQuest_ObjectiveType.EnterScreen, currentScreen.ScreenKey);
		}
	}

	protected override void _PushScreenInternal(ScreenController screen)
	{
		base._PushScreenInternal (screen);

		if (ClientAccountData.LocalPlayer != null && ClientAccountData.LocalPlayer.questManager != null)
		{
			ClientAccountData.LocalPlayer.questManager.CheckAndScoreLocalObjective (Messages.quest.RxQuest_ObjectiveType.EnterScreen, screen.ScreenKey);
		}
	}

	protected override void ConfigureDividerElements ()
	{
		// Tracks the state of the divider GameObject's rendering with respect to the currently displayed dialogs and screens
		dialogDivider.NullSafeSetActive (IsDialogDividerVisible);
		// The sibling order below matters: each SetAsLastSibling moves that element above all the
		// ones before it. The system overlay ends up above the tutorial overlay, the tap shield
		// above both, and the fader on top.
		dialogDivider.transform.SetSiblingIndex (DialogDividerSiblingIndex);

		// Always above everything except full screen dialogs
		tutorialOverlay.transform.SetAsLastSibling ();

		// Always above everything
		systemOverlay.transform.SetAsLastSibling ();

		waitingTapShield.NullSafeSetActive (IsWaitingShieldActive);
		waitingTapShield.transform.SetAsLastSibling ();

		screenFader.transform.SetAsLastSibling ();
	}

	protected override void OnBackButtonClicked ()
	{
		// While a tutorial script runs, back never pops screens. It opens the quit prompt instead,
		// so the player cannot leave the tutorial's screen.
		if (TutorialManager.Instance.ScriptIsActive ())
		{
			OnApplicationQuitRequested ();
		}
		else
		{
			base.OnBackButtonClicked ();
		}
	}

	#endregion

	// Custom Methods //

	#region Custom_Methods

	//	Show a dialog over the entire interface (including other dialogs).
	//	Used for things like: announcements, popups, descriptions
	public void PushSystemDialog(ScreenDialogController dialogScreen)
	{
		// The host screen hears about the dialog only when nothing covers it yet. If a system
		// dialog is already up, only that dialog is told it is disappearing.
		if(systemDialogStack.Count > 0)
		{
			currentSystemDialog.__ScreenWillDisappear ();
		}
		else if(dialogStack.Count == 0)
		{
			currentScreen.ScreenDidPresentDialog ();
		}

		// Add the dialog
		systemDialogStack.Push (dialogScreen);

		//setup the dialog
		dialogScreen.transform.SetParent (systemOverlay.transform, false);
		dialogScreen.transform.SetAsLastSibling ();

		// "Open" the screen
		dialogScreen.BeginScreen ();
		dialogScreen.onBeginScreenEvent.Invoke ();
		// The system overlay is activated last, after the dialog has been parented and opened.
		dialogScreen.__ScreenDidAppear ();

		systemOverlay.NullSafeSetActive (true);
	}

	//	Pop the top dialog on the SYSTEM screen dialog stack
	public void PopSystemDialog()
	{
		// Popping an empty stack is ignored.
		if(systemDialogStack.Count > 0)
		{
			currentSystemDialog.__ScreenWillDisappear ();
			currentSystemDialog.__EndScreen ();
			// The popped dialog is destroyed, not hidden, so a controller cannot be pushed again
			// after it is popped.
			Destroy (systemDialogStack.Pop ().gameObject);

			if(systemDialogStack.Count > 0)
			{
				currentSystemDialog.__ScreenDidAppear ();
			}
			else if(dialogStack.Count == 0)
			{
				currentScreen.__ScreenDidHideDialog ();
			}

			// Nothing left to show in system
			if (systemDialogStack.Count == 0)
			{
				systemOverlay.NullSafeSetActive (false);
			}
		}
	}

	public ScreenDialogController currentSystemDialog
	{
		get
		{
			// This returns null when no system dialog is showing. Callers in this class check the
			// count first.
			if(systemDialogStack.Count > 0)
			{
				return systemDialogStack.Peek ();
			}
			
			return null;
		}
	}
	#endregion
}
