using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public static class JSONTools
{
    /// <summary>
    /// Convert a dictionary into a JSON Object type using LitJson
    /// </summary>
    /// <param name="jsonObject">Object to convert</param>
    public static string JSONEncode( IDictionary<string, object> jsonObject )
    {
        // LitJson writes the dictionary as a JSON object keyed by its string keys.
        return JsonMapper.ToJson( jsonObject );
    }

    /// <summary>
    /// Takes some string and decodes it into a somewhat arbitrarily formatted LITJSON.NET object. Should be quite conformable in a C# context
    /// </summary>
    /// <param name="jsonString">The blob of string representing the json object</param>
    /// <returns>The resulting object after LitJson attempts to decode</returns>
    public static LitJson.JsonData JSONDecode( string jsonString )
    {
        JsonReader reader = new JsonReader( jsonString );
        // The shape of the returned JsonData follows the input, so callers must check its type
        // before indexing.
        return JsonMapper.ToObject( reader );
    }
}
