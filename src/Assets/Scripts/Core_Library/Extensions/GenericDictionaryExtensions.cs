// The game calls these helpers on its CSV rows and JSON objects everywhere without naming this
// namespace, so it is imported for the whole assembly here.
global using Assets.Scripts.Core_Library.Extensions;

using System;
using System.Collections.Generic;
using System.Globalization;

namespace Assets.Scripts.Core_Library.Extensions
{
    /// <summary>
    /// Typed reads from a string-keyed dictionary of values, such as a CSV row or a JSON object.
    /// A key that is absent, or holds null or empty text, gives the default. Text is parsed in the
    /// invariant culture; a number converts to the asked type, and text that does not parse gives
    /// the default (or false from the TryGet methods).
    /// </summary>
    public static class GenericDictionaryExtensions
    {
        private static bool TryGetPresent(IDictionary<string, object> dict, string key, out object value)
        {
            if (!dict.TryGetValue(key, out value) || value == null)
            {
                return false;
            }
            string text = value as string;
            return text == null || text.Length > 0;
        }

        public static string GetStringWithDefault(this IDictionary<string, object> dict, string key, string defaultValue = "")
        {
            string value;
            return dict.TryGetStringValue(key, out value) ? value : defaultValue;
        }

        /// <summary>
        /// The text at the key, localized; the default is localized too.
        /// </summary>
        public static string LocalizedGetStringWithDefault(this IDictionary<string, object> dict, string key, string defaultValue = "")
        {
            return GameDataManager.getLocalizedString(dict.GetStringWithDefault(key, defaultValue));
        }

        public static int GetIntWithDefault(this IDictionary<string, object> dict, string key, int defaultValue = 0)
        {
            int value;
            return dict.TryGetIntValue(key, out value) ? value : defaultValue;
        }

        public static long GetLongWithDefault(this IDictionary<string, object> dict, string key, long defaultValue = 0L)
        {
            object value;
            if (!TryGetPresent(dict, key, out value))
            {
                return defaultValue;
            }
            string text = value as string;
            if (text != null)
            {
                long parsed;
                return long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out parsed) ? parsed : defaultValue;
            }
            return Convert.ToInt64(value, CultureInfo.InvariantCulture);
        }

        public static float GetFloatWithDefault(this IDictionary<string, object> dict, string key, float defaultValue = 0f)
        {
            float value;
            return dict.TryGetFloatValue(key, out value) ? value : defaultValue;
        }

        /// <summary>
        /// Text reads as true or false in any case; a number is true when it is not zero.
        /// </summary>
        public static bool GetBoolWithDefault(this IDictionary<string, object> dict, string key, bool defaultValue = false)
        {
            object value;
            if (!TryGetPresent(dict, key, out value))
            {
                return defaultValue;
            }
            string text = value as string;
            if (text != null)
            {
                bool parsed;
                return bool.TryParse(text, out parsed) ? parsed : defaultValue;
            }
            return Convert.ToBoolean(value, CultureInfo.InvariantCulture);
        }

        public static bool TryGetStringValue(this IDictionary<string, object> dict, string key, out string value)
        {
            object raw;
            if (!TryGetPresent(dict, key, out raw))
            {
                value = null;
                return false;
            }
            value = Convert.ToString(raw, CultureInfo.InvariantCulture);
            return true;
        }

        public static bool TryGetIntValue(this IDictionary<string, object> dict, string key, out int value)
        {
            object raw;
            value = 0;
            if (!TryGetPresent(dict, key, out raw))
            {
                return false;
            }
            string text = raw as string;
            if (text != null)
            {
                return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
            }
            value = Convert.ToInt32(raw, CultureInfo.InvariantCulture);
            return true;
        }

        public static bool TryGetFloatValue(this IDictionary<string, object> dict, string key, out float value)
        {
            object raw;
            value = 0f;
            if (!TryGetPresent(dict, key, out raw))
            {
                return false;
            }
            string text = raw as string;
            if (text != null)
            {
                return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
            }
            value = Convert.ToSingle(raw, CultureInfo.InvariantCulture);
            return true;
        }
    }
}
