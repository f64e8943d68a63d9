using System.Collections.Generic;
using AssetBundles;
using UnityEngine.SceneManagement;

namespace Assets.Scripts.Core_Library.Screen_Management
{
using UnityEngine;

    /// <summary>
    /// Marks fields a screen needs. The attribute carries no data.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class RequiredForScreen : System.Attribute
    {

    }
    
    /// <summary>
    /// Keeps one hidden, inactive template per screen key and hands out instantiated copies.
    /// Templates come from Resources first, then from a bundle named by the key. Screens and
    /// dialogs have separate caches and MRU lists, ten entries each.
    /// </summary>
    public class ScreenCache
    {
        /// <summary>
        /// A bundle name is this prefix plus the screen key, so key "shop" maps to bundle
        /// "scn_shop".
        /// </summary>
        public static readonly string SCREEN_KEY_PREFIX = "scn_";
        private const int MAX_SCREENS = 10;
        private const int MAX_DIALOGS = 10;
        private delegate void OnCachedAssetLoaded(ScreenController asset);

        private string _screenPath;
        private GameObject cacheParent;

        /// <summary>
        /// Tracks screens that are currently loading.  If a screen is requested for loading and it is
        /// already loading, we can simply queue it as soon as it has completed.
        /// </summary>
        private HashSet<string> _loadingScreens = new HashSet<string>();

        public ScreenCache(string screenPath)
        {
            _screenPath = screenPath;
            // All cached templates live under this object, inactive.
            cacheParent = new GameObject();
            cacheParent.name = "ScreenCache";
        }

        /// <summary>
        /// True while any bundle request has not called back yet.
        /// </summary>
        public bool IsLoadingScreens { get { return _loadingScreens.Count > 0; } }

        public float ScreenDownloadingProgress
        {
            get
            {
                float accY = 0.0f;
                int counted = 0;
                foreach (var loadingScreen in _loadingScreens)
                {
                    float prog = AssetBundleManager.GetAssetBundleDownloadProgressForAssetBundleName(GetAssetBundleNameForScreenKey(loadingScreen));
                    // Only screens reporting progress above zero are counted, so queued requests
                    // do not drag the mean down: 0.4, 0.8 and 0 give 0.6.
                    if (prog > 0.0f)
                    {
                        accY += prog;
                        ++counted;
                    }
                }
                return counted == 0 ? 0.0f : accY / counted;
            }
        }
        
        /// <summary>
        /// The callback always gets a new instance and never the cached template itself.
        /// </summary>
        public void LoadScreenControllerWithKey(string screenKey, ScreenDirector.OnScreenControllerLoaded callback, string customScreenPath = null)
        {
            LoadFromCache<ScreenController>(
                _screenCache, _mostRecentlyUsedScreens, _screenPath, screenKey, MAX_SCREENS,
                (ScreenController asset) =>
                {
                    callback(asset);
                }, customScreenPath);

        }

        public void LoadDialogScreenControllerWithKey(string screenKey, ScreenDirector.OnScreenDialogLoaded callback, string customScreenPath = null)
        {
            LoadFromCache<ScreenDialogController>(
                _screenDialogCache, _mostRecentlyUsedDialogs, _screenPath, screenKey, MAX_DIALOGS,
                (ScreenController asset) =>
                {
                    // This cast holds because T is ScreenDialogController.
                    callback((ScreenDialogController) asset);
                }, customScreenPath);
        }

        private string GetAssetBundleNameForScreenKey(string screenKey)
        {
            return SCREEN_KEY_PREFIX + screenKey; 
        }

        #region In Memory Screen Cache

        private Dictionary<string, ScreenController> _screenCache = new Dictionary<string, ScreenController>();
        private Dictionary<string, ScreenDialogController> _screenDialogCache = new Dictionary<string, ScreenDialogController>();

        private List<string> _mostRecentlyUsedScreens = new List<string>();
        private List<string> _mostRecentlyUsedDialogs = new List<string>();

        public int CacheSize { get { return _screenCache.Count + _screenDialogCache.Count; } }

        public void ClearCache()
        {
            // Evicts in MRU order until both caches are empty. Each eviction also unloads that
            // screen's bundle.
            while (_screenCache.Count > 0)
            {
                RemoveOldestScreen(_screenCache, _mostRecentlyUsedScreens);
            }
            while (_screenDialogCache.Count > 0)
            {
                RemoveOldestScreen(_screenDialogCache, _mostRecentlyUsedDialogs);
            }
        }

        /// <summary>
        /// Evicts the least recently requested key. The list must be non-empty, and its first key
        /// must be in the cache, or the lookup throws.
        /// </summary>
        private void RemoveOldestScreen<T>(Dictionary<string, T> cache, List<string> recentlyUsedObjects) where T : ScreenController
        {
            string screenKeyToRemove = recentlyUsedObjects[0];
            recentlyUsedObjects.RemoveAt(0);
            ScreenController foundScreen = cache[screenKeyToRemove];
            // The bundle name comes from the template's own ScreenKey field, not from the cache
            // key.
            string assetBundleName = GetAssetBundleNameForScreenKey(foundScreen.ScreenKey);
            Object.DestroyImmediate(foundScreen.gameObject);
            cache.Remove(screenKeyToRemove);
            AssetBundleManager.UnloadAssetBundle(assetBundleName);
        }

        private void LoadFromCache<T>(Dictionary<string, T> cache, List<string> recentlyUsedObjects, string screenPath, string screenKey, int maximumCachedObjects, OnCachedAssetLoaded callback, string customPath = null) where T : ScreenController
        {
            T foundScreen = null;
            // Ensures that instead of wiping instantiated objects from our cache, we move to the end of the MRU list.

            // That's fancy.
            // But its still O(n) in removal, should use a Linked List to get O(1).  I wish that C# had a sensical implementation of LinkedList to allow Modification during cursory passes and better collection modification error messages.
            // But I decided that I'm all out of procrastinating ways.
            if (recentlyUsedObjects.Contains(screenKey))
            {
                // Remove drops only the first match, and the key is re-added at the end, so each
                // key appears once and the front is the oldest.
                recentlyUsedObjects.Remove(screenKey);
            }
            recentlyUsedObjects.Add(screenKey);

            // This loop radiates memory and is only to be used as a bug prevention method.  It should never need to be used.
            while (cache.Count > maximumCachedObjects)
            {
                // This loop also runs in the recursive call made right after a new template is
                // cached. An eleventh entry therefore evicts the oldest before the copy is made,
                // and the requested key, sitting last, is evicted last.
                RemoveOldestScreen(cache, recentlyUsedObjects);
            }

            //If a controller is loaded with the provided screenKey
            if (cache.ContainsKey(screenKey))
            {
                //Create and return it.
                foundScreen = Object.Instantiate(cache[screenKey].gameObject).GetComponent<T>();
                // The template is inactive, so the copy starts inactive and is switched on here.
                foundScreen.gameObject.SetActive(true);
                callback(foundScreen);
            }
            else if (_loadingScreens.Contains(screenKey))
            {
                // A second request for a key still downloading gets only this warning and never
                // gets a callback.
                RxLog.Warning("Screen Requested from ScreenCache while it was in the process of loading.  This is unsupported currently.", RxLog.ReportingMethod.LocalAndRemote, true, new Dictionary<string, string>(){{"screenKey", screenKey}});
            }
            else
            {
                // customPath replaces screenPath rather than extending it. The key is appended
                // with no separator, so the path must end in one, as in "Screens/" + "Shop".
                string finalPath = (customPath.IsNull() ? screenPath : customPath) + screenKey;

                // next we try to load from the app bundle.
                GameObject loadedResource = Resources.Load(finalPath) as GameObject;
                // try to instantiate
                if (loadedResource == null)
                {
                    // The key is marked before the request so that ScreenDownloadingProgress and
                    // the duplicate check see it.
                    _loadingScreens.Add(screenKey);
                    string assetBundleNameForScreenKey = GetAssetBundleNameForScreenKey(screenKey);
                    // Every bundle request holds a waiting shield until its callback runs.
                    ScreenDirector.Director.RequestWaitingShield(AssetBundleManager.AllAssetBundlesCached);
                    AssetBundleManager.RequestAssetFromBundle(assetBundleNameForScreenKey, screenKey,
                        (bool success, float secondsSinceRequest, Object asset, string error) =>
                        {
                            // The shield is released and the key unmarked before any branch, so
                            // success and failure both clear them.
                            ScreenDirector.Director.ReleaseWaitingShield();
                            _loadingScreens.Remove(screenKey);
                            if (success)
                            {
                                GameObject prefab = asset as GameObject;
                                if (prefab != null)
                                {
                                    // The prefab must carry a T component.
                                    foundScreen = Object.Instantiate(prefab).GetComponent<T>();

                                    //If this screen is not allowed to be cached, just send it back.  For scenarios
                                    //where we want something loaded from asset bundles but still want to release
                                    //the memory directly afterwards.
                                    if (!foundScreen.CacheScreen)
                                    {
                                       
                                        // The bundle name is passed so the bundle is unloaded at
                                        // once, and the instance is kept.
                                        FinishWithUncachedScreen<T>(recentlyUsedObjects, foundScreen, screenKey, assetBundleNameForScreenKey, callback);
                                    }
                                    //If this screen is permitted to be cached, do so and loop back through loading logic
                                    //to bring in instantiated objects.
                                    else
                                    {
                                        CacheNewlyLoadedAsset(cache, screenKey, foundScreen);
                                        // The recursive call now finds the key in the cache and
                                        // returns a copy, and the loaded instance stays as the
                                        // template.
                                        LoadFromCache(cache, recentlyUsedObjects, screenPath, screenKey, maximumCachedObjects, callback, customPath);
                                    }
                                }
                                else
                                {
                                    // A non-GameObject asset is only logged. There is no callback
                                    // and no dialog.
                                    RxLog.Error("Asset loaded for ScreenKey was null", RxLog.ReportingMethod.LocalAndRemote, false, new Dictionary<string, string>(){{"screenKey", screenKey}});
                                    recentlyUsedObjects.Remove(screenKey);
                                }
                            }
                            else
                            {
                                var analytics = new Dictionary<string, string>();
                                analytics["path"] = finalPath;
                                analytics["screenKey"] = screenKey;
                                analytics["assetError"] = error;
                                RxLog.Error("Failed to load screen", RxLog.ReportingMethod.LocalAndRemote, true, analytics);
                                recentlyUsedObjects.Remove(screenKey);
                                
                                // On failure the user sees a retry dialog and the callback is
                                // never called.
                                BasicDialogPresenter.PresentDefaultBasicDialog("connection_error_please_try_again", "cant_load_asset_error_please_try_again");
                            }
                        }, LoginManager.Instance.lastGameLaunch.LoadScreensAsync);
                }
                else
                {
                    foundScreen = Object.Instantiate(loadedResource).GetComponent<T>();
                    //If this screen is not allowed to be cached, just send it back.  For scenarios
                    //where we want something loaded from asset bundles but still want to release
                    //the memory directly afterwards.
                    if (!foundScreen.CacheScreen)
                    {
                        // No bundle name, since a Resources load leaves nothing to unload.
                        FinishWithUncachedScreen(recentlyUsedObjects, foundScreen, screenKey, null, callback);
                    }
                    //If this screen is permitted to be cached, do so and loop back through loading logic
                    //to bring in instantiated objects.
                    else
                    {
                        CacheNewlyLoadedAsset(cache, screenKey, foundScreen);
                        LoadFromCache(cache, recentlyUsedObjects, screenPath, screenKey, maximumCachedObjects, callback, customPath);
                    }
                }
            }
        }

        /// <summary>
        /// The key is removed from the MRU list because no template will be cached for it. Then any
        /// bundle is unloaded and the instance is handed over.
        /// </summary>
        private void FinishWithUncachedScreen<T>(List<string> recentlyUsedObjects, T loadedScreen, string screenKey, string assetBundleName, OnCachedAssetLoaded callback) where T : ScreenController
        {
            if (recentlyUsedObjects.Contains(screenKey))
            {
                recentlyUsedObjects.Remove(screenKey);
            }
            if (assetBundleName.NonNull())
            {
                AssetBundleManager.UnloadAssetBundle(assetBundleName);
            }
            callback(loadedScreen);
        }

        private void CacheNewlyLoadedAsset<T>(Dictionary<string, T> cache, string screenKey, T loadedScreen) where T : ScreenController
        {
            // Parented without keeping world position, then deactivated so the template never
            // shows or updates. Add throws if the key is already cached.
            loadedScreen.transform.SetParent(cacheParent.transform, false);
            cache.Add(screenKey, loadedScreen);
            loadedScreen.gameObject.SetActive(false);
        }

        #endregion
    }
}
