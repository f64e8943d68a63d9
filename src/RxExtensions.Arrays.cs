/*
 * Extension helpers for lists and arrays: counts, copying, sorting, a pass that clears destroyed
 * Unity objects, and element-wise equality. Both equality methods share __ContentsEqualUnchecked,
 * which expects the caller to have matched the lengths first.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public static partial class RxExtensions{
    /// <summary>
    /// Helper method to return the count in a list
    /// </summary>
    /// <returns>the count of the list</returns>
    public static int GetCount<T>(this List<T> list){
        return list.Count;
    }

    public static int GetCount<T>(this T[] list){
        return list.Length;
    }
    
    
    /// <summary>
    /// Removes/Sets any unassigned items
    /// </summary>
    public static T[] NullStrain<T>(this T[] array) where T : UnityEngine.Object {
        // Any slot whose Unity object compares equal to null is overwritten with a real null in
        // place. The array itself is returned only if at least one live item remains, so a null,
        // empty or all-destroyed array yields null.
        var hasValidValue = false;

        var end = array.NullSafeLength();
        for (int i = 0; i < end; ++i)
        {
            var item = array[i];
            var cleanItem = item.NullStrain();
            if (cleanItem == null)
            {
                array[i] = null;
            }
            else
            {
                hasValidValue = true;
            }
        }
        
        return hasValidValue ? array : null;
    }
    
    public static T[] Copy<T>(this T[] array){
        uint lenght = (uint)array.Length;
        var copy = new T[lenght];
        array.CopyTo(copy,0);
        return copy;
    }

    public static void Sort<T>(this T[] array){
        Array.Sort(array);
    }

    public static bool ContentsEqual<T>(this T[] array, T[] compareArray)
    {
        return array == compareArray || (array.Length == compareArray.NullSafeLength() && __ContentsEqualUnchecked<T>(array, compareArray));
    }

    public static bool NullSafeContentsEqual<T>(this T[] array, T[] compareArray){
        // A null array and an empty one both have length 0, so the loop runs no times and the two
        // compare equal.
        return array == compareArray || (array.NullSafeLength() == compareArray.NullSafeLength() && __ContentsEqualUnchecked<T>(array, compareArray));
    }

    private static bool __ContentsEqualUnchecked<T>(T[] lhs, T[] rhs){
        var result = true;
        var length = lhs.NullSafeLength();
        for(int i = 0; i < length; ++i){
            result = object.Equals(lhs[i],rhs[i]);
            if(!result){
                break;
            }
        }

        return result;
    }
}
