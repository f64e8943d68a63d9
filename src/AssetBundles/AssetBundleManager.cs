/*
 * Downloads, caches and reference-counts Unity asset bundles from a base URL, driven by one
 * MonoBehaviour instance whose Update polls every pending UnityWebRequest and in-progress load
 * operation. Initialization clears the Unity cache when the server's cache reset version is newer.
 * A coroutine then loads the platform manifest, compares uncached bundles with the
 * initial-download and bundle-size tables, and either reports a space or permission status through
 * the failure callback or downloads bundles with their dependencies, reporting progress, before
 * calling the finished callback. All state is static and shared: LoadAssetBundleInternal and
 * Update fill the loaded, downloading, error and dependency dictionaries, and GetLoadedAssetBundle
 * reads them. Asset requests remap legacy and variant names, send names absent from the manifest
 * to Resources, and queue operations that a coroutine awaits with a timeout, while unloads lower
 * reference counts in coroutines that initialization waits on.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections;
using System.Collections.Generic;
using Engine.Network;
using Assets.Scripts.Core_Library.Screen_Management;
using Messages.login;
using System.Text;
using System.Linq;

namespace AssetBundles
{
	/// <summary>
	/// Awake stores the instance that the static methods use to start coroutines, so one must exist
	/// in the scene before InitializeAssetBundleManager, unloads or asset requests run.
	/// </summary>
	public class AssetBundleManager : MonoBehaviour
	{
		/// <summary>
		/// Set by the initialization coroutine when required bundles are missing, and cleared after
		/// each download pass; when it is true and nothing required is missing, the pass downloads
		/// every uncached bundle instead.
		/// </summary>
		public static bool _hasUserPermissionToDownload = false;
		/// <summary>
		/// Set when the cache clear in InitializeAssetBundleManager fails because bundles are in
		/// use; the coroutine then resets it, waits for pending unloads and clears again.
		/// </summary>
		public static bool _userRequestedToClearCache = false;
		/// <summary>
		/// While true, the coroutine never reports the full-download permission status and never
		/// picks the full set of uncached bundles to download.
		/// </summary>
		public static bool _userDeniedFullDownload = false;

	    /// <summary>
	    /// Supplied at initialization; the coroutines build progress and most failure texts by
	    /// passing a key and format arguments through it.
	    /// </summary>
	    public delegate string GetLocalizedString(string localizationKey, params object [] args);

		public delegate void OnAssetBundleManagerFailed (RxLogin_LoginStatus statusCode, string failedReason);
		public delegate void OnAssetBundleManagerInitialized ();
		/// <summary>
		/// overallProgress is the fraction of bundles already handled in the current pass, from 0
		/// up to (n-1)/n, and assetProgress is the current bundle's own download fraction; no call
		/// here passes updateLoadingBar, so it stays true.
		/// </summary>
		public delegate void OnAssetBundleManagerProgress (float overallProgress, float assetProgress, string progressText, bool updateLoadingBar = true);
		/// <summary>
		/// secondsSinceRequest is 0 for immediate answers and the waited time for answers from
		/// WaitForAssetBundleLoadAssetOperation; every failure call passes a null asset.
		/// </summary>
		public delegate void OnAssetReady (bool success, float secondsSinceRequest, Object asset, string error);

		public enum LogMode { All, JustErrors }

		public enum LogType { Info, Warning, Error }

		/// <summary>
		/// With JustErrors, Log drops Info and Warning messages, while errors are written in either
		/// mode.
		/// </summary>
		static private LogMode m_LogMode = LogMode.JustErrors;
		/// <summary>
		/// Bundle names are appended to this without a separator, so any trailing slash the server
		/// paths need has to be part of the value.
		/// </summary>
		static private string m_BaseDownloadingURL = string.Empty;
		public static string[] DEFAULT_ACTIVE_VARIANTS = { "hd" };
		static private string[] m_ActiveVariants;
		/// <summary>
		/// Null until the manifest operation completes or a caller assigns
		/// AssetBundleManifestObject; most loading, remapping and progress paths check it first and
		/// log or return early while it is null.
		/// </summary>
		static private AssetBundleManifest m_AssetBundleManifest = null;
		/// <summary>
		/// Names with an unload coroutine pending; a further unload request for the same name
		/// during that window lowers the reference count at once instead of starting a second
		/// coroutine.
		/// </summary>
		static HashSet<string> _unloadingAssetbundles = new HashSet<string>();
		/// <summary>
		/// Keyed by the same name used as the download key; an entry exists from the frame Update
		/// collects its finished request until its reference count reaches zero or a forced unload
		/// runs.
		/// </summary>
		static private Dictionary<string, LoadedAssetBundle> m_LoadedAssetBundles = new Dictionary<string, LoadedAssetBundle> ();
		/// <summary>
		/// Holds at most one request per bundle name. LoadAssetBundleInternal adds entries; Update,
		/// ClearUnityCache and the failure paths of the initialization coroutine remove and dispose
		/// them.
		/// </summary>
		static private Dictionary<string, UnityWebRequest> m_DownloadingWebRequests = new Dictionary<string, UnityWebRequest> ();
		/// <summary>
		/// Errors recorded by Update per bundle name. They stay until a cache clear, a fatal
		/// initialization error or the manifest failure path removes them, so GetLoadedAssetBundle
		/// keeps returning null with that error for the name.
		/// </summary>
		static private Dictionary<string, string> m_DownloadingErrors = new Dictionary<string, string> ();
		/// <summary>
		/// Ticked by Update once per frame; an operation is dropped as soon as its Update returns
		/// false.
		/// </summary>
		static private List<AssetBundleLoadOperation> m_InProgressOperations = new List<AssetBundleLoadOperation> ();
        /// <summary>
        /// Remapped dependency list per bundle, recorded only when LoadDependencies starts a fresh
        /// load; UnloadDependencies reads it to release each dependency once and then removes the
        /// entry.
        /// </summary>
        static private Dictionary<string, string[]> m_Dependencies = new Dictionary<string, string[]>();
        /// <summary>
        /// Filled with remapped manifest names during initialization; the request paths treat any
        /// name absent here as a Resources asset rather than a bundle.
        /// </summary>
        static private HashSet<string> m_validAssetBundles = new HashSet<string>();
        private const string kAssetBundleManifestAssetName = "AssetBundleManifest";
        /// <summary>
        /// Set by WaitForAssetBundleLoad when a bundle fails to download or load; the
        /// initialization loop checks it after each bundle to abort the pass, and it suppresses the
        /// finished callback.
        /// </summary>
        static private bool m_fatalInitialDownloadError = false;

	    private static AssetBundleManager _instance;

		private static GetLocalizedString stringLocalizer;
		public static LogMode logMode { get { return m_LogMode;} set { m_LogMode = value;}}
		static public string BaseDownloadingURL { get { return m_BaseDownloadingURL; } set { m_BaseDownloadingURL = value; }}
		/// <summary>
		/// Different variants in priority order.  highest priority first.  allows specific content for certain
		/// types of devices.  for example an hd variant asset bundle can see if the device supports the hd
		/// asset, and if so use that.  otherwise fall back to the next best version.  top priority should be
		/// dictated by the hasRequiredDataInCache call, which returns the set of variants it supports.
		/// </summary>
		public static string[] ActiveVariants { 
			get { return m_ActiveVariants; }
			set {
				m_ActiveVariants = value;
			}
		}
        /// <summary>
        /// Assigning a manifest here lets the initialization coroutine skip downloading one,
        /// because it only starts the manifest load while the field is null.
        /// </summary>
        public static AssetBundleManifest AssetBundleManifestObject { set { m_AssetBundleManifest = value; } }
        /// <summary>
        /// True while any request sits in the download dictionary, the manifest request included;
        /// Update removes entries once they finish or fail.
        /// </summary>
        public static bool IsLoadingAssets { get { return (m_DownloadingWebRequests.Count > 0); } }
		/// <summary>
		/// Reset to false at each initialization and set to true only at the end of a download
		/// pass.
		/// </summary>
		public static bool AllAssetBundlesCached { get; private set; }

        /// <summary>
        /// Memoizes RemapVariantName per requested name; it is cleared at the start of each
        /// initialization, so mappings are computed again against the manifest held then.
        /// </summary>
        private static Dictionary<string, string> VariantNameCache = new Dictionary<string, string>();

		private void Awake ()
		{
			// If several instances awake, the last one is the one the static methods use.
			_instance = this;

			Caching.expirationDelay = 6480000; // expire in 75 days.
		}

		static void Log (LogType logType, string text)
		{
            if (logType == LogType.Error)
            {
                RxLog.Error("[AssetBundleManager] " + text);
            }
            else if (m_LogMode == LogMode.All)
            {
                RxLog.Log("[AssetBundleManager] " + text);
            }
		}

        //--------------------------------------------------------------
        /// <summary>
        /// This property returns the last cache reset version number that was done for this instance of the app.
        /// The format for the cached value is buildNumber : #, where buildNumber is the build number and # is the
        /// cache reset version provided by the server.  if the buildNumber ever doesn't match, then this property
        /// will return 0, indicating that the local cache is out of date.  it is up to the person doing the exporting
        /// to properly increment the cache version number.
        /// </summary>
        public static int LastCacheResetVersion { 
            // Stored as "build:version". For example, a saved "512:3" reads back as 3 under build
            // 512 but as 0 under build 513, so after a build change any server reset version above
            // 0 triggers another cache clear.
            get
            {
                int result = 0;
                // A missing key yields the null default, which leaves the result at 0.
                string cachedResetString = PlayerPrefs.GetString("LastCacheResetVersion", null);
                if (cachedResetString != null)
                {
                    string[] vals = cachedResetString.Split(':');
                    int lastVersion;
                    // Split always returns at least one element, so vals[0] exists even without a
                    // colon; a value with no colon or a non-numeric version leaves the result at
                    // 0.
                    if (vals[0].Equals(VelmeTix.GetBuildNumber()) && vals.Length > 1 && 
                        int.TryParse(vals[1], out lastVersion))
                    {
                        result = lastVersion;
                    }
                }
                return result;
            }
            set
            {
                // Tags the version with the current build so the getter ignores it after a build
                // change; PlayerPrefs.Save writes it to disk now rather than at application exit.
                string stringToSave = VelmeTix.GetBuildNumber() + ":" + value.ToString();
                PlayerPrefs.SetString("LastCacheResetVersion", stringToSave);
                PlayerPrefs.Save();
            }
        }

        //--------------------------------------------------------------
        public static bool ShouldRequestFullDownload
        {
            // Persisted as 1 or 0; any stored integer above zero reads as true.
            get { return (PlayerPrefs.GetInt("ShouldRequestFullDownload", 0)>0); }
            set 
            {
                // Clear download settings if we are not ready for full downloads.
                PlayerPrefs.SetInt("ShouldRequestFullDownload", value ? 1 : 0);
                PlayerPrefs.Save();
            }
        }

        //--------------------------------------------------------------
        public static void RequireNewManifestCheck()
        {
            // With an empty URL, the next InitializeAssetBundleManager call given any non-empty
            // URL sees a mismatch, so a loaded manifest is unloaded and downloaded again.
            BaseDownloadingURL = string.Empty;
        }
        
		/// <summary>
		/// The initialize process for the asset bundles.  making this async will allow us to
		/// show screen transitions during the load time and report errors if we cant connect to
		/// the asset bundle server.
		/// </summary>
		/// <param name="assetServerURL">Asset server UR.</param>
		/// <param name="requiredCacheSizeInBytes">Required cache size in bytes.</param>
        public static void InitializeAssetBundleManager(string assetServerURL, int requiredCacheSizeInBytes, int cacheResetVersion, bool shouldOfferToEnableFullDownloads,
            GetLocalizedString stringLocalizerParam, CSVRowByKey initialBundleDownloadsParam, CSVRowByKey bundleSizesParam, 
            OnAssetBundleManagerProgress progressCallback, OnAssetBundleManagerFailed failedCallback, OnAssetBundleManagerInitialized finishedCallback)
        {
			// Reset before anything else so that the cached-state flag and variant mappings from a
			// previous run are not reused.
			AllAssetBundlesCached = false;
			VariantNameCache.Clear();

            stringLocalizer = stringLocalizerParam;
            initialDownloadBundles = initialBundleDownloadsParam;
            bundleSizes = bundleSizesParam;
            
			// A manifest fetched from another URL is dropped: its platform bundle is
			// force-unloaded and the field cleared, so InitializeAssetBundles downloads the
			// manifest from the new URL.
			if (m_AssetBundleManifest != null && BaseDownloadingURL != null && !assetServerURL.Equals(BaseDownloadingURL))
			{
				UnloadAssetBundleInternal(Utility.GetPlatformName(), true);
				m_AssetBundleManifest = null;
			}	
				// Set before the cache check and before the coroutine starts, because every
				// request built afterwards appends a name to this URL.
				SetSourceAssetBundleURL(assetServerURL);
                // For example, a server reset version of 4 against a stored 3 clears the cache and
                // stores 4, while equal or lower versions do nothing. The version is stored even
                // when the clear fails; in that case the flag makes the coroutine try again.
                if(cacheResetVersion > LastCacheResetVersion)
                {
                    if (!ClearUnityCache())
                    {
                        _userRequestedToClearCache = true;
                    }
                    LastCacheResetVersion = cacheResetVersion;
                }
				// Starts an async synchronized routine to process the asset bundles.
            	_instance.StartCoroutine( InitializeAssetBundles(requiredCacheSizeInBytes, shouldOfferToEnableFullDownloads, progressCallback, failedCallback, finishedCallback));
		}
        
		public static bool IsReadyForUse()
		{
			// Ready means an instance exists and a manifest is loaded; it says nothing about
			// whether the initial downloads have finished.
			return _instance != null && m_AssetBundleManifest != null;
		}


		/// <summary>
		/// Initializes the asset bundles, and checks to see if we have any new resources that needs to be downloaded
		/// </summary>
		/// <returns>The asset bundles.</returns>
		/// <param name="requiredCacheSizeInBytes">Required cache size in bytes.</param>
        private static IEnumerator InitializeAssetBundles(int requiredCacheSizeInBytes, bool shouldOfferToEnableFullDownloads,
            OnAssetBundleManagerProgress progressCallback, OnAssetBundleManagerFailed failedCallback, OnAssetBundleManagerInitialized finishedCallback)
		{
            // Unloads started just before, such as the forced manifest unload on a URL change,
            // have to finish first; otherwise a new manifest load could find the old entry still
            // in m_LoadedAssetBundles and reuse it.
            yield return WaitForAssetBundleUnloads();
            TelemetryManager.Instance.TrackLoginProgressEvent("checking_asset_bundles", null);
            progressCallback(0, 0, stringLocalizer("bundles_checkingForNew"));
			// Proceeds if free space alone, or used plus free space, exceeds the requirement. For
			// example, 100 MB required with 30 MB used and 80 MB free passes on the second test.
			long diskSpaceUsedByCache = Caching.spaceOccupied;
			long diskSpaceFreeInCache = Caching.spaceFree;
		    bool hasEnoughSpaceToProceed = diskSpaceFreeInCache > requiredCacheSizeInBytes || 
                                            (diskSpaceUsedByCache + diskSpaceFreeInCache) > requiredCacheSizeInBytes;

			// A required size of -1 always reports insufficient space, whatever the disk state.
			// The message gets the requirement in megabytes, so 250000000 bytes shows as 250.
			if (!hasEnoughSpaceToProceed
				|| requiredCacheSizeInBytes == -1)
			{
				failedCallback(RxLogin_LoginStatus.STATUS_DOWNLOAD_INSUFFICIENT_SPACE, stringLocalizer("bundles_needMoreSpace", requiredCacheSizeInBytes / 1000000.0f));
			}
			else
			{
			    // Retries a cache clear that failed earlier. The first attempt starts unload
			    // coroutines for every loaded bundle, the wait lets them finish, and a second
			    // Caching.ClearCache runs if the first still found bundles in use.
			    if (_userRequestedToClearCache)
			    {
			        _userRequestedToClearCache = false;
			        bool didClearCache = ClearUnityCache();
                    yield return WaitForAssetBundleUnloads();

			        if (!didClearCache)
			        {
			            ClearUnityCache();
			        }
			    }
                // Gets the manifest and sets it as the current one. Doesnt process any of the loaded Asset bundles
				AssetBundleLoadManifestOperation loadManifest = null;
                // The manifest is downloaded only when none is held; Initialize starts the
                // platform bundle request, and Update ticks the returned operation until it
                // reports done.
                if (m_AssetBundleManifest == null)
                {
                    loadManifest = Initialize();
                    while (!loadManifest.IsDone())
                    {
                        yield return null;
                    }
                }
				// A null manifest here means the download failed. The operation, any recorded
				// error and any leftover request for the platform bundle are discarded so the next
				// initialization can start a fresh request, and the error text is logged remotely
				// before the service-unavailable status is reported.
				if (m_AssetBundleManifest == null)
                {
					if (loadManifest != null)
						m_InProgressOperations.Remove(loadManifest);

					string platformName = Utility.GetPlatformName(); 
					string downloadError = null;
					if (m_DownloadingErrors.ContainsKey(platformName))
					{
						downloadError = m_DownloadingErrors[platformName];
						m_DownloadingErrors.Remove(platformName);
					}

					if (m_DownloadingWebRequests.ContainsKey(platformName))
					{
						m_DownloadingWebRequests[platformName].Dispose();
						m_DownloadingWebRequests.Remove(platformName);
					}

                    if(downloadError != null)
					{
						RxLog.Error("Unable to reach CDN due to error", RxLog.ReportingMethod.LocalAndRemote, false, new Dictionary<string, string> { {"error", downloadError}  } );
					}

                    failedCallback(RxLogin_LoginStatus.STATUS_LOGIN_FAILED_SERVICE_UNAVAILABLE, stringLocalizer("bundles_unableToReachCDN"));
                }
                else
                {
                    // The initial-download and size tables are keyed by plain manifest names,
                    // while the caching check and the download lists use the variant-remapped
                    // name.
                    HashSet<string> requiredDownloadBundlesSet = new HashSet<string>(initialDownloadBundles.Keys.AsArray());
                    string[] allAssetBundles = m_AssetBundleManifest.GetAllAssetBundles();
                    List<string> fullDownloadBundlesToCache = new List<string>();
                    List<string> requiredBundlesToCache = new List<string>();
                    float totalMB = 0;
                    float requiredTotalMB = 0;
                    // For example, a required "ui" of 12 MB and an optional "music" of 30 MB, both
                    // uncached, put both names in the full list and "ui" in the required list,
                    // giving requiredTotalMB 12 and totalMB 30. Bundles missing from the size
                    // table add nothing to either total.
                    for (int i = 0; i < allAssetBundles.Length; ++i)
                    {
                        string bundleVariantName = RemapVariantName(allAssetBundles[i]);
                        m_validAssetBundles.Add(bundleVariantName);
                        // IsVersionCached compares the stored version with the manifest hash, so a
                        // bundle whose content changed on the server counts as uncached.
                        if(!Caching.IsVersionCached(bundleVariantName, m_AssetBundleManifest.GetAssetBundleHash(bundleVariantName)))
                        {
                            if (requiredDownloadBundlesSet.Contains(allAssetBundles[i]))
                            {
                                requiredBundlesToCache.Add(bundleVariantName);
                            }
                            fullDownloadBundlesToCache.Add(bundleVariantName);
							if (bundleSizes.ContainsKey(allAssetBundles[i]))
							{
                            	float bundleSize = bundleSizes[allAssetBundles[i]].GetFloatWithDefault("bundleSize", 0);
								if (requiredDownloadBundlesSet.Contains (allAssetBundles [i]))
								{
	                                requiredTotalMB += bundleSize;
								}
	                            else
	                            {
	                                totalMB += bundleSize;
	                            }
	                        }
                        }
                    }

                    // Missing required bundles grant permission on their own, which skips the
                    // full-download permission status below and lets the pass download the
                    // required set.
                    if (requiredBundlesToCache.Count > 0 && !_hasUserPermissionToDownload)
                    {
                        _hasUserPermissionToDownload = true;
                    }
                                        
                    // One of three outcomes is chosen. If full downloads are wanted but not
                    // permitted and something is uncached, permission is requested. If the caller
                    // offers full downloads and they are not enabled, enabling is requested.
                    // Otherwise this pass downloads.
                    if (ShouldRequestFullDownload && !_userDeniedFullDownload && fullDownloadBundlesToCache.Count > 0 && !_hasUserPermissionToDownload)
                    {
                        failedCallback(RxLogin_LoginStatus.STATUS_FULL_DOWNLOAD_PERMISSION_REQUIRED, stringLocalizer("bundles_fullDownloadPermissionRequired"));
                    }
                    else if (shouldOfferToEnableFullDownloads && !ShouldRequestFullDownload)
                    {
                        failedCallback(RxLogin_LoginStatus.STATUS_FULL_DOWNLOADING_ENABLE_REQUEST_REQUIRED, stringLocalizer("bundles_fullDownloadingEnableRequest"));
                    }
                    else
                    {
                        // This is the point where we start caching in the rest of the asset bundles for a given variant based on cache requests
                        List<string> bundlesToCache = requiredBundlesToCache;
                        // The required set is downloaded whenever anything required is missing.
                        // Only with no required bundle missing, permission granted and no denial
                        // does the pass take every uncached bundle, sized by totalMB.
                        float totalMBToUse = requiredTotalMB;
                        if (requiredBundlesToCache.Count == 0 && !_userDeniedFullDownload && _hasUserPermissionToDownload)
                        {
                            bundlesToCache = fullDownloadBundlesToCache;
                            totalMBToUse = totalMB;
                        }

						// Cleared before the pass so a failure from an earlier run does not abort
						// this one; the screen is kept awake while the downloads run.
						m_fatalInitialDownloadError = false;
						Screen.sleepTimeout = SleepTimeout.NeverSleep;
                        for (int i = 0; i < bundlesToCache.Count; ++i)
                        {
                            // With 4 bundles, overall progress is reported as 0, 0.25, 0.5 and
                            // 0.75 as each one starts; this loop never reports 1.
                            float overallProgress = i / (float)bundlesToCache.Count;
                            string assetBundle = bundlesToCache[i];
                            // Each bundle is awaited together with its dependencies; the callee
                            // reports failures through failedCallback and flags them in
                            // m_fatalInitialDownloadError.
                            yield return WaitForAssetBundleLoad(assetBundle, totalMBToUse, overallProgress, progressCallback, failedCallback, null);
							// On a fatal error, pending requests, recorded errors, dependency
							// records and operations are discarded, leaving no stale entry for the
							// next initialization, and the remaining bundles are skipped.
							if (m_fatalInitialDownloadError)
							{
								m_Dependencies.Clear();
								m_InProgressOperations.Clear();
								m_DownloadingErrors.Clear();
								foreach (var webRequest in m_DownloadingWebRequests.Values)
								{
									webRequest.Dispose();
								}
								m_DownloadingWebRequests.Clear();
								break;
							}
                        }

                        // Clearing bundlesToCache empties whichever list was chosen. After a full
                        // pass, the check below therefore sees both lists empty and marks
                        // everything cached; after a required-only pass, the full list still holds
                        // those bundles, so the flag stays false. Permission is revoked after
                        // every pass.
                        bundlesToCache.Clear();
						Screen.sleepTimeout = SleepTimeout.SystemSetting;
                        _hasUserPermissionToDownload = false;

                        if (requiredBundlesToCache.Count == 0 && fullDownloadBundlesToCache.Count == 0)
                        {
                            AllAssetBundlesCached = true;
                        }

						if(!m_fatalInitialDownloadError)
						{
							// After a required-only pass, permission has just been revoked. If
							// full downloads are wanted, not denied and bundles remain in the full
							// list, the caller is asked for permission instead of being told
							// initialization finished.
							if(ShouldRequestFullDownload && !_userDeniedFullDownload && fullDownloadBundlesToCache.Count > 0 && !_hasUserPermissionToDownload)
							{
								failedCallback(RxLogin_LoginStatus.STATUS_FULL_DOWNLOAD_PERMISSION_REQUIRED, stringLocalizer("bundles_fullDownloadPermissionRequired"));
							}
							else
							{
		                        finishedCallback(); 
							}
						}
					}      
                }
			}
		}

        /// <summary>
        /// This function erases all data local data cache and gets it ready for a clean update process.
        /// </summary>
        private static bool ClearUnityCache()
        {
            // Force-unloads every loaded bundle, disposes pending requests and empties all
            // tracking state before asking Unity to delete the cache. The unloads run as
            // coroutines after two end-of-frame waits, so bundles still loaded at this moment can
            // make Caching.ClearCache fail and return false.
            List<string> keys = new List<string>(m_LoadedAssetBundles.Keys);
            foreach (string key in keys)
            {
                UnloadAssetBundleInternal(key, true);
            }

            m_LoadedAssetBundles.Clear();
			m_Dependencies.Clear();
			m_DownloadingErrors.Clear();
			foreach (var webRequest in m_DownloadingWebRequests.Values)
			{
				webRequest.Dispose();
			}
			m_DownloadingWebRequests.Clear();
            m_InProgressOperations.Clear();
			ScreenDirector.Director.ClearCache();
            if (!Caching.ClearCache())
            {
                RxLog.Warning("Unable to clear cache.  Things are in use.");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Set up a single asset bundle to download progressively.  this downloads a single asset bundle.  You need to call this
        /// repeatedly in order to get everything that needs to be downloaded.  doesnt return a value, but notifies the caller routine
        /// via a callback function.
        /// </summary>
        /// <param name="assetBundleName">Asset bundle name.</param>
        /// <param name="manifestDownloadProgressCallback">Manifest download progress callback.</param>
        protected static IEnumerator WaitForAssetBundleLoad(string assetBundleName, float totalMB,
            float overallProgress, OnAssetBundleManagerProgress progressCallback, 
            OnAssetBundleManagerFailed failedCallback, List<string> requiredByAssetBundleTrace)
        {
            // Awaits one bundle for the initialization loop: first its dependencies, then its own
            // request with progress forwarded, then it releases the reference it took. Failures go
            // to failedCallback and set the fatal flag; the bundle itself is never returned.
            yield return null;

            // Each call builds a fresh copy of the chain of bundles that led here, so sibling
            // branches never see each other's entries.
            List<string> newAssetBundleTrace = new List<string>();
            if (requiredByAssetBundleTrace != null)
            {
                newAssetBundleTrace.AddRange(requiredByAssetBundleTrace);
            }
            newAssetBundleTrace.Add(assetBundleName);

            // Direct dependencies are awaited depth-first before the bundle itself. A dependency
            // already on the incoming chain is logged, with that chain, as a circular dependency
            // and is not awaited again.
            string[] dependencies = m_AssetBundleManifest.GetDirectDependencies(assetBundleName);
            foreach (string d in dependencies)
            {
                if (requiredByAssetBundleTrace != null && requiredByAssetBundleTrace.Contains(d))
                {
                    StringBuilder dependencyTrace = new StringBuilder();
                    for (int i = 0; i < requiredByAssetBundleTrace.Count; ++i)
                    {
                        dependencyTrace.AppendFormat("{0}->", requiredByAssetBundleTrace[i]);
                    }
                    dependencyTrace.Append(d);
                    RxLog.Warning(string.Format("Asset bundle '{0}' is in a circular dependancy loop with '{1}", assetBundleName, dependencyTrace), RxLog.ReportingMethod.LocalAndRemote, false);
                }
                else
                    yield return WaitForAssetBundleLoad(d, totalMB, overallProgress, progressCallback, failedCallback, newAssetBundleTrace);
            }

            // The download starts only when no request for this name is pending; if the bundle is
            // already loaded, LoadAssetBundle only raises its reference count, which the unload at
            // the end releases.
            if (!m_DownloadingWebRequests.ContainsKey(assetBundleName))
            {
                LoadAssetBundle(assetBundleName);
            }
            // If this fails, then we have an error and need to abort it.
            string error;
            // A recorded error for this bundle, or for one of its recorded dependencies, shows up
            // here before any waiting starts.
            LoadedAssetBundle loadedAssetBundle = GetLoadedAssetBundle(assetBundleName, out error);

            if (error != null)
            {
                RxLog.Error("Unable to GetLoadedAssetBundle", RxLog.ReportingMethod.LocalAndRemote, false, new Dictionary<string, string> {
                    {"assetBundleName", assetBundleName },
                    {"error", error },
                });
                failedCallback(RxLogin_LoginStatus.STATUS_LOGIN_FAILED_SERVICE_UNAVAILABLE, LoginManager.ConditionallyLocalizeFailMessage("bundles_errorDownloading"));
            }
            else
            {
                float previousProgress = 0;
                // Add to a download queue. 
                while (loadedAssetBundle == null)
                {
                    // Each round waits on the pending request, forwarding progress only when the
                    // fraction changes, then reports the bundle at 1 and yields so Update can move
                    // the finished request into the loaded set before the bundle is checked again.
                    UnityWebRequest downloadingWebRequest;
                    if (m_DownloadingWebRequests.TryGetValue(assetBundleName, out downloadingWebRequest))
                    {
                        // Telemetry for each pending download is sent only while not logged in.
                        // The size table is in megabytes and is sent as kilobytes, so 2.5 MB
                        // becomes 2560.
                        if (LoginManager.Instance.IsLoggedIn == false)
                        {
                            JsonObject data = new JsonObject();
                            data.PutString("asset_name", assetBundleName);
                            if (bundleSizes.ContainsKey(assetBundleName))
                            {
                                var sizeMB = bundleSizes[assetBundleName].GetFloatWithDefault("bundleSize", 0);
                                data.PutInt("asset_size_k", (int)System.Math.Round(sizeMB * 1024));
                            }
                            TelemetryManager.Instance.TrackLoginProgressEvent("downloading_asset_bundle", data);
                        }

                        while (m_DownloadingWebRequests.ContainsKey(assetBundleName) && !downloadingWebRequest.isDone)
                        {
                            float thisBundleProgress = downloadingWebRequest.downloadProgress;
                            if(previousProgress != thisBundleProgress)
                            {
                                previousProgress = thisBundleProgress;
                                // With known sizes, the text shows an estimate of megabytes done,
                                // taken from the fraction of bundles rather than from bytes; for
                                // example, overallProgress 0.5 of 40 MB reads as 20 of 40. Without
                                // sizes, a generic message is used.
                                if (totalMB > 0)
                                {
                                    progressCallback((overallProgress), thisBundleProgress, stringLocalizer("bundles_downloadingProgress", overallProgress * totalMB, totalMB));
                                }
                                else
                                {
                                    progressCallback((overallProgress), thisBundleProgress, stringLocalizer("bundles_downloadingAssets"));
                                }
                            }
                            yield return null;
                        }
                    }

                    if (totalMB > 0)
                    {
                        progressCallback((overallProgress), 1, stringLocalizer("bundles_downloadingProgress", overallProgress * totalMB, totalMB));
                    }
                    else
                    {
                        progressCallback((overallProgress), 1, stringLocalizer("bundles_downloadingAssets"));
                    }
                    yield return null;

                    string downloadingError;
                    // A recorded error ends the wait: the failure is reported, the error logged
                    // and the fatal flag set so the initialization loop aborts.
                    if (m_DownloadingErrors.TryGetValue(assetBundleName, out downloadingError))
                    {
                        failedCallback(RxLogin_LoginStatus.STATUS_LOGIN_FAILED_SERVICE_UNAVAILABLE, LoginManager.ConditionallyLocalizeFailMessage("bundles_errorDownloading"));
                        RxLog.Error("Error downloading asset bundle", RxLog.ReportingMethod.LocalAndRemote, false, new Dictionary<string, string> {
                            {"assetBundleName", assetBundleName },
                            {"error", downloadingError },
                        });
						m_fatalInitialDownloadError = true;
                        break;
                    }

                    // Loaded!
                    loadedAssetBundle = GetLoadedAssetBundle(assetBundleName, out error);
                    // A null result without an error means this bundle or one of its recorded
                    // dependencies is not loaded yet, so the loop polls again after a frame.
                    if (error != null)
                    {
                        failedCallback(RxLogin_LoginStatus.STATUS_LOGIN_FAILED_SERVICE_UNAVAILABLE, LoginManager.ConditionallyLocalizeFailMessage("bundles_errorDownloading"));
                        RxLog.Error("Unable to GetLoadedAssetBundle", RxLog.ReportingMethod.LocalAndRemote, false, new Dictionary<string, string> {
                            {"assetBundleName", assetBundleName },
                            {"error", error },
                        });
						m_fatalInitialDownloadError = true;
                        break;
                    }

                    yield return null;
                }
                // Releases the reference taken by LoadAssetBundle, along with the recorded
                // dependencies, so the bundle unloads once nothing else holds it.
                if (loadedAssetBundle != null)
                {
                    UnloadAssetBundle(assetBundleName);
                }
            }
        }


		/// <summary>
		/// Sets the absolute path where the asset bundles are located.
		/// </summary>
		/// <param name="absolutePath"></param>
		protected static void SetSourceAssetBundleURL (string absolutePath)
		{
			m_BaseDownloadingURL = absolutePath; 
		}

		/// <summary>
		/// Creates the downloading URL for a given asset bundle.
		/// </summary>
		/// <returns>The downloading UR.</returns>
		/// <param name="assetBundleName">Asset bundle name.</param>
		private static string GetDownloadingURLForAssetBundleName (string assetBundleName)
		{
			// Plain concatenation with no separator inserted; a base ending in a slash plus
			// "atlas-items" gives that base followed directly by "atlas-items".
			return m_BaseDownloadingURL + assetBundleName;
		}

        //-------------
		public static float GetAverageAssetBundleDownloadProgress()
        {
            // Every pending request, including the manifest's, counts equally whatever its size;
            // for example, requests at 0.2 and 0.8 give 0.5, and with nothing pending the result
            // is 0.
            float totalDownloadProgress = 0;
            int totalDownloading = 0;
            foreach (KeyValuePair<string, UnityWebRequest> bundleBeingDownloaded in m_DownloadingWebRequests)
            {
                totalDownloadProgress += bundleBeingDownloaded.Value.downloadProgress;
                totalDownloading += 1;
            }

			return totalDownloading > 0 ? (totalDownloadProgress / totalDownloading) : totalDownloadProgress;
        }

        //-------------
        public static float GetAssetBundleDownloadProgressForAssetBundleName(string assetBundleName)
        {
            // Returns 0 before a manifest exists or when nothing is known about the bundle, and -1
            // when a download error is recorded. Otherwise it blends the bundle's own fraction,
            // which is 1 if its current version is cached, with that of its dependencies.
            float downloadProgress = 0;

            if (m_AssetBundleManifest != null)
            {
                // Normalizes the name the same way the request paths do, so progress is looked up
                // under the remapped key used for downloads.
                assetBundleName = assetBundleName.ToLower();
                assetBundleName = RemapVariantName(assetBundleName);
                
                if (Caching.IsVersionCached(assetBundleName, m_AssetBundleManifest.GetAssetBundleHash(assetBundleName)))
                {
                    downloadProgress = GetDownloadingProgressForDependenciesForAssetBundle(assetBundleName, 1.0f);
                }
                else if (m_DownloadingWebRequests.ContainsKey(assetBundleName))
                {
                    downloadProgress = GetDownloadingProgressForDependenciesForAssetBundle(assetBundleName, 
                        m_DownloadingWebRequests[assetBundleName].downloadProgress);
                }
                else if(m_DownloadingErrors.ContainsKey(assetBundleName))
                {
                    downloadProgress = -1;
                }
                else
                {
                    downloadProgress = 0;
                }
            }

            return downloadProgress;
        }

        /// <summary>
        /// Averages the parent's fraction with each direct dependency whose progress lies strictly
        /// between 0 and 1; finished, unstarted and failed (-1) dependencies are left out. For
        /// example, a parent at 1.0 with one child at 0.5 and one cached child gives (1.0 + 0.5) /
        /// 2 = 0.75.
        /// </summary>
        private static float GetDownloadingProgressForDependenciesForAssetBundle(string parentAssetBundleName, float parentAssetBundleProgress)
        {
            float bundleProgress = parentAssetBundleProgress;
            int numberOfDownloadingBundles = 1;
            // Iterate through each child bundle, add then and return bundle
            string[] bundles = m_AssetBundleManifest.GetDirectDependencies(parentAssetBundleName);
            foreach (string d in bundles)
            {
                float childBundleProgress = GetAssetBundleDownloadProgressForAssetBundleName(d);
                if (childBundleProgress > 0 && childBundleProgress < 1)
                {
                    bundleProgress += childBundleProgress;
                    numberOfDownloadingBundles++;
                }
            }
            return bundleProgress / numberOfDownloadingBundles;
        }

		/// <summary>
		/// Gets the loaded asset bundle, this will return the asset bundle that is loaded, and take care of downloading the dependencies
		/// </summary>
		/// <returns>The loaded asset bundle.</returns>
		/// <param name="assetBundleName">Asset bundle name.</param>
		/// <param name="error">Error.</param>
		public static LoadedAssetBundle GetLoadedAssetBundle (string assetBundleName, out string error)
		{
			// Returns null with the error when this bundle failed, null without an error while it
			// or any recorded dependency is still missing, and the bundle otherwise. A failed
			// dependency returns the bundle together with that dependency's error, so callers have
			// to check error before using the bundle.
			if (m_DownloadingErrors.TryGetValue(assetBundleName, out error))
				return null;

			LoadedAssetBundle bundle = null;
			m_LoadedAssetBundles.TryGetValue(assetBundleName, out bundle);
			if (bundle == null)
				return null;

			// No dependencies are recorded, only the bundle itself is required.
			string[] dependencies = null;
            if (!m_Dependencies.TryGetValue(assetBundleName, out dependencies))
				return bundle;

            if(dependencies != null)
            {
                // Make sure all dependencies are loaded
                foreach (var dependency in dependencies)
                {
                    if (m_DownloadingErrors.TryGetValue(dependency, out error))
                    {
                        Log(LogType.Error, "Error loading AssetBundle dependency with name: " + dependency);
                        return bundle;
                    }

                    // Wait all the dependent assetBundles being loaded.
                    LoadedAssetBundle dependentBundle;
                    m_LoadedAssetBundles.TryGetValue(dependency, out dependentBundle);
                    if (dependentBundle == null)
                        return null;
                }
            }

			return bundle;
		}

		/// <summary>
		/// Initialize as operation for a given asset bundle manifest.  this is done so we can
		/// coroutine the load process, and check each dependency in order.
		/// </summary>
		/// <param name="manifestAssetBundleName">Asset bundle manifest name - usually the platform</param>
		/// <returns>The initialize.</returns>
		public static AssetBundleLoadManifestOperation Initialize ()
		{
			// Uses the platform name as the manifest bundle name, which is also the key the
			// initialization coroutine inspects when the manifest fails.
			return Initialize (Utility.GetPlatformName ());
		}

		/// <summary>
		/// Initialize as operation for a given asset bundle manifest.  this is done so we can
		/// coroutine the load process, and check each dependency in order.
		/// </summary>
		/// <param name="manifestAssetBundleName">Asset bundle manifest name - usually the platform</param>
		/// <returns>The initialize.</returns>
		public static AssetBundleLoadManifestOperation Initialize (string manifestAssetBundleName)
		{
			// Requests the manifest bundle without a hash, because no manifest exists yet to
			// supply one, and registers the returned operation with Update so callers can poll
			// IsDone.
			Log (LogType.Info, "Initalizing Asset bundle: " + manifestAssetBundleName);
			LoadAssetBundle (manifestAssetBundleName, true);
			var operation = new AssetBundleLoadManifestOperation (manifestAssetBundleName, kAssetBundleManifestAssetName, typeof(AssetBundleManifest));
			m_InProgressOperations.Add (operation);
			return operation;
		}

		/// <summary>
		/// This loads a given assetbundle, and then checks for any dependencies, and
		/// creates an asset bundle request for that asset bundle.
		/// </summary>
		/// <param name="assetBundleName">Asset bundle name.</param>
		/// <param name="isLoadingManifest">If set to <c>true</c> is loading manifest.</param>
		protected static void LoadAssetBundle (string assetBundleName, bool isLoadingAssetBundleManifest = false)
		{
			// For a normal bundle, the result of LoadAssetBundleInternal picks the dependency
			// path. A fresh request records and requests every dependency; an already loaded or
			// pending bundle only re-references the dependencies that are currently loaded.
			Log (LogType.Info, "Loading Asset Bundle " + (isLoadingAssetBundleManifest ? "Manifest: " : ": ") + assetBundleName);
			// Check if the manifest has been loaded, and if its invalid, then we need to abort it.
			if (!isLoadingAssetBundleManifest && m_AssetBundleManifest == null)
			{
				Log (LogType.Error, "Please initialize AssetBundleManifest by calling AssetBundleManager.Initialize()");
				return;
			}

			bool manifestAlreadyCached = LoadAssetBundleInternal (assetBundleName, isLoadingAssetBundleManifest);
			if (!isLoadingAssetBundleManifest)
			{
				if (!manifestAlreadyCached)
					LoadDependencies (assetBundleName);
				else
                {
					// we need to check if our dependencies are still on disk, else re-init something
					// shouldn't happen, if the CND has proper caching (still need to handle re-download)
					CheckMissingDependencies(assetBundleName);
                }
			}
		}

        /// <summary>
        /// Among manifest bundles with a variant whose base name (the text before the first dot)
        /// matches, picks the one whose variant appears earliest in m_ActiveVariants; unlisted
        /// variants rank last but still beat no match. For example, with active variants
        /// {"hd","sd"} and bundles "ui.sd" and "ui.hd", both "ui" and "ui.sd" map to "ui.hd".
        /// Without any match, the name is returned unchanged.
        /// </summary>
        protected static string RemapVariantName(string assetBundleName)
        {
            if (VariantNameCache.ContainsKey(assetBundleName))
            {
                return VariantNameCache[assetBundleName];
            }

		    // Without a manifest, the name is returned unchanged and not cached, so a call after
		    // the manifest loads still remaps it.
		    if (m_AssetBundleManifest == null)
		    {
                RxLog.Error("trying to remap a variant name but the mainifest has not been loaded yet.");
                return assetBundleName;
		    }

			string[] variants = m_AssetBundleManifest.GetAllAssetBundlesWithVariant();
			string[] split = assetBundleName.Split('.');

			int bestIndex = int.MaxValue;
			int foundIndex = -1;
			for (int i=0;i<variants.Length;i++)
			{
				string[] curSplit = variants[i].Split('.');
				if (curSplit[0] != split[0])
					continue;

				int replacementIndex = -1;
				if(curSplit.Length > 1)
				{
					replacementIndex = System.Array.IndexOf(m_ActiveVariants, curSplit[1]);
				}
				
				if (replacementIndex == -1)
                {
					replacementIndex = int.MaxValue - 1;
                }
                if (replacementIndex < bestIndex)
				{
					bestIndex = replacementIndex;
					foundIndex = i;
				}
			}
			string resultName = null;
			if (foundIndex != -1)
			{
				resultName = variants [foundIndex];
			}
			else
			{
				resultName = assetBundleName;
			}
			VariantNameCache[assetBundleName] = resultName;
			return resultName;
		}
	
		// Loads asset bundle internal.
		protected static bool LoadAssetBundleInternal (string assetBundleName, bool isLoadingAssetBundleManifest)
		{
			// Already loaded.
			LoadedAssetBundle bundle = null;
			// Returns true when the bundle is already loaded (adding a reference) or has a pending
			// request (adding none), and false after starting a new request. Non-manifest requests
			// pass the manifest hash, so Unity serves the cached copy of that version or downloads
			// and caches it; Update collects the request from the dictionary.
			m_LoadedAssetBundles.TryGetValue(assetBundleName, out bundle);
			if (bundle != null)
            {
                bundle.m_ReferencedCount++;
                return true;
            }
			if (m_DownloadingWebRequests.ContainsKey(assetBundleName))
				return true;

		    UnityWebRequest www = null;

            string url = m_BaseDownloadingURL + assetBundleName;

			if (isLoadingAssetBundleManifest)
				www = UnityWebRequest.GetAssetBundle(url);
			else
                www = UnityWebRequest.GetAssetBundle(url, m_AssetBundleManifest.GetAssetBundleHash(assetBundleName), 0);

            www.SendWebRequest();
			m_DownloadingWebRequests.Add(assetBundleName, www);
			return false;
		}

		/// <summary>
		/// Uses the full recursive dependency list, remapped to variants, and records it so
		/// UnloadDependencies can later release the same names; each dependency is then requested
		/// or re-referenced.
		/// </summary>
		protected static void LoadDependencies(string assetBundleName)
		{
			if (m_AssetBundleManifest == null)
			{
				Log (LogType.Error, "Please initialize AssetBundleManifest by calling AssetBundleManager.Initialize()");
				return;
			}

			// Get dependecies from the AssetBundleManifest object..
			string[] dependencies = m_AssetBundleManifest.GetAllDependencies(assetBundleName);
			if (dependencies.Length == 0)
				return;

			for (int i = 0; i < dependencies.Length; i++)
				dependencies[i] = RemapVariantName(dependencies[i]);

			// Record and load all dependencies.
			m_Dependencies[assetBundleName] = dependencies;
			for (int i = 0; i < dependencies.Length; i++)
				LoadAssetBundleInternal (dependencies[i], false);
		}

		/// <summary>
		/// This function checks the dependencies of a given assetbundle that are already loaded
		/// and references them again.
		/// </summary>
		/// <param name="assetBundleName">Asset bundle name.</param>
		protected static void CheckMissingDependencies(string assetBundleName)
		{
			// Starts no downloads: only dependencies already in m_LoadedAssetBundles gain a
			// reference, and nothing is recorded in m_Dependencies.
			if (m_AssetBundleManifest == null)
			{
				Log (LogType.Error, "Please initialize AssetBundleManifest by calling AssetBundleManager.Initialize()");
				return;
			}

			// Get dependecies from the AssetBundleManifest object..
			string[] dependencies = m_AssetBundleManifest.GetAllDependencies(assetBundleName);
			if (dependencies.Length == 0)
				return;

			for (int i = 0; i < dependencies.Length; i++)
				dependencies[i] = RemapVariantName(dependencies[i]);

			for (int i = 0; i < dependencies.Length; i++)
			{
				if(m_LoadedAssetBundles.ContainsKey(dependencies[i]))
				    LoadAssetBundleInternal(dependencies[i], false);
			}
		}

		/// <summary>
		/// Unload an AssetBundle.
		/// </summary>
		/// <param name="assetBundleName"></param>
		public static void UnloadAssetBundle (string assetBundleName)
		{
            // Does nothing before a manifest is loaded. Otherwise it normalizes the name like the
            // load paths, then releases the bundle followed by each of its recorded dependencies.
            if (m_AssetBundleManifest == null)
                return;

            assetBundleName = assetBundleName.ToLower();
            assetBundleName = RemapVariantName(assetBundleName);

            if (assetBundleName.NonNull())
            {
                UnloadAssetBundleInternal(assetBundleName);
                UnloadDependencies(assetBundleName);
            }
            else
            {
                Log(LogType.Warning, "Request to unload null assetBundleName");
            }
		}

		/// <summary>
		/// Because the record is removed, a second unload of the same bundle releases only the
		/// bundle itself and not its dependencies again.
		/// </summary>
		protected static void UnloadDependencies(string assetBundleName)
		{
			string[] dependencies = null;
            if (!m_Dependencies.TryGetValue(assetBundleName, out dependencies))
				return;

			// Loop dependencies.
			foreach (var dependency in dependencies)
			{
				UnloadAssetBundleInternal(dependency);
			}

			m_Dependencies.Remove(assetBundleName);
		}

		/// <summary>
		/// Starts one unload coroutine per name, and the name stays in the set until that coroutine
		/// ends. With force set, the reference count is ignored and the bundle unloads after the
		/// frame waits.
		/// </summary>
		protected static void UnloadAssetBundleInternal (string assetBundleName, bool force = false)
		{
		    if (_unloadingAssetbundles.Contains(assetBundleName))
		    {
                string error;
                var bundle = GetLoadedAssetBundle(assetBundleName, out error);

				if(bundle != null)
					bundle.m_ReferencedCount--;
				return;
			}

            _unloadingAssetbundles.Add(assetBundleName);
            _instance.StartCoroutine(UnloadAssetBundleInternalCoroutine(assetBundleName, force));
		}

        /// <summary>
        /// If GetLoadedAssetBundle returns null, because the bundle is not loaded, has failed or
        /// has a recorded dependency missing, nothing is released. Otherwise the decrement happens
        /// after two end-of-frame waits, so a reference taken in those frames still counts. For
        /// example, a count of 2 drops to 1 and the bundle stays, while a count of 1 drops to 0 and
        /// it is unloaded with Unload(false), which keeps assets already loaded from it.
        /// </summary>
        protected static IEnumerator UnloadAssetBundleInternalCoroutine(string assetBundleName, bool force)
		{
            string error;
            LoadedAssetBundle bundle = GetLoadedAssetBundle(assetBundleName, out error);
			if (bundle == null)
			{
				_unloadingAssetbundles.Remove(assetBundleName);
				yield break;
			}

			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();

			if (force || --bundle.m_ReferencedCount == 0)
			{
				bundle.m_AssetBundle.Unload(false);
				m_LoadedAssetBundles.Remove(assetBundleName);
			}

			_unloadingAssetbundles.Remove(assetBundleName);
			yield break;
		}

		/// <summary>
		/// Polls every 0.1 seconds until no unload coroutine is pending; initialization runs this
		/// before reading or rebuilding bundle state.
		/// </summary>
		protected static IEnumerator WaitForAssetBundleUnloads()
		{
			while (_unloadingAssetbundles.Count > 0)
			{
				yield return new WaitForSeconds(.1f);
			}
		}


		// Update is called once per frame
		void Update ()
		{
			// Collect all the finished WWWs.
            // Download in progress..
			if(m_DownloadingWebRequests.Count > 0)
			{
				// Finished and failed keys are collected first and removed after the loop, because
				// a Dictionary cannot be modified while it is being enumerated.
				List<string> keysToRemove = new List<string>();
				foreach (KeyValuePair<string, UnityWebRequest> keyValue in m_DownloadingWebRequests)
				{
					// The error check comes before the completion check, so a failed request
					// records its URL, response code and byte count under its name and never
					// produces a bundle.
					UnityWebRequest www = keyValue.Value;
					// Error loading.
                    if(www.error != null)
					{
                        m_DownloadingErrors[keyValue.Key] = string.Format("Failed downloading bundle {0} from {1}: {2} - response code {3} bytes downloaded {4}", keyValue.Key, www.url, www.error, www.responseCode, www.downloadedBytes);

						keysToRemove.Add(keyValue.Key);
						continue;
					}

					// Is the asset bundle download request complete?
					if (www.isDone)
					{
						// If it's done.. then we load up the Downloaded data into a new AssetBundle
						AssetBundle assetBundle = DownloadHandlerAssetBundle.GetContent(www);
						// A completed request whose content is not a bundle is recorded as an
						// error, which the waiting loops and GetLoadedAssetBundle then report.
						if (assetBundle == null)
						{
							m_DownloadingErrors[keyValue.Key] = string.Format("{0} is not a valid asset bundle.", keyValue.Key);
							keysToRemove.Add(keyValue.Key);
							continue;
						}

						Log(LogType.Info, "Downloading " + keyValue.Key + " is done at frame " + Time.frameCount);
                        // A failure while building the LoadedAssetBundle is only logged; the
                        // request is still removed, leaving neither an entry nor an error for that
                        // name.
                        try
                        {
                            m_LoadedAssetBundles[keyValue.Key] = new LoadedAssetBundle(assetBundle);
                        }
                        catch (System.Exception e)
                        {
                            Dictionary<string, string> data = new Dictionary<string, string>();
                            data["bundle"] = keyValue.Key;
                            data["exception"] = e.ToString();
                            data["stack"] = e.StackTrace;
                            RxLog.Log("failed to add loaded asset bundle", RxLog.ReportingMethod.LocalAndRemote, data);
                        }
						keysToRemove.Add(keyValue.Key);
					}
				}

				foreach(string key in keysToRemove)
				{
					UnityWebRequest www = null;
					if( m_DownloadingWebRequests.TryGetValue(key, out www) )
					{
						m_DownloadingWebRequests.Remove(key);
						www.Dispose();
					}
				}
			}

			// Update all in progress operations
			for (int i = 0; i < m_InProgressOperations.Count;)
			{
				// The index advances only when an operation stays, because RemoveAt shifts the
				// next operation into the current slot.
				if (!m_InProgressOperations[i].Update())
				{
					m_InProgressOperations.RemoveAt(i);
				}
				else
                {
					i++;
                }
			}
		}

        /// <summary>
        /// Resolves the name through the legacy remap, lower case and variant, then answers through
        /// the callback. Names outside the manifest go to Resources through an operation. A bundle
        /// that is already loaded is read synchronously and answered at once. Otherwise an
        /// operation is queued and a timed coroutine awaits it.
        /// </summary>
        public static void RequestAssetFromBundle(string assetBundleName, string assetName, OnAssetReady callback, bool asyncLoad = true)
		{
            assetBundleName = FixAssetBundleName(assetBundleName, assetName);

   			// Step markers, not a percentage, reported with any exception to show how far the
   			// request got.
   			int loadProgress = 0;
			if(assetBundleName.IsNullOrEmpty())
			{
				callback(false, 0, null, "asset bundle name is null or empty");
				return;
			}

			try
			{
			    loadProgress = 10;
                assetBundleName = assetBundleName.ToLower();
                loadProgress = 20;
                assetBundleName = RemapVariantName(assetBundleName);
                string error;

                // if the manifest name is invalid, then we should try to get it from the resources.
                loadProgress = 11;
                // Any name outside the manifest set is loaded from Resources, and that includes
                // every name requested before initialization fills the set.
                if(!m_validAssetBundles.Contains(assetBundleName))
                {
                    loadProgress = 12;
                    AssetBundleLoadAssetOperation operation = LoadAssetAsync(assetBundleName, assetName, typeof(Object), asyncLoad);
					loadProgress = 13;
                    var waitForResources = _instance.WaitForAssetBundleLoadAssetOperation(assetBundleName, assetName, operation, callback);
					loadProgress = 14;
                    _instance.StartCoroutine(waitForResources);
                    return;
                }

                // Check to see if an asset bundle exists.
                loadProgress = 1;
                // A loaded bundle answers synchronously through LoadAsset with a wait time of 0,
                // even when asyncLoad is true.
                LoadedAssetBundle assetBundle = GetLoadedAssetBundle(assetBundleName, out error);
                if (assetBundle != null)
				{
					loadProgress = 2;
					Object asset = assetBundle.m_AssetBundle.LoadAsset(assetName, typeof(Object));
					loadProgress = 3;
					if(asset != null)
					{
						callback(true, 0, asset, null);
					}
					else
					{
						callback(false, 0, null, "could not load asset from bundle");
					}
				}
				else
				{
					loadProgress = 4;
                    if (!m_validAssetBundles.Contains(assetBundleName))
                    {
                        error = "No asset bundle named: " + assetBundleName; 
                        RxLog.Warning(error, RxLog.ReportingMethod.LocalAndRemote);
                        callback(false, 0, null, error);
                    }
                    else
                    {
                        loadProgress = 5;
                        // Queues a load operation for the bundle and its dependencies; the
                        // coroutine waits for it with a timeout and delivers the result.
                        AssetBundleLoadAssetOperation operation = LoadAssetAsync(assetBundleName, assetName, typeof(Object), asyncLoad);
                        _instance.StartCoroutine(_instance.WaitForAssetBundleLoadAssetOperation(assetBundleName, assetName, operation, callback));
                    }
				}
			}
			catch(System.Exception e)
			{
                // Any exception is reported remotely with the step marker and the null-state of
                // the cache and instance, then returned through the callback as a failure with the
                // exception text appended.
                string error = "Exception Requesting Asset from Bundle";
				RxLog.Error(error, RxLog.ReportingMethod.LocalAndRemote, true, new Dictionary<string, string>{
					{"assetBundleName", assetBundleName },
					{"asset", assetName },
					{"loadProgress", loadProgress.ToString() },
					{"exception", e.Message},
                    { "variantNameCacheIsNull", (VariantNameCache == null ? "true": "false")},
                    { "instanceIsNull", (_instance == null ? "true" : "false")}
				});
				
				error += e.ToString();
				callback(false, 0, null, error);
			}
		}

        /// <summary>
        /// Maps six legacy bundle names to their atlas bundles and logs a warning each time one is
        /// used; all other names, null included, pass through unchanged. The match is exact and
        /// case-sensitive, so "Items" is not remapped.
        /// </summary>
        public static string FixAssetBundleName(string assetBundleName, string assetName)
        {
            string remappedBundleName = null;
            switch (assetBundleName)
            {
                case "items":
                    remappedBundleName = "atlas-items";
                    break;
                case "ui-store-events":
                    remappedBundleName = "atlas-store-events";
                    break;
                case "ui-store":
                    remappedBundleName = "atlas-store";
                    break;
                case "skills":
                    remappedBundleName = "atlas-skills";
                    break;
                case "temple-icons":
                    remappedBundleName = "atlas-temple-icons";
                    break;
                case "avatars":
                    remappedBundleName = "atlas-avatars";
                    break;
                default:
                    break;
            }

            if (remappedBundleName != null)
            {
                RxLog.Log(string.Format("Warning! Asset {0} has been requested from the asset bundle '{1}' but it has been moved to '{2}'", assetName, assetBundleName, remappedBundleName));
                return remappedBundleName;
            }
            return assetBundleName;
        }

		// Where we get all the dependencies and load them all.
		public static AssetBundleLoadAssetOperation LoadAssetAsync (string assetBundleName, string assetName, System.Type type, bool useAsyncAssetRequest = false)
		{
			// Normalizes the name, sends names outside the manifest to Resources, and otherwise
			// requests the bundle (adding a reference) and registers an operation with Update.
			// useAsyncAssetRequest chooses between the async and the synchronous operation class.
			Log (LogType.Info, "Loading " + assetName + " from " + assetBundleName + " bundle");
		
			AssetBundleLoadAssetOperation operation = null;		
			assetBundleName = assetBundleName.ToLower();
            assetBundleName = FixAssetBundleName(assetBundleName, assetName);
			assetBundleName = RemapVariantName (assetBundleName);

            if(!m_validAssetBundles.Contains(assetBundleName))
            {
                return LoadAssetFromResources(assetBundleName, assetName, type, useAsyncAssetRequest);
            }

			LoadAssetBundle (assetBundleName);
							
			if (useAsyncAssetRequest)
			    operation = new AssetBundleLoadAssetAsyncOperationFull(assetBundleName, assetName, type);
            else
                operation = new AssetBundleLoadAssetOperationFull(assetBundleName, assetName, type);

			m_InProgressOperations.Add (operation);

			return operation;
		}

        // This is for requesting a single asset from the resources.
		public static AssetBundleLoadAssetOperation LoadAssetFromResources(string assetBundleName, string assetName, System.Type type, bool useAsync = false)
        {
            // Only the names and type are handed to the operation; no bundle is requested and no
            // manifest is needed.
            AssetBundleLoadAssetOperation operation = null;

            if (useAsync)
                operation = new ResourcesAssetAsyncOperation(assetBundleName, assetName, type);
            else
                operation = new ResourcesAssetSyncOperation(assetBundleName, assetName, type);
                

            m_InProgressOperations.Add (operation);
            return operation;
        }

		/// <summary>
		/// Loades all the assets in a requested bundle into the cache.  note that this doesn't work with the resources
		/// at the moment.
		/// </summary>
		/// <returns>The all assets async.</returns>
		/// <param name="assetBundleName">Asset bundle name.</param>
		public static AssetBundleLoadAllAssetsOperation LoadAllAssetsAsync (string assetBundleName)
		{
			// Unlike LoadAssetAsync, it applies no legacy-name mapping and no Resources check, and
			// requests the remapped bundle directly.
			Log (LogType.Info, "Loading all Assets from " + assetBundleName + " bundle");
		
			AssetBundleLoadAllAssetsOperation operation = null;
			assetBundleName = assetBundleName.ToLower();
			assetBundleName = RemapVariantName(assetBundleName);
			LoadAssetBundle (assetBundleName);			
			operation = new AssetBundleLoadAllAssetsOperationFull (assetBundleName);					

			m_InProgressOperations.Add (operation);

			return operation;
		}

        //-------------
		private IEnumerator WaitForAssetBundleLoadAssetOperation(string assetBundleName, string assetName, AssetBundleLoadAssetOperation operation, OnAssetReady callback)
		{
			// Default to 5 secs...
			bool internetIsReachableAtstart = Application.internetReachability != NetworkReachability.NotReachable;
			
			// Allows 5 seconds when the bundle's current version is already cached or no manifest
			// exists, and 45 seconds when it still has to be downloaded. Time is summed from
			// Time.deltaTime, so it follows scaled game time.
			float secondsUntilTimeOut = 5;
			float secondsCounter = 0;

			if(m_AssetBundleManifest != null)
			{
				Hash128 assetBundlehash = m_AssetBundleManifest.GetAssetBundleHash(assetBundleName);
				if(!Caching.IsVersionCached(assetBundleName, assetBundlehash))
				{
					secondsUntilTimeOut = 45;
				}
			}

			if(operation == null)
			{
				callback(false, secondsCounter, null, "passed in a null operation, the asset was never started loading");
				yield break;
			}

			while (!operation.IsDone() && secondsCounter < secondsUntilTimeOut)
			{
				secondsCounter += Time.deltaTime;
				yield return null;
			}

			// The asset is read even after a timeout, so an operation that finished on the last
			// frame still succeeds.
			Object asset = operation.GetAsset<Object>();

			if(asset != null)
			{
				callback(true, secondsCounter, asset, null);
			}
			else
			{
				bool currentlyReachable = Application.internetReachability != NetworkReachability.NotReachable;
				string assetReadyError = "couldn't get asset";
				if(internetIsReachableAtstart || currentlyReachable)
				{
					if(secondsCounter >= secondsUntilTimeOut)
					{
						assetReadyError = "Timeout requesting asset from bundle while connected to the internet ";
						RxLog.Warning(assetReadyError, RxLog.ReportingMethod.LocalAndRemote, true, new Dictionary<string, string>{
							{"assetBundleName", assetBundleName },
							{"assetName", assetName },
							{"reachableAtStart", internetIsReachableAtstart.ToString() },
							{"reachableAtTimeout", currentlyReachable.ToString()},
							{"totalAssetBundles", m_LoadedAssetBundles.Count.ToString()},
						});
					}
				}
				callback(false, secondsCounter, null, assetReadyError);
			}

            yield break;
		}

        /// <summary>
        /// Set at initialization from the caller's tables and keyed by plain manifest bundle names;
        /// rows in bundleSizes hold a bundleSize value in megabytes, read with 0 as the default.
        /// </summary>
        private static CSVRowByKey initialDownloadBundles;
        private static CSVRowByKey bundleSizes;
    }
}
