using UnityEngine;
using System.Diagnostics.CodeAnalysis;

public class VelmeTixIOSDeviceInfoAdditions : MonoBehaviour
{
    public enum IOSDeviceClass
    {
        IPAD_2,
        IPAD_3,
        IPAD_4,
        IPAD_AIR,
        IPAD_AIR_2,
        IPAD_PRO,
        IPHONE_4,
        IPHONE_4S,
        IPHONE_5,
        IPHONE_5S,
        IPHONE_6,
        IPHONE_6_PLUS,
        IPOD_5G,
        IPHONE_6S,
        IPHONE_6S_PLUS,
        IPHONE_SE,
        IPHONE_7,
        IPHONE_7_PLUS,
    }


    public const string PLATFORM_STRING_EDITOR = "editor";
    public const string PLATFORM_STRING_DESKTOP = "desktop";
    public const string PLATFORM_STRING_WEB = "web";
    public const string PLATFORM_STRING_PHONE = "phone";
    public const string PLATFORM_STRING_TABLET = "tablet";

    private const string UNKNOWN_MODEL = "n/a";
    private const string UNKNOWN_DEVICE = "n/a";
    private const string UNKNOWN_TYPE = "n/a";
    private const string UNKNOWN_VERSION = "n/a";
    private const string UNKNOWN_LANGUAGE = "n/a";
    public const string NOT_APPLICABLE = "n/a";

    #region Is Phone
    public const string FORCE_PHONE_PLAYER_PREF = "FORCE_PHONE";
    private static sbyte m_isPhone = 0; // 0 = Unknown, 1=phone, negative otherwise
    public static bool IsPhone
    {
        get
        {
            // Same three-state cache as the Android class: 0 unknown, positive phone, negative not
            // a phone.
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

    public static void MarkForcePhoneDirty()
    {
        m_isPhone = 0;
    }
    #endregion

    /// <summary>
    /// Some game can perform better on some platforms
    /// 
    /// iOS devices can perform better on certain graphic settings than on other graphic settings
    /// </summary>
    public static void SetGraphicQualityForCurrentDevice()
    {
        string qualitySetting;
        // Only iPad 2 and iPhone 4 get "Fastest"; every other class gets "Fantastic".
        switch (GetDeviceClass())
        {
            case IOSDeviceClass.IPAD_2:
            case IOSDeviceClass.IPHONE_4:
                qualitySetting = "Fastest";
                break;
            default:
                qualitySetting = "Fantastic";
                break;
        }

        Debug.Log("Setting Quality Setting to " + qualitySetting);
        var qualityIndex = QualitySettings.names.IndexOf(qualitySetting);

        // A missing quality name leaves the current level unchanged rather than setting index -1.
        if (PowerDebug.Verify(qualityIndex >= 0))
        {
            QualitySettings.SetQualityLevel(qualityIndex);
        }
    }

    public static IOSDeviceClass GetDeviceClass()
    {
        IOSDeviceClass deviceClass = IOSDeviceClass.IPAD_AIR_2;
        return deviceClass;
    }

    /// <summary>
    /// Returns a client platform string: editor, desktop, phone or tablet.
    /// 
    /// This method is used for API analytics, do NOT repurpose it for something else.
    /// </summary>
    public static string getClientPlatform()
    {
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
                        // Model names containing "ipad" count as tablets, everything else as
                        // phones.
                        var model = getDeviceHWModel().ToLowerInvariant();
                        var iPad = model.Contains("ipad");
                        PowerDebug.DebugAssert(iPad == !(model.Contains("iphone") || model.Contains("ipod")),
                            "Unknown Error");
                        retValue = iPad ? PLATFORM_STRING_TABLET : PLATFORM_STRING_PHONE;
                    }
                    break;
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
    /// iOS output examples: "ios 9.2.1"
    /// </summary>
    public static string getFullDeviceOSType()
    {
        // The first result is cached for the run, including "n/a".
        if (m_fullDeviceTypeCache == null)
        {
            string sSystemName = getSystemName();
            string sOSVersion = getOSVersion();
            // Either part being "n/a" makes the whole string "n/a" rather than a partial value.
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
    /// iOS output examples: "iphone11,6" "ipad6,8"
    /// </summary>
    [SuppressMessage("Microsoft.Performance", "CA1820:TestForEmptyStringsUsingStringLength", Justification = "It's invalid")]
    public static string getFullDeviceHWModel()
    {
        string deviceModel = getDeviceHWModel();
        return deviceModel == UNKNOWN_DEVICE ? UNKNOWN_TYPE : deviceModel.ToLowerInvariant();
    }

    #region getSystemName
    private const string UNKNOWN_OS = "n/a";
    private const string UNKNOWN_SYSTEM_NAME = "n/a";
    public static string getSystemName()
    {
        //Keyword: Returns the os name
        string sSystemName = UNKNOWN_SYSTEM_NAME;
        return sSystemName;
    }
    #endregion

    #region getOSVersion
    public static string getOSVersion()
    {
        //Keyword: Returns the os version
        string sOSVersion = "n/a";
        return sOSVersion;
    }
    #endregion

    #region getDeviceModel

    public static string getDeviceModel()
    {
        //Keyword: Returns Device Model
        string deviceModel = "n/a";
        return deviceModel;
    }
    #endregion


    #region getGameLanguage
    public static string getGameLanguage()
    {
        string gameLanguage = "n/a";
        return gameLanguage;
    }
    #endregion

    #region getSystemLanguage
    public static string getSystemLanguage()
    {
        string systemLanguage = "n/a";
        return systemLanguage;
    }
    #endregion

    #region getDeviceHWModel
    public static string getDeviceHWModel()
    {
        //Keyword: Returns Device HW Model
        string deviceHNW = "n/a";
        return deviceHNW;
    }

    #endregion

    #region getAppleVendorId
    public static string getAppleVendorId()
    {
        //Keyword: Returns the apple vendor ID
        return "n/a";
    }
    #endregion

    #region getAppleAdvertisingId
    public static string getAppleAdvertisingId()
    {
        //Keyword: Returns an apple advertising ID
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
        //Keyword: Returns Current Locale
        return "en_US";
    }
    #endregion

    #region getApplicationVersion
    public static string getApplicationVersion()
    {
        //Keyword: Returns Application Version
        return "n/a";
    }
    #endregion

    #region getIOSCPUUsage
    public static float getIOSCPUUsage()
    {
        //Keyword: Returns feedback on the cpuUsage
        return float.NaN;
    }
    #endregion

}
