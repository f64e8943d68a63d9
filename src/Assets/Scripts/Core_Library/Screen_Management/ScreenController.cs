namespace Assets.Scripts.Core_Library.Screen_Management
{
using System;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.Events;
    /// <summary>
    /// Abstract superclass for screens displayed in our game.  Includes methods needed to communicate
    /// with the ScreenDirector who routes all UI operations.  Also encompasses all possible UI operations
    /// as virtuals which can be overridden to respond to individual events in UI, like navigation.
    /// </summary>
    public abstract class ScreenController : MonoBehaviour
    {
        public string ScreenKey;                                        // A way for us to find this screen in code.

        public bool BundleWithApp;                                      // A way for us to pull the screen from the app bundle.

        public UnityEvent onBeginScreenEvent;

        /// <summary>
        /// Use this to determine whether a screen is destroyed or instead retained in memory as the result
        /// of being navigated away from.
        /// </summary>
        public bool CacheScreen;
        /// <summary>
        /// Dialogs queued here are pushed one at a time, each when this screen appears or when a
        /// dialog on it is hidden.
        /// </summary>
        private Queue<ScreenDialogController> _dialogQueue = new Queue<ScreenDialogController>();

        /// <summary>
        /// A reference to the ScreenDirector for operations.
        /// </summary>
        public ScreenDirector Director
        {
            get { return ScreenDirector.Director; }
        }

        /// <summary>
        /// If any controller overrides and returns true, the screen director guarantees to mount a new canvas overlay
        /// if one is not already in existence prior to instantiating the dialog screen layer.
        /// </summary>
        public virtual bool RequiresCanvasOverlay
        {
            get { return false; }
        }

        /// <summary>
        /// Determines whether this screen is the root screen of a navigation stack.
        /// </summary>
        public bool IsRootScreen
        {
            // Root means the bottom of the director's stack. There the back button quits instead
            // of popping.
            get { return Director.IndexOfScreenInStack(this) == 0; }
        }

        /// <summary>
        /// Inherited virtual called when a screen begins.
        /// </summary>
        public virtual void BeginScreen()
        {

        }

        /// <summary>
        /// Internal method called when this controller ends.
        /// </summary>
        public virtual void __EndScreen()
        {
            // Queued dialogs that were never shown are destroyed along with the screen. Destroy
            // takes effect at the end of the frame.
            foreach (var queuedDialog in _dialogQueue)
            {
                Destroy(queuedDialog.gameObject);
            }
            _dialogQueue.Clear();
            // Exceptions from EndScreen are logged and never reach the caller.
            try
            {
                EndScreen();
            }
            catch (Exception e)
            {
                RxLog.Error("Exception in EndScreen for screen: " + this.ScreenKey, new Dictionary<string, string>(){{"exception", e.Message}, {"exceptionStack", e.StackTrace.ToContentString()}});
            }
        }

        /// <summary>
        /// Inherited virtual called when a screen ends.
        /// </summary>
        public virtual void EndScreen()
        {

        }

        /// <summary>
        /// Internal method that is called when a screen is considered to have entered its screen state.
        /// What this means is that it can be a good place to dispatch UI operations, like popping into
        /// a dialog.  We have this because if popped in the Screens BeginScreen event, it will be
        /// completely overwritten on opposite ends of navigation operations.
        /// </summary>
        public void __ScreenDidAppear()
        {
            if (_dialogQueue.Count > 0)
            {
                // Only one queued dialog is pushed per appearance. The next one waits until this
                // dialog is hidden.
                var queuedDialog = _dialogQueue.Dequeue();
                queuedDialog.gameObject.NullSafeSetActive(true);
                Director.PushDialog(queuedDialog);
            }
            // Unlike the other hooks, ScreenDidAppear is not wrapped, so its exceptions reach the
            // caller.
            ScreenDidAppear();
        }

        /// <summary>
        /// Inherited virtual called when a screen did appear.
        /// </summary>
        public virtual void ScreenDidAppear()
        {
            
        }

        /// <summary>
        /// Called internally when a screen will disappear.  
        /// </summary>
        public void __ScreenWillDisappear()
        {
            try
            {
                ScreenWillDisappear();
            }
            catch (Exception e)
            {
                RxLog.Error("Exception in ScreenWillDisappear for screen: " + this.ScreenKey, new Dictionary<string, string>(){{"exception", e.Message}, {"exceptionStack", e.StackTrace.ToContentString()}});

            }
        }

        /// <summary>
        /// Inherited virtual called when the screen controller will disappear.
        /// </summary>
        public virtual void ScreenWillDisappear()
        {

        }

        /// <summary>
        /// Inherited virtual called when a dialog is present on the current controller.
        /// </summary>
        public virtual void ScreenDidPresentDialog()
        {
            
        }

        /// <summary>
        /// Internal method called when a dialog resumes its Router Screen Controller. 
        /// Useful for de-referencing event handlers where-ever you can.
        /// </summary>
        public void __ScreenDidHideDialog()
        {
            if (_dialogQueue.Count > 0)
            {
                var queuedDialog = _dialogQueue.Dequeue();
                // The queued dialog is switched on before it is pushed.
                queuedDialog.gameObject.NullSafeSetActive(true);
                Director.PushDialog(queuedDialog);
            }
            try
            {
                ScreenDidHideDialog();
            }
            catch (Exception e)
            {
                RxLog.Error("Exception in ScreenDidHideDialog for screen: " + this.ScreenKey, new Dictionary<string, string>(){{"exception", e.Message}, {"exceptionStack", e.StackTrace.ToContentString()}});

            }
        }

        /// <summary>
        /// Inherited virtual called when a dialog is no longer the top screen in navigation stack for this
        /// screen controller.
        /// </summary>
        public virtual void ScreenDidHideDialog()
        {
            
        }

        /// <summary>
        /// The dialog waits unshown until this screen next appears or hides a dialog. If the screen
        /// ends first, the dialog is destroyed.
        /// </summary>
        public void QueueDialog(ScreenDialogController dialog)
        {
            _dialogQueue.Enqueue(dialog);
        }

        /// <summary>
        /// The Android back button key code.  Routes a pop-style operation to the Director if this screen is not the root
        /// of the Navigation Stack.
        /// </summary>
        public virtual void OnBackButtonClicked()
        {
            if (IsRootScreen)
            {
                Director.ApplicationQuitRequested();
            }
            else
            {
                Director.PopScreen();
            }
        }

        public virtual void NavigateToSubscene(string subsceneID, string extraData)
        {
            // Can be overridden by any screen controller to add the ability for an outside user to request that 
            // navigation occurs to a specific subscene.
        }
    }

    /// <summary>
    /// A concrete [Serializable] UnityEvent subclass lets listeners be set in the Inspector.
    /// </summary>
    [Serializable]
    public class OnDialogConfirmedEvent : UnityEvent<ScreenDialogController> 
    {
    }

    [Serializable]
    public class OnDialogCancelledEvent : UnityEvent<ScreenDialogController>
    {

    }
}
