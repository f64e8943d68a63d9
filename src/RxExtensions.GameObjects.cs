using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class RxExtensions {

    /// <summary>
    /// Sets the active state of <see cref="MonoBehaviour.gameObject"/> if MonoBehaviour is non-null
    /// </summary>
    public static void NullSafeSetActive(this MonoBehaviour behavior, bool active) {
        if(behavior != null) {
            behavior.gameObject.SetActive(active);
        }
    }

    /// <summary>
    /// Sets the active state of <see cref="MonoBehaviour.gameObject"/> if MonoBehaviour is non-null
    /// </summary>
    public static void NullUnsafeSetActive(this MonoBehaviour behavior, bool active) {
        if (behavior.NonNull()) {
            behavior.gameObject.SetActive(active);
        }
    }

    /// <summary>
    /// Returns the transform world path for the current <see cref="Transform"/> e.g. /Canvas/Background/Background.
    /// Useful for examining hierarchy errors
    /// </summary>
    public static string GetPath(this Transform current){
        if (current.parent == null) {
            return "/" + current.name;
        }
         
        return current.parent.GetPath () + "/" + current.name;
    }

    /// <summary>
    /// Returns the transform world path for the current <see cref="Component"/>.
    /// Useful for examining hierarchy errors
    /// </summary>
    public static string GetPath(this Component component){
        return component.transform.GetPath () + "/" + (component.GetType()).ToString ();
    }

    ///<summary>
    ///deactivates an instance of a Unity GameObject if it is not null.
    ///</summary>
    public static void SafeDeactivate(this GameObject gameObject){
        if(gameObject != null){
            gameObject.SetActive(false);
        }
    }

    ///<summary>
    ///Sets the active state of an instance of a Unity GameObject if it is not null.
    ///</summary>
    public static void NullSafeSetActive(this GameObject gameObject,bool active){
        // SetActive is skipped when the state already matches.
        if(gameObject != null && gameObject.activeSelf != active){
            gameObject.SetActive(active);
        }
    }

    public static double ToDouble(this DateTime dateTime){
        // Seconds since 1970 UTC with a fractional part; an Unspecified input is taken as local.
        return (dateTime.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
    }

    public static DateTime FromDouble(this DateTime dateTime, double secondsSinceEpoch){
        // The receiver is ignored; the result is always a Utc DateTime.
        return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc) + TimeSpan.FromSeconds(secondsSinceEpoch);
    }

    public static bool NullSafeIsActive(this MonoBehaviour monoBehaviour){
        //don't check activeSelf on it's own, then overriden properties of a MonoBehaviour can lie!
        if(monoBehaviour != null) {
            return monoBehaviour.gameObject.activeSelf;
        }

        return false;
    }

    // use gameObject activeInHierarchy! If you use enabled, then overriden properties of a MonoBehaviour can lie!
    public static bool NullSafeIsActiveInHierarchy(this MonoBehaviour monoBehaviour){
        if(monoBehaviour != null) {
            return monoBehaviour.gameObject.activeInHierarchy;
        }

        return false;
    }


    public static bool NullSafeIsActive(this GameObject gameObject){
        if(gameObject != null) {
            return gameObject.activeSelf; //don't check activeSelf on it's own, then overriden properties of a MonoBehaviour can lie!
        }

        return false;
    }

    // use gameObject activeInHierarchy! If you use enabled, then overriden properties of a MonoBehaviour can lie!
    public static bool NullSafeIsActiveInHierarchy(this GameObject gameObject){
        if(gameObject != null) {
            return gameObject.activeInHierarchy;
        }

        return false;
    }

    /// <summary>
    /// Sets the active state of <see cref="GameObject"/> if GameObject is non-null
    /// </summary>
    public static void NullUnsafeSetActive(this GameObject gameObject, bool active) {
        if (gameObject.NonNull()) {
            gameObject.SetActive(active);
        }
    }

    ///<summary>
    ///Destroys and cleans an instance of a Unity GameObject.
    ///</summary>
    public static void Destroy(this GameObject gameObject){
        gameObject.Nuke();
    }

    ///<summary>
    ///Destroys and cleans an instance of a Unity GameObject.
    ///</summary>
    public static void Nuke(this GameObject gameObject){
        // Deactivating first runs OnDisable at once and hides the object for the rest of the
        // frame.
        gameObject.SetActive(false);
		// Detaching now removes it from the parent's children at once, so childCount and GetChild
		// loops on the parent no longer see it during this frame.
		gameObject.transform.parent = null;
        UnityEngine.Object.Destroy(gameObject);
    }

    ///<summary>
    ///Destroys and cleans and instance of a Unity GameObject if it is not null.
    ///</summary>
    public static void NukeFromOrbit(this GameObject gameObject){
        if(gameObject != null){
            gameObject.Nuke();
        }
    }

    ///<summary>
    ///Gets a component off of an instance of a Unity GameObject. Getting children inactive is not supported.
    ///</summary>
    public static T GetComponent<T>(this Component behavior, bool getInactive) where T : Component {
        return behavior.gameObject.GetComponent<T>(getInactive);
    }

    public static T GetComponentInChildren<T>(this Component behavior, bool getInactive) where T : Component {
        return behavior.gameObject.GetComponentInChildren<T>(getInactive);
    }

    ///<summary>
    ///Gets a component off of an instance of a Unity GameObject. This extension will fetch a component off of the current instance. If specified, inactive components will
    ///  be considered.
    ///</summary>
    public static T GetComponent<T>(this GameObject gameObject, bool getInactive) where T : Component {
        T result = gameObject.GetComponent<T>();

         // Die, you stupid child GameObject, die. You made me have to write this hack fix, even though this is SLOWER than GetComponentInChildren().
        if(getInactive && result.IsNull()) {
            // NOTE: We used to have GetComponentInChildren() here, but its possible for GetComponentInChildren() to find a child component not on this GameObject.
            //       If this were the case, all of our callers checking result against null would be wrong.
            T[] components1 = gameObject.GetComponentsInChildren<T>(true);
            int length = components1.NullSafeCount();
            for (int i = 0; i < length; ++i ) {
                T component = components1[i];
                if (component.gameObject == gameObject) {
                    result = component;
                    break;
                }
            }
        }

        return result;
    }

    ///<summary>
    ///Gets components off of an instance of a GameObject. This extension will fetch the components off of the current instance. The resulting array does not contain intances
    ///  belonging to children; instances on our children are discarded. Inactive components are always considered.
    ///</summary>
    public static T[] GetComponents<T>(this GameObject gameObject, bool getInactive) where T : Component {

        var results = new List <T>(8);
        // getInactive is not used; components on this GameObject are found whatever its active
        // state.
        var components = gameObject.GetComponentsInChildren<T>(true);

        foreach (var item in components) {
            // Children's components are dropped so that only this GameObject's own ones are
            // returned.
            if(item.gameObject.ReferenceEquals(gameObject)) {
                results.Add(item);
            }
        }

        return results.AsArray();
    }

    ///<summary>
    ///Gets the first component an the current instance of the game object or in any of it's decendents depth first. If includeInactive is enabled then decendents will be tested even if they
    ///  are inactive.
    ///</summary>
    public static T GetComponentInChildren<T>(this GameObject gameObject, bool getInactive) where T : Component {
        T component;

        if(getInactive) {
            component = gameObject.GetComponent<T>();
            if(component.IsNull()) {
                // May return a component from a child when none is on this object; an empty result
                // gives null.
                component = gameObject.GetComponentsInChildren<T>(true).NullSafeGetFirstValue();
            }
        } else {
            component = gameObject.GetComponentInChildren<T>();
        }
        return component;
    }

    /// <summary>
    /// Removes a Unity Object if it is pseudo-null, this is useful in certain cases where you specify behavior based on
    /// whether or not an object is null
    /// </summary>
    /// <param name="ueObject"></param>
    /// <typeparam name="T">a type that inherits from <see cref="UnityEngine.Object"/></typeparam>
    /// <returns></returns>
    public static T NullStrain<T>(this T ueObject) where T : UnityEngine.Object {
        // Turns a destroyed object, which only equals null under Unity's ==, into a real null
        // reference, so ?? and reference checks work.
        return ueObject != null ? ueObject : null;
    }

    public static void NullPurify(ref UnityEngine.Object ueObject) {
        if (ueObject == null) {
            // Same as NullStrain, but done in place through ref.
            ueObject = null;
        }
    }

    public static float GetFloatWithDefault(this Material mat, string key, float defaultValue = 0)
    {
        // Properties missing from the shader give defaultValue instead of a logged error.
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
}
