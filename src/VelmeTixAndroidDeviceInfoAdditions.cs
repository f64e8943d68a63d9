/*
 * Android device-information and push-messaging bridge: static getters reach a native plugin class
 * through the four JNI helpers below, and each native getter falls back to a fixed default such as
 * "n/a" when VelmeTix.IsRealNativeAndNotEditor is false, so editor and non-Android runs never
 * touch JNI. The platform and OS-type strings are computed once and kept in static caches, and
 * IsPhone builds on the platform string plus a PlayerPrefs override. As a component, Start checks
 * Firebase dependencies and, once they are available, subscribes to token and message events,
 * handing each registration token to tokenDelegate.
 */
using UnityEngine;
using Firebase.Messaging;
using System;

public class VelmeTixAndroidDeviceInfoAdditions : MonoBehaviour
{
    public const string PLATFORM_STRING_EDITOR = "editor";
    public const string PLATFORM_STRING_DESKTOP = "desktop";
    public const string PLATFORM_STRING_WEB = "web";
    public const string PLATFORM_STRING_PHONE = "phone";
    public const string PLATFORM_STRING_TABLET = "tablet";
    
    #region Is Phone
    public const string FORCE_PHONE_PLAYER_PREF = "FORCE_PHONE";
    /// <summary>
    /// Tri-state cache for IsPhone: zero means not computed yet, so the first read after startup or
    /// after MarkForcePhoneDirty recomputes it, and any other value is returned as is.
    /// </summary>
    private static sbyte m_isPhone = 0; // 0 = Unknown, 1=phone, negative otherwise
    public delegate void OnTokenRecieved(string token);
    /// <summary>
    /// Single subscriber for registration tokens; assigning it replaces any earlier delegate, and
    /// while it is null tokens are only logged.
    /// </summary>
    public static OnTokenRecieved tokenDelegate = null;

    private const string UNKNOWN_OS = "n/a";
    private const string UNKNOWN_SYSTEM_NAME = "n/a";
    private const string UNKNOWN_MODEL = "n/a";
    private const string UNKNOWN_DEVICE = "n/a";
    private const string UNKNOWN_TYPE = "n/a";
    private const string UNKNOWN_VERSION = "n/a";
    private const string UNKNOWN_LANGUAGE = "n/a";
    public const string NOT_APPLICABLE = "n/a";

    /// <summary>
    /// Stays UnavailableOther until Start runs its dependency check.
    /// </summary>
    private Firebase.DependencyStatus dependencyStatus =
        Firebase.DependencyStatus.UnavailableOther;


    void Start()
    {
        // If the first check does not report Available, FixDependenciesAsync runs and its
        // continuation checks again; handlers are attached only once the status is Available,
        // otherwise the status is logged as an error and no events are subscribed.
        dependencyStatus = Firebase.FirebaseApp.CheckDependencies();
        if (dependencyStatus != Firebase.DependencyStatus.Available)
        {
            Firebase.FirebaseApp.FixDependenciesAsync().ContinueWith(task => {
                dependencyStatus = Firebase.FirebaseApp.CheckDependencies();
                if (dependencyStatus == Firebase.DependencyStatus.Available)
                {
                    InitializeFirebase();
                }
                else
                {
                    Debug.LogError(
                        "Could not resolve all Firebase dependencies: " + dependencyStatus);
                }
            });
        }
        else
        {
            InitializeFirebase();
        }
    }

    // Setup message event handlers.
    void InitializeFirebase()
    {
        // Subscribing here, after the dependency check, keeps the handlers from being attached
        // before the dependencies are usable; calling this method twice would attach each handler
        // twice.
        Firebase.Messaging.FirebaseMessaging.TokenReceived += OnTokenReceived;
        Firebase.Messaging.FirebaseMessaging.MessageReceived += OnMessageReceived;
        Debug.Log("Firebase Messaging Initialized");
    }

    public void OnTokenReceived(object sender, TokenReceivedEventArgs token)
    {
        Debug.Log("Received Registration Token: " + token.Token);
        // Without a subscriber the token goes no further than the log.
        if (tokenDelegate != null)
        {
            tokenDelegate(token.Token);
        }
    }

    public void OnMessageReceived(object sender, MessageReceivedEventArgs e)
    {
        Debug.Log("Received a new message from: " + e.Message.From);
    }

    public const string RNBLibaryJavaClass = "com.torvator.velmetixlibrary.VelmeTix";
    private const string METHOD_GETINSTANCE = "getInstance";

    /// <summary>
    /// Calls out to the Android plugin
    /// </summary>
    /// <param name="javaClassName"></param>
    /// <param name="methodName"></param>
    /// <param name="args"></param>
    public static void CallAndroidStaticMethod(string javaClassName, string methodName, params object[] args)
    {
        // The using block releases the Java class reference as soon as the static call returns.
        using (AndroidJavaObject activity = new AndroidJavaClass(javaClassName))
        {
            activity.CallStatic(methodName, args);
        }
    }

    /// <summary>
    /// Calls out to the Android plugin
    /// </summary>
    /// <param name="javaClassName"></param>
    /// <param name="methodName"></param>
    /// <param name="args"></param>
    public static void CallAndroidMethod(string javaClassName, string methodName, params object[] args)
    {
        using (AndroidJavaObject activity = new AndroidJavaClass(javaClassName))
        {
            // Instance calls go through the class's static getInstance, so the Java side must
            // expose that accessor; both Java references are released when the call ends.
            using (AndroidJavaObject rnbInstance = activity.CallStatic<AndroidJavaObject>(METHOD_GETINSTANCE))
            {
                rnbInstance.Call(methodName, args);
            }
        }
    }

    /// <summary>
    /// Calls out to the Android plugin with a return value
    /// </summary>
    /// <param name="javaClassName"></param>
    /// <param name="methodName"></param>
    /// <param name="args"></param>
    /// <returns>T</returns>
	public static T CallAndroidStaticMethodWithReturnValue<T>(string javaClassName, string methodName, params object[] args)
	{
        using (AndroidJavaObject activity = new AndroidJavaClass(javaClassName))
        {
            // A params array is null only when a caller passes null explicitly; that case uses the
            // overload without arguments, while an empty array goes to the other branch.
            if (args == null)
                return activity.CallStatic<T>(methodName);
            else
                return activity.CallStatic<T>(methodName, args);
        }
	}

    /// <summary>
    /// Calls out to the Android plugin with a return value
    /// </summary>
    /// <param name="javaClassName"></param>
    /// <param name="methodName"></param>
    /// <param name="args"></param>
    /// <returns>T</returns>
	public static T CallAndroidMethodWithReturnValue<T>(string javaClassName, string methodName, params object[] args)
	{
        using (AndroidJavaObject activity = new AndroidJavaClass(javaClassName))
        {
            using (AndroidJavaObject rnbInstance = activity.CallStatic<AndroidJavaObject>(METHOD_GETINSTANCE))
            {
                // Same null-versus-empty rule as the static variant, applied to the instance
                // returned by getInstance.
                if (args == null)
                    return rnbInstance.Call<T>(methodName);
                else
                    return rnbInstance.Call<T>(methodName, args);
            }
        }
	}

    /// <summary>
    /// Some OS have a pref to refer as phone, avoiding the use of an API to get device class
    /// </summary>
    public static bool IsPhone
    {
        get
        {
            // A nonzero FORCE_PHONE pref wins; otherwise the platform string decides. For example,
            // on an Android device with the pref at 0 the platform is "tablet", the cache becomes
            // -1 and IsPhone is false; with the pref at 1 the cache becomes 1 and IsPhone is true.
            if (m_isPhone == 0)
            {
                if (PlayerPrefs.GetInt(FORCE_PHONE_PLAYER_PREF, 0) != 0)
                    m_isPhone = 1;
                else
                    m_isPhone = (sbyte) (getClientPlatform() == PLATFORM_STRING_PHONE ? 1 : -1);
            }
            return m_isPhone > 0;
        }
    }

    /// <summary>
    /// Call after changing the FORCE_PHONE pref so the next IsPhone read consults it again; the
    /// cached platform string is not reset.
    /// </summary>
    public static void MarkForcePhoneDirty()
    {
        m_isPhone = 0;
    }
    #endregion

    /// <summary>
    /// Some game can perform better on some platforms
    /// 
    /// Android devices can perform better on certain graphic settings than on other graphic settings
    /// </summary>
    public static void SetGraphicQualityForCurrentDevice()
    {
        // The quality name is fixed to "Fantastic"; it is looked up by name in
        // QualitySettings.names and applied only when found, so if that level is renamed or
        // removed the Verify check fails and the current level stays.
        string qualitySetting;
        var deviceClass = GetDeviceClass();
        qualitySetting = "Fantastic";

        Debug.Log("Setting Quality Setting to " + qualitySetting);
        var qualityIndex = QualitySettings.names.IndexOf(qualitySetting);

        if (PowerDebug.Verify(qualityIndex >= 0))
        {
            QualitySettings.SetQualityLevel(qualityIndex);
        }
    }

    public static int GetDeviceClass()
    {
        // Returns a fixed value without querying the device.
        int deviceClass = 2012;
        return deviceClass;
    }

    /// <summary>
    /// Returns a client platform string: editor, desktop, phone or tablet.
    /// 
    /// This method is used for API analytics, do NOT repurpose it for something else.
    /// </summary>
    public static string getClientPlatform()
    {
        // Computed once per process: after the first call the cached string is returned without
        // looking at the platform again.
        string retValue = m_clientPlatformCache;
        if (retValue == null)
        {
            switch (Application.platform)
            {
                case RuntimePlatform.OSXEditor:
                case RuntimePlatform.WindowsEditor:
                    retValue = PLATFORM_STRING_EDITOR;
                    break;
                case RuntimePlatform.OSXPlayer:
                case RuntimePlatform.WindowsPlayer:
                case RuntimePlatform.LinuxPlayer:
                    retValue = PLATFORM_STRING_DESKTOP;
                    break;
                case RuntimePlatform.IPhonePlayer:
                    {
                        // The lower-cased hardware model decides the result: a model containing
                        // "ipad" gives "tablet", anything else "phone"; the assert checks that
                        // every non-iPad model names an iPhone or iPod.
                        var model = getDeviceHWModel().ToLowerInvariant();
                        var iPad = model.Contains("ipad");
                        PowerDebug.DebugAssert(iPad == !(model.Contains("iphone") || model.Contains("ipod")),
                            "Unknown Error");
                        retValue = iPad ? PLATFORM_STRING_TABLET : PLATFORM_STRING_PHONE;
                    }
                    break;
                // Android and any platform not listed above report "tablet".
                case RuntimePlatform.Android:
                default:
                    retValue = PLATFORM_STRING_TABLET;
                    break;
            }
			m_clientPlatformCache = retValue;
        }
        return retValue;
    }


    /// <summary>
    /// Returns an os-type string.
    /// 
    /// This method is used for API analytics, do NOT repurpose it for something else.
    /// </summary>
    public static string getFullDeviceOSType()
    {
        // The cache keeps "n/a" as well as a real value, so an unknown result stays for the rest
        // of the process. For example, a system name "Android" and version "13" give "android 13".
        if (m_fullDeviceTypeCache == null)
        {
            string sSystemName = getSystemName();
            string sOSVersion = getOSVersion();
            if (sSystemName == UNKNOWN_SYSTEM_NAME || sOSVersion == UNKNOWN_OS)
                m_fullDeviceTypeCache = UNKNOWN_TYPE;
            else
                m_fullDeviceTypeCache = sSystemName.ToLowerInvariant() + " " + sOSVersion.ToLowerInvariant();
        }
        return m_fullDeviceTypeCache;
    }

	private static string m_clientPlatformCache, m_fullDeviceTypeCache;

    /// <summary>
    ///  Returns an hw-model string.
    /// 
    /// This method is used for API analytics, do NOT repurpose it for something else.
    /// </summary>
    public static string getFullDeviceHWModel()
    {
        // The unknown marker maps straight to "n/a"; anything else is lower-cased, so "ABC-1"
        // becomes "abc-1".
        string deviceModel = getDeviceHWModel();
        return deviceModel == UNKNOWN_DEVICE ? UNKNOWN_TYPE : deviceModel.ToLowerInvariant();
    }

    #region getSystemName
    public static string getSystemName()
    {
        //Keyword: Returns the os name
        string sSystemName = UNKNOWN_SYSTEM_NAME;
        // Each native getter below follows this pattern: off device the default is returned
        // without creating any Java object, and on device the plugin's static method result
        // replaces it.
        if (VelmeTix.IsRealNativeAndNotEditor)
        {
            sSystemName = CallAndroidStaticMethodWithReturnValue<string>(RNBLibaryJavaClass, "RNBGetSystemName");
        }
        return sSystemName;
    }
    #endregion

    #region getOSVersion
    public static string getOSVersion()
    {
        //Keyword: Returns the android os version
        string sOSVersion = NOT_APPLICABLE;
        if (VelmeTix.IsRealNativeAndNotEditor)
        {
            sOSVersion = CallAndroidStaticMethodWithReturnValue<string>(RNBLibaryJavaClass, "RNBGetOSVersion");
        }
        return sOSVersion;
    }
    #endregion

    #region getDeviceModel
    public static string getDeviceModel()
    {
        //Keyword: Returns Device Model
        //Output: Samsung Galaxy S5 (SM-G900F)
        string device = "n/a";

        if (VelmeTix.IsRealNativeAndNotEditor)
        {
            device = CallAndroidStaticMethodWithReturnValue<string>(RNBLibaryJavaClass, "RNBGetDeviceModel");
        }
        return device;
    }
    #endregion


    #region getDeviceHWModel
    public static string getDeviceHWModel()
    {
        //Keyword: Returns Device HW Model
        string deviceHNW = "n/a";

        if (VelmeTix.IsRealNativeAndNotEditor)
        {
            deviceHNW = CallAndroidStaticMethodWithReturnValue<string>(RNBLibaryJavaClass, "RNBGetDeviceHWModel");
        }
        return deviceHNW;
    }
    #endregion

    #region getGameLanguage

    public static string getGameLanguage()
    {
        string sGameLanguage = "n/a";
        if (VelmeTix.IsRealNativeAndNotEditor)
        {
            sGameLanguage = CallAndroidStaticMethodWithReturnValue<string>(RNBLibaryJavaClass, "RNBGetGameLanguage");
        }
        return sGameLanguage;
    }
    #endregion

    #region getSystemLanguage

    public static string getSystemLanguage()
    {
        string systemLanguage = "n/a";
        if (VelmeTix.IsRealNativeAndNotEditor)
        {
            systemLanguage = CallAndroidStaticMethodWithReturnValue<string>(RNBLibaryJavaClass, "RNBGetSystemLanguage");
        }
        return systemLanguage;
    }
    #endregion

    #region getAppleVendorId
    public static string getAppleVendorId()
    {
        return "n/a";
    }
    #endregion

    #region getAppleAdvertisingId
    public static string getAppleAdvertisingId()
    {
        return "n/a";
    }
    #endregion

    #region getAppleAdvertisingTrackingEnabled
    public static bool getAppleAdvertisingTrackingEnabled()
    {
        return false;
    }
    #endregion

    #region GetCurrentLocale
    public static string GetCurrentLocale()
    {
        //Output: pt_BR
        string sLocale = "en_US";
        if (VelmeTix.IsRealNativeAndNotEditor)
        {
            // Off device the default "en_US" is returned, so editor runs always see that locale.
            sLocale = CallAndroidStaticMethodWithReturnValue<string>(RNBLibaryJavaClass, "RNBGetCurrentLocaleIdentifier");
        }
        return sLocale;
    }
    #endregion

    #region getApplicationVersion
    public static string getApplicationVersion()
    {
        string qualitySetting;
        if (VelmeTix.IsRealNativeAndNotEditor)
        {
            qualitySetting = CallAndroidStaticMethodWithReturnValue<string>(RNBLibaryJavaClass, "RNBApplicationVersion");
        }
        else
            qualitySetting = "n/a";
        return qualitySetting;
    }
    #endregion

    #region getCPUUsage
    public static float getCPUUsage()
    {
        //Keyword: Returns feedback on the cpuUsage
        //Output: <float>
        if (VelmeTix.IsRealNativeAndNotEditor)
        {
			// Unlike the other getters this calls a method on the plugin's getInstance object
			// rather than a static method; NaN means no reading was taken.
			return CallAndroidMethodWithReturnValue<float>(RNBLibaryJavaClass, "RNBGetCPUUsage");
        }
        return float.NaN;
    }
    #endregion

    #region getNotificationsEnabled
    public static bool getNotificationsEnabled()
    {
        //Keyword: Returns whether Notifications are Enabled or not.
        //Output: true || false
        if (VelmeTix.IsRealNativeAndNotEditor)
        {
			// Off device this reports false rather than an unknown state.
			return CallAndroidStaticMethodWithReturnValue<bool>(RNBLibaryJavaClass, "RNBNotificationsEnabled");
        }
        return false;
    }
    #endregion

}
