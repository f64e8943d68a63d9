namespace Assets.Scripts.Core_Library.Screen_Management
{
    using UnityEngine;
    using UnityEngine.Events;

    public abstract class ScreenDialogController : ScreenController
    {
        /// <summary>
        /// Router Screen Controllers can set a UnityEvent that will be dispatched if the user confirms the dialog.  
        /// If you implement this virtual, you must make a super call to make this happen.  Allows for the dialog to be 
        /// dynamically destroyed without loosing a reference to the icon that executes the event.
        /// </summary>
        public OnDialogConfirmedEvent onDialogConfirmed = new OnDialogConfirmedEvent();

        /// <summary>
        /// Router Screen Controllers can set a UnityEvent that will be dispatched if the user cancels the dialog.  
        /// If you implement this virtual, you must make a super call to make this happen.  Allows for the dialog to be 
        /// dynamically destroyed without loosing a reference to the icon that executes the event.
        /// </summary>
        public OnDialogCancelledEvent onDialogCancelled = new OnDialogCancelledEvent();

        /// <summary>
        /// This also controls the back button: false makes back do nothing.
        /// </summary>
        public bool CancelOnDialogDividerClick = true; //Serialized.
        /// <summary>
        /// When true, confirm and cancel pop this dialog after firing their events.
        /// </summary>
        public bool DismissAutomatically = true; //Serialized.

        /// <summary>
        /// Certain dialog screen layouts will just do without a little dialog divider.  For instance, if a dialog
        /// is presenting an image, there is no good place to put the dialog divider so returning false from this
        /// class' virtual is kind of an advanced option.
        /// </summary>
        public virtual bool ShowsDialogDivider
        {
            get { return true; }
        }


        /// <summary>
        /// Dialog screens override this method to "Do Something" when the dialog is confirmed.
        /// </summary>
        public virtual void DialogDidConfirm()
        {
            // Listeners run first, while this dialog is still current. The pop happens only if
            // this is still the top dialog, so a listener that pushes another dialog keeps this
            // one open.
            this.onDialogConfirmed.Invoke(this);
            if (DismissAutomatically && ScreenDirector.Director.currentDialog == this)
            {
                ScreenDirector.Director.PopDialog();
            }
        }

        /// <summary>
        /// Close but no cigar denied.  Actually cancel.  We have a virtual like this for scenarios where there is
        /// more than a confirm button.
        /// </summary>
        public virtual void DialogDidCancel()
        {
            this.onDialogCancelled.Invoke(this);
            if (DismissAutomatically && ScreenDirector.Director.currentDialog == this)
            {
                ScreenDirector.Director.PopDialog();
            }
        }

        // Do not support DidHideDialog or DidPresentDialog for dialogs.  Don't want to go too Matryoshka Doll with the flexibility.
        public sealed override void ScreenDidHideDialog()
        { }
        /// <summary>
        /// Both are sealed as no-ops, so dialogs cannot react to dialogs stacked over them.
        /// </summary>
        public sealed override void ScreenDidPresentDialog()
        { }

        /// <summary>
        /// The common scenario for dialogs is to dismiss when the back button is pressed.  Allows for some dialogs
        /// to opt out of this by returning false from CancelOnDialogDividerClick.
        /// </summary>
        public override void OnBackButtonClicked()
        {
            // Back pops the director's current dialog directly and does not fire
            // onDialogCancelled.
            if (CancelOnDialogDividerClick)
            {
                Director.PopDialog();
            }
        }


    }
}
