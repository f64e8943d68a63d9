/*
 * In production builds, hides its GameObject at Start and removes this component.
 */
using UnityEngine;

public class DebugModeOnly : MonoBehaviour
{
    void Start()
    {
        if (BuildConfig.IS_PRODUCTION_BUILD)
        {
            gameObject.SetActive(false);
            Destroy(this);
        }
    }
}
