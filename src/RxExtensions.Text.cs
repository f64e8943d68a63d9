using UnityEngine.UI;

public static partial class RxExtensions {
    //GameObject wrappers for multiple component support
    public static void NullSafeSetText(this Text text,string textString){
        if(text != null){
            text.text = textString;
        }
    }
}
