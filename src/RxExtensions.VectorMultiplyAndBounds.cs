/*
 * Multiplies 2D vectors component by component, and builds a BoxCollider's bounds from its local
 * center and size.
 */
using UnityEngine;

public static partial class RxExtensions {

    public static Vector2 ComponentMultiply(this Vector2 lhs,Vector2 rhs){
        return new Vector2(lhs.x * rhs.x,lhs.y * rhs.y);
    }

    public static Bounds LocalBounds(this BoxCollider boxCollider){
        return new Bounds(boxCollider.center,boxCollider.size);
    }
}
