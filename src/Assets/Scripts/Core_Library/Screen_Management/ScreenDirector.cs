/*
 * Runs the app's UI as two stacks on one canvas: full screens underneath and dialogs above them,
 * with the top of each stack being the live one. The first instance to Start becomes the
 * process-wide director; later instances destroy themselves. Screens and dialogs are loaded
 * asynchronously by key through a ScreenCache and then pushed. Every push and pop drives the
 * controllers' lifecycle calls in a fixed order, then rebuilds the sibling order of the dialog
 * divider, waiting shield and fader. Waiting shields and canvas-overlay needs are reference
 * counted, so each request must be matched by a release.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;

using Matrix;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.U2D;

namespace Assets.Scripts.Core_Library.Screen_Management {

	public class ScreenDirector : MonoBehaviour {

		//---< EVENTS > ---

		public delegate void OnApplicationQuitRequestedHandler ();
		/// <summary>
		/// Raised by ApplicationQuitRequested.
		/// </summary>
		public event OnApplicationQuitRequestedHandler applicationQuitRequestedEvent;

		//--< Callback Delegates >--

		private delegate void OnScreenControllerDidFinishAdditionalLoad ();

		/// <summary>
		/// Key-based navigation callers treat a null controller here as a failed load.
		/// </summary>
		public delegate void OnScreenControllerLoaded (ScreenController controller);
		public delegate void OnScreenDialogLoaded (ScreenDialogController controller);

		public delegate void OnScreenDialogNavigationOperationCompleted (ScreenDialogController controller);
		public delegate void OnScreenNavigationOperationCompleted (ScreenController controller);

		//--< Properties >--

		private static ScreenDirector s_mainDirector;

		/// <summary>
		/// Its render mode switches to ScreenSpaceOverlay while any stacked screen has
		/// RequiresCanvasOverlay set. It goes back to the mode captured once the initial screen has
		/// loaded.
		/// </summary>
		[SerializeField]
		[Tooltip ("This is the Canvas object that all ScreenControllers will be presented on.")]
		private Canvas RootCanvas;
		/// <summary>
		/// Every pushed screen and dialog is reparented under this object, and the sibling indices
		/// below are computed among its children.
		/// </summary>
		[SerializeField]
		[Tooltip ("Set this as the parent for all UI managed by the director in your scene.  It must be a child of the RootCanvas.")]
		private GameObject directorParent;
		[SerializeField]
		[Tooltip ("Set this as the key for the initial screen for the game.  This is the first screen loaded after the ScreenDirector is Started")]
		private string initialScreenKey;
		/// <summary>
		/// Passed to the ScreenCache constructor in Start.
		/// </summary>
		[SerializeField]
		[Tooltip ("Set this as the folder in your Resources Directory where Screen Prefabs that have BundleWithClient:true are stored.")]
		private string ScreenPath;
		[SerializeField]
		[Tooltip ("Set this as the UIObject that you want to appear conditionally between screens and dialogs")]
		protected GameObject dialogDivider;
		[SerializeField]
		[Tooltip ("Set this as the UIObject that you want to appear when the game must block other input while some process (usually a network process) executes.")]
		protected GameObject waitingTapShield;
		[SerializeField]
		[Tooltip ("Set this as the UIObject that you want to use to do fade to black effects")]
		protected CanvasGroup screenFader;
		/// <summary>
		/// Static, so it is shared by every director. doFade divides elapsed seconds by it to get
		/// fade progress.
		/// </summary>
		public static float fadeTime = 0.25f;

		/// <summary>
		/// Top of each stack is the current screen or dialog. Both stacks are null until Start runs
		/// on the main director.
		/// </summary>
		protected Stack<ScreenController> screenStack;
		protected Stack<ScreenDialogController> dialogStack;

		/// <summary>
		/// Outstanding shield requests of each kind. The shield shows while either count is above
		/// zero.
		/// </summary>
		private int _nonConnectionBasedWaitingTapShieldRequestCount;
		private int _connectionBasedWaitingTapShieldRequestCount;
		/// <summary>
		/// Number of stacked screens with RequiresCanvasOverlay set. When it reaches zero,
		/// RootCanvas gets initialCanvasRenderMode back.
		/// </summary>
		private int _screenOverlayRequestCount;

		ScreenCache _screenCache;
		RenderMode initialCanvasRenderMode;
		/// <summary>
		/// Running fade coroutine, or null when no fade is in progress. doFade clears it when it
		/// finishes.
		/// </summary>
		Coroutine currentFader;

		//--< Logging >--

		protected virtual void LogException (string message, Exception e) {
			// Logs only the exception message, without the stack trace. Subclasses can override
			// this to report differently.
			Debug.LogError (message + "\n" +
                e.Message);
		}

		//--< Accessors >--

		public static bool ScreenDirectorIsInitialized {
			// True only after the main director's Start has created both stacks. The initial
			// screen may still be loading at that point.
			get {
				return
                    s_mainDirector != null &&
                    s_mainDirector.screenStack != null &&
                    s_mainDirector.dialogStack != null;
			}
		}

		public float ScreenDownloadingProgress {
			get {
				// Reads from the cache created in Start, so it cannot be used before Start.
				return _screenCache.ScreenDownloadingProgress;
			}
		}

		public static ScreenDirector Director {
			get {
				return s_mainDirector;
			}
		}

		public ScreenController currentScreen {
			get {
				if ( screenStack.Count > 0 ) {
					return screenStack.Peek ();
				}
				return null;
			}
		}

		public ScreenDialogController currentDialog {
			get {
				if ( dialogStack.Count > 0 ) {
					return dialogStack.Peek ();
				}
				return null;
			}
		}

		public IEnumerable<ScreenController> ScreensOnStack () {
			// Copies the stack first, so callers can push or pop while iterating. Stack.ToArray
			// yields the top screen first.
			var arrayOfScreens = screenStack.ToArray ();

			foreach ( var sc in arrayOfScreens ) {
				yield return sc;
			}
		}

		public IEnumerable<ScreenDialogController> DialogsOnStack () {
			var arrayOfDialogs = dialogStack.ToArray ();
			foreach ( var dc in arrayOfDialogs ) {
				yield return dc;
			}
		}

		/// <summary>
		/// Stack enumeration runs from top to bottom, so the index counts down from Count-1. This
		/// makes the bottom screen 0. For a stack with A at the bottom, then B, then C on top, C
		/// gives 2 and A gives 0. A screen not on the stack gives -1.
		/// </summary>
		public int IndexOfScreenInStack ( ScreenController controller ) {
			int indexToReturn = -1;
			int index = screenStack.Count - 1;

			foreach ( var sc in screenStack ) {
				if ( sc == controller ) {
					indexToReturn = index;
					break;
				}
				index--;
			}

			return indexToReturn;
		}

		//- Utility -

		public void RequestFade ( bool fadeToBlack = true ) {
			// Stopping the previous fade keeps two coroutines from fighting over alpha. The new
			// fade restarts from fully clear or fully black, whatever alpha was reached.
			if ( currentFader != null ) {
				this.StopCoroutine ( currentFader );
			}
			currentFader = this.StartCoroutine ( doFade ( fadeToBlack ) );
		}

		public bool IsWaitingShieldActive {
			get {
				return _connectionBasedWaitingTapShieldRequestCount > 0 ||
                    _nonConnectionBasedWaitingTapShieldRequestCount > 0;
			}
		}

		/// <summary>
		/// Each request must be paired with a release of the same kind, or the shield stays up.
		/// </summary>
		public void RequestWaitingShield ( bool nonConnectionBased = false ) {
			if ( nonConnectionBased ) {
				_nonConnectionBasedWaitingTapShieldRequestCount++;
			} else {
				_connectionBasedWaitingTapShieldRequestCount++;
			}
			ConfigureDividerElements ();
		}

		/// <summary>
		/// With no connection-based request outstanding, it falls back to ReleaseWaitingShield.
		/// That releases a non-connection request if one exists, and a warning is logged either
		/// way.
		/// </summary>
		public void ReleaseConnectionBasedWaitingShield () {
			if ( _connectionBasedWaitingTapShieldRequestCount > 0 ) {
				_connectionBasedWaitingTapShieldRequestCount--;
				ConfigureDividerElements ();
			} else {
				ReleaseWaitingShield ();
				RxLog.Warning ( "Connection Based Waiting Shield Released but there weren't any to release" );
			}

		}

		/// <summary>
		/// Releases a non-connection request before a connection-based one.
		/// </summary>
		public void ReleaseWaitingShield () {
			if ( _nonConnectionBasedWaitingTapShieldRequestCount > 0 ) {
				_nonConnectionBasedWaitingTapShieldRequestCount--;
				ConfigureDividerElements ();
			} else if ( _connectionBasedWaitingTapShieldRequestCount > 0 ) {
				_connectionBasedWaitingTapShieldRequestCount--;
				ConfigureDividerElements ();
			} else {
				RxLog.Warning ( "Waiting Shield Released but hasn't been requested" );
			}
		}

		#region Initializers

		/// <summary>
		/// DontDestroyOnLoad keeps the main director alive across scene loads. A missing
		/// directorParent or initial key is only logged, and setup continues. The stacks exist
		/// before the async initial load finishes, so callers may find the director initialized
		/// with an empty screen stack.
		/// </summary>
		protected virtual void Start () {
			//If there is no main director make this it.  Otherwise destroy our object
			if ( s_mainDirector == null ) {
				s_mainDirector = this;
				DontDestroyOnLoad ( this.gameObject );

				//Also do all the required initialization
				screenStack = new Stack<ScreenController> ();
				dialogStack = new Stack<ScreenDialogController> ();

				// Kept hidden until RequestFade activates it.
				screenFader.gameObject.SetActive ( false );

				//Some Minor Prep if dialog divider exists
				if ( dialogDivider.NonNull () ) {
					// The divider must carry a Button. Its clicks go to OnDialogDividerClicked.
					Button dividerButton = dialogDivider.GetComponent<Button> ();
					dividerButton.onClick.AddListener ( OnDialogDividerClicked );

					dialogDivider.SetActive ( false );
				}

				_screenCache = new ScreenCache ( ScreenPath );

				if ( directorParent == null ) {
					Debug.LogError ( "Error: Didnt find a director parent." );
				}

				if ( initialScreenKey.IsNullOrEmpty () ) {
					Debug.LogError ( "Error: ScreenDirector could not start up without an initial screen key." );
				}

				//Load Screen is an Asynch Action
				LoadScreen ( initialScreenKey, initialScreenController => {

					//Validate the result
					if ( initialScreenController == null ) {
						Debug.LogError ( "Error: ScreenDirector failed to load Initial Screen Controller" );
					}
			
					if ( RootCanvas == null ) {
						Debug.LogError ( "Error: ScreenDirector has no root canvas" );
					} else {
						// Captured only once the initial screen has loaded. This is the mode
						// restored when overlay requests drop to zero.
						initialCanvasRenderMode = RootCanvas.renderMode;
					}

					//Complete the initialization.
					_PushScreenInternal ( initialScreenController );
				} );
			} else {
				Destroy ( this.gameObject );
			}
		}

		#endregion

		#region Public Interface for navigation

		/// <summary>
		/// Pops with sendScreenDidAppear true, so the screen beneath briefly gets __ScreenDidAppear
		/// before the push tells it it will disappear. A failed load leaves the stack unchanged and
		/// skips the callback.
		/// </summary>
		public void ReplaceCurrentScreenWithKey ( string screenKey, OnScreenNavigationOperationCompleted callback = null ) {
			//TLDR; There is an issue that Named Anchors get set up in the Start method.
			//So Holding off on actually changing screens until we're done loading
			//so that anchors get set up after the screen is set as the only thing on the screen stack
			//otherwise members with @ anchors might fail to bind correctly.
			LoadScreen ( screenKey, newScreenController => {
				if ( newScreenController != null ) {
					if ( screenStack.Count > 0 ) {
						_PopScreenInternal ( sendScreenDidAppear : true );
					}
					_PushScreenInternal ( newScreenController );
					if ( callback != null ) callback ( newScreenController );
				}
			} );
		}

		/// <summary>
		/// Clears the whole stack, including its dialogs, then pushes the new root. The callback
		/// runs only when the load succeeds.
		/// </summary>
		public void ReplaceRootScreenWithKey ( string screenKey, OnScreenNavigationOperationCompleted callback = null ) {
			//TLDR; There is an issue that Named Anchors get set up in the Start method.
			//So Holding off on actually changing screens until we're done loading
			//so that anchors get set up after the screen is set as the only thing on the screen stack
			//otherwise members with @ anchors might fail to bind correctly.
			LoadScreen ( screenKey, newScreenController => {
				if ( newScreenController != null ) {
					//Pop everything
					_ReplaceRootScreenInternal ( newScreenController );
					if ( callback != null ) callback ( newScreenController );
				}
			} );
		}

		/// <summary>
		/// Synchronous. The screen beneath is popped without __ScreenDidAppear, because it is
		/// immediately covered again.
		/// </summary>
		public void ReplaceCurrentScreen ( ScreenController controller ) {
			_ReplaceCurrentScreenInternal ( controller );
		}

		/// <summary>
		/// Unlike the Replace methods, this always calls the callback, passing null on a failed
		/// load.
		/// </summary>
		public void PushScreenWithKey ( string screenKey, OnScreenNavigationOperationCompleted callback = null ) {
			LoadScreen ( screenKey, newScreenController => {
				if ( newScreenController == null ) {
					Debug.LogError ( "Screen Load Failed for screen: " + screenKey );
				} else {
					_PushScreenInternal ( newScreenController );
				}
				if ( callback != null ) callback ( newScreenController );
			} );
		}

		//--< Dialog Navigation Actions >--
		public void PushDialogWithKey ( string dialogScreenKey, OnScreenDialogNavigationOperationCompleted callback = null ) {
			// The callback always runs, with null when the dialog fails to load.
			LoadDialogScreen ( dialogScreenKey, newDialogController => {
				if ( newDialogController == null ) {
					Debug.LogError ( "Screen Dialog Load Failed for Screen: " + dialogScreenKey );
				} else {
					_PushDialogInternal ( newDialogController );
				}

				if ( callback != null ) callback ( newDialogController );
			} );
		}

		/// <summary>
		/// Matches a screen anywhere in the stack, not only the top one.
		/// </summary>
		public bool IsScreenActive ( string screenKey ) {
			foreach ( var sc in screenStack ) {
				if ( sc.ScreenKey == screenKey ) {
					return true;
				}
			}

			return false;
		}

		public bool IsDialogActive ( string dialogKey ) {
			foreach ( var sd in dialogStack ) {
				if ( sd.ScreenKey == dialogKey ) {
					return true;
				}
			}

			return false;
		}

		public void PushDialog ( ScreenDialogController dialog ) {
			_PushDialogInternal ( dialog );
		}

		public void PushScreen ( ScreenController screen ) {
			_PushScreenInternal ( screen );
		}

		/// <summary>
		/// Virtual so subclasses can intercept back-style pops. Popping also removes all dialogs.
		/// </summary>
		public virtual void PopScreen () {
			_PopScreenInternal ();
		}

		public void PopDialog () {
			_PopDialogInternal ();
		}

		#endregion

		#region Public Interface for loading

		/// <summary>
		/// Only loads; the caller decides whether and how to push. A null callback is allowed.
		/// </summary>
		public void LoadScreen ( string screenKey, OnScreenControllerLoaded callback ) {
			_screenCache.LoadScreenControllerWithKey ( screenKey, controller => {
				if ( callback != null ) callback ( controller );
			} );
		}

		public void LoadDialogScreen ( string screenKey, OnScreenDialogLoaded callback ) {
			_screenCache.LoadDialogScreenControllerWithKey ( screenKey, controller => {
				if ( callback != null ) callback ( controller );
			} );
		}

		#endregion

		#region Public Interface for Screen Stack Management Operations

		/// <summary>
		/// Each pop runs the full dialog lifecycle. The final pop sends __ScreenDidHideDialog to
		/// the current screen.
		/// </summary>
		public void PopAllDialogs () {
			while ( dialogStack.Count > 0 ) {
				_PopDialogInternal ();
			}
		}

		public bool IsNonConnectionBasedWaitingShield {
			get {
				return _nonConnectionBasedWaitingTapShieldRequestCount > 0;
			}
		}

		/// <summary>
		/// Clears both the screen cache and the sprite cache.
		/// </summary>
		public void ClearCache () {
			_screenCache.ClearCache ();
			SpriteLoader.ClearCache ();
		}

		#endregion

		#region Internal Methods

		protected void _ReplaceCurrentScreenInternal ( ScreenController screen ) {
			if ( screenStack.Count > 0 ) {
				_PopScreenInternal ( sendScreenDidAppear : false );
			}
			_PushScreenInternal ( screen );
		}

		/// <summary>
		/// Screens beneath are not sent __ScreenDidAppear while the stack is being emptied.
		/// </summary>
		protected void _ReplaceRootScreenInternal ( ScreenController screenController ) {
			while ( screenStack.Count > 0 ) {
				_PopScreenInternal ( sendScreenDidAppear : false );
			}
			_PushScreenInternal ( screenController );
		}

		/// <summary>
		/// Clears the sprite cache on every screen push. Dialog controllers are rejected here
		/// because they belong on the dialog stack.
		/// </summary>
		protected virtual void _PushScreenInternal ( ScreenController screen ) {
			SpriteLoader.ClearCache ();

			if ( screen is ScreenDialogController ) {
				Debug.LogError ( "Screen is a Dialog.  Use PushDialogWithKey instead." );
				return;
			}

			//Why Dialogs Cant be onscreen while live a new screen
			PopAllDialogs ();

			// The covered screen is deactivated rather than destroyed. _PopScreenInternal
			// reactivates it later.
			if ( screenStack.Count > 0 ) {
				//Currently have a screen, tell it that its going away.
				currentScreen.__ScreenWillDisappear ();
				currentScreen.NullSafeSetActive ( false );
			}

			screenStack.Push ( screen );
			screen.transform.SetParent ( directorParent.transform, false );
			// Places each screen by its stack depth, so the third screen pushed gets sibling index
			// 2. Screens stay ordered beneath dialogs and overlays.
			screen.transform.SetSiblingIndex ( screenStack.Count - 1 );
			if ( screen.RequiresCanvasOverlay ) {
				_screenOverlayRequestCount++;
				RootCanvas.renderMode = RenderMode.ScreenSpaceOverlay;
			}

			// Runs before BeginScreen, so the shield and fader are already on top when the screen
			// starts.
			ConfigureDividerElements ();

			screen.BeginScreen ();
			screen.onBeginScreenEvent.Invoke ();

			// A throwing __ScreenDidAppear is logged and the push still completes.
			try {
				screen.__ScreenDidAppear ();
			} catch ( Exception e ) {
				LogException ( "Exception in ScreenDidAppear for Screen: " + screen.ScreenKey, e );
			}
		}

		/// <summary>
		/// When this is the first dialog, a screen must already be on the stack to receive
		/// ScreenDidPresentDialog. A covered dialog is told it will disappear but stays active.
		/// </summary>
		void _PushDialogInternal ( ScreenDialogController dialogScreen ) {
			if ( dialogStack.Count > 0 ) {
				currentDialog.__ScreenWillDisappear ();
			} else {
				currentScreen.ScreenDidPresentDialog ();
			}

			dialogStack.Push ( dialogScreen );
			dialogScreen.transform.SetParent ( directorParent.transform, false );
			// Appended last; ConfigureDividerElements then moves the shield and fader back above
			// it.
			dialogScreen.transform.SetAsLastSibling ();

			ConfigureDividerElements ();

			dialogScreen.BeginScreen ();
			dialogScreen.onBeginScreenEvent.Invoke ();

			try {
				dialogScreen.__ScreenDidAppear ();
			} catch ( Exception e ) {
				LogException ( "Exception in ScreenDidAppear: " + dialogScreen.ScreenKey, e );
			}
		}

		/// <summary>
		/// Does nothing on an empty stack. Lifecycle exceptions are caught, so the dialog is still
		/// popped and destroyed.
		/// </summary>
		void _PopDialogInternal () {
			if ( dialogStack.Count > 0 ) {
				try {
					currentDialog.__ScreenWillDisappear ();
					currentDialog.__EndScreen ();
				} catch ( Exception e ) {
					LogException ( "Exception in ScreenWillDisappear or EndScreen: " + currentDialog.ScreenKey, e );
				}
				Destroy ( dialogStack.Pop ().gameObject );
				ConfigureDividerElements ();
				// Control returns to the next dialog down if one exists, or otherwise to the
				// screen.
				if ( dialogStack.Count > 0 ) {
					try {
						currentDialog.__ScreenDidAppear ();
					} catch ( Exception e ) {
						LogException ( "Exception in ScreenDidAppear: " + currentDialog.ScreenKey, e );
					}
				} else {
					try {
						currentScreen.__ScreenDidHideDialog ();
					} catch ( Exception e ) {
						LogException ( "Exception in ScreenDidHideDialog: " + currentScreen.ScreenKey, e );
					}
				}
			}
		}

		/// <summary>
		/// Dialogs are cleared before the screen's own lifecycle calls. The overlay count is
		/// decremented while the screen is still on top, so its RequiresCanvasOverlay flag is still
		/// readable.
		/// </summary>
		void _PopScreenInternal ( bool sendScreenDidAppear = true ) {
			if ( screenStack.Count > 0 ) {
				PopAllDialogs ();
				try {
					currentScreen.__ScreenWillDisappear ();
					currentScreen.__EndScreen ();
				} catch ( Exception e ) {
					LogException ( "Exception in ScreenWillDisappear or EndScreen: " + currentScreen.ScreenKey, e );
				}

				if ( currentScreen.RequiresCanvasOverlay ) {
					_screenOverlayRequestCount--;
					if ( _screenOverlayRequestCount <= 0 ) {
						RootCanvas.renderMode = initialCanvasRenderMode;
					}
				}
	
				Destroy ( screenStack.Pop ().gameObject );
				ConfigureDividerElements ();
				// sendScreenDidAppear is false when a push follows immediately, so the revealed
				// screen is only reactivated.
				if ( screenStack.Count > 0 ) {
					currentScreen.NullSafeSetActive ( true );

					if ( sendScreenDidAppear ) {
						try {
							currentScreen.__ScreenDidAppear ();
						} catch ( Exception e ) {
							LogException ( "Exception in ScreenDidAppear: " + currentScreen.ScreenKey, e );
						}
					}
				}
			}
		}

		//--< Divider Opertations >--

		protected virtual void ConfigureDividerElements () {
			// The divider may be absent, but waitingTapShield and screenFader must be assigned.
			// The fader is moved last, so it ends up above the shield.
			dialogDivider.NullSafeSetActive ( IsDialogDividerVisible );
			if ( dialogDivider.NonNull () ) {
				dialogDivider.transform.SetSiblingIndex ( DialogDividerSiblingIndex );
			}
			waitingTapShield.NullSafeSetActive ( IsWaitingShieldActive );
			waitingTapShield.transform.SetAsLastSibling ();
			screenFader.transform.SetAsLastSibling ();
		}

		protected int DialogDividerSiblingIndex {
			get {
				// With 2 screens and 3 dialogs this gives 2 + 2 = 4, one slot below the top dialog
				// when screens and dialogs fill the first sibling slots. With no dialogs it equals
				// the screen count.
				return screenStack.Count + ( dialogStack.Count > 0 ? dialogStack.Count - 1 : 0 );
			}
		}

		protected bool IsDialogDividerVisible {
			get {
				bool beVisible = false;

				// Any dialog on the stack that requests the divider keeps it visible, not just the
				// top one.
				foreach ( var dc in dialogStack ) {
					if ( dc.ShowsDialogDivider ) {
						beVisible = true;
						break;
					}
				}

				return beVisible;
			}
		}

		void OnDialogDividerClicked () {
            /* Hide the dialog if cancel on divider click is enabled for that dialog */
            if ( currentDialog != null && currentDialog.CancelOnDialogDividerClick ) {
                currentDialog.DialogDidCancel();
            }
        }

		#region Input

		void Update () {
			//Handle low level device input commands.
			if ( Input.GetKeyUp ( KeyCode.Escape ) ) OnBackButtonClicked ();
		}

		protected virtual void OnBackButtonClicked () {
			//Make the current screen or dialog responsible for what to do with the `back` command
			if ( !IsWaitingShieldActive ) { 
				if ( currentDialog != null ) {
					currentDialog.OnBackButtonClicked ();
				} else if ( currentScreen != null ) {
					currentScreen.OnBackButtonClicked ();
				}
			}
		}

		#endregion

		//--< Messages >--
		IEnumerator doFade ( bool fadeToBlack ) {
			screenFader.gameObject.SetActive ( true );
			float fadeBeginTime = Time.time;
			float perc = 0f;
			while ( perc < 1f ) {
				// For example, with fadeTime 0.25, after 0.1 seconds perc is 0.4, which sets alpha
				// to 0.4 when fading to black. perc can pass 1 on the last frame, so the end state
				// is set explicitly below.
				perc = ( Time.time - fadeBeginTime ) / fadeTime;

				if ( fadeToBlack ) {
					screenFader.alpha = perc;
				} else {
					screenFader.alpha = 1f - perc;
				}

				yield return new WaitForEndOfFrame ();
			}

			// Fading in ends with the fader deactivated so it stops covering the UI. Fading to
			// black leaves it fully opaque.
			if ( !fadeToBlack ) {
				screenFader.gameObject.SetActive ( false );
			} else {
				screenFader.alpha = 1f;
			}

			currentFader = null;
		}

		public void ApplicationQuitRequested() {
			applicationQuitRequestedEvent.Invoke();
		}

		#endregion

	}

}
