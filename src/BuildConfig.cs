using UnityEngine;
using Engine.Network;

/// <summary>
/// The build's settings, read once from the JSON text asset "BuildConfig" under Resources. A key
/// that is missing or null reads as false, null or 0.
/// </summary>
public static class BuildConfig
{
    private const string kBuildConfigResource = "BuildConfig";

    private static JsonObject s_config;

    private static JsonObject Config
    {
        get
        {
            if (s_config == null)
            {
                TextAsset configAsset = Resources.Load<TextAsset>(kBuildConfigResource);
                if (configAsset != null)
                {
                    s_config = new JsonObject(configAsset.text);
                }
                else
                {
                    RxLog.Error("No " + kBuildConfigResource + " settings found in Resources; every setting reads as its default.");
                    s_config = new JsonObject();
                }
            }
            return s_config;
        }
    }

    /// <summary>
    /// Production builds hide the debug tools and the FPS counter.
    /// </summary>
    public static bool IS_PRODUCTION_BUILD
    {
        get { return GetBoolConfigValue("IS_PRODUCTION_BUILD"); }
    }

    /// <summary>
    /// When set, login stops before the game launch request as if the game data had failed to
    /// load.
    /// </summary>
    public static bool OVERRIDE_PARSE_FAILURE
    {
        get { return GetBoolConfigValue("OVERRIDE_PARSE_FAILURE"); }
    }

    public static bool GetBoolConfigValue(string key)
    {
        object value;
        if (Config.TryGetValue(key, out value) && value != null)
        {
            return Config.GetBool(key);
        }
        return false;
    }

    public static string GetStrConfigValue(string key)
    {
        return Config.GetString(key, null);
    }

    public static float GetFloatConfigValue(string key)
    {
        object value;
        if (Config.TryGetValue(key, out value) && value != null)
        {
            return Config.GetFloat(key);
        }
        return 0f;
    }
}
