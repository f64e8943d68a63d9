using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;
using Debug = UnityEngine.Debug;
using UnityEngine.UI;

/// <summary>
/// Extension helpers shared across the game. Methods prefixed NullSafe test with Unity's overloaded
/// == so destroyed objects count as null; NullUnsafe variants only test the raw reference and still
/// act on destroyed objects.
/// </summary>
public static class PITAExtensions
{
	/// <summary>
	/// Kind is Unspecified; GetTimeSpanUTC subtracts it from a UTC value, so the difference is
	/// taken as if the epoch were UTC.
	/// </summary>
	static DateTime m_unixEpochTimeSeconds = new DateTime(1970,1,1);

	/// <summary>
	/// 
	/// Tests to see if the bit is set at bitIndex bitIndex. Note: This does not test to see
	/// if a mask is set, only a single bit. To test a mask, use IsMaskSet instead.
	/// 
	/// </summary>
	/// <param name="field">Field.</param>
	/// <param name="bitIndex">Bit index.</param>
	public static bool IsBitSet(this int field, int bitIndex)
	{
		return (field & (1<<bitIndex)) > 0;
	}
		
	/// <summary>
	/// 
	/// Tests to see if the specified mask is set in the field</summary>
	/// <param name="field">The field to test from.</param>
	/// <param name="mask">The mask to test against.</param>
	public static bool IsMaskSet(this int field, int mask)
	{
		return (field & mask) == mask;
	}

	/// <summary>
	/// 
	/// Short hand for (1<<bitIndex), which bit set a field with a set bit index
	/// </summary>
	/// <returns>The field with the bit index set.</returns>
	/// <param name="field">The field to set the bit index in.</param>
	/// <param name="bitIndex">The bit field to set.</param>
	public static int MaskWithBitSet(this int field, int bitIndex)
	{
		return field.MaskWithMaskSet(1 << bitIndex);
	}

	/// <summary>
	/// 
	/// Returns a field with a given mask set.</summary>
	/// <returns>The field with the mask set.</returns>
	/// <param name="field">The field to set the mask on.</param>
	/// <param name="mask">The mask to add on.</param>
	public static int MaskWithMaskSet(this int field, int mask)
	{
		return field | mask;
	}

	/// <summary>
	/// 
	/// Returns a mask with the bit at bitIndex set to value.
	/// 
	/// </summary>
	/// <returns>The field with the masked bit set or unset.</returns>
	/// <param name="field">The field to modify.</param>
	/// <param name="bitIndex">The bit index to modify.</param>
	/// <param name="value">The value to set the bit at bitIndex to.</param>
	public static int MaskWithBitSetTo(this int field, int bitIndex, bool value)
	{
		return field.MaskWithMaskSetTo(1 << bitIndex, value);
	}

	/// <summary>
	/// 
	/// Returns a mask with the mask set or unset to value.
	/// </summary>
	/// <returns>The field with the mask set or unset to value.</returns>
	/// <param name="field">The field to modify.</param>
	/// <param name="mask">The mask to set or unset.</param>
	/// <param name="value">The value to set the mask to.</param>
	public static int MaskWithMaskSetTo(this int field, int mask, bool value)
	{
		return value ? (field | mask) : (field & ~mask);
	}

	public static bool ReferenceEquals(this object obj, object compareTo)
	{
		return object.ReferenceEquals(obj, compareTo);
	}

	public static bool ReferenceNotEquals(this object obj, object compareTo)
	{
		return !obj.ReferenceEquals(compareTo);
	}

	public static bool IsNull(this object obj)
	{
		return obj.ReferenceEquals(null);
	}

	public static bool NonNull(this object obj)
	{
		return !obj.ReferenceEquals(null);
	}

	#region String extensions

	public static string PathExtension(this string sourcePath)
	{
		return Path.GetExtension(sourcePath);
	}

	public static string RemoveBefore(this string sourceString, int index)
	{
		return sourceString.Remove(0, index);
	}

	public static string RemoveAfter(this string sourceString, int index)
	{
		return sourceString.Remove(index, sourceString.Length - index);
	}

	public static string FileName(this string sourceString)
	{
		return Path.GetFileName(sourceString);
	}

	public static string RemoveExtension(this string sourceString)
	{
		int startExt = sourceString.LastIndexOf('.');
		int length = sourceString.Length;
		string result = sourceString;

		// Only a dot within the last four characters counts as an extension. Example: "a.png" has
		// length 5 and dot at 1, difference 4, giving "a". "a.jpeg" has difference 5 and is
		// returned unchanged. With no dot, LastIndexOf is -1 and the string is returned as is.
		int difference = length - startExt;

		// A dot in a directory name near the end of a path also matches, since only the last '.'
		// is checked.
		if (startExt >= 0 && difference < 5)
		{
			result = sourceString.Substring(0, length - difference);
		}

		return result;
	}

	public static string RemoveLastPathComponent(this string sourceString)
	{
		// Only the platform separator is searched; a path using the other slash style is returned
		// unchanged.
		int lastPathIndex = sourceString.LastIndexOf(Path.DirectorySeparatorChar);

		if (lastPathIndex >= 0)
		{
			// The separator itself is removed as well: "a/b" becomes "a".
			sourceString = sourceString.RemoveAfter(lastPathIndex);
		}

		return sourceString;
	}

	public static string FileNameWithoutExtension(this string sourceString)
	{
		return Path.GetFileNameWithoutExtension(sourceString);
	}


	public static T[] ToArray<T>(this IEnumerable<T> enumerable)
	{
		// Count() walks the sequence once and the foreach walks it again, so the sequence must
		// give the same items both times or the indexing overruns or leaves default slots.
		T[] result = new T[enumerable.Count()];

		uint index = 0;
		foreach(var element in enumerable)
		{
			result[index++] = element;
		}

		return result;
	}

	public static char LastCharacter(this string aString)
	{
		int length = aString.Length;
		// An empty string yields a space, so a caller cannot tell an empty string from one ending
		// in a space.
		return length > 0 ? aString[length - 1] : ' ';
	}

	public static bool NonEmpty(this string aString)
	{
		return !aString.IsNullOrEmpty();
	}

	public static bool IsNullOrEmpty(this string aString)
	{
		return string.IsNullOrEmpty(aString);
	}

	#endregion
	#region Array/List extensions
	/// <summary>
	/// Get count for a list or array
	/// </summary>
	/// <param name="list"></param>
	/// <typeparam name="T"></typeparam>
	/// <returns></returns>
	public static int GetCount<T>(this List<T> list)
	{
		return list.Count;
	}

	public static int GetCount<T>(this T[] list)
	{
		return list.Length;
	}

	public static T[] NullStrain<T>(this T[] array) where T : Object
	{
		bool allValuesNull = true;

		// A null array gives count 0, so the method returns null.
		var count = array.NullSafeLength();
		for (int i = 0; i < count; ++i)
		{
			// Unity's == treats destroyed objects as null, so those slots are overwritten with
			// true null. The array is changed in place.
			var element = array[i].NullStrain();
			if (element == null)
			{
				array[i] = null;
			}
			else
			{
				allValuesNull = false;
			}
		}

		// Returns null when every element is null or destroyed, including for an empty array.
		return allValuesNull ? null : array;
	}

	public static T[] Copy<T>(this T[] array)
	{
		var length = array.Length;
		var copy = new T[length];
		array.CopyTo(copy, 0);

		return copy;
	}

	public static void Sort<T>(this T[] array)
	{
		Array.Sort(array);
	}

	public static bool ContentsEqual<T>(this T[] array, T[] compareArray)
	{
		// Throws on a null receiver unless compareArray is also null, because the reference test
		// comes first.
		return array == compareArray || (array.Length == compareArray.NullSafeLength() && __ContentsEqualUnchecked(array, compareArray));
	}

	public static bool NullSafeContentsEqual<T>(this T[] array, T[] compareArray)
	{
		// Two null arrays are equal through the reference test. A null and an empty array have
		// equal NullSafeLength and compare equal.
		return array == compareArray || (array.NullSafeLength() == compareArray.NullSafeLength() && __ContentsEqualUnchecked(array, compareArray));
	}

	/// <summary>
	/// Callers must have checked that both arrays have equal length; only lhs's length bounds the
	/// loop. Empty or null arrays compare equal.
	/// </summary>
	private static bool __ContentsEqualUnchecked<T>(T[] lhs, T[] rhs)
	{
		var equal = true;

		for (int i = 0, count = lhs.NullSafeLength(); i < count; ++i)
		{
			// Uses object.Equals, so value types are boxed and user overrides of Equals apply.
			equal = Equals(lhs[i], rhs[i]);
			if (!equal)
			{
				break;
			}
		}

		return equal;
	}
	#endregion

	#region dictionary extensions

	/// <summary>
	/// 
	/// Copies the values of a dictionary, generating a new dictionary from the old with copies
	/// of all keys and values.</summary>
	/// <returns>The copied dictionary.</returns>
	/// <param name="dict">The dictionary to copy from.</param>
	/// <typeparam name="TKey">The key type parameter.</typeparam>
	/// <typeparam name="TValue">The value type parameter.</typeparam>
	/// 
	public static Dictionary<TKey, TValue> Copy<TKey, TValue>(this IDictionary<TKey, TValue> dict)
	{
		// PowerDebug.Verify gates the copy; a null input yields null. Keys and values are copied
		// by reference into a dictionary that uses the default comparer.
		var copiedDict = PowerDebug.Verify(dict != null, "Attempted to copy null Dictionary") ? new Dictionary<TKey, TValue>(dict) : null;
		return copiedDict;
	}


	/// <summary>
	/// 
	/// Determines if two dictionaries have the same sets of keys and values. Note that
	/// this check is O(n) for key checking. It's best to avoid this if performance is a concern.
	/// </summary>
	/// <returns><c>true</c>, if equal was dictionaryed, <c>false</c> otherwise.</returns>
	/// <param name="dict">The dictionary to be compared.</param>
	/// <param name="compare">Compare.</param>
	/// <typeparam name="TKey">The key type parameter.</typeparam>
	/// <typeparam name="TValue">The value type parameter.</typeparam>
	/// 
	public static bool DictionaryEquals<TKey, TValue>(this IDictionary<TKey, TValue> dict, IDictionary<TKey, TValue> compare)
	{
		// A null dict throws on Count. The loop does one lookup per entry in compare, so its
		// comparer decides key matching.
		var isEqual = compare != null && (dict.Count == compare.Count);
		if (isEqual)
		{
			foreach (var pair in dict)
			{
				TValue compareValue;
				if (!compare.TryGetValue(pair.Key, out compareValue) || !Equals(pair.Value, compareValue))
				{
					isEqual = false;
					break;
				}
			}
		}

		return isEqual;
	}


	/// <summary>
	/// 
	/// Gets the value stored in the dictionary or a defaultValue if the dictionary does not contain the requested key or the dictionary is null.
	/// </summary>
	/// <returns>Returns the value stored in the dictionary or the default value if there was no matching key or the dictionary is null.</returns>
	/// <param name="dict">The source dictionary.</param>
	/// <param name="key">The key to try to get from the dictionary.</param>
	/// <param name="defaultValue">The optional default value.</param>
	/// <typeparam name="TKey">The key type parameter.</typeparam>
	/// <typeparam name="TValue">The value type parameter.</typeparam>
	/// 
	public static TValue NullSafeGetWithDefault<TKey, TValue>(this IDictionary<TKey, TValue> dict, 
		TKey key,
		[Optional] TValue defaultValue)
	{
		// A null dictionary yields defaultValue, which is default(TValue) when omitted.
		var container = dict == null ? defaultValue : dict.GetWithDefault(key, defaultValue);
		return container;
	}


	/// <summary>
	/// 
	/// Gets the value stored in the dictionary or a defaultValue if the dictionary does not contain the requested key.
	/// </summary>
	/// <returns>Returns the value stored in the dictionary or the default value if there was no matching key.</returns>
	/// <param name="dict">The source dictionary.</param>
	/// <param name="key">The key to try to get from the dictionary.</param>
	/// <param name="defaultValue">The optional default value.</param>
	/// <typeparam name="TKey">The key type parameter.</typeparam>
	/// <typeparam name="TValue">The value type parameter.</typeparam>
	/// 
	public static TValue GetWithDefault<TKey, TValue>(this IDictionary<TKey, TValue> dict, 
		TKey key,
		[Optional] TValue defaultValue)
	{
		TValue val;
		return dict.TryGetValue(key, out val) ? val : defaultValue;
	}


	/// <summary>
	/// 
	/// Adds an amount to the stored value for a key in a dictionary. If the key isn't currently
	/// stored in the dictionary, it is added and initialized to amount.
	/// </summary>
	/// <returns>The new value of the key.</returns>
	/// <param name="dictionary">The source dictionary.</param>
	/// <param name="key">The key to update.</param>
	/// <param name="amount">The amount to add to the key, or to use as the value to set the key to if it is not yet stored.</param>
	/// <typeparam name="T">The dictionary key type parameter.</typeparam>
	/// 
	public static int AddToKey<T>(this Dictionary<T, int> dictionary, T key, int amount)
	{
		int existingAmount = 0;
		// On a miss TryGetValue sets existingAmount to 0, so a new key starts at amount. The sum
		// can overflow without a check in an unchecked context.
		dictionary.TryGetValue(key, out existingAmount);
		return dictionary[key] = (existingAmount + amount);
	}


	/// <summary>
	/// 
	/// Increments the value stored in the dictionary at key. Short for AddToKey(dictionary, key, 1)
	/// 
	/// </summary>
	/// <returns>The new value stored in the dictionary at key.</returns>
	/// <param name="dictionary">The dictionary to modify.</param>
	/// <param name="key">The key index to increment.</param>
	/// <typeparam name="T">The dictionary key type parameter.</typeparam>
	/// 
	public static int IncrementKey<T>(this Dictionary<T, int> dictionary, T key)
	{
		return dictionary.AddToKey(key, 1);
	}


	/// <summary>
	/// 
	/// Decrements the value stored in the dictionary at key. Short for AddToKey(dictionary, key, -1)
	/// </summary>
	/// <returns>The new value stored in the dictionary at key.</returns>
	/// <param name="dictionary">The dictionary to modify.</param>
	/// <param name="key">The key index to decrement.</param>
	/// <typeparam name="T">The dictionary key type parameter.</typeparam>
	/// 
	public static int DecrementKey<T>(this Dictionary<T, int> dictionary, T key)
	{
		return dictionary.AddToKey(key, -1);
	}

	#endregion

	#region List or Array extensions (sequences)

	public static void NullSafeForEachContinue<T>(this T[] array, Func<T, bool> enumerator)
	{
		// A null array gives count 0. Iteration stops at the first element for which the callback
		// returns false.
		var count = array.NullSafeCount();
		for(int index = 0; index < count; ++index)
		{
			if(!enumerator(array[index]))
			{
				break;
			}
		}
	}

	/// <summary>
	/// Calls enumerator for indices [0, end); end must not exceed array.Length.
	/// </summary>
	private static void __ForEachIMPL<T>(this T[] array, Action<T> enumerator, int end)
	{
		for (int index = 0; index < end; ++index)
		{
			enumerator(array[index]);
		}
	}

	private static void __ForEachIMPL<T, Param>(this T[] array, Action<T, Param> enumerator, Param parameter, int end)
	{
		for (int index = 0; index < end; ++index)
		{
			enumerator(array[index], parameter);
		}
	}

	/// <summary>
	/// 
	/// Enumerates over an array, invoking enumerator for each element stored in an array.
	/// Will invoke enumerator even if array contains null values!
	/// </summary>
	/// <param name="array">The array to enumerate.</param>
	/// <param name="enumerator">The function to invoke with each array element.</param>
	/// <typeparam name="T">The array element type.</typeparam>
	public static void ForEach<T>(this T[] array, Action<T> enumerator)
	{
		// Throws on a null array; null elements are still passed to the callback.
		array.__ForEachIMPL(enumerator, array.Length);
	}

	/// <summary>
	/// 
	/// Enumerates over an array, invoking enumerator for each element stored in an array.
	/// Does nothing if the array is null.
	/// </summary>
	/// <param name="array">The array to enumerate.</param>
	/// <param name="enumerator">The function to invoke with each array element.</param>
	/// <typeparam name="T">The array element type.</typeparam>
	public static void NullSafeForEach<T>(this T[] array, Action<T> enumerator)
	{
		array.__ForEachIMPL(enumerator, array.NullSafeCount());
	}

	/// <summary>
	/// 
	/// Enumerates over an array, invoking enumerator for each element with a parameter.
	/// The parameter will be passed as the second argument to the action
	/// handler.
	/// 
	/// </summary>
	/// <param name="array">The array to enumerate.</param>
	/// <param name="enumerator">The function to invoke with each array element.</param>
	/// <param name="parameter">The parameter object.</param>
	/// <typeparam name="T">The parameter element type.</typeparam>
	/// <typeparam name="Param">The parameter type type.</typeparam>
	public static void ForEach<T, Param>(this T[] array, Action<T, Param> enumerator, Param parameter)
	{
		array.__ForEachIMPL(enumerator, parameter, array.Length);
	}


	/// <summary>
	/// 
	/// Enumerates over an array, invoking enumerator for each element with a parameter. Does nothing
	/// if the array is null. The parameter will be passed as the second argument to the action
	/// handler.
	/// 
	/// </summary>
	/// <param name="array">The array to enumerate.</param>
	/// <param name="enumerator">The function to invoke with each array element.</param>
	/// <param name="parameter">The parameter object.</param>
	/// <typeparam name="T">The parameter element type.</typeparam>
	/// <typeparam name="Param">The parameter type type.</typeparam>
	public static void NullSafeForEach<T, Param>(this T[] array, Action<T, Param> enumerator, Param parameter)
	{
		array.__ForEachIMPL(enumerator, parameter, array.NullSafeCount());
	}

	/// <summary>
	/// 
	/// Enumerates over an array, invoking enumerator for each element stored in an array. Skips
	/// any element that is null.
	/// </summary>
	/// <param name="array">The array to enumerate.</param>
	/// <param name="enumerator">The function to invoke with each array element.</param>
	/// <typeparam name="T">The array element type.</typeparam>
	public static void ForEachNonNull<T>(this T[] array, Action<T> enumerator)
	{
		// The enumerator is passed as the parameter so the lambda captures nothing. NonNull is a
		// reference test, so destroyed Unity objects are still passed on.
		array.NullSafeForEach((instance, enumeratorRef) => 
	    {
			if (instance.NonNull())
			{
				enumeratorRef(instance);
			}
		}, enumerator);
	}


	public static int NullSafeCount<T>(this IEnumerable<T> enumerable)
	{
		return enumerable == null ? 0 : enumerable.Count();
	}

	public static int NullSafeCount<T>(this List<T> list)
	{
		return list == null ? 0 : list.Count;
	}

	public static int NullSafeCount<T>(this T[] array)
	{
		return array == null ? 0 : array.Length;
	}

	/// <summary>
	/// 
	/// Safely sets the array index, but does not change the list if the index is invalid.
	/// </summary>
	/// <param name="list"></param>
	/// <param name="index"></param>
	/// <param name="newValue"></param>
	/// <typeparam name="T"></typeparam>
	public static void SafeSetIndex<T>(this List<T> list, uint index, T newValue)
	{
		// The uint index makes negative values impossible, so only the upper bound is tested.
		// Throws on a null list.
		if(index < list.Count)
		{
			list[(int)index] = newValue;
		}
	}

	/// <summary>
	/// 
	/// Sets a list index, adding default values to the list until we've created the index.
	/// </summary>
	/// <param name="list"></param>
	/// <param name="index"></param>
	/// <param name="newValue"></param>
	/// <typeparam name="T"></typeparam>
	public static void SafeSetPadIndex<T>(this List<T> list, uint index, T newValue)
	{
		// Pads with default(T). Example: a list of 2 with index 4 gains three defaults, then slot
		// 4 is set, leaving count 5.
		while(index >= list.Count)
		{
			list.Add(default(T));
		}

		list[(int)index] = newValue;
	}


	public static T VerifiedGetIndexFallbackToFirst<T>(this T[] array, uint index)
	{
		var length = array.Length;

		var verifiedSuccessfully = 
			PowerDebug.Verify(index < length,
			(arg) => { return "Attempted to get invalid index in list " + (T[])arg + " with Count=" + ((T[]) arg).Length; }, array);

		// On a failed check, falls back to element 0, or default when empty. Throws on a null
		// array.
		return verifiedSuccessfully ? array[index] : (length > 0) ? array[0] : default(T);
	}

	public static T VerifiedGetIndexFallbackToFirst<T>(this List<T> list, uint index)
	{
		var length = list.Count;

		var verifiedSuccessfully = 
			PowerDebug.Verify(index < length,
			(arg) => { return "Attempted to get invalid index in list " + (List<T>)arg + " with Count=" + ((List<T>) arg).Count; }, list);

		return verifiedSuccessfully ? list[(int)index] : (length > 0) ? list[0] : default(T);
	}



	/// <summary>
	/// 
	/// Returns the value at the given array index, which does both a null test and an bounds test against the verified
	/// array. If either test fails, verificationFailureValue will be returned instead.
	/// 
	/// Also generates always-on assertions for index bounds violations
	/// </summary>
	/// <returns>The get index.</returns>
	/// <param name="array">Array.</param>
	/// <param name="index">Index.</param>
	/// <param name="verificationFailureValue">Verification failure value.</param>
	/// <typeparam name="T">The 1st array type parameter.</typeparam>
	/// 
	public static T VerifiedGetIndex<T>(this T[] array, int index, [Optional] T verificationFailureValue)
	{
		// note that this is the exact same underlying code as the verifiedGEtIndex(uint) version of this function, but in order
		// to get this variant to unit test and appease the compiler, we had to do it this way with the underlying verification function below.
		var verificationPassed = PowerDebug.Verify(index >= 0, (arg) => { return "Attempted to access negative index in array " + (T[])arg + " with Count=" + ((T[]) arg).Length;}, array);
		if(verificationPassed)
		{
			// After the negative check passes, the upper bound is tested inside _VerifiedGetIndex.
			// A null array throws there rather than returning the failure value.
			verificationFailureValue = _VerifiedGetIndex(array, index, verificationFailureValue);
		}
		else
		{
			PowerDebug.LogError("Attempted to access index", index);
		}

		return verificationFailureValue;
	}

	/// <summary>
	/// 
	/// Returns the value at the given array index, which does both a null test and an bounds test against the verified
	/// array. If either test fails, verificationFailureValue will be returned instead.
	/// 
	/// Also generates always-on assertions for index bounds violations
	/// </summary>
	/// <returns>The get index.</returns>
	/// <param name="array">Array.</param>
	/// <param name="index">Index.</param>
	/// <param name="verificationFailureValue">Verification failure value.</param>
	/// <typeparam name="T">The 1st array type parameter.</typeparam>
	/// 
	public static T VerifiedGetIndex<T>(this T[] array, uint index, [Optional] T verificationFailureValue)
	{
		// A uint above int.MaxValue becomes negative here, and _VerifiedGetIndex only tests the
		// upper bound.
		return array._VerifiedGetIndex((int) index, verificationFailureValue);
	}

	public static T _VerifiedGetIndex<T>(this T[] array, int index, [Optional] T verificationFailureValue)
	{
		// Only the upper bound is checked; callers must already exclude negative indices.
		var verificationPassed = PowerDebug.Verify(index < array.Length, (arg) => { return "Attempted to access invalid index in array " + (T[])arg + " with Count=" + ((T[]) arg).Length;}, array);
		if(verificationPassed)
		{
			verificationFailureValue = array[index];
		}
		else
		{
			PowerDebug.LogError("Attempted to access index", index);
		}

		return verificationFailureValue;
	}


	/// <summary>
	/// Returns the value at the given array index, which does both a null test and an bounds test against the verified
	/// array. If either test fails, verificationFailureValue will be returned instead.
	/// </summary>
	/// <returns>The get index.</returns>
	/// <param name="array">Array.</param>
	/// <param name="index">Index.</param>
	/// <param name="verificationFailureValue">Verification failure value.</param>
	/// <typeparam name="T">The 1st array type parameter.</typeparam>
	public static T VerifiedGetIndex<T>(this List<T> list, uint index, [Optional] T verificationFailureValue)
	{
		var verificationPassed = PowerDebug.Verify(index < list.Count, (arg) => { return "Attempted to get invalid index in list " + (List<T>)arg + " with Count=" + ((List<T>) arg).Count;}, list);
		return verificationPassed ? list[(int)index] : verificationFailureValue;
	}

	/// <summary>
	/// 
	/// Sets the value of a verified array. Does both a null test and a bounds test against the verified array.
	/// 
	/// This function does not return the success of the test. If the index bounds test fails, no operation occurs. To
	/// see if the function was successful, use the VerifiedGetIndex method.
	/// </summary>
	/// <param name="list">List.</param>
	/// <param name="index">Index.</param>
	/// <param name="newValue">New value.</param>
	/// <typeparam name="T">The 1st array type parameter.</typeparam>
	public static void VerifiedSetIndex<T>(this List<T> list, uint index, T newValue)
	{
		if(PowerDebug.Verify(index < list.Count, (arg) => { return "Attempted to set invalid index in list " + (List<T>)arg + " with Count=" + ((List<T>) arg).Count; }, list))
		{
			list[(int)index] = newValue;
		}
	}

	public static void NullSafeSetIndex<T>(this List<T> list, uint index, T newValue)
	{
		if(list != null)
			list.SafeSetIndex(index, newValue);
	}

	public static ReadOnlyCollection<T> AsReadOnly<T>(this T[] array)
	{
		return Array.AsReadOnly(array);
	}

	public static T SafeGetIndex<T>(this T[] array, uint index)
	{
		T element = default(T);
		// The only array getter here that tolerates null, and it returns default(T) both for null
		// and for out of range.
		if (array != null && index < array.Length)
		{
			element = array[index];
		}

		return element;
	}

	public static T SafeGetClampedIndex<T>(this T[] array, uint index)
	{
		T result;
		// Throws on a null array. An index beyond the end returns the last element; an empty array
		// returns default.
		var count = array.Length;
		if(count > 0)
		{
			if (index >= count)
			{
				index = (uint)(count - 1);
			}

			result = array[index];
		}
		else
		{
			result = default(T);
		}

		return result;
	}

	public static T SafeGetIndex<T>(this List<T> list, uint index)
	{
		return (index < list.Count) ? list[(int)index] : default(T);
	}

	public static T SafeGetFirstValue<T>(this T[] array)
	{
		// Throws on a null array, unlike the IEnumerable overload, which the compiler prefers for
		// arrays only when this one does not apply.
		return array.Length > 0 ? array[0] : default(T);
	}

	public static T SafeGetLastValue<T>(this T[] array)
	{
		var count = array.Length;
		return count > 0 ? array[count - 1] : default(T);
	}

	public static T SafeGetFirstValue<T>(this IEnumerable<T> enumerable)
	{
		var element = default(T);
		// Reads at most one element, so lazy sequences are not fully evaluated.
		foreach (var listElement in enumerable)
		{
			//to get the first element from the IEnumerable
			element = listElement;

			//to shortcut the loop since we only need the first element
			break;
		}

		return element;
	}

	public static T SafeGetLastValue<T>(this IEnumerable<T> enumerable)
	{
		var element = default(T);
		// Walks the whole sequence; on a list this is O(n).
		foreach (var listElement in enumerable)
		{
			//we only need the last element, continue overwriting element var until we are out of elements
			element = listElement;
		}

		return element;
	}


	/// <summary>
	/// 
	/// Gets a debug printable string of the contents of the enumerable.
	/// </summary>
	/// <typeparam name="T"></typeparam>
	/// <param name="enumerable"></param>
	/// <param name="prettyPrint"></param>
	/// <returns></returns>
	public static string ToContentString<T>(this IEnumerable<T> enumerable, bool prettyPrint = false)
	{
		var builder = new StringBuilder(64);
		builder.Append('[');
		var separator = string.Empty;
		foreach (var element in enumerable)
		{
			builder.Append(separator);
			builder.Append(element);
			separator = ", ";

			// The newline follows each element, so pretty output ends with "\n]".
			if (prettyPrint)
			{
				builder.Append('\n');
			}
		}

		builder.Append(']');

		return builder.ToString();
	}

	public static T[] AsArray<T>(this ICollection<T> enumerable)
	{
		T[] array = new T[enumerable.Count];
		enumerable.CopyTo(array, 0);
		return array;
	}

	/// <summary>
	/// Gets an array from a list, short hand for ToArray.
	/// </summary>
	/// <param name="list">List.</param>
	/// <typeparam name="T">The 1st array type parameter.</typeparam>
	public static T[] AsArray<T>(this List<T> list)
	{
		return list.ToArray();
	}

	public static T SafeGetFirstValue<T>(this List<T> list, [Optional] T emptyReturnValue)
	{
		return list.Count > 0 ? list[0] : emptyReturnValue;
	}

	public static T SafeGetLastListValue<T>(this List<T> list, [Optional] T emptyReturnValue)
	{
		var count = list.Count;
		return count > 0 ? list[count - 1] : emptyReturnValue;
	}

	public static T Peek<T>(this List<T> list, [Optional] T emptyReturnValue)
	{
		return list.SafeGetLastListValue(emptyReturnValue);
	}

	public static T Pop<T>(this List<T> list)
	{
		// Throws on an empty list, since index is -1.
		var index = list.Count - 1;
		var element = list[index];
		list.RemoveAt(index);
		return element;
	}

	public static T NullSafeGetFirstValue<T>(this IEnumerable<T> enumerable)
	{
		return enumerable == null ? default(T) : enumerable.SafeGetFirstValue();
	}

	/// <summary>
	/// Sets an array with a collection, up to its length. Throws for bad index values
	/// </summary>
	/// <param name="array">Array.</param>
	/// <typeparam name="T">The 1st array type parameter.</typeparam>
	/// <exception cref="IndexOutOfRangeException">Throws if the startIndex is out of range.</exception>
	public static void SafeSetRange<T>(this T[] array, IEnumerable<T> enumeration, int startIndex = 0)
	{
		// The cast routes to the untyped overload; each element is then cast to T at run time.
		array.SafeSetRange((IEnumerable)enumeration, startIndex);
	}

	/// <summary>
	/// Untyped enumerable version, checks at runtime.
	/// </summary>
	/// <param name="array"></param>
	/// <param name="enumeration"></param>
	/// <param name="startIndex"></param>
	/// <typeparam name="T"></typeparam>
	/// <exception cref="IndexOutOfRangeException"></exception>
	public static void SafeSetRange<T>(this T[] array, IEnumerable enumeration, int startIndex = 0)
	{
		var count = array.Length;
		// A start index at or beyond the end copies nothing instead of throwing; a negative start
		// throws on the first write. Extra source elements are ignored.
		if (startIndex < count)
		{
			foreach (T element in enumeration)
			{
				array[startIndex++] = element;
				if (startIndex >= count)
				{
					break;
				}
			}
		}
	}

	public static T SafeGetIndex<T>(this T[] array, int index)
	{
		return index < 0 ? default(T) : array.SafeGetIndex((uint)index);
	}

	public static T SafeGetIndex<T>(this List<T> list, int index)
	{
		return index < 0 ? default(T) : list.SafeGetIndex((uint) index);
	}

	public static T SafeGetWrappedIndex<T>(this T[] array, int index)
	{
		// The C# remainder keeps the sign of the dividend, so -1 % 3 is -1 and the uint cast makes
		// it huge, which yields default. An empty array throws DivideByZeroException.
		return array.SafeGetIndex((uint)(index % array.Length));
	}

	public static T NullSafeGetIndex<T>(this T[] array, int index)
	{
		// A negative index becomes a huge uint and yields default.
		return array == null ? default(T) : array.SafeGetIndex((uint)index);
	}

	public static T NullSafeGetIndex<T>(this List<T> list, int index)
	{
		return list == null ? default(T) : list.SafeGetIndex((uint)index);
	}

	/// <summary>
	/// Compacts the array by removing any null elements in elements between [0, array.Length).
	/// </summary>
	/// <param name="array"></param>
	/// <typeparam name="T"></typeparam>
	/// <returns>Copy of array originatl minus any null elements.</returns>
	public static T[] Compact<T>(this T[] array) where T : class
	{
		// The first scan avoids allocating when there is no null. With no null present, the same
		// array is returned rather than a copy.
		int firstNullValue = -1;

		for (int cur = 0; cur < array.Length; ++cur)
		{
			if (array[cur] == null)
			{
				firstNullValue = cur;
				break;
			}
		}

		T[] newArray;
		if (firstNullValue >= 0)
		{
			// array.Length - 1 fits exactly when there is one null. The == test uses Unity's
			// operator for Unity objects, so destroyed ones are dropped too.
			var newList = new List<T>(array.Length - 1);
			foreach (var value in array)
			{
				if (value != null)
				{
					newList.Add(value);
				}
			}

			newArray = newList.ToArray();
		}
		else
		{
			newArray = array;
		}

		return newArray;
	}

	public static T SafeGetClampedIndex<T>(this T[] array, int index)
	{
		// Negative indices clamp to the first element.
		uint castIndex = index < 0 ? 0 : (uint)index;
		return array.SafeGetClampedIndex(castIndex);
	}

	public static T NullSafeGetClampedIndex<T>(this T[] array, int index)
	{
		return array == null ? default(T) : array.SafeGetClampedIndex(index);
	}

	public static void Clear<T>(this T[] array)
	{
		Array.Clear(array, 0, array.Length);
	}

	public static bool Contains<T>(this T[] array, T instance)
	{
		// Scanning from the end finds the same presence answer as IndexOf.
		var index = array.LastIndexOf(instance);
		return index != -1;
	}

	public static T AtIndex<T>(this System.Collections.Generic.LinkedList<T> List, int index)
	{
		int
			i = 0;

		// Walks from the head, so the cost grows with the index. A negative or too-large index
		// throws.
		foreach (var elm in List)
		{
			if (i == index)
				return elm;

			i++;
		}

		throw new IndexOutOfRangeException();
	}

	public static int IndexOf<T>(this T[] array, T instance)
	{
		return Array.IndexOf(array, instance);
	}

	public static int LastIndexOf<T>(this T[] array, T instance)
	{
		return Array.LastIndexOf(array, instance);
	}

	public static int NullSafeLength<T>(this T[] array)
	{
		return array.NullSafeCount();
	}
	#endregion

	#region Action & Func Extensions

	public static void SafeInvoke(this Action action)
	{
		if (action != null)
			action();
	}

	public static void SafeInvoke<T>(this Action<T> action, T parameter)
	{
		if (action != null)
			action(parameter);
	}

	public static void SafeInvoke<T, K>(this Action<T, K> action, T param1, K param2)
	{
		if(action != null)
			action(param1, param2);
	}

	public static void SafeInvoke<T, K, P>(this Action<T, K, P> action, T param1, K param2, P param3)
	{
		if(action != null)
			action(param1, param2, param3);
	}

	public static void SafeInvoke<T, K, P, E>(this Action<T, K, P, E> action, T param1, K param2, P param3, E param4)
	{
		if(action != null)
			action(param1, param2, param3, param4);
	}

	public static T SafeInvoke<T>(this Func<T> action, [Optional] T defaultValue)
	{
		return action != null ? action() : defaultValue;
	}

	public static T SafeInvoke<P, T>(this Func<P, T> action, P parameter, [Optional] T defaultValue)
	{
		return action != null ? action(parameter) : defaultValue;
	}
	#endregion

	#region DateTime
	public static TimeSpan GetTimeSpanUTC(this DateTime dateTime)
	{
		// ToUniversalTime treats an Unspecified value as local time. Example: 1970-01-01 00:00:10
		// UTC gives a span of 10 seconds.
		return dateTime.ToUniversalTime().Subtract(m_unixEpochTimeSeconds);
	}

	public static long GetUnixTimeStampUTC(this DateTime dateTime)
	{
		var span = dateTime.GetTimeSpanUTC();
		// Truncates to whole milliseconds; 1.9 ms becomes 1.
		return (long)span.TotalMilliseconds;
	}

	public static long GetUnixTimeStampUTCSeconds(this DateTime dateTime)
	{
		var span = dateTime.GetTimeSpanUTC();
		return (long)span.TotalSeconds;
	}

	public static long GetUnixTimeStamp(this DateTime dateTime)
	{
		// Uses raw Ticks with no UTC conversion, so a local-time input yields seconds offset by
		// the local UTC offset, unlike GetUnixTimeStampUTCSeconds. Integer division truncates
		// toward zero.
		return (dateTime.Ticks - m_unixEpochTimeSeconds.Ticks) / TimeSpan.TicksPerSecond;
	}

	public static double GetSecondsSinceNow(this DateTime date)
	{
		return DateTime.Now.Subtract(date).TotalSeconds;
	}
	#endregion

	#region Vector3 extensions
	/// <summary>
	/// 
	/// Inverts the vector source by performing source[i] = 1.f/source[i] where source[i] != 0, and otherwise
	/// sets source[i] to 0 when the value of source[i] is 0.</summary>
	/// <returns>The inverted vector.</returns>
	/// <param name="source">The vector to inverted.</param>
	public static Vector3 Invert(this Vector3 source)
	{
		for (var i = 0; i < 3; ++i)
		{
			var sourceElement = source[i];
			// Zero components stay zero rather than becoming infinity. Example: (2, 0, -4) gives
			// (0.5, 0, -0.25).
			sourceElement = sourceElement != 0.0f ? (1.0f / sourceElement) : 0.0f;
			source[i] = sourceElement;
		}

		return source;
	}
	#endregion
	#region UnityEngine.Object extensions
	#region Text Extensions
	public static void NullSafeSetText(this Text text, string textString)
	{
		if (text != null)
		{
			text.text = textString;
		}
	}
	#endregion
	#region Collider extensions
	public static void NullSafeDisable(this Collider behavior)
	{
		behavior.NullSafeSetEnabled(false);
	}

	public static void NullSafeEnable(this Collider behavior)
	{
		behavior.NullSafeSetEnabled(true);
	}

	public static void NullSafeSetEnabled(this Collider behavior, bool enabled)
	{
		if (behavior != null)
		{
			behavior.enabled = enabled;
		}
	}

	/// <summary>
	/// 
	/// Note that this function is considered "unsafe" because we don't do an ACTUAL check for a null instance
	/// value, only a reference equality check. To do a proper null check on the reference, we can use the proper
	/// null-safe function NullSafeDestroy instead.
	/// </summary>
	/// <param name="behavior"></param>
	/// <param name="enabled"></param>
	public static void NullUnsafeSetEnabled(this Collider behavior, bool enabled)
	{
		if (behavior.NonNull())
		{
			behavior.enabled = enabled;
		}
	}
	#endregion
	#region MonoBehaviour Extensions
	public static void NullUnsafeDisable(this MonoBehaviour behavior)
	{
		behavior.NullUnsafeSetEnabled(false);
	}

	public static void NullUnsafeEnable(this MonoBehaviour behavior)
	{
		behavior.NullUnsafeSetEnabled(true);
	}

	public static void NullSafeDisable(this MonoBehaviour behavior)
	{
		behavior.NullSafeSetEnabled(false);
	}

	public static void NullSafeEnable(this MonoBehaviour behavior)
	{
		behavior.NullSafeSetEnabled(true);
	}

	public static void NullSafeSetEnabled(this MonoBehaviour behavior, bool enabled)
	{
		if (behavior != null)
		{
			behavior.enabled = enabled;
		}
	}

	/// <summary>
	/// 
	/// Note that this function is considered "unsafe" because we don't do an ACTUAL check for a null instance
	/// value, only a reference equality check. To do a proper null check on the reference, we can use the proper
	/// null-safe function NullSafeDestroy instead.
	/// </summary>
	/// <param name="behavior"></param>
	/// <param name="enabled"></param>
	public static void NullUnsafeSetEnabled(this MonoBehaviour behavior, bool enabled)
	{
		if (behavior.NonNull())
		{
			behavior.enabled = enabled;
		}
	}

	/// <summary>
	/// 
	/// Note that this function is considered "unsafe" because we don't do an ACTUAL check for a null instance
	/// value, only a reference equality check. To do a proper null check on the reference, we can use the proper
	/// null-safe function NullSafeDestroy instead.
	/// </summary>
	/// <param name="behavior"></param>
	public static void NullUnsafeDestroy(this MonoBehaviour behavior)
	{
		if (behavior.NonNull())
		{
			behavior.Destroy();
		}
	}

	public static void NullSafeDestroy(this MonoBehaviour behavior)
	{
		if (behavior != null)
		{
			behavior.Destroy();
		}
	}

	public static void Destroy(this MonoBehaviour behavior)
	{		
		// Disabling first stops further Update calls this frame, since Object.Destroy only takes
		// effect after the current frame's update.
		behavior.enabled = false;
		Object.Destroy(behavior);
	}
	#endregion
	#region Material Extensions

	/// <summary>
	/// This function destroys a Material object.
	/// </summary>
	/// <param name="material"></param>
	public static void Destroy(this Material material)
	{
		Object.Destroy(material);
	}
	#endregion
	#region GameObject extensions

	public static void Nuke(this MonoBehaviour behavior)
	{
		var gameObject = behavior.gameObject;
		// The behaviour is destroyed before its GameObject is nuked; the GameObject reference is
		// read first because the behaviour is gone afterwards.
		behavior.Destroy();
		gameObject.Nuke();
	}

	/// <summary>
	/// 
	/// Instead of testing against null values, this function will act as a null-safe
	/// destroy. This will instead do a null safe destroy.
	/// 
	/// </summary>
	/// <param name="behavior"></param>
	public static void NukeFromOrbit(this MonoBehaviour behavior)
	{
		if (behavior != null)
		{
			behavior.Nuke();
		}
	}

	public static void NullSafeSetActive(this MonoBehaviour behavior, bool active)
	{
		if (behavior != null)
		{
			behavior.gameObject.SetActive(active);
		}
	}

	/// <summary>
	/// 
	/// Note that this function is considered "unsafe" because we don't do an ACTUAL check for a null instance
	/// value, only a reference equality check. To do a proper null check on the reference, we can use the proper
	/// null-safe function NullSafeDestroy instead.
	/// </summary>
	/// <param name="behavior"></param>
	/// <param name="enabled"></param>
	public static void NullUnsafeSetActive(this MonoBehaviour behavior, bool active)
	{
		if (behavior.NonNull())
		{
			behavior.gameObject.SetActive(active);
		}
	}

	public static string GetPath(this Transform current)
	{
		// Roots give "/name", so a path reads "/root/child/grandchild". Recursion depth equals
		// hierarchy depth.
		if (current.parent == null)
			return "/" + current.name;

		return current.parent.GetPath() + "/" + current.name;
	}

	public static string GetPath(this Component component)
	{
		return component.transform.GetPath() + "/" + component.GetType().ToString();
	}

	public static void SafeDeactivate(this GameObject gameObject)
	{
		if (gameObject != null)
		{
			gameObject.SetActive(false);
		}
	}

	public static void NullSafeSetActive(this GameObject gameObject, bool active)
	{
		if (gameObject != null)
		{
			gameObject.SetActive(active);
		}
	}

	public static bool NullSafeIsActive(this MonoBehaviour monoBehaviour)
	{
		return monoBehaviour != null && monoBehaviour.gameObject.activeSelf;
	}

	public static bool NullSafeIsActive(this GameObject gameObject)
	{
		return gameObject != null && gameObject.activeSelf;
	}

	/// <summary>
	/// 
	/// Note that this function is considered "unsafe" because we don't do an ACTUAL check for a null instance
	/// value, only a reference equality check. To do a proper null check on the reference, we can use the proper
	/// null-safe function NullSafeDestroy instead.
	/// </summary>
	/// <param name="gameObject"></param>
	/// <param name="active"></param>
	public static void NullUnsafeSetActive(this GameObject gameObject, bool active)
	{
		if (gameObject.NonNull())
		{
			gameObject.SetActive(active);
		}
	}

	public static void Destroy(this GameObject gameObject)
	{
		gameObject.Nuke();
	}

	public static void Nuke(this GameObject gameObject)
	{
		// Deactivating and unparenting take effect at once, so the object drops out of hierarchy
		// searches and child counts before the deferred Destroy runs.
		gameObject.SetActive(false);

		gameObject.transform.parent = null;

		Object.Destroy(gameObject);
	}

	public static void NukeFromOrbit(this GameObject gameObject)
	{
		if (gameObject != null)
		{
			gameObject.Nuke();
		}
	}
	#endregion
	#region Object Extensions

	public static T GetComponent<T>(this Component behavior, bool getInactive) where T : Component
	{
		return behavior.gameObject.GetComponent<T>(getInactive);
	}

	public static T GetComponentInChildren<T>(this Component behavior, bool getInactive) where T : Component
	{
		return behavior.gameObject.GetComponentInChildren<T>(getInactive);
	}

	public static T GetComponent<T>(this GameObject gameObject, bool getInactive) where T : Component
	{
		var component = gameObject.GetComponent<T>();

		// if we're getting inactive and it wasn't found on the gameObject...
		if (getInactive && component.IsNull())
		{
			// GetComponent does not find components whose behaviour is on an inactive object in
			// every case, so the inactive-inclusive child search is filtered back to this object
			// only.
			var components = gameObject.GetComponentsInChildren<T>(true);

			var length = components.NullSafeCount();
			for (int i = 0; i < length; ++i)
			{
				var child = components[i];
				if (child.gameObject == gameObject)
				{
					component = child;
					break;
				}
			}
		}

		return component;
	}

	public static T[] GetComponents<T>(this GameObject gameObject, bool getInactive) where T : Component
	{
		var components = new List<T>(8);

		// always active query
		var potentialComps = gameObject.GetComponentsInChildren<T>(true);
		foreach (var potential in potentialComps)
		{
			if (potential.gameObject.ReferenceEquals(gameObject))
			{
				components.Add(potential);
			}
		}

		return components.AsArray();
	}

	public static T GetComponentInChildren<T>(this GameObject gameObject, bool getInactive) where T : Component
	{
		T component;

		if (getInactive)
		{
			// check active
			component = gameObject.GetComponent<T>();
			if (component == null)
			{
				// inactive will still be null at this point, so do the slow way.
				component = gameObject.GetComponentsInChildren<T>(true).NullSafeGetFirstValue();
			}
		}
		else
		{
			component = gameObject.GetComponentInChildren<T>();
		}

		return component;
	}

	public static T NullStrain<T>(this T ueObject) where T : Object
	{
		// Turns a destroyed Unity object, which only compares equal to null, into a true null
		// reference, so later ?? and reference tests treat it as null.
		return ueObject != null ? ueObject : null;
	}

	public static void NullPurify(ref Object ueObject)
	{
		if (ueObject == null)
		{
			ueObject = null;
		}
	}
	#endregion
	#endregion
	#region Material Extensions
	public static float GetFloatWithDefault(this Material mat, string key, float defaultValue = 0)
	{
		return mat.HasProperty(key) ? mat.GetFloat(key) : defaultValue;
	}

	public static Color GetColorWithDefault(this Material mat, string key)
	{
		return mat.GetColorWithDefault(key, Color.clear);
	}

	public static Color GetColorWithDefault(this Material mat, string key, Color defaultValue)
	{
		return mat.HasProperty(key) ? mat.GetColor(key) : defaultValue;
	}

	public static float GetFloatWithDefault(this Material mat, int propertyID, float defaultValue = 0)
	{
		return mat.HasProperty(propertyID) ? mat.GetFloat(propertyID) : defaultValue;
	}

	public static Color GetColorWithDefault(this Material mat, int propertyID)
	{
		return mat.GetColorWithDefault(propertyID, Color.clear);
	}

	public static Color GetColorWithDefault(this Material mat, int propertyID, Color defaultValue)
	{
		return mat.HasProperty(propertyID) ? mat.GetColor(propertyID) : defaultValue;
	}
	#endregion
	#region Transform extensions
	public static Transform[] CreateChildArray(this Transform tX)
	{
		var childArray = new Transform[tX.childCount];
		// Transform enumerates its direct children, so this copies them in order.
		childArray.SafeSetRange(tX, 0);
		return childArray;
	}

	public static void AddChild(this Transform transform, Transform child)
	{
		// Setting parent keeps world position, rotation and scale.
		child.parent = transform;
	}

	public static void AddChildren(this Transform tX, IEnumerable<Transform> children)
	{
		tX.AddChildren((IEnumerable)children);
	}

	public static void AddChildren(this Transform tX, IEnumerable children)
	{
		foreach (Transform child in children)
		{
			tX.AddChild(child);
		}
	}

	public static void Recurse(this Transform root, Action<Transform> enumerator)
	{
		// Pre-order: a node is visited before its children. The callback must not add or remove
		// children of nodes still being walked, since child counts are read before the loops.
		enumerator(root);
		root.RecurseChildren(enumerator);
	}

	public static void RecurseChildren(this Transform root, Action<Transform> enumerator)
	{
		var count = root.childCount;
		for (var i = 0; i < count; ++i)
		{
			root.GetChild(i).Recurse(enumerator);
		}
	}

	public static void Recurse<T>(this Transform root, Action<Transform, T> enumerator, T enumeratorData)
	{
		enumerator(root, enumeratorData);
		root.RecurseChildren(enumerator, enumeratorData);
	}

	public static void RecurseBottomUp<T>(this Transform root, Action<Transform, T> enumerator, T enumeratorData)
	{
		root.RecurseChildrenBottomUp(enumerator, enumeratorData);
		// Children are visited before their parent, so a callback may destroy or detach the node
		// it is given.
		enumerator(root, enumeratorData);
	}

	public static void RecurseChildren<T>(this Transform root, Action<Transform, T> enumerator, T enumeratorData)
	{
		var count = root.childCount;
		for (var i = 0; i < count; ++i)
		{
			root.GetChild(i).Recurse(enumerator, enumeratorData);
		}
	}

	public static void RecurseChildrenBottomUp<T>(this Transform root, Action<Transform, T> enumerator, T enumeratorData)
	{
		var count = root.childCount;
		for (var i = 0; i < count; ++i)
		{
			// Each child's subtree is handled bottom up; root itself is not visited.
			root.GetChild(i).RecurseBottomUp(enumerator, enumeratorData);
		}
	}

	public static Transform FindRecursive(this Transform root, string name)
	{				
		// Transform.Find matches direct children or slash paths. Only when that fails is the
		// search continued depth first.
		var result = root.Find(name);

		if (result.IsNull())
		{
			var count = root.childCount;
			for (var i = 0; i < count; ++i)
			{
				var childTransform = root.GetChild(i);
				result = FindRecursive(childTransform, name);

				if (result.NonNull())
				{
					break;
				}
			}
		}

		return result;
	}

	public static Transform FindRecursiveActive(this Transform root, string name)
	{
		Transform result = null;
		var count = root.childCount;
		for (var i = 0; i < count; ++i)
		{
			var childTransform = root.GetChild(i);

			// Direct children are checked first, then each subtree, so a shallower match in an
			// earlier subtree is preferred over a deeper one.
			if (childTransform.name == name && childTransform.gameObject.activeInHierarchy)
			{
				result = childTransform;
				break;
			}
		}

		if (result.IsNull())
		{
			for (var i = 0; i < count; ++i)
			{
				var childTransform = root.GetChild(i);
				result = FindRecursiveActive(childTransform, name);

				if (result.NonNull())
				{
					break;
				}
			}
		}

		return result;
	}

	/// <summary>
	/// 
	/// Depth first tree search implementation (descendent, not by siblings) to find a transform in the heirarchy.
	/// </summary>
	public static Transform FindChildPassingTest(this Transform root, Func<Transform, bool> test)
	{
		var result = test(root) ? root : null;

		if (result.IsNull())
		{
			var count = root.childCount;
			for (var i = 0; i < count; ++i)
			{
				var childTestTx = root.GetChild(i);

				result = FindChildPassingTest(childTestTx, test);
				if (result.NonNull())
				{
					break;
				}
			}
		}

		return result;
	}

	public static void SetToIdentity(this Transform transform)
	{
		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one;
		transform.localRotation = Quaternion.identity;
	}

	public static void SetLocalScaleWithoutModifyingChildren(this Transform tX, Vector3 scale)
	{
		var children = tX.CreateChildArray();

		// Detaching keeps the children's world scale so that the new localScale affects only this
		// transform; reattaching through parent keeps their world values.
		tX.DetachChildren();
		tX.localScale = scale;

		tX.AddChildren(children);
	}
	#endregion

	#region GameObject extensions
	public static void ToggleActive(this GameObject gameObject)
	{
		gameObject.SetActive(!gameObject.activeSelf);
	}
	#endregion

	#region Vector2 Extensions
	/// <summary>
	/// 
	/// Multiplies the components of two vector2. Unlike normal multiply methods for vectors, this does not return
	/// a single value, but a vector2 composed of the result of multiplying the components of the two vector2s together.
	/// This is equalivent to result.x = lhs.x * rhs.x, result.y = lhs.y * rhs.y.
	/// </summary>
	/// <param name="lhs"></param>
	/// <param name="rhs"></param>
	/// <returns></returns>
	public static Vector2 ComponentMultiply(this Vector2 lhs, Vector2 rhs)
	{
		return new Vector2(lhs.x * rhs.x, lhs.y * rhs.y);
	}
	#endregion

	#region BoxCollider Extensions

	/// <summary>
	/// 
	/// Gets the local space bounds of a BoxCollider, which are Bounds with bound.center set to the collider's
	/// box.center value, and bound.size set to the collider's box.size value. This is the equivalent to bounds.
	/// </summary>
	/// <returns>The bounds.</returns>
	/// <param name="boxCollider">Box collider.</param>
	public static Bounds LocalBounds(this BoxCollider boxCollider)
	{
		return new Bounds(boxCollider.center, boxCollider.size);
	}
	#endregion
}
