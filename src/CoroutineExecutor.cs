using System.Collections;
using UnityEngine;

/// <summary>
/// Lets plain classes, such as LoginManager and GameDataManager, and static code run coroutines.
/// Every coroutine runs on one hidden MonoBehaviour that is created on first use and kept across
/// scene loads, so a coroutine keeps running after the object that started it is gone.
/// </summary>
public class CoroutineExecutor
{
    /// <summary>
    /// The component that runs the coroutines.
    /// </summary>
    private class CoroutineHost : MonoBehaviour
    {
    }

    private static CoroutineHost s_host;

    private static CoroutineHost Host
    {
        get
        {
            if (s_host == null)
            {
                GameObject go = new GameObject("CoroutineExecutor");
                go.hideFlags = HideFlags.HideInHierarchy;
                Object.DontDestroyOnLoad(go);
                s_host = go.AddComponent<CoroutineHost>();
            }
            return s_host;
        }
    }

    public static Coroutine StartCoroutine(IEnumerator routine)
    {
        return Host.StartCoroutine(routine);
    }

    public static void StopCoroutine(Coroutine routine)
    {
        Host.StopCoroutine(routine);
    }
}
