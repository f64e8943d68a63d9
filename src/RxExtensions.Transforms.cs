using System.Collections;
using UnityEngine;
using System;

public static partial class RxExtensions{
    //Transform array and transform helpers

    ///<summary>
    ///Gets all of the children for a transform and puts them into an array
    ///</summary>
    public static Transform[] CreateChildArray(this Transform tX){
        Transform[] transformArray = new Transform[tX.childCount];
        // A Transform enumerates its direct children only, so the array holds one level.
        transformArray.SafeSetRange(tX);
        return transformArray;
    }

    /// <summary>
    /// Adds a child transform to this instance, if it exists
    /// </summary>
    /// <param name="transform"></param>
    /// <param name="child"></param>
    public static void AddChild(this Transform transform, Transform child) {
        // Setting parent keeps the world position, so local values are recomputed.
        child.parent = transform;
    }

    ///<summary>
    ///Add all transforms to parent, that inherit from <see cref="IEnumerator"/>
    ///</summary>
    public static void AddChildren(this Transform tX, System.Collections.Generic.IEnumerable<Transform> children) {
        tX.AddChildren((System.Collections.IEnumerable)children);
    }

    public static void AddChildren(this Transform tX, System.Collections.IEnumerable children) {
        // Each item is cast to Transform, so an item of another type throws.
        foreach (Transform child in children) {
            tX.AddChild(child);
        }
    }

    ///<summary>
    /// Operates on a Transform tree recursively by iterating down each chain depth first and calling a closure on each node.
    ///</summary>
    ///
    ///<example>
    ///Textures all Material instances on a GameObject, including any potential children
    ///<code>
    /// hierarchyHead.transform.Recurse(
    ///     (transformIterator) => {
    ///          //Need to guard against null
    ///          if(transformIterator.gameObject == null) {
    ///               return;
    ///          }
    ///
    ///         Renderer renderer = transformIterator.gameObject.GetComponent<Renderer>();
    ///
    ///         if(renderer != null) {
    ///                foreach(Material obj in renderer.materials) {
    ///                     obj.mainTexture = myTexture;
    ///                }
    ///         }
    ///    }
    ///);
    /// </code>
    /// </example>
    public static void Recurse(this Transform root, Action<Transform> enumerator) {
        // The root is visited before its children, so this is pre-order.
        enumerator(root);
        root.RecurseChildren(enumerator);
    }

    ///<summary>
    ///Operates on a Transform tree recursively by iterating down each chain depth first and calling a closure on each node.
    ///</summary>
    public static void RecurseChildren(this Transform root, Action<Transform> enumerator) {
        int childCount = root.childCount;
        // childCount is read once, so an enumerator that adds or removes children can skip nodes
        // or throw on GetChild.
        for (int i = 0; i < childCount; ++i) {
            root.GetChild(i).Recurse(enumerator);
        }
    }

    ///<summary>
    ///Operates on a Transform tree recursively by iterating down each chain depth first and calling a closure on each node. Includes
    ///  an optional user data parameter.
    ///</summary>
    public static void Recurse<T>(this Transform root, Action<Transform,T> enumerator, T enumeratorData) {
        enumerator(root,enumeratorData);
        root.RecurseChildren(enumerator,enumeratorData);
    }

    ///<summary>
    ///Operates on a Transform tree recursively by iterating down each chain depth first and the calling a closure on each node, bottom up. Includes
    ///  an optional user data parameter.
    ///</summary>
    public static void RecurseBottomUp<T>(this Transform root, Action<Transform,T> enumerator, T enumeratorData) {
        root.RecurseChildrenBottomUp(enumerator,enumeratorData);
        // Children first, then the root, so the deepest nodes are visited first.
        enumerator(root,enumeratorData);
    }

    ///<summary>
    ///Operates on the children of Transform tree recursively by iterating down each chain depth first and calling a closure on each node. Includes
    ///  an optional user data parameter.
    ///</summary>
    public static void RecurseChildren<T>(this Transform root, Action<Transform,T> enumerator, T enumeratorData) {
        int childCount = root.childCount;
        for (int i = 0; i < childCount; ++i) {
            root.GetChild(i).Recurse(enumerator,enumeratorData);
        }
    }

    ///<summary>
    ///Operates on the children of a Transform tree recursively by iterating down each chain depth first and the calling a closure on each node, bottom up. Includes
    ///  an optional user data parameter.
    ///</summary>
    public static void RecurseChildrenBottomUp<T>(this Transform root, Action<Transform,T> enumerator, T enumeratorData) {
        int childCount = root.childCount;
        for (int i = 0; i < childCount; ++i) {
            root.GetChild(i).RecurseBottomUp(enumerator,enumeratorData);
        }
    }

    ///<summary>
    ///Helper method to search for a named transform starting at the root transform.
    ///</summary>
    public static Transform FindRecursive(this Transform root, String name) {
        // Transform.Find checks direct children, or a path of names, before the search goes
        // deeper.
        Transform result = root.Find(name);
        if(result.IsNull()) {
            int childCount = root.childCount;
            for (int i = 0; i < childCount; ++i) {
                Transform child = root.GetChild(i);
                // The first subtree with a match wins, so a deep match under an earlier child
                // beats a shallow one under a later child.
                result = child.FindRecursive(name);
                if (result.NonNull()) {
                    break;
                }
            }
        }
        return result;
    }

    ///<summary>
    ///Helper method to search for a named transform starting at the root transform and ONLY returning active Transform objects.
    ///</summary>
    public static Transform FindRecursiveActive(this Transform root, String name) {
        Transform result = null;
        int childCount = root.childCount;
        for (int i = 0; i < childCount; ++i) {
            Transform child = root.GetChild(i);
            // activeInHierarchy also needs every parent to be active, so nothing below an inactive
            // object is ever returned.
            if (child.name == name && child.gameObject.activeInHierarchy) {
                result = child;
                break;
            }
        }

        if(result.IsNull()) {
            for (int i = 0; i < childCount; ++i) {
                Transform child = root.GetChild(i);
                result = child.FindRecursiveActive(name);
                if (result.NonNull()) {
                    break;
                }
            }
        }
        return result;
    }

    ///<summary>
    ///Searches the hierarchy for a child that returns true when the supplied test is called. The search is performed in a deep-first manner. Returns
    ///  null if no match was found.
    ///</summary>
    public static Transform FindChildPassingTest(this Transform root,Func<Transform,bool> test){
        // The root itself is tested, so it can be the result.
        Transform child = test(root) ? root : null;
        if (child.IsNull()) {
            int childCount = root.childCount;
            for (int i = 0; i < childCount; ++i) {
                Transform found = root.GetChild(i);
                child = found.FindChildPassingTest(test);
                if (child.NonNull()) {
                    break;
                }
            }
        }
        return child;
    }

    /// <summary>
    /// Sets a transform to the an Identity Matrix.
    /// </summary>
    public static void SetToIdentity(this Transform transform) {
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;
        transform.localRotation = Quaternion.identity;
    }

    // needed because Unity multiplies the scale on children for its lossyScale property, which can cause scaling issues
    // (children of a child scaled object will get entirely different scales applied
    public static void SetLocalScaleWithoutModifyingChildren(this Transform tX, Vector3 scale) {
        // Children are taken out first so their world scale stays the same when the parent's scale
        // changes.
        var children = tX.CreateChildArray();
        tX.DetachChildren();
        tX.localScale = scale;
        // The children are attached again in their old order, but parent changes keep world
        // values, so their local values now carry the new scale.
        tX.AddChildren(children);
    }

    ///<summary>
    ///Toggles an instance of a GameObject to active or not active, depending on its current state
    ///</summary>
    public static void ToggleActive(this GameObject gameObject){
        gameObject.SetActive(!gameObject.activeSelf);
    }
}
