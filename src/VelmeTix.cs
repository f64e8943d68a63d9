using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

/// <summary>
/// Provides a bridge between Unity and native iOS/Android.
/// 
/// We need a native bridge for implementing any native behavior. We write our native bridges in this centralized
/// location to provide a shared API that will take us across all newer versions of Unity.
/// 
/// Place any methods relying on native iOS/Android code in here. This allows for proper mocking under Unity's
/// iOS/Android platform modes.
/// 
/// When implementing for a given platform--use the defined core API, and "implement it right" without cutting corners.
/// Please add warnings to other platforms that are not implementing the provided API that they should be doing so.
/// </summary>
public class VelmeTix : MonoBehaviour
{
    #region Core Native Bridge API

    public static event Action OnMemoryWarning;

    internal const string IMPORT = "__Internal"; // DllImport 

    /// <summary>
    /// Whether this is an official, compiled Android build run on an actual device.
    /// </summary>
    public static readonly bool IsRealNativeAndNotEditor = Application.platform == RuntimePlatform.Android;

    /// <summary>
    /// Memoized, so the bundle identifier is read natively once and then served from memory.
    /// </summary>
    public static string BundleIdentifier { get { return MemoizeMessage<string>("valueForKey:", "bundleID"); } }
    #endregion

    void Start()
    {

    }

    /// <summary>
    /// Some game can perform better on some platforms
    /// 
    /// Android devices can perform better on certain graphic settings than on other graphic settings
    /// </summary>
    public static void SetGraphicQualityForCurrentDevice()
    {
        if (IsRealNativeAndNotEditor)
    	{
    	    VelmeTixAndroidDeviceInfoAdditions.SetGraphicQualityForCurrentDevice();
    	}
    }

    /// <summary>
    /// Whether this device should be treated as a phone.
    /// </summary>
    public static bool IsPhone
    {
        get
        {
            return false;
        }
    }
    #region Global Info

	public static MemoryUsageStatistics GetSystemMemoryUsage()
	{
		return MemoryUsageStatistics.ERROR;
	}

    /// <summary>
    /// Get the average CPU usage for the device as a float.
    /// </summary>
    /// <returns></returns>
    public static float GetSystemCPUUsage()
    {
        float usage = Single.NaN;
        return usage;
    }

    /// <summary>
    /// Get the app's unique device id
    /// </summary>
    /// <returns></returns>
    public static string GetUniqueDeviceId()
    {
        string deviceId = "n/a";
        return deviceId;
    }

    public static string GetChannelId()
    {
        string ChannelId = "n/a";
        ChannelId = "aos";
        return ChannelId;
    }

   

	public static string GetDeviceType()
    {
        string deviceType = "n/a";
        return deviceType;
    }

    public static string GetDeviceClass()
    {
        string deviceClass = "n/a";
        return deviceClass;
    }

    public static string GetGameLanguage()
    {
        string language = "n/a";

        language = VelmeTixAndroidDeviceInfoAdditions.getGameLanguage();

        return language;
    }

    public static string GetSystemLanguage()
    {
        string language = "n/a";
      
        language = VelmeTixAndroidDeviceInfoAdditions.getSystemLanguage();
        
        return language;
    }

    public static string GetBuildNumber()
    {
        string build = "?";
       
        build = Application.version;
        return build;
    }

    public static void CopyToClipboard(string copy)
    {
    }

    /// <summary>
    /// Treats quality level 0, the first entry in the project's quality list, as the low-quality
    /// tier.
    /// </summary>
    public static bool IsLowQualityDevice()
    {
        var isLowQualityDevice = false;
        if (QualitySettings.GetQualityLevel() == 0)
        {
            isLowQualityDevice = true;
        }
        return isLowQualityDevice;
    }

    public static bool IsApplicationQuittable()
    {
        var isApplicationQuittable = false;
        isApplicationQuittable = true;
        return isApplicationQuittable;
    }

    public static void QuitApplication()
    {
        Application.Quit();
    }

    public static string GetClientType()
    {   string clientType = "n/a";
        clientType = "android";
        return clientType;
    }
    #endregion
    #region Native Bridging 

    static void CopyTextToSystemClipboard(string copy)
    {
        TextEditor tempTextEditor = new TextEditor();
        tempTextEditor.text = copy;
        tempTextEditor.SelectAll();
        tempTextEditor.Copy();
    }

    #region Memoization

    /// <summary>
    /// Memoized storage for messages that are queried but static once created.
    /// The depth of the dictionaries creates the parameterization.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists", Justification = "Programmer decision")]
    private static readonly Dictionary<string, Dictionary<string, object>> m_memoizationMemory =
        new Dictionary<string, Dictionary<string, object>>();

    /// <summary>
    /// Dispatch a message and memoize it, subsequent queries will only grab it from memoization as it is considered static.
    /// 
    /// If you expect the query to later change, do not memoize!
    /// </summary>
    /// <param name="messageName"></param>
    /// <param name="parameter"></param>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public static T MemoizeMessage<T>(string messageName, string parameter = null)
    {
        // Each message name owns an inner dictionary keyed by its parameter; a null parameter is
        // stored under the empty-string key.
        var messageMemory = m_memoizationMemory.GetWithDefault(messageName, null);
        if (messageMemory == null)
        {
            // A message queried without a parameter is expected to hold a single entry, so its
            // inner dictionary starts small.
            messageMemory = new Dictionary<string, object>(parameter == null ? 1 : 4);
            m_memoizationMemory.Add(messageName, messageMemory);
        }
        T returnValue = default(T);

        string parameterKey = parameter ?? string.Empty;
        object parameterResult;
        if (messageMemory.TryGetValue(parameterKey, out parameterResult))
        {
            returnValue = (T) parameterResult;
        }
        else
        {
            // The dispatched result is cached even when it is default(T), so a failed first query
            // is never retried.
            returnValue = DispatchMessage<T>(messageName, parameter);
            messageMemory.Add(parameterKey, returnValue);
        }

        return returnValue;
    }
    #endregion

    private static bool __VerifyDispatchType<T>(string messageName, string checkResult)
    {
        return PowerDebug.Verify(checkResult is T, str => "Unexpected type for returned value from " + str, messageName);
    }

    public static T DispatchMessage<T>(string messageName, string firstParameter = null, string secondParameter = null)
    {
        T outValue;
        
        string result = DispatchMessage(messageName, firstParameter, secondParameter);

        // A null reply or a reply failing the type check yields default(T) instead of throwing
        // from the conversion.
        if (result != null && __VerifyDispatchType<T>(messageName, result))
        {
            outValue = (T) Convert.ChangeType(result, typeof (T));
        }
        else
        {
            outValue = default(T);
        }
        return outValue;
    }

	public static string DispatchMessage(string messageName, string firstParameter = null,
		string secondParameter = null) 
	{
        return null;
        
    }
    #endregion

    public static void AttachManagedHook(GameObject owner) {}

    public static bool SuppressMemoryWarnings
    {
        get { return true; }
        set
        {
        }
    }

    [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
    [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Only used for development")]
    public static void FakeMemoryWarning()
    {
        if (OnMemoryWarning != null)
        {
            OnMemoryWarning();
        }
    }

    #region Native Crashing Test

    [SuppressMessage("Microsoft.Performance", "CS0219:VariablesAreInitializedButNeverUsed",
    Justification = "Used for crash testing")]
    [SuppressMessage("Microsoft.Usage", "", Justification = "Used for crash testing")]
    public static string CrashTest()
    {
        object numberTwo = null;
        return numberTwo.ToString();
    }

    #endregion

}
