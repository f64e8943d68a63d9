using UnityEngine;

public static partial class RxExtensions {
    /// <summary>
    /// Returns the result of operator1(vector) / vector component wise. If a value is 0, in the zero check, we will return 0. This is
    /// safer to use than just inverting vector components since we can divide by 0 on accident.
    /// </summary>
    /// <returns>The result of operator1(vector) / vector component wise. </returns>
    /// <param name="source">Source Vector to invert the components of</param>
    public static Vector3 Invert(this Vector3 source){

        for(int i = 0; i < 3; ++i){
            float v = source[i];
            // Zero components stay 0 instead of becoming infinity, e.g. (2,0,4) gives
            // (0.5,0,0.25).
            if(v != 0.0f){
                v = 1.0f / v;
            }else{
                v = 0.0f;
            }

            source[i] = v;
        }

        return source;
    }
}
