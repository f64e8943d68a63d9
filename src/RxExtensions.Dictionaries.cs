/*
 * Dictionary helpers: a verified copy, value-by-value equality, lookups that fall back to a
 * default, and integer tallies keyed by any type. Every tally method goes through AddToKey, which
 * treats a missing key as 0. SumDictionary and SubtractDictionary therefore merge counts key by
 * key and can leave zero or negative entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public static partial class RxExtensions {
    public static Dictionary<TKey,TValue> Copy<TKey, TValue>(this IDictionary<TKey, TValue> dict) {
        // Returns null instead of a copy when the check fails, which happens when dict is null.
        return PowerDebug.Verify(dict != null, "Attempted to copy null Dictionary", 1)
            ? new Dictionary<TKey, TValue>(dict)
            : null;
    }

    public static bool DictionaryEquals<TKey, TValue>(this IDictionary<TKey, TValue> dict, IDictionary<TKey, TValue> compare) {
        // The counts must match, and each key of dict must be found in compare with an
        // object.Equals value. Equal counts plus every key found means the two key sets are
        // identical.
        bool result = compare != null
            && dict.Count == compare.Count;

        if (result) {
            foreach (var item in dict) {
                TValue compareValue;
                result = compare.TryGetValue(item.Key, out compareValue)
                    && object.Equals(item.Value, compareValue);
                if (!result) {
                    break;
                }
            }
        }

        return result;
    }

    public static TValue NullSafeGetWithDefault<TKey,TValue>(this IDictionary<TKey,TValue> dict, TKey key, TValue defaultValue = default(TValue)) {
        return dict != null 
             ? dict.GetWithDefault(key,defaultValue)
             : defaultValue;
    }
    
    public static TValue GetWithDefault<TKey,TValue>(this IDictionary<TKey,TValue> dict, TKey key, TValue defaultValue = default(TValue)){
        TValue returnValue;
        return dict.TryGetValue(key,out returnValue) ? returnValue : defaultValue;
    }

    public static int AddToKey<T>(this Dictionary<T,int> dictionary,T key,int amount){
        int initialValue = 0;
        // TryGetValue leaves 0 when the key is absent. Adding 3 to a missing key stores 3, and
        // DecrementKey on a missing key stores -1.
        dictionary.TryGetValue(key,out initialValue);
        var result = initialValue + amount;
        dictionary[key] = result;
		return result;
    }

    public static int IncrementKey<T>(this Dictionary<T,int> dictionary,T key){
        return dictionary.AddToKey(key,1);
    }

    public static int DecrementKey<T>(this Dictionary<T,int> dictionary,T key){
        return dictionary.AddToKey(key,-1);
    }

    public static void SumDictionary<T>(this Dictionary<T,int> dictionary1,Dictionary<T,int> dictionary2){
        foreach(var item in dictionary2){
            dictionary1.AddToKey(item.Key,item.Value);
        }
    }

    public static void SubtractDictionary<T>(this Dictionary<T,int> dictionary1,Dictionary<T,int> dictionary2){
        foreach(var item in dictionary2){
            dictionary1.AddToKey(item.Key,-item.Value);
        }
    }
}
