/*
 * Reflects a message's public fields into a JsonObject keyed by field name, and fetches a
 * GameObject's component of a given type, adding it when missing.
 */
using System.Reflection;
using Engine.Network;
using UnityEngine;

public static class RxGeneric_Extensions
{

    public static JsonObject ToJSON(this RxNetMessageBase message) {
        System.Reflection.FieldInfo[] fields = message.GetType().GetFields();
        JsonObject jsonObject = new JsonObject(fields.Length);
        FieldInfo[] fieldInfos = message.GetType().GetFields();
        foreach(var fieldInfo in fieldInfos)
        {
            // Values go through GetValidatedObject before being stored under the field's name.
            jsonObject.Add(fieldInfo.Name, JsonObject.GetValidatedObject(fieldInfo.GetValue(message)));
        }
        return jsonObject;
    }

    public static T AddMissingComponent<T>(this GameObject go) where T : Component
    {
        var component = go.GetComponent<T>();
        if (component == null)
        {
            component = go.AddComponent<T>();
        }
        return component;
    }
}
