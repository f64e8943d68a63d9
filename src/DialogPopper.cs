using Assets.Scripts.Core_Library.Screen_Management;

/// <summary>
/// Closes the dialog on top of the screen director's dialog stack.
/// </summary>
public static class DialogPopper
{
    public static void PopTopDialog()
    {
        ScreenDirector.Director.PopDialog();
    }
}
