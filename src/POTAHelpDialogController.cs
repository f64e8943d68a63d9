/*
 * Help dialog controller with no behavior beyond the base screen dialog.
 */
using Assets.Scripts.Core_Library.Screen_Management;

public class POTAHelpDialogController : ScreenDialogController
{}
