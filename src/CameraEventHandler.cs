/*
 * Relays a string camera animation event to EventManager as CameraAnimationEventFired.
 */
using UnityEngine;

public class CameraEventHandler : MonoBehaviour
{
    public void handleEvent(string evt)
    {
        EventManager.fire(new CameraAnimationEventFired(evt));
    }
}
