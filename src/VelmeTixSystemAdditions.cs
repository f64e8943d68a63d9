using UnityEngine;
using System;
using LitJson;

public class VelmeTixSystemAdditions : MonoBehaviour
{
    #region Client Dialog Events

    public enum SystemAlertViewResult
    {
        Cancel = 0,
        Confirm = 1
    }

    /// <summary>
    /// Invoked when a native system alert is resolved by the client.
    /// </summary>
    public static event Action<SystemAlertViewResult> OnSystemAlertViewResolution;
    #endregion

    #region UI Events
    private const string IMPORT = "__Internal";
    #endregion

    /// <summary>
    /// Launches an operating-system specific action to open the given url.
    /// 
    /// Url scheme should be http://, https://, or a whitelisted URI scheme such as those provided by native
    /// applications like "fb://" for Facebook. Attempting to open a url without the appropriate access granted will
    /// fail.
    /// </summary>
    /// <param name="url"></param>
    public static void OpenURL(string url)
    {
        // Only the Android build opens the link; in the editor and on other platforms this does
        // nothing.
        if(VelmeTix.IsRealNativeAndNotEditor){
            VelmeTixAndroidDeviceInfoAdditions.CallAndroidMethod("com.torvator.velmetixlibrary.VelmeTix", "RNBOpenURL", url);
        }
    }

    public static void ShowSystemAlertView(string title, string message,
        string cancelButton, string confirmButton,
        Action<SystemAlertViewResult> callback)
    {
    }

    /// <summary>
    /// Launches an operating-system specific action when user wants to open app page in app store
    /// </summary>
    public static void OpenAppPage()
    {
        // Opens the store page through the Android plugin only; elsewhere this does nothing.
        if(VelmeTix.IsRealNativeAndNotEditor){
            VelmeTixAndroidDeviceInfoAdditions.CallAndroidMethod("com.torvator.velmetixlibrary.VelmeTix", "RNBOpenAppPage");
        }
    }
}
