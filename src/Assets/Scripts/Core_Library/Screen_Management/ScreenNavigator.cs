/*
 * Lets a UI element trigger navigation on the shared ScreenDirector. OnNavigate chooses one
 * director call based on navigationMode. The key-based modes do nothing when ScreenKeyTarget is
 * null or empty, and they load the target asynchronously.
 */
using Assets.Scripts.Core_Library;
using Assets.Scripts.Core_Library.Screen_Management;


using Matrix;

using UnityEngine;

namespace Assets.Scripts.Core_Library.Screen_Management {
	public class ScreenNavigator : MonoBehaviour {

		[ToolTip ( "When this navigation is triggered this action will take place." )]
		public NavigationMode navigationMode;
		[ToolTip ( "If your navigation mode will show something new, this will load the new screen." )]
		public string ScreenKeyTarget;

		/// <summary>
		/// Needs ScreenDirector.Director to exist, so it relies on the main director having
		/// started.
		/// </summary>
		public void OnNavigate () {
			switch ( navigationMode ) {
				case NavigationMode.ReplaceRoot:
					ReplaceRoot ();
					break;
				case NavigationMode.ReplaceCurrent:
					ReplaceCurrent ();
					break;
				case NavigationMode.Push:
					Push ();
					break;
				case NavigationMode.Pop:
					Pop ();
					break;
			}
		}

		private void ReplaceRoot () {
			if ( !ScreenKeyTarget.IsNullOrEmpty () ) {
				ScreenDirector.Director.ReplaceRootScreenWithKey ( ScreenKeyTarget );
			}
		}

		private void ReplaceCurrent () {
			if ( !ScreenKeyTarget.IsNullOrEmpty () ) {
				ScreenDirector.Director.ReplaceCurrentScreenWithKey ( ScreenKeyTarget );
			}
		}

		private void Push () {
			if ( !ScreenKeyTarget.IsNullOrEmpty () ) {
				ScreenDirector.Director.PushScreenWithKey ( ScreenKeyTarget );
			}
		}

		/// <summary>
		/// Ignores ScreenKeyTarget and pops the top screen, which also closes its dialogs.
		/// </summary>
		private void Pop () {
			ScreenDirector.Director.PopScreen ();
		}
	}
}
