public static partial class RxExtensions{
    /// <summary>
    /// Will do a reference equality
    /// </summary>
    /// <param name="obj">current object</param>
    /// <param name="compareTo">object to compare to</param>
    /// <returns>true if both objects are the same </returns>
    public static bool ReferenceEquals(this object obj,object compareTo){
        // This always compares references, so two boxed value types with equal content give false,
        // and Unity's overloaded == (destroyed objects equal null) is bypassed.
        return object.ReferenceEquals(obj,compareTo);
    }

    /// <summary>
    /// Wrapper method to ReferenceEquals, will only return true if both objects are different
    /// </summary>
    /// <param name="obj">current object</param>
    /// <param name="compareTo">object to compare to</param>
    /// <returns>true if objects are different objects</returns>
    public static bool ReferenceNotEquals(this object obj,object compareTo){
        // A static class member with this name takes precedence over object.ReferenceEquals, so
        // this call resolves to the extension above.
        return !ReferenceEquals(obj,compareTo);
    }

    /// <summary>
    /// checks reference equality to null
    /// </summary>
    /// <param name="obj">current object</param>
    /// <returns>true is the object is null</returns>
    public static bool IsNull(this object obj){
        // A destroyed UnityEngine.Object still counts as non-null here, unlike a check with ==.
        return ReferenceEquals(obj,null);
    }

    /// <summary>
    /// opposite of IsNull, returns true if the object has reference to another object
    /// </summary>
    /// <param name="obj">current object</param>
    /// <returns>true if the object has reference to another object</returns>
    public static bool NonNull(this object obj){
        // A destroyed UnityEngine.Object still gives true here; use != null where Unity's
        // destroyed state matters.
        return !ReferenceEquals(obj,null);
    }
}
