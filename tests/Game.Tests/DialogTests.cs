/*
 * Checks the basic dialog end to end, starting from the shared game session on the world map. Each
 * test presents a dialog through BasicDialogPresenter, whose setup callback gets the controller so
 * the test can count confirms and cancels. It then checks what the director holds and what the
 * view shows, taps a button and runs a frame. Finally it checks the director again.
 */
using Assets.Scripts.Core_Library.Screen_Management;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The default dialog, through BasicDialogPresenter as the game calls it over the world map: loaded
	/// from its shipped view by the director, filled and pushed, and answered by a tap on its buttons.
	/// </summary>
	public class DialogTests
	{
		[Fact]
		public void TheDefaultDialogShowsFromItsViewAndItsConfirmButtonRunsTheCallback()
		{
			// The first call boots the server and the game; later calls only return to the world
			// map, so each test starts with no dialog open.
			GameSession.Start();
			ScreenDirector director = ScreenDirector.Director;

			BasicDialogController shown = null;
			int confirmed = 0;
			int cancelled = 0;
			// The assertions right after expect this callback to have run inside the present call.
			// The trailing true shows the cancel button, which the second test leaves hidden by
			// omitting it.
			BasicDialogPresenter.PresentDefaultBasicDialog("default_dialog_quit_game_confirm_title", "default_dialog_quit_game_confirm_message", dialog =>
			{
				shown = dialog;
				dialog.onDialogConfirmed.AddListener(sdc => confirmed++);
				dialog.onDialogCancelled.AddListener(sdc => cancelled++);
			}, true);

			Assert.NotNull(shown);
			Assert.Equal(BasicDialogPresenter.DEFAULT_BASIC_DIALOG_SCREEN_KEY, shown.ScreenKey);
			Assert.Same(shown, director.currentDialog);
			// The title and message arguments are keys, and the view shows their localized text.
			Assert.Equal("Quit", shown.DialogTitleText.text);
			Assert.Equal("Quit the game?", shown.DialogMessage.text);
			Assert.Equal("OK", shown.ConfirmButtonText.text);
			Assert.Equal("Cancel", shown.CancelButtonText.text);
			Assert.True(shown.CancelButton.gameObject.activeSelf);
			Assert.False(shown.InputField.gameObject.activeSelf);

			// The dialog wires its buttons when it starts, on the next frame.
			EngineLoop.Frame();
			GameSession.Click(shown.ConfirmButton);
			EngineLoop.Frame();

			Assert.Equal(1, confirmed);
			Assert.Equal(0, cancelled);
			Assert.Null(director.currentDialog);
			// Unity's == treats a destroyed object as null, so this detects the destruction even
			// though the reference is still set.
			Assert.True(shown == null, "the confirmed dialog is destroyed");
		}

		[Fact]
		public void TheCancelButtonRunsTheCancelCallbackAndAHiddenCancelButtonTakesNoClick()
		{
			GameSession.Start();
			ScreenDirector director = ScreenDirector.Director;

			BasicDialogController withCancel = null;
			int cancelled = 0;
			BasicDialogPresenter.PresentDefaultBasicDialog("title", "message", dialog =>
			{
				withCancel = dialog;
				dialog.onDialogCancelled.AddListener(sdc => cancelled++);
			}, true);
			EngineLoop.Frame();
			GameSession.Click(withCancel.CancelButton);
			EngineLoop.Frame();
			Assert.Equal(1, cancelled);
			Assert.Null(director.currentDialog);

			// Without a cancel button the dialog can only be confirmed.
			BasicDialogController withoutCancel = null;
			int cancelledWithout = 0;
			BasicDialogPresenter.PresentDefaultBasicDialog("title", "message", dialog =>
			{
				withoutCancel = dialog;
				dialog.onDialogCancelled.AddListener(sdc => cancelledWithout++);
			});
			EngineLoop.Frame();
			Assert.False(withoutCancel.CancelButton.gameObject.activeSelf);
			Assert.False(withoutCancel.CancelButtonText.gameObject.activeInHierarchy);
			// A tap on the inactive button is ignored, so no cancel is counted and the dialog
			// stays current.
			GameSession.Click(withoutCancel.CancelButton);
			Assert.Equal(0, cancelledWithout);
			Assert.Same(withoutCancel, director.currentDialog);

			// Confirming still closes it, leaving no dialog for the next test.
			GameSession.Click(withoutCancel.ConfirmButton);
			EngineLoop.Frame();
			Assert.Null(director.currentDialog);
		}

		[Fact]
		public void AConnectionErrorWithoutAReasonShowsItsDialog()
		{
			GameSession.Start();
			BasicDialogPresenter.PresentBasicConnectionErrorDialog(forceLogout: false);
			BasicDialogController error = (BasicDialogController)ScreenDirector.Director.currentDialog;
			// The expected text goes through the same localization lookup, so it tracks the game
			// data rather than fixed wording.
			Assert.Equal(GameDataManager.getLocalizedString("errormessage_unabletoconnect"), error.DialogMessage.text);
			EngineLoop.Frame();
			GameSession.Click(error.ConfirmButton);
			EngineLoop.Frame();
			Assert.Null(ScreenDirector.Director.currentDialog);
		}
	}
}
