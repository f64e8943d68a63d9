using System;
using System.Collections.Generic;

namespace Engine.Utility
{
	/// <summary>
	/// Conversions between enum values and their names. Each value's name is built once and kept,
	/// so converting the same value again allocates nothing.
	/// </summary>
	public static class EnumUtility
	{
		private static readonly Dictionary<Enum, string> s_names = new Dictionary<Enum, string>();

		/// <summary>
		/// The value's name, or its number when the enum has no name for it.
		/// </summary>
		public static string GetName(Enum value)
		{
			string name;
			if (!s_names.TryGetValue(value, out name))
			{
				name = value.ToString();
				s_names[value] = name;
			}
			return name;
		}

		/// <summary>
		/// Reads a name (in any case, surrounding spaces ignored) or a number. An unknown name
		/// throws ArgumentException.
		/// </summary>
		public static T Parse<T>(string name) where T : struct
		{
			return (T)Enum.Parse(typeof(T), name, true);
		}
	}
}
