namespace Assets.Scripts.Core_Library.Screen_Management {

	/// <summary>
	/// What a ScreenNavigator does when triggered: replace the whole screen stack, replace the top
	/// screen, push a screen, or pop the top one. None does nothing.
	/// </summary>
	public enum NavigationMode {
		None,
		ReplaceRoot,
		ReplaceCurrent,
		Push,
		Pop
	}
}
