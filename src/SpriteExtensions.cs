/*
 * Image extension methods that check the bundle name, the asset name and the image before handing
 * an asynchronous sprite load to SpriteLoaderManager. The shorter overloads fill in a centred
 * pivot, a white target colour and no fade.
 */
using UnityEngine;
using UnityEngine.UI;

public static class SpriteExtensions
{
    public static readonly Vector2 DEFAULT_PIVOT = new Vector2(0.5f,0.5f);
    public const float SPRITE_FADE_IN_FRAMES = 15;

    public static void SafeSetSpriteAsync(this Image image, string bundleName, string assetName,
        OnSpriteLoadedAsyncCallback callback = null)
    {
        // The false literal is fadeIn, which selects the overload without a colour and so leads to
        // white.
        SafeSetSpriteAsync(image, bundleName, assetName, DEFAULT_PIVOT, false, callback);
    }

    public static void SafeSetSpriteAsync(this Image image, string bundleName, string assetName, Vector2 pivot, Color targetColor,
        bool fadeIn = false, OnSpriteLoadedAsyncCallback callback = null)
    {
        // Empty names are logged and skipped, and a null image returns silently; in these cases
        // the callback is not called here.
        if (bundleName.IsNullOrEmpty())
        {
            RxLog.Warning("Empty bundleName requested for SafeSetSpriteAsync");
            return;
        }
        if (assetName.IsNullOrEmpty())
        {
            RxLog.Warning("Empty assetName requested for SafeSetSpriteAsync");
            return;
        }
        if (image.IsNull())
        {
            return;
        }

        SpriteLoaderManager.LoadSpriteAsyncToTarget(image, bundleName, assetName, pivot, fadeIn, targetColor, callback);
    }
    public static void SafeSetSpriteAsync(this Image image, string bundleName, string assetName, Vector2 pivot, bool fadeIn = false,
        OnSpriteLoadedAsyncCallback callback = null)
    {
        SafeSetSpriteAsync(image, bundleName, assetName, pivot, Color.white, fadeIn, callback);
    }
}
