using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System;
using UnityEngine;

public static partial class RxExtensions{
    /// <summary>
    /// Iterates all items in an array, will guard against null
    /// </summary>
    /// <param name="array">array to iterate</param>
    /// <param name="enumerator">enumerator/closure that will be passed in the current instance of the array</param>
    public static void NullSafeForEachContinue<T>(this T[] array, Func<T,bool> enumerator) {
        // A null array runs the callback zero times; returning false from enumerator stops the
        // loop after that item.
        var end = array.NullSafeCount();
        for (int i = 0; i < end; ++i)
        {
            if (!enumerator(array[i]))
            {
                break;
            }
        }
    }

    /// <summary>
    /// end is passed in by the caller and must not be larger than array.Length.
    /// </summary>
    private static void __ForEachIMPL<T>(this T[] array, Action<T> enumerator, int end)
    {
        for (int i = 0; i < end; ++i) {
            enumerator(array[i]);
        }
    }
    
    private static void __ForEachIMPL<T,Param>(this T[] array,Action<T,Param> enumerator,Param parameter, int end) {
        for (int i = 0; i < end; ++i) {
            enumerator(array[i],parameter);
        }
    }

    
    /// <summary>
    /// BEWARE: Will throw an exception if array is null
    /// Iterates all items in an array, unsafe to null 
    /// </summary>
    /// <param name="array">array to iterate</param>
    /// <param name="enumerator">enumerator/closure that will be passed in the current instance of the array</param>

    public static void ForEach<T>(this T[] array,Action<T> enumerator){
        // Length is read without a null check, so a null array throws here.
        array.__ForEachIMPL(enumerator,array.Length);
    }
    
    /// <summary>
    /// Iterates all items in an array, will guard against null
    /// </summary>
    /// <param name="array">array to iterate</param>
    /// <param name="enumerator">enumerator/closure that will be passed in the current instance of the array</param>
    public static void NullSafeForEach<T>(this T[] array,Action<T> enumerator){
        array.__ForEachIMPL(enumerator,array.NullSafeCount());
    }
    
    /// <summary>
    /// Iterates all items in an array, will guard against null
    /// </summary>
    /// <param name="array">array to iterate</param>
    /// <param name="enumerator">enumerator/closure that will be passed in the current instance of the array</param>
    public static void ForEach<T,Param>(this T[] array,Action<T,Param> enumerator,Param parameter){
        // Unlike the NullSafe variant, a null array throws here.
        array.__ForEachIMPL(enumerator,parameter,array.Length);
    }

    /// <summary>
    /// Iterates all items in an array, will guard against null
    /// </summary>
    /// <param name="array">array to iterate</param>
    /// <param name="enumerator">enumerator/closure that will be passed in the current instance of the array</param>
    public static void NullSafeForEach<T,Param>(this T[] array,Action<T,Param> enumerator,Param parameter){
        array.__ForEachIMPL(enumerator,parameter,array.NullSafeCount());
    }

    /// <summary>
    /// Iterates through array and executes an enumerator with non-null items
    /// </summary>
    /// <param name="array">array to iterate through</param>
    /// <param name="enumerator">enumerator/closure that will be passed in the current instance of the array</param>
    public static void ForEachNonNull<T>(this T[] array, Action<T> enumerator){

        // The callback is passed as the parameter, so the lambda captures nothing and is not
        // allocated again on each call.
        array.NullSafeForEach(
            (instance,enumeratorRef) =>{
                // NonNull is a reference check, so destroyed Unity objects are still passed to the
                // enumerator.
                if(instance.NonNull()){
                    enumeratorRef(instance);
                }
            }
            ,enumerator);
    }
    
    public static int NullSafeCount<T>(this IEnumerable<T> enumerable){
        // Count() may enumerate the whole sequence when it is not a collection.
        return enumerable == null ? 0 : enumerable.Count();
    }

    public static int NullSafeCount<T>(this List<T> list){
        return list == null ? 0 : list.Count;
    }
        
    public static int NullSafeCount<T>(this T[] array){
        return array == null ? 0 : array.Length;
    }

    /// <summary>
    /// The list must not be null; indexes past the end are ignored without a log.
    /// </summary>
    public static void SafeSetIndex<T>(this List<T> list,uint index,T newValue){
        if(index < list.Count){
            list[(int)index] = newValue;
        }
    }

    public static void SafeSetPadIndex<T>(this List<T> list,uint index,T newValue){
        // Pads with default(T) up to index, so a large index grows the list up to that size, e.g.
        // index 3 on an empty list adds four items.
        while(index >= list.Count){
            list.Add(default(T));
        }
        
        list[(int)index] = newValue;
    }
    
    public static T VerifiedGetIndexFallbackToFirst<T>(this T[] array, uint index)
    {
        var count = array.Length;
        // The trailing 1 is passed to PowerDebug.Verify along with the array as the message
        // parameter, so the message string is only built from it on failure.
        return PowerDebug.Verify<object>(index < count,
                   (object msgParam) => "Attempted to get invalid index in list " + (T[])msgParam + " with Count="
                   + ((T[]) msgParam).Length, array, 1)
            ? array[index]
            : count > 0 ? array[0] : default(T);
    }
    
    public static T VerifiedGetIndexFallbackToFirst<T>(this List<T> list, uint index)
    {
        var count = list.Count;
        return PowerDebug.Verify(index < count,
                   msgParam => "Attempted to get invalid index in list " + msgParam + " with Count="
                   + msgParam.Count, list, 1)
            ? list[(int) index]
            : count > 0 ? list[0] : default(T);
    }

    public static T VerifiedGetIndex<T>(this T[] array, int index, T verificationFailureValue = default(T))
    {
        // The negative check is needed because _VerifiedGetIndex only checks the upper bound.
        if (PowerDebug.Verify<object>(index >= 0, msgParam => "Attempted to access negative index in array " + (T[]) msgParam + " with Count="
                                     + ((T[]) msgParam).Length, array, 1)) {
            verificationFailureValue = array._VerifiedGetIndex(index, verificationFailureValue);
        }
        else {
            // This logs a second error after the failed Verify.
            PowerDebug.LogError("Attempted to access index", index);
        }

        return verificationFailureValue;
    }
    
    public static T VerifiedGetIndex<T>(this T[] array,uint index,T verificationFailureValue = default(T)){
		// Values of 2^31 and above turn negative in the cast, pass the upper-bound check and then
		// throw on the index.
		return array._VerifiedGetIndex((int)index,verificationFailureValue);
    }

    public static T _VerifiedGetIndex<T>(this T[] array, int index, T verificationFailureValue = default(T))
    {
        // Only the upper bound is checked here, so a negative index throws
        // IndexOutOfRangeException.
        if (PowerDebug.Verify<object>(index < array.Length, msgParam => "Attempted to access invalid index in array " + (T[]) msgParam + " with Count="
                                     + ((T[]) msgParam).Length, array, 1)) {
            verificationFailureValue = array[index];
        }
        else {
            PowerDebug.LogError("Attempted to access index", index);
        }

        return verificationFailureValue;
    }
    

    public static T VerifiedGetIndex<T>(this List<T> list, uint index, T verificationFailureValue = default(T))
    {
        return PowerDebug.Verify(index < list.Count, msgParam => "Attempted to get invalid index in list " + msgParam + " with Count="
                                       + msgParam.Count, list, 1)
            ? list[(int) index]
            : verificationFailureValue;

    }

    public static void VerifiedSetIndex<T>(this List<T> list, uint index, T newValue)
    {
        if (PowerDebug.Verify(index < list.Count, msgParam => "Attempted to set invalid index in list " + msgParam + " with Count="
                                    + msgParam.Count, list, 1))
        {
            list[(int) index] = newValue;
        }
    }

    /// <summary>
    /// Safely sets the index of a given item in a list if it exists.
    /// </summary>
    /// <param name="list">list to perform this operation on</param>
    /// <param name="index">index to attempt to set</param>
    /// <param name="newValue">new value to attempt to set</param>
    public static void NullSafeSetIndex<T>(this List<T> list,uint index,T newValue){
        if(list != null) {
            list.SafeSetIndex(index,newValue);
        }
    }

    public static ReadOnlyCollection<T> AsReadOnly<T>(this T[] array) {
        return Array.AsReadOnly(array);
    }

    public static T SafeGetIndex<T>(this T[] array, uint index)
    {
        // Null arrays and out-of-range indexes both give default(T), so a stored default value
        // looks the same as a miss.
        T returnValue  = default(T);
        if (array != null && index < array.Length)
        {
            returnValue = array[index];
        }

        return returnValue;
    }

    public static T SafeGetClampedIndex<T>(this T[] array,uint index){
        T returnValue;
        var length = array.Length;
        if (length > 0)
        {
			// Indexes past the end give the last item, e.g. index 9 on a length-3 array gives item
			// 2; a null array throws.
			if (index >= length)
			{
				index = (uint)(length - 1);
			}

            returnValue = array[index];
        }
        else
        {
            returnValue = default(T);
        }

        return returnValue;

    }

    public static T SafeGetIndex<T>(this List<T> list, uint index)
    {
        // The list must not be null.
        return index < list.Count ? list[(int)index] : default(T);
    }

    public static T SafeGetFirstValue<T>(this T[] array)
    {
        // A null array throws; an empty one gives default(T).
        return array.Length > 0 ? array[0] : default(T);
    }
    
    public static T SafeGetLastValue<T>(this T[] array)
    {
        var length = array.Length;
        return length > 0 ? array[length - 1] : default(T);
    }
    
    public static T SafeGetFirstValue<T>(this IEnumerable<T> enumerable){

        T returnValue = default(T);

        // Only the first item is read, so an endless sequence is fine here; a null enumerable
        // throws.
        foreach(T item in enumerable){
            returnValue = item;
            break;
        }

        return returnValue;
    }

    public static T SafeGetLastValue<T>(this IEnumerable<T> enumerable){

        T returnValue = default(T);

        // Enumerates the whole sequence to reach the last item.
        foreach(T item in enumerable){
            returnValue = item;
        }

        return returnValue;
    }
    
    public static string ToContentString<T>(this IEnumerable<T> enumerable, bool prettyPrint = false)
    {
        var stringBuilder = new System.Text.StringBuilder(64);
        stringBuilder.Append('[');

        string prepend = string.Empty;
        foreach (var item in enumerable) {
            stringBuilder.Append(prepend);
            // Null items append nothing, so [a, , b] shows where they were.
            stringBuilder.Append(item);
            prepend = ", ";

            if (prettyPrint) {
                // The newline comes after each item, so pretty output reads "[a\n, b\n]".
                stringBuilder.Append('\n');
            }
        }

        stringBuilder.Append(']');
        return stringBuilder.ToString();
    }

    public static T[] AsArray<T>(this ICollection<T> enumerable){
        T[] returnArray = new T[enumerable.Count];
        enumerable.CopyTo(returnArray,0);
        return returnArray;
    }

    public static T[] AsArray<T>(this List<T> list){
        return list.ToArray();
    }

    public static T SafeGetFirstValue<T>(this List<T> list, T emptyReturnValue = default(T)){
        return list.Count > 0 ? list[0] : emptyReturnValue;
    }

    public static T SafeGetLastListValue<T>(this List<T> list, T emptyReturnValue = default(T)){
        var count = list.Count;
        return count > 0 ? list[count - 1] : emptyReturnValue;
    }

    public static T Peek<T>(this List<T> list, T emptyReturnValue = default(T)){
        return list.SafeGetLastListValue(emptyReturnValue);
    }

    /// <summary>
    /// Throws ArgumentOutOfRangeException on an empty list.
    /// </summary>
    public static T Pop<T>(this List<T> list){
        var index = list.Count - 1;
        var returnValue = list[index];
        list.RemoveAt(index);
        return returnValue;
    }
    
    public static T NullSafeGetFirstValue<T>(this IEnumerable<T> enumerable){
        return enumerable == null ? default(T) : enumerable.SafeGetFirstValue();
    }

    public static void SafeSetRange<T>(this T[] array,IEnumerable<T> enumeration,int startIndex = 0){
        array.SafeSetRange((System.Collections.IEnumerable)enumeration,startIndex);
    }

    public static void SafeSetRange<T>(this T[] array,System.Collections.IEnumerable enumeration,int startIndex = 0){
        var length =array.Length;

        if(startIndex < length){
            // Each item is cast to T, so an item of another type throws InvalidCastException; a
            // negative startIndex also throws on the first write.
            foreach (T item in enumeration)
            {
                array[startIndex++] = item;
            
                // Extra items are ignored once the array is full.
                if(startIndex >= length){
                    break;
                }
            }
        }
    }

    /// <summary>
    /// returns the same list if it is not null, otherwise returns an empty list
    /// </summary>
    /// <param name="list">List to test null against</param>
    /// <returns>an empty list if the testing list is null, otherwise returns the testing list</returns>
    public static List<T> OrEmptyIfNull<T>(this List<T> list){
        return list ?? new List<T>();
    }

    public static T SafeGetIndex<T>(this T[] array,int index){
        // Negative indexes give default(T), but a null array throws, unlike NullSafeGetIndex.
        return index < 0 ? default(T) : array.SafeGetIndex((uint)index);
    }

    public static T SafeGetIndex<T>(this List<T> list, int index){
        return index < 0 ? default(T) : list.SafeGetIndex((uint)index);
    }
    
    public static T SafeGetWrappedIndex<T>(this T[] array, int index){
        // A negative index keeps its sign through %, e.g. -1 % 3 is -1, and the uint cast makes it
        // huge, so default(T) comes back rather than a wrapped item; an empty array throws
        // DivideByZeroException.
        return array.SafeGetIndex((uint)(index % array.Length));
    }
    
    public static T NullSafeGetIndex<T>(this T[] array,int index){
        // A negative index becomes a large uint and gives default(T).
        return array == null ? default(T) : array.SafeGetIndex((uint)index);
    }

    public static T NullSafeGetIndex<T>(this List<T> list, int index){
        return list == null ? default(T) : list.SafeGetIndex((uint)index);
    }
    
     public static T[] Compact<T>(this T[] array) where T : class
    {
        var nullIndex = -1;
        var length = array.Length;
        for (int i = 0; i < length; ++i) {
            // A class constraint makes == null here use Unity's overload only when T is statically
            // a Unity type, so destroyed objects may not count as null.
            if (array[i] == null) {
                nullIndex = i;
                break;
            }
        }

        T[] compactedArray;
        if (nullIndex >= 0) {
            // When no null is found the same array instance is returned, not a copy.
            var newArray = new List<T>(array.Length - 1);
            foreach (var item in array) {
                if (item != null) {
                    newArray.Add(item);
                }
            }

            compactedArray = newArray.ToArray();
        }
        else {
            compactedArray = array;
        }

        return compactedArray;
    }

    public static T SafeGetClampedIndex<T>(this T[] array, int index)
    {
        // Negative indexes clamp to 0 and large ones to the last item.
        var castIndex = (uint) (index < 0 ? 0 : index);
        return array.SafeGetClampedIndex(castIndex);
    }

    public static T NullSafeGetClampedIndex<T>(this T[] array, int index)
    {
        return array == null ? default(T) : array.SafeGetClampedIndex(index);
    }

    public static void Clear<T>(this T[] array)
    {
        System.Array.Clear(array, 0, array.Length);
    }

    public static bool Contains<T>(this T[] array, T instance)
    {
        // Uses LastIndexOf, so the whole array is searched when the item is missing.
        return (array.LastIndexOf(instance) != -1);
    }
    
    public static T AtIndex<T>(this LinkedList<T> List, int index)
    {
        int i = 0;
        // Linear walk, O(index); a negative index always falls through to the throw.
        foreach (T item in List)
        {
            if (i == index)
            {
                return item;
            }
            i++;
        }
        // throw exception if index is out of range
        throw new IndexOutOfRangeException();
    }
    
    public static int IndexOf<T>(this T[] array, T instance){
        return Array.IndexOf(array,instance);
    }
    
    public static int LastIndexOf<T>(this T[] array, T instance)
    {
        return Array.LastIndexOf(array, instance);
    }
    
    public static int NullSafeLength<T>(this T[] array){
        return array.NullSafeCount();
    }

    public static bool SameAsOther<T>(this List<T> a, List<T> b){
        // Two null lists are the same.
        if (a.IsNull()) {
            return b.IsNull();
        }

        if (b.IsNull()) {
            return false;
        }

        if (a.Count != b.Count) {
            return false;
        }

        // Each item of b removes one matching entry from a copy of a, so duplicates are counted
        // and order is ignored; [a,a,b] against [a,b,b] fails at the second b.
        var tmp = new List<T>();
        foreach (var item in a) {
            tmp.Add(item);
        }

        foreach (var item in b) {
            if (!tmp.Remove(item)) {
                return false;
            }
        }

        // Every Remove succeeded and the counts match, so the list is always empty here.
        return tmp.Count == 0;
    }

}
