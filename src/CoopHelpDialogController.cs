/*
 * Dialog controller for co-op help, with no behaviour beyond its base class.
 */
using Assets.Scripts.Core_Library.Screen_Management;

public class CoopHelpDialogController : ScreenDialogController
{
}
