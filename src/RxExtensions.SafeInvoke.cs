using System;

public static partial class RxExtensions {
    public static void SafeInvoke(this Action action) {
        if(action != null) {
            action();
        }
    }

    public static void SafeInvoke<T>(this Action<T> action, T parameter) {
        if(action != null) {
            action(parameter);
        }
    }

    public static void SafeInvoke<T, K>(this Action<T, K> action, T param1, K param2) {
        if(action != null) {
            action(param1, param2);
        }
    }

    public static void SafeInvoke<T, K, P>(this Action<T, K, P> action, T param1, K param2, P param3) {
        if(action != null) {
            action(param1, param2, param3);
        }
    }

    public static void SafeInvoke<T, K, P, E>(this Action<T, K, P, E> action, T param1, K param2, P param3, E param4) {
        if(action != null) {
            action(param1, param2, param3, param4);
        }
    }

    /// <summary>
    /// A Set of wrapper extensions for <see cref="System.Func{TResult}"/>. 
    /// It takes in two parameters the function and returns a default value if null. 
    /// This is useful when you have closures that return values to different APIs
    /// and you need to guard against them being null
    /// //The following use case is for using Func where the API can return null and you
    /// //need it to be a different value
    /// int foo(){
    ///     int returnValue = DataReader.GetValue("Health",()=> return 100);
    ///     return returnValue;
    /// }
    ///
    /// foo() // 100 unless Datareader.GetValue returns override returns non-null
    ///
    /// </summary>
    /// <param name="action">Func to potentially invoke</param>
    /// <param name="defaultValue">Value to return if Func is invoked</param>
    public static T SafeInvoke<T>(this Func<T> action,T defaultValue = default(T)){
        // Only a null delegate falls back to defaultValue; a delegate that returns null passes
        // that null through.
        return action != null ? action() : defaultValue;
    }

    /// <summary>
    /// Syntatic sugad for <see cref="System.Func{T}"/> used when a parameter needs to be passed.
    /// </summary>
    /// <param name="action">Func to potentially invoke</param>
    /// <param name="parameter">parameter to pass to Func</param>
    /// <param name="defaultValue">Value to return if Func is invoked</param>
    public static T SafeInvoke<P,T>(this Func<P,T> action,P parameter,T defaultValue = default(T)){
        return action != null ? action(parameter) : defaultValue;
    }
}
