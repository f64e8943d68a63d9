using System;
using Engine.Utility;

/// <summary>
/// Helpers shared across the game. Enum names are what the game writes into its JSON and looks up
/// in its data, so convertToEnum reads back what convertToString wrote.
/// </summary>
public static class GeneralUtils
{
    public static string convertToString(Enum value)
    {
        return EnumUtility.GetName(value);
    }

    public static T convertToEnum<T>(string value) where T : struct
    {
        return EnumUtility.Parse<T>(value);
    }
}
