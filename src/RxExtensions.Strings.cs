/*
 * Shorthand string helpers for file paths, trimming by index, and null-or-empty checks, plus an
 * array conversion for sequences. RemoveLastPathComponent builds on RemoveAfter, and NonEmpty
 * negates IsNullOrEmpty.
 */
using System.IO;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// String extensions that implement some often used methods with a shorthand.
/// </summary>
public static partial class RxExtensions{
    public static string PathExtension(this string sourcePath){
        return Path.GetExtension(sourcePath);
    }

    public static string RemoveBefore(this string sourceString,int index){
        return sourceString.Remove(0,index);
    }

    public static string RemoveAfter(this string sourceString,int index){
        return sourceString.Remove(index,sourceString.Length - index);
    }

    public static string FileName(this string sourceString)
    {
        return Path.GetFileName(sourceString);
    }

    public static string RemoveExtension(this string sourceString){
        // With no dot, dotPosition is -1 and diff is length + 1, so the string is returned as is
        // whatever its length.
        var dotPosition = sourceString.LastIndexOf('.');
        var stringLength = sourceString.Length;
        var result = sourceString;

        var diff = stringLength - dotPosition;
        // Only a suffix of at most four characters, dot included, is cut. For "image.png" the dot
        // is at 5 and the length is 9, so diff is 4 and the result is "image". For "file.json"
        // diff is 5, so the string stays whole.
        if (dotPosition >= 0 && diff < 5){
            result = sourceString.Substring(0,stringLength - diff);
        }

        return result;
    }
    
    public static string RemoveLastPathComponent(this string sourceString){
        var dirSeperatorIndex = sourceString.LastIndexOf(Path.DirectorySeparatorChar);
        if (dirSeperatorIndex >= 0){
            // Cuts from the last separator onward, so the separator goes too. Where the separator
            // is '/', "a/b/c" becomes "a/b".
            sourceString = sourceString.RemoveAfter(dirSeperatorIndex);
        }

        return sourceString;
    }

    public static string FileNameWithoutExtension(this string sourceString)
    {
        return Path.GetFileNameWithoutExtension(sourceString);
    }

    public static T[] ToArray<T>(this IEnumerable<T> enumerable){
        // The sequence is counted first and then enumerated again to fill the array, so it is
        // walked twice.
        var length = enumerable.Count();
        var array = new T[length];
        uint index = 0;

        foreach (var item in enumerable)
        {
            array[index] = item;
            ++index;
        }

        return array;
    }

    public static char LastCharacter(this string aString){
        var length = aString.Length;
        // An empty string yields a space rather than an index error.
        return length > 0 ? aString[length - 1] : ' ';
    }

    public static bool NonEmpty(this string aString){
        return !aString.IsNullOrEmpty();
    }

    public static bool IsNullOrEmpty (this string aString){
        return string.IsNullOrEmpty(aString);
    }
}
