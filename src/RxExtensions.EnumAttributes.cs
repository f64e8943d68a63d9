/*
 * Reads a custom attribute from the field that declares an enum value. EnumAttr is an abstract
 * base for such attributes, allowed once per field.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class RxExtensions{
    [AttributeUsageAttribute(AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
    public abstract class EnumAttr : System.Attribute
    {
        public EnumAttr()
        {
        }
    }
    
    public static TAttribute GetAttribute<TAttribute>(this Enum value)
        where TAttribute : Attribute
    {
        var enumType = value.GetType();
        var name = Enum.GetName(enumType, value);
        // SingleOrDefault gives null when the field carries none of the requested attribute.
        return enumType.GetField(name).GetCustomAttributes(false).OfType<TAttribute>().SingleOrDefault();
    }
}
