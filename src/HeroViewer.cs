/*
 * Loads a hero's model from an asset bundle and places it under this UI object. The user can spin
 * it by dragging and trigger animations with their visual effects. SetHero decides whether to
 * reload; a reload tears down the current model through CleanUp and starts the LoadAsync
 * coroutine. LoadAsync instantiates the asset, attaches a CharacterAnimationController, caches
 * named locator transforms and spawns persistent effects. Effects are requested asynchronously
 * through CreateVFX and positioned by AttachVFX relative to the model or a locator.
 * _charController, _loadedHeroXMLName and loadedHero describe the model on screen, while
 * _loadingBundle and _loadingFromAssetBundle track a load still waiting on its bundle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using AssetBundles;
using UnityEngine.EventSystems;
using BasicUI;

/* Instantiates a playable interactable FBX of a hero for view inside the Barracks screen. */

public class HeroViewer : MonoBehaviour, IDragHandler
{
    [SerializeField]
    private Image _background = null;
    [SerializeField]
    private BasicWaitingSpinner _waitingSpinner = null;

    private bool _loadingFromAssetBundle;
    private string _loadingBundle;
    /// <summary>
    /// Maps locator values to transforms found by name in the loaded model; rebuilt on each load
    /// and read through GetLocator.
    /// </summary>
    private Dictionary<AbilityHitData.Locator, GameObject> _locators = new Dictionary<AbilityHitData.Locator, GameObject>();

    public Character loadedHero { get; protected set; }

    private CharacterAnimationController _charController;
    /// <summary>
    /// Compared with the incoming hero's xmlName in SetHero to skip reloading the same hero; null
    /// while nothing is loaded.
    /// </summary>
    private string _loadedHeroXMLName;
    public bool IsLoadingHero
    {
        get { return _loadingFromAssetBundle; }
    }

    [SerializeField]
    private Vector3 _characterRootOffset = new Vector3(0f, -150f, -250f);
	private float _horizontalRotationSensitivity = 1f;
    [SerializeField]
    private Vector3 _characterScale = new Vector3(100f, 100f, 100f);
    [SerializeField]
    private Quaternion _initialRotation = new Quaternion(0f, 180f, 0f, 0f);
    [SerializeField]
    private bool _playCelebrateOnLoad = true;

    public delegate void HeroViewerClicked();
    public HeroViewerClicked onHeroViewClicked = null;

    private delegate void OnVFXCreated(GameObject vfxObject);

    private Vector2 lastDragPosition;
    /// <summary>
    /// Sentinel meaning no drag has been seen yet; OnDrag replaces it with the first pointer
    /// position.
    /// </summary>
    private readonly Vector2 BAD_DRAG_POSITION = new Vector2(-1000f, -1000f);

    /// <summary>
    /// A missing model, a null hero or a different xmlName clears the current model and loads
    /// again. The same hero already shown on an active viewer only replays the celebrate animation
    /// when that option is on. The new bundle name is passed to CleanUp so a bundle shared by the
    /// old and new hero stays loaded. For a null hero LoadAsync does nothing, leaving the viewer
    /// empty.
    /// </summary>
    public void SetHero(Character hero)
    {
        string loadedName = hero == null ? null : hero.xmlName;
        string newBundle = hero == null ? null : hero.BundleParent;
        if (_charController == null || _loadedHeroXMLName != loadedName)
        {
            CleanUp(newBundle);
            StartCoroutine(LoadAsync(hero));
        }
        else if (hero != null && isActiveAndEnabled && _loadedHeroXMLName == hero.xmlName)
        {
			if (this._playCelebrateOnLoad)
			{
				this.PlayCelebrate();
			}
        }
    }

    void Awake()
    {
        this.lastDragPosition = this.BAD_DRAG_POSITION;

        this._waitingSpinner.NullSafeSetActive(false);
        // A hero already assigned when Awake runs is cleared and passed back through SetHero so it
        // is loaded fresh.
        if (loadedHero != null)
        {
            var heroToLoad = loadedHero;
            loadedHero = null;
            SetHero(heroToLoad);
        }
    }

    void OnDisable()
    {
        this._waitingSpinner.NullSafeSetActive(false);
        // Stopping coroutines abandons any LoadAsync in progress, so the bundle it was waiting on
        // is unloaded here and the loading flag reset.
        StopAllCoroutines();
        if (_loadingBundle != null)
        {
            AssetBundleManager.UnloadAssetBundle(_loadingBundle);
            _loadingBundle = null;
        }
        _loadingFromAssetBundle = false;
    }

    private void OnDestroy()
    {
        // Only a loaded model is torn down here, and its hero's bundle is unloaded with it.
        if (_charController.NonNull() && _charController.gameObject.NonNull())
        {
            DestroyImmediate(_charController.gameObject);
            if (loadedHero.NonNull())
            {
                AssetBundleManager.UnloadAssetBundle(loadedHero.BundleParent);
            }
        }
    }

    public void OnHeroViewerClicked()
    {
        PlayAnimation("fidget");

        if (onHeroViewClicked != null) 
        {
            onHeroViewClicked();
        }
    }

    public void setPlayOnCelebrate(bool playOnCelebrate)
    {
        this._playCelebrateOnLoad = playOnCelebrate;
    }

    public void PlayCelebrate()
    {
        PlayAnimation("celebrate");
    }

    void PlayAnimation(string animationName) {
        if (_charController.NonNull()) 
        {
            _charController.playAnimation(animationName, 1f);
            // Effects for an animation are built once and cached in animationVFX; later plays
            // refire the cached list.
            if (_charController.animationVFX.ContainsKey(animationName))
            {
                foreach (var vfx in _charController.animationVFX[animationName])
                {
                    StartCoroutine(FireAnimationVFX(vfx));
                }
            }
            else
            {
                var character = _charController.character;
                if (character.animationDataByName.ContainsKey(animationName)) 
                {
                    var animData = character.animationDataByName[animationName];
                    if (animData.AnimationFX != null)
                    {
                        // On the first play each effect entry in the animation data becomes an
                        // effect whose object is requested asynchronously and fired once it
                        // arrives, so effects show only as their assets load.
                        List<EffectSequence_VFX_Standard> vfxList = new List<EffectSequence_VFX_Standard>();
                        foreach (CharacterXML.AnimationEventFXList eventFX in animData.AnimationFX)
                        {
                            if (eventFX.FXList == null)
                            {
                                continue;
                            }
            
                            foreach (var vfxData in eventFX.FXList)
                            {
                                var vfx = (EffectSequence_VFX_Standard)EffectSequence_VFX.factoryFromData(character.uniqueID, character.uniqueID, vfxData);
                                CreateVFX(vfx, delegate (GameObject vfxObject)
                                {
                                    if (vfxObject != null)
                                    {
                                        AttachVFX(vfx, vfxObject);
                                        StartCoroutine(FireAnimationVFX(vfx));
                                    }
                                });
                                vfxList.Add(vfx);
                            }
                        }
                        // The list is cached at once, before the assets arrive; FireAnimationVFX
                        // skips any entry whose object has not been created yet.
                        _charController.animationVFX[animationName] = vfxList;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Waits the effect's delay, shows it for its duration, or for 2 seconds when the duration is
    /// zero or less, then hides it. Nothing happens if the effect object does not exist.
    /// </summary>
    private IEnumerator FireAnimationVFX(EffectSequence_VFX_Standard vfx)
    {
        if (vfx.vfx != null)
        {
            if (vfx.vfxData.delay > 0f)
            {
                yield return new WaitForSeconds(vfx.vfxData.delay);
            }

            vfx.vfx.SetActive(true);
            if (vfx.vfxData.duration > 0)
            {
                yield return new WaitForSeconds(vfx.vfxData.duration);
            }
            else
            {
                yield return new WaitForSeconds(2f);
            }
            vfx.vfx.SetActive(false);
        }
    }

    /// <summary>
    /// Stops pending coroutines and destroys the persistent effects, the animation effects and the
    /// model. It unloads the old hero's bundle unless newBundle names the same one. The state
    /// fields are reset even when no model existed.
    /// </summary>
    void CleanUp(string newBundle)
    {
        StopAllCoroutines();

        if (_charController.NonNull()) 
        {
            foreach (var item in _charController.character.activePersistentVFX)
            {
                var standard = item;
                if (standard != null && standard.vfx != null)
                {
                    DestroyImmediate(standard.vfx);
                }
            }
            _charController.character.activePersistentVFX.Clear();
            foreach (var vfxList in _charController.animationVFX.Values)
            {
                foreach (var vfx in vfxList)
                {
                    if (vfx.vfx != null)
                    {
                        DestroyImmediate(vfx.vfx);
                    }
                }
            }
            DestroyImmediate(_charController.gameObject);
            if (loadedHero != null)
            {
                if (newBundle == null || newBundle != loadedHero.BundleParent)
                {
                    AssetBundleManager.UnloadAssetBundle(loadedHero.BundleParent);
                }
                loadedHero = null;
            }
        }

        _charController = null;
        _loadedHeroXMLName = null;

        this._waitingSpinner.NullSafeSetActive(false);
    }

    IEnumerator LoadAsync(Character hero)
    {
        if (hero != null)
        {
            this._waitingSpinner.NullSafeSetActive(true);

            _loadingFromAssetBundle = true;
            _loadingBundle = hero.BundleParent;
            var loadOperation = AssetBundleManager.LoadAssetAsync(hero.BundleParent, hero.bundle, typeof(GameObject), true);
            // A null operation ends the wait at once and leads to no model being created.
            while (loadOperation != null && !loadOperation.IsDone())
            {
                yield return null;
            }
            // Cleared once loading finishes so OnDisable no longer unloads this bundle.
            _loadingBundle = null;

            //If instance was disabled by a second request, we want to abandon the instantiate
            if (isActiveAndEnabled)
            {
                // Per-hero tuning from hero data: a vertical offset added to _characterRootOffset
                // and a factor on _characterScale, so a heroViewerScale of 1.2 turns the default
                // 100 into 120.
                float offsetY = GameDataManager.heroData[hero.baseXMLName].GetFloatWithDefault("heroViewerOffsetY", 0f);
                float scaleAdjustment = GameDataManager.heroData[hero.baseXMLName].GetFloatWithDefault("heroViewerScale", 1f);
                var asset = loadOperation != null ? loadOperation.GetAsset<GameObject>() : null;
                // If the asset is missing nothing is created, _charController stays null, and the
                // next SetHero call loads again.
                if (asset != null)
                {
                    var charObj = Instantiate(asset);
                    charObj.transform.SetParent(this.transform);
                    charObj.transform.position = _background.NonNull() ? _background.transform.position : this.transform.position;
                    charObj.transform.localPosition = _characterRootOffset + new Vector3(0f, offsetY, 0f);
                    charObj.transform.localScale = _characterScale * scaleAdjustment;
                    charObj.transform.rotation = _initialRotation;

                    _charController = charObj.AddComponent<CharacterAnimationController>();
                    _charController.setCharacter(hero);
                    // The model takes this viewer's layer, and AttachVFX later gives each effect
                    // the model's layer too.
                    SetLayerRecursively(_charController.transform, gameObject.layer);
                    _locators.Clear();
                    // Locators are cached before persistent effects are created because AttachVFX
                    // looks them up.
                    CacheLocators(_charController.transform);
                    LoadPersistentVFX(_charController);

                    // The name is recorded only after a successful instantiate, so SetHero treats
                    // a failed load as not loaded.
                    _loadedHeroXMLName = hero.xmlName;
                    loadedHero = hero;

                    if (this._playCelebrateOnLoad)
                    {
                        this.PlayCelebrate();
                    }
                }
                yield return null;
            }
            else
            {
                //Oops, abandoned mission after already starting to load, so we need to clean this up
                AssetBundleManager.UnloadAssetBundle(hero.BundleParent);
            }

            _loadingFromAssetBundle = false;
            this._waitingSpinner.NullSafeSetActive(false);
        }
    }

    /// <summary>
    /// Persistent effects are added to activePersistentVFX right away so CleanUp can destroy them;
    /// each becomes active as soon as its asset is instantiated.
    /// </summary>
    private void LoadPersistentVFX(CharacterAnimationController cac)
    {
        if (cac != null && cac.character.persistentVFXData.Count > 0)
        {
            //build list of persistent vfx for this character
            foreach (var vfxData in cac.character.persistentVFXData)
            {
                var vfx = (EffectSequence_VFX_Standard)EffectSequence_VFX.factoryFromData(cac.character.uniqueID, cac.character.uniqueID, vfxData);
                CreateVFX(vfx, delegate (GameObject vfxObject)
                {
                    if (vfxObject != null)
                    {
                        AttachVFX(vfx, vfxObject);
                        vfxObject.SetActive(true);
                    }
                });
                cac.character.activePersistentVFX.Add(vfx);
            }
        }
    }

    /// <summary>
    /// Walks the model depth first and records each transform whose name is a known locator;
    /// Dictionary.Add throws if two transforms map to the same locator.
    /// </summary>
    private void CacheLocators(Transform t)
    {
        if (AbilityHitData.stringToLocator.ContainsKey(t.name))
        {
            _locators.Add(AbilityHitData.stringToLocator[t.name], t.gameObject);
        }

        int count = t.childCount;
        for (int i = 0; i < count; ++i)
        {
            CacheLocators(t.GetChild(i));
        }
    }

    public GameObject GetLocator(AbilityHitData.Locator l)
    {
        if (_locators.ContainsKey(l))
        {
            return _locators[l];
        }

        // Unknown locators fall back to the viewer's own object, so such effects attach at the
        // viewer.
        return this.gameObject;
    }

    /// <summary>
    /// The effect name is split on backslashes: the second segment names the bundle, so "x\y\z"
    /// gives bundle "y", and SafeGetLastValue supplies the asset name. A path with fewer than two
    /// segments makes the index throw, which is caught and reported as a warning.
    /// </summary>
    private void CreateVFX(EffectSequence_VFX_Standard vfx, OnVFXCreated callback)
    {
        string path = vfx.vfxData.name;
        var owner = _charController;
        string[] pathSplit = path.Split('\\');

        string bundleName = null;
        string assetName = null;
        try
        {
            bundleName = pathSplit[1];
            assetName = pathSplit.SafeGetLastValue();
        }
        catch (System.Exception)
        {
            bundleName = null;
            assetName = null;
        }

        if (bundleName != null && assetName != null)
        {
            AssetBundleManager.RequestAssetFromBundle(
                bundleName,
                assetName,
                delegate (bool success, float secondsSinceRequest, Object asset, string error)
                {
                    // owner captures the controller at request time; if another hero has been
                    // loaded or the viewer cleared since, the asset is not instantiated and the
                    // callback does not run.
                    if (success && owner != null && owner == _charController)
                    {
                        GameObject vfxObj = Instantiate(asset as GameObject);
                        vfx.vfx = vfxObj;
                        if (callback != null)
                        {
                            callback(vfxObj);
                        }
                    }
                },
                true);
        }
        else
        {
            RxLog.Warning(
                "Unable to resolve asset bundle and asset name from vfx path: ", 
                RxLog.ReportingMethod.LocalAndRemote,
                false,
                new Dictionary<string, string> { {"vfxPath", path}});
        }
    }

    private void AttachVFX(EffectSequence_VFX_Standard vfx, GameObject vfxObj)
    {
        // Effects are parented to the model's parent with the model's scale, so they sit beside
        // the model unless a locator mode reparents them.
        vfxObj.transform.SetParent(_charController.transform.parent);
        vfxObj.transform.localScale = _charController.transform.localScale;
        SetLayerRecursively(vfxObj.transform, _charController.gameObject.layer);

        // World-point effects ignore locators and sit at the model's position plus the spawn
        // offset.
        if (vfx.vfxData.spawnWorldPoint != WorldPointSpawnController.WorldPointTargetType.None)
        {
            vfxObj.transform.position = _charController.transform.position + vfx.vfxData.spawnOffset;
        }
        else
        {
            var spawnLocatorObj = GetLocator(vfx.vfxData.spawnLocator);
            if (spawnLocatorObj == null)
            {
                if (VisualScriptController.verboseVisualScriptDebug)
                {
                    RxLog.Error("ERROR: failed to find spawn locator " + vfx.vfxData.spawnLocator, RxLog.ReportingMethod.LocalOnly, true, null);
                }
            }
            else
            {
                // FullOrient and Full parent the effect to the locator with the offset in its
                // local space, and FullOrient also copies the locator's rotation. OrientationOnly
                // and the default set a world position once without parenting, and OrientationOnly
                // also copies the rotation.
                switch (vfx.vfxData.orientation)
                {
                    case VFXDataBlock.Orientation.FullOrient:
                        vfxObj.transform.SetParent(spawnLocatorObj.transform);
                        vfxObj.transform.localPosition = vfx.vfxData.spawnOffset;
                        vfxObj.transform.rotation = spawnLocatorObj.transform.rotation;
                        break;
                    case VFXDataBlock.Orientation.Full:
                        vfxObj.transform.SetParent(spawnLocatorObj.transform);
                        vfxObj.transform.localPosition = vfx.vfxData.spawnOffset;
                        break;
                    case VFXDataBlock.Orientation.OrientationOnly:
                        vfxObj.transform.position = spawnLocatorObj.transform.position + vfx.vfxData.spawnOffset;
                        vfxObj.transform.rotation = spawnLocatorObj.transform.rotation;
                        break;
                    default:
                        vfxObj.transform.position = spawnLocatorObj.transform.position + vfx.vfxData.spawnOffset;
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Children are set before the root, so the whole hierarchy ends on the given layer.
    /// </summary>
    public static void SetLayerRecursively(Transform root, int layer)
    {
        foreach (Transform t in root)
        {
            SetLayerRecursively(t, layer);
        }
        root.gameObject.layer = layer;
    }

    public void OnDrag(PointerEventData pointerData)
    {
        if (this._charController != null && pointerData != null)
        {
            // The first drag after Awake starts from its own position, giving an offset of zero.
            if (this.lastDragPosition == this.BAD_DRAG_POSITION)
            {
                this.lastDragPosition = pointerData.position;
            }
            // Dragging left by 10 pixels gives an offset of 10 and, with sensitivity 1, a 10
            // degree turn around the model's Y axis.
            var offset = this.lastDragPosition.x - pointerData.position.x;
            this.lastDragPosition = pointerData.position;
            this._charController.transform.Rotate(0f, this._horizontalRotationSensitivity * offset, 0f);
		}
    }
}
