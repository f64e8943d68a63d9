/*
 * Loads the Inbox screen and pushes it as a dialog; a controller of another type only logs a
 * warning, and the push still runs with the null cast result.
 */
using Assets.Scripts.Core_Library.Screen_Management;

public class VoucherPresenter : ScreenDialogPresenter
{
	public override void OnPresent()
	{
		ScreenDirector.Director.LoadScreen("Inbox", delegate(ScreenController controller)
		{
			VoucherScreenDialogController voucherScreenDialogController = controller as VoucherScreenDialogController;
			if (voucherScreenDialogController.IsNull())
			{
				RxLog.Warning("screen presented from VoucherPresenter was not a VoucherScreenDialogController");
			}
			ScreenDirector.Director.PushDialog(voucherScreenDialogController);
		});
	}
}
