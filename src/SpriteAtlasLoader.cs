/*
 * Loads sprite atlases from asset bundles on demand, both for direct sprite lookups and for
 * Unity's late-binding atlas requests. The two paths share GetAtlas, which waits for the bundle
 * manager to be ready and then requests the bundle named "atlas-" plus the atlas name. The static
 * instance set in Awake runs the coroutines, so Awake must have run before any static call.
 */
using Matrix;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;

public class SpriteAtlasLoader : MonoBehaviour
{

    /// <summary>
    /// The most recently awakened instance. GetAtlas uses it to host coroutines.
    /// </summary>
    private static SpriteAtlasLoader _instance = null;

    public delegate void OnGotSprite(Sprite sprite);

    void Awake()
    {
        _instance = this;

        // Register a callback for atlases loading requests.
        SpriteAtlasManager.atlasRequested += OnSpriteAtlasRequested;
        var dispatcher = UnityThreadHelper.Dispatcher;
    }

    void OnDestroy()
    {
        // Unregister the callback, which is important to do when it is time to switch scenes etc.
        SpriteAtlasManager.atlasRequested -= OnSpriteAtlasRequested;
    }

    public static void GetAtlas(string name, AssetBundles.AssetBundleManager.OnAssetReady callback)
    {
        _instance.StartCoroutine(GetAtlasCoroutine(name, callback));
    }

    public static void GetSpriteFromAtlas(string atlasName, string spriteName, OnGotSprite callback)
    {
        // Removes "atlas-" from the name, so "atlas-icons" and "icons" both load asset "icons"
        // from bundle "atlas-icons". Sprite lookup uses the lower-cased name.
        var name = atlasName.Replace("atlas-", string.Empty);
        spriteName = spriteName.ToLower();
        GetAtlas(name,
        (success, secondsSinceRequest, asset, error) =>
        {
            Sprite sprite = null;

            if (success)
            {
                var atlas = asset as SpriteAtlas;

                if (atlas != null)
                {
                    sprite = atlas.GetSprite(spriteName);
                }

                // Also reached when the loaded asset is not a SpriteAtlas, because atlas then
                // stays null.
                if (sprite == null)
                {
                    RxLog.Error("Failed to load sprite from atlas. sprite wasn't found in atlas",
                        RxLog.ReportingMethod.LocalAndRemote,
                        new Dictionary<string, string>()
                        {
                            {"atlas", atlasName },
                            {"sprite", spriteName }
                        });
                }
            }
            else
            {
                RxLog.Error("Failed to load sprite from atlas. atlas is missing or not a spriteatlas object",
                    RxLog.ReportingMethod.LocalAndRemote,
                    new Dictionary<string, string>()
                    {
                            {"atlas", atlasName },
                            {"sprite", spriteName }
                    });
            }

            // Runs on every outcome, with a null sprite on failure.
            if (callback != null) callback(sprite);
        });
    }

    static IEnumerator GetAtlasCoroutine(string name, AssetBundles.AssetBundleManager.OnAssetReady callback)
    {
        // Polls every 0.1 seconds, so a request made before the manager is ready is delayed rather
        // than failing.
        while (!AssetBundles.AssetBundleManager.IsReadyForUse())
        {
            yield return new WaitForSeconds(0.1f);
        }

        AssetBundles.AssetBundleManager.RequestAssetFromBundle(
            string.Format("atlas-{0}", name),
            name,
            callback);
    }

    //Atlas is called to load
    //Currently this is called only if there is a problem finding the sprite
    void OnSpriteAtlasRequested(string tag, Action<SpriteAtlas> onAtlasLoaded)
    {
        //Get us to the primary thread
        UnityThreadHelper.Dispatcher.Dispatch(() =>
            {
                RxLog.Log(string.Format("Got atlas request for '{0}'", tag),
                    RxLog.ReportingMethod.LocalOnly);
                GetAtlas(tag,
                (success, secondsSinceRequest, asset, error) =>
                {
                    // onAtlasLoaded is called only when a SpriteAtlas loads; every failure is only
                    // logged locally.
                    if (success)
                    {
                        var atlas = asset as SpriteAtlas;
                        if (atlas != null)
                        {
                            onAtlasLoaded(atlas);
                        }
                        else
                        {
                            RxLog.Log(string.Format("bundle 'atlas-{0}' contains '{0}' asset but it's not a sprite atlas!", tag),
                                RxLog.ReportingMethod.LocalOnly);
                        }
                    }
                    else
                    {
                        RxLog.Log(string.Format("Could not load sprite atlas '{0}' from 'atlas-{0}'", tag),
                            RxLog.ReportingMethod.LocalOnly);
                    }

                });
            });


    }
}
