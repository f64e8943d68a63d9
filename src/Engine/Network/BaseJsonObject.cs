/*
 * Shared helpers for JsonArray and JsonObject: a check of which runtime types may be stored,
 * conversions between typed arrays and JsonArray, and reading and writing single values through
 * LitJson's reader and writer. ReadObject dispatches on the reader's current token, and
 * WriteObject dispatches on the value's runtime type. Both recurse into nested containers through
 * their constructors and WriteTo.
 */
namespace Engine.Network
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using LitJson;

    abstract public class BaseJsonObject
    {
        protected BaseJsonObject()
        {
        }

        protected static bool IsValidObject(object obj)
        {
            // Only null, bool, int, long, string, double, JsonObject and JsonArray pass. Float,
            // byte and short are rejected, so callers must widen them first.
            return ((((((obj == null) || (obj is bool)) || ((obj is int) || (obj is long))) || (((obj is string) || (obj is double)) || (obj is JsonObject))) || (obj is JsonArray)));
        }

        protected static JsonArray MakeJsonArray<T>(T[] values)
        {
            JsonArray array = new JsonArray();
            for (int i = 0; i < values.Length; i++)
            {
                array.Add(values[i]);
            }
            return array;
        }

        /// <summary>
        /// Each element goes through Convert.ChangeType, so a stored long 7 becomes int 7 when T is
        /// int. A null element stays null, which suits reference types, but the cast throws for a
        /// value-type T. On a failed conversion the element's type is logged to the Unity console
        /// and the exception is rethrown.
        /// </summary>
        protected static T[] ToArray<T>(JsonArray jsonArray)
        {
            int count = jsonArray.Count;
            T[] result = new T[count];
            for (int i = 0; i < count; i++)
            {
                try
                {
                    object element = jsonArray[i];
                    if (element != null)
                    {
                        element = Convert.ChangeType(element, typeof(T));
                    }
                    result[i] = (T)element;
                }
                catch
                {
                    UnityEngine.Debug.Log(jsonArray[i].GetType());
                    throw;
                }
            }
            return result;
        }

        protected static object ReadObject(JsonReader reader, IEqualityComparer<string> comparer)
        {
            switch (reader.Token)
            {
                case JsonToken.ArrayStart:
                    // readFirstToken is false because the reader already sits on the start token.
                    // The nested constructor leaves the reader on the matching end token.
                    return new JsonArray(reader, false, comparer);

                case JsonToken.ObjectStart:
                    return new JsonObject(reader, false, comparer);

                case JsonToken.Int:
                case JsonToken.Long:
                case JsonToken.Double:
                case JsonToken.String:
                case JsonToken.Boolean:
                case JsonToken.Null:
                    return reader.Value;
            }
            // Any other token, such as ArrayEnd or PropertyName, is not a value at this point.
            throw new JsonException("Expected field token but instead found " + reader.Token + ".");
        }

        protected static void WriteObject(JsonWriter writer, object obj)
        {
            if (obj == null)
            {
                writer.Write(null);
            }
            else if (obj is bool)
            {
                writer.Write((bool)obj);
            }
            else if (obj is byte)
            {
                writer.Write((byte)obj);
            }
            else if (obj is double)
            {
                writer.Write((double)obj);
            }
            else if (obj is float)
            {
                // A float is written as a double, matching how JsonArray stores floats.
                writer.Write((double)((float)obj));
            }
            else if (obj is int)
            {
                writer.Write((int)obj);
            }
            else if (obj is long)
            {
                writer.Write((long)obj);
            }
            else if (obj is short)
            {
                writer.Write((short)obj);
            }
            else if (obj is string)
            {
                writer.Write((string)obj);
            }
            else if (obj is JsonObject)
            {
                ((JsonObject)obj).WriteTo(writer);
            }
            else if (obj is JsonArray)
            {
                ((JsonArray)obj).WriteTo(writer);
            }
        }
    }
}
