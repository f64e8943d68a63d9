using UnityEngine;
using System;

public static partial class RxExtensions {
    //Collider wrappers
    ///<summary>
    ///deactivates an instance of a Collider behavior if it is not null. This prevents you from setting enabled to false on a null instance, because the enabled property is accessed virtually.
    ///</summary>
    public static void NullSafeDisable(this Collider behavior){
        // != null here is Unity's check, so destroyed colliders are skipped too.
        behavior.NullSafeSetEnabled(false);
    }
    ///<summary>
    ///activates an instance of a Collider behavior if it is not null.
    ///</summary>
    public static void NullSafeEnable(this Collider behavior){
        behavior.NullSafeSetEnabled(true);
    }
    ///<summary>
    ///Toggles an instance of a Collider behavior to the boolean passed in that it is not null
    ///</summary>
    public static void NullSafeSetEnabled(this Collider behavior,bool enabled){
        if(behavior != null){
            behavior.enabled = enabled;
        }
    }

    ///<summary>
    ///Toggles an instance of a Collider behavior to the boolean passed in that it is not null
    ///</summary>
    public static void NullUnsafeSetEnabled(this Collider behavior, bool enabled) {
        // NonNull is a reference check, so a destroyed collider passes it and setting enabled can
        // throw.
        if (behavior.NonNull()) {
            behavior.enabled = enabled;
        }
    }

    //Behavior wrappers for multiple component support
    ///<summary>
    ///deactivates an instance of a MonoBehavior if it is not null. This prevents you from setting enabled to false on a null instance, because the enabled property is accessed virtually.
    ///</summary>
    public static void NullUnsafeDisable(this MonoBehaviour behavior){
        behavior.NullUnsafeSetEnabled(false);
    }
    ///<summary>
    ///activates an instance of a MonoBehavior if it is not null.
    ///</summary>
    public static void NullUnsafeEnable(this MonoBehaviour behavior){
        behavior.NullUnsafeSetEnabled(true);
    }

    ///<summary>
    ///deactivates an instance of a MonoBehavior if it is not null. This prevents you from setting enabled to false on a null instance, because the enabled property is accessed virtually.
    ///</summary>
    public static void NullSafeDisable(this MonoBehaviour behavior){
        behavior.NullSafeSetEnabled(false);
    }
    ///<summary>
    ///activates an instance of a MonoBehavior if it is not null.
    ///</summary>
    public static void NullSafeEnable(this MonoBehaviour behavior){
        behavior.NullSafeSetEnabled(true);
    }
    ///<summary>
    ///Toggles an instance of a MonoBehavior to the boolean passed in that it is not null
    ///</summary>
    public static void NullSafeSetEnabled(this MonoBehaviour behavior,bool enabled){
        if(behavior != null){
            behavior.enabled = enabled;
        }
    }

    ///<summary>
    ///Toggles an instance of a MonoBehavior to the boolean passed in that it is not null
    ///</summary>
    public static void NullUnsafeSetEnabled(this MonoBehaviour behavior,bool enabled){
        // A destroyed behaviour passes the reference check, so enabled may throw.
        if(behavior.NonNull()){
            behavior.enabled = enabled;
        }
    }

    ///<summary>
    ///Destroys an instance that is not null
    ///</summary>
    public static void NullUnsafeDestroy(this MonoBehaviour behavior){
        if(behavior.NonNull()){
            // Calls the extension below, which writes enabled first, so a destroyed behaviour can
            // throw here.
            Destroy(behavior);
        }
    }

    ///<summary>
    ///Destroys an instance that is not null
    ///</summary>
    public static void NullSafeDestroy(this MonoBehaviour behavior){
        if(behavior != null){
            Destroy(behavior);
        }
    }

    ///<summary>
    ///Destroys an instance of a MonoBehavior. This method directly destroys the object as apposed to calling gameObject.Nuke() which will completely remove the MonoBehavior from memory
    ///</summary>
    public static void Destroy(this MonoBehaviour behavior){
        // Disabling first runs OnDisable now and stops updates for the rest of the frame, because
        // Destroy only takes effect at the end of the frame.
        behavior.enabled = false;
        UnityEngine.Object.Destroy(behavior);
    }

    ///<summary>
    ///Destroys an instance of UnityEngine.Material.
    ///</summary>
    public static void Destroy(this Material material) {
         UnityEngine.Object.Destroy(material);
    }

    ///<summary>
    ///Destroys and cleans this behaviors game object
    ///</summary>
    public static void Nuke(this MonoBehaviour behavior){
        // The GameObject is read before the behaviour is destroyed.
        var gameObject = behavior.gameObject;
        behavior.Destroy();
        // Destroying the GameObject also destroys its remaining components.
        Nuke(gameObject);
    }

    ///<summary>
    ///Destroys and cleans this behaviors game object if it is not null
    ///</summary>
    public static void NukeFromOrbit(this MonoBehaviour behavior){
        if(behavior != null){
            behavior.Nuke();
        }
    }
}
