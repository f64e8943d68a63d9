using Matrix;

namespace Assets.Scripts.Core_Library.Screen_Management {

	public class SystemDialogController : BasicDialogController {

		public override void DialogDidConfirm () {
			// The handler is invoked without a null check.
			onDialogConfirmed.Invoke ( this );

			//If we're set to dismiss automatically when we touch action buttons, then dismiss the dialog.
			if ( DismissAutomatically && ( ( AllianceScreenDirector )Director ).currentSystemDialog == this ) {
				( ( AllianceScreenDirector )Director ).PopSystemDialog ();
			}
		}

		public override void DialogDidCancel () {
			onDialogCancelled.Invoke ( this );

			//If we're set to dismiss automatically when we touch action buttons, then dismiss the dialog.
			if ( DismissAutomatically && ( ( AllianceScreenDirector )Director ).currentSystemDialog == this ) {
				( ( AllianceScreenDirector )Director ).PopSystemDialog ();
			}
		}

		/// <summary>
		/// The back key acts as cancel only when divider-click cancel is enabled, and it pops
		/// directly without raising the cancel callback.
		/// </summary>
		public override void OnBackButtonClicked () {
			//default to cancel when OnBackButton is clicked if CancelonDividerClick is enabled
			if ( CancelOnDialogDividerClick ) {
				( ( AllianceScreenDirector )Director ).PopSystemDialog ();
			}
		}
	}
}
