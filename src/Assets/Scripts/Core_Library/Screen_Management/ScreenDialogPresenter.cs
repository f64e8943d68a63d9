/*
 * Presents a dialog by screen key and relays its confirm and cancel events to this component's
 * inspector-assigned events, so scene objects can react to a dialog without holding a reference to
 * it.
 */
using Assets.Scripts.Core_Library.Screen_Management;
using UnityEngine;
using UnityEngine.Events;

namespace Assets.Scripts.Core_Library.Screen_Management
{
public class ScreenDialogPresenter : MonoBehaviour
{
   [ToolTip("The Screen Key of the Dialog to Present.")]
   public string ScreenKey;

   [SerializeField]
   public OnDialogCancelledEvent onDialogCancelled;

   [SerializeField]
   public OnDialogConfirmedEvent onDialogConfirmed;

   public virtual void OnPresent()
   {
       // The listeners attach inside the load callback, once the dialog controller exists.
       ScreenDirector.Director.PushDialogWithKey(ScreenKey, controller =>
       {
           controller.onDialogCancelled.AddListener(OnDialogCancelled);
           controller.onDialogConfirmed.AddListener(OnDialogConfirmed);
       });
   }

    protected void OnDialogCancelled(ScreenDialogController controller)
    {
        // An unassigned event is skipped rather than invoked.
        if (onDialogCancelled.NonNull())
        {
            onDialogCancelled.Invoke(controller);
        }
    }

    protected void OnDialogConfirmed(ScreenDialogController controller)
    {
        if (onDialogConfirmed.NonNull())
        {
            onDialogConfirmed.Invoke(controller);
        }
    }
}
}
