/*
 * Extension methods that set a TextMeshProUGUI's text only when the reference is not null, either
 * directly or from a localized string looked up by key with format arguments. Unity's overloaded
 * null check also skips destroyed components.
 */
using TMPro;

public static class TMPExtensions{

    public static void NullSafeSetText(this TextMeshProUGUI text, string textString)
    {
        if(text != null)
        {
            text.text = textString;
        }
    }

    public static void NullSafeSetTextFromLoc(this TextMeshProUGUI text, string textString, params object[] args)
    {
        if (text != null)
        {
            text.text = GameDataManager.getLocalizedString(textString, args);
        }
    }
}
