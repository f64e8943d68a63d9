using System;
using Engine.Utility;

/// <summary>
/// Helpers shared across the game. Enum names are what the game writes into its JSON and looks up
/// in its data, so convertToEnum reads back what convertToString wrote. convertToString and
/// getLocalizedString are also called as extensions (value.convertToString(), "key".getLocalizedString()).
/// </summary>
public static class GeneralUtils
{
    public static string convertToString(this Enum value)
    {
        return EnumUtility.GetName(value);
    }

    public static T convertToEnum<T>(string value) where T : struct
    {
        return EnumUtility.Parse<T>(value);
    }

    public static string getLocalizedString(this string key, params object[] args)
    {
        return GameDataManager.getLocalizedString(key, args);
    }
}
