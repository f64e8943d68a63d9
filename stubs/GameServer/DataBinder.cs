// Stand-in of the game's server.
// Reads the player's data file into the game's own message classes, field by field, and gives a
// message's unset lists and nested messages their empty values so that it can be written.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.Json;
using Engine.Network;
using Messages.@base;

namespace GameServer
{
	public static class DataBinder
	{
		const BindingFlags Members = BindingFlags.Public | BindingFlags.Instance;

		/// <summary>
		/// Converts a JSON value to <paramref name="type"/>: numbers, strings, bools, enums (by name), dates
		/// (ISO 8601), RxGukey (32 hex digits), lists (arrays) and classes (objects naming their public fields).
		/// </summary>
		public static object Read(JsonElement json, Type type)
		{
			if (json.ValueKind == JsonValueKind.Null) return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (type == typeof(string)) return json.ValueKind == JsonValueKind.String ? json.GetString() : json.GetRawText();
			if (type == typeof(bool)) return json.GetBoolean();
			if (type.IsEnum) return json.ValueKind == JsonValueKind.String ? Enum.Parse(type, json.GetString(), true) : Enum.ToObject(type, json.GetInt64());
			if (type.IsPrimitive || type == typeof(decimal)) return Convert.ChangeType(json.GetDouble(), type, CultureInfo.InvariantCulture);
			if (type == typeof(DateTime)) return DateTime.Parse(json.GetString(), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
			if (type == typeof(RxGukey)) return new RxGukey(json.GetString());
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (JsonElement item in json.EnumerateArray()) list.Add(Read(item, type.GetGenericArguments()[0]));
				return list;
			}
			object target = Activator.CreateInstance(type);
			ReadInto(json, target);
			// A nested message the data leaves out is absent where it may be, though its class starts it blank.
			foreach (FieldInfo f in type.GetFields(Members))
			{
				JsonElement named;
				RxNullable nested = f.GetValue(target) as RxNullable;
				if (nested != null && !json.TryGetProperty(f.Name, out named)) nested.isNull = true;
			}
			return Fill(target);
		}

		/// <summary>Sets each field the JSON object names on <paramref name="target"/>.</summary>
		public static void ReadInto(JsonElement json, object target)
		{
			Type type = target.GetType();
			foreach (JsonProperty p in json.EnumerateObject())
			{
				FieldInfo f = type.GetField(p.Name, Members);
				if (f != null)
				{
					f.SetValue(target, Read(p.Value, f.FieldType));
					continue;
				}
				PropertyInfo prop = type.GetProperty(p.Name, Members);
				if (prop == null || !prop.CanWrite) throw new FormatException(type.Name + " has no field " + p.Name);
				prop.SetValue(target, Read(p.Value, prop.PropertyType));
			}
		}

		/// <summary>A new message of <paramref name="type"/> with empty lists and nested messages.</summary>
		public static object Blank(Type type)
		{
			return Fill(Activator.CreateInstance(type));
		}

		/// <summary>
		/// Gives the unset lists and nested messages of a message their empty values; a nested message
		/// that may be absent (RxNullable) is made absent.
		/// </summary>
		public static T Fill<T>(T message)
		{
			Fill(message, 0);
			return message;
		}

		static void Fill(object message, int depth)
		{
			if (message == null || depth > 8) return;
			foreach (FieldInfo f in message.GetType().GetFields(Members))
			{
				if (f.IsInitOnly) continue;
				object value = f.GetValue(message);
				Type t = f.FieldType;
				if (value == null)
				{
					if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(t);
					else if (typeof(RxNetMessageBase).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null) value = Activator.CreateInstance(t);
					else continue;
					if (value is RxNullable) ((RxNullable)value).isNull = true;
					f.SetValue(message, value);
				}
				if (value is RxNetMessageBase) Fill(value, depth + 1);
				else if (value is IList)
				{
					foreach (object item in (IList)value)
					{
						if (item is RxNetMessageBase) Fill(item, depth + 1);
					}
				}
			}
		}
	}
}
