/*
 * Spawns one character's model under this object. setCharacter stores the character and, as a
 * coroutine the caller must run, loads its prefab from an asset bundle. BundleLoaded then
 * instantiates the model, attaches CharacterAnimationController, indexes locators, initialises
 * FXAdapters, starts persistent VFX and fires StageLoadCharacterSpawnedMessage. In the combat test
 * scene, Start instead waits for the scene to begin and loads the bundle itself.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Test_Scene;
using AssetBundles;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class CharacterSpawnController : SpawnController
{
    public bool ascended = false;
    public Character.CharacterType chartype;
    public string characterName = string.Empty;
    public int stars = 1;
    public int level = 1;
    public int order = 1;
    public int placementOrder = 1;
    public int rank = 1;
    public bool IsCombatTestScene = false;
    public Vector3 vfxScale = Vector3.one;
    public Character character;
    public CharacterAnimationController controller;
    public Team.TeamType team;
    public GameObject selectionCircle;
    public GameObject targetCircle;
    public ActionCameraManager actionCameraManager;

    float idleTimeLeft = 10.0f;

    public Dictionary<AbilityHitData.Locator, GameObject> locators = new Dictionary<AbilityHitData.Locator, GameObject>();
    public List<FXAdapter> fxAdapters = new List<FXAdapter>();

    /// <summary>
    /// Requests for locator_characterRoot are redirected to locator_vfx_root when the model has
    /// one.
    /// </summary>
    private static Dictionary<AbilityHitData.Locator, AbilityHitData.Locator> locatorOverrides;
    static CharacterSpawnController()
    {
        locatorOverrides = new Dictionary<AbilityHitData.Locator, AbilityHitData.Locator>();
        locatorOverrides.Add(AbilityHitData.Locator.locator_characterRoot, AbilityHitData.Locator.locator_vfx_root);
    }

    public GameObject getLocator(AbilityHitData.Locator loc, bool allowOverride = true)
    {
        // Trace: asking for locator_characterRoot returns the vfx_root object if it is indexed,
        // else the characterRoot object, else this spawner's own GameObject; allowOverride false
        // skips the redirect. CharacterBillboard compares against that last fallback to detect a
        // missing locator.
        if (allowOverride && locatorOverrides.ContainsKey(loc) && locators.ContainsKey(locatorOverrides[loc]))
        {
            return locators[locatorOverrides[loc]];
        }

        if (locators.ContainsKey(loc))
        {
            return locators[loc];
        }

        return gameObject;
    }


    void Awake()
    {
        // Transform.Find with a plain name looks only at direct children; both circles start
        // hidden.
        var selectionTrans = gameObject.transform.Find("SelectionCircle");
        if (selectionTrans != null)
        {
            selectionCircle = selectionTrans.gameObject;
            selectionCircle.SetActive(false);
        }
        var targetTrans = gameObject.transform.Find("TargetCircle");
        if (targetTrans != null)
        {
            targetCircle = targetTrans.gameObject;
            targetCircle.SetActive(false);
        }
        // Destroy takes effect at the end of the frame, so removing EDITORONLY children inside
        // this loop does not disturb it.
        foreach (Transform child in this.transform)
        {
            if (child.gameObject.name == "EDITORONLY")
            {
                Destroy(child.gameObject);
            }
        }

        setup();
    }
    void Start()
    {
        if (IsCombatTestScene && !characterName.IsNullOrEmpty())
        {
            StartCoroutine(TEST_SCENE_SPAWN());
        }
    }

    public IEnumerator TEST_SCENE_SPAWN()
    {
        while(!CombatTestScene.TestSceneBegan)
        {
            yield return null;
        }
        if (!characterName.IsNullOrEmpty())
        {
                yield return LoadBundle();            
        }
    }
    void OnDestroy()
    {
        if (character != null)
        {
            // Bundles named empty or "test" throw here instead of being unloaded; any other bundle
            // has its BundleParent unloaded.
            if (character.bundle == string.Empty || character.bundle == "test")
            {
                throw new UnityException("Empty character bundle exception");
            }
            AssetBundleManager.UnloadAssetBundle(character.BundleParent);
        }
    }

    public void setStunned(bool isStunned)
    {
        if (controller != null)
        {
            controller.setStunned(isStunned);
        }
    }

    public void playAnimation(string animName, float speed = 1)
    {
        // The countdown is min + Random.Range(min, max), whose int form excludes max: with min 5
        // and max 10 it is 10 to 14 seconds, or 25 to 35 for opponents after the × 2.5.
        idleTimeLeft = GameDataManager.gameDefs.GetInt("idle_time_min") + Random.Range(GameDataManager.gameDefs.GetInt("idle_time_min"), GameDataManager.gameDefs.GetInt("idle_time_max"));
        if (character != null && Character.IsSameTeam(character.teamType, Team.TeamType.Opponent))
        {
            idleTimeLeft *= 2.5f;
        }

        if (animName == "idle" || animName == "celebrate" || animName == "fidget")
        {
            speed = 1; // always play the idle animation (or celebrate) at full speed
        }

        if (controller != null)
        {
            controller.playAnimation(animName, speed);
        }
    }

    /// <summary>
    /// Nothing loads until the caller runs this coroutine; vfxScale is copied from the character
    /// first.
    /// </summary>
    public IEnumerator setCharacter(Character character)
    {
        this.character = character;
        vfxScale = character.vfxScale;
        yield return LoadBundle();
    }

    public bool checkIdle()
    {
        // Counts down by Time.deltaTime on each call; after firing it restarts at 5 seconds until
        // playAnimation draws a new value.
        idleTimeLeft -= Time.deltaTime;
        if (idleTimeLeft <= 0)
        {
            idleTimeLeft = 5.0f;
            return true;
        }

        return false;
    }

    IEnumerator LoadBundle()
    {
        // Throws for an empty bundle outside the test scene and for a bundle named "test"
        // anywhere; otherwise it polls the async load each frame.
        if ((!IsCombatTestScene && character.bundle.IsNullOrEmpty()) || character.bundle == "test")
        {
            throw new UnityException("Empty character bundle exception");
        }
        AssetBundleLoadAssetOperation loadOperation = AssetBundleManager.LoadAssetAsync(character.BundleParent, character.bundle, typeof(GameObject), true);
        while (!loadOperation.IsDone())
        {
            yield return null;
        }
        BundleLoaded(loadOperation.GetAsset<GameObject>());
    }

    protected void BundleLoaded(UnityEngine.Object asset)
    {
        if (asset == null)
        {
            RxLog.Error("Bad bundle listed in character", RxLog.ReportingMethod.LocalAndRemote, new Dictionary<string, string> { { "character", character.xmlName }, { "bundle", character.bundle } });
        }

        // Both collections are cleared first, because locators.Add throws on a key that a previous
        // load would leave behind.
        locators.Clear();
        fxAdapters.Clear();

        // Load character asset into spawner
        GameObject hero = (GameObject)UnityEngine.GameObject.Instantiate(asset);
        hero.transform.parent = this.transform;
        hero.transform.localPosition = Vector3.zero;
        hero.transform.rotation = this.transform.rotation;

        // AddComponent runs the controller's Awake at once on an active model, so the Animator and
        // matLinks are found before setCharacter checks for an Animator.
        CharacterAnimationController ca = hero.AddComponent<CharacterAnimationController>();
        ca.setCharacter(character);
        ca.setCircles(selectionCircle, targetCircle);
        controller = ca;
        findLocators(hero.transform);

        var adapters = hero.GetComponents<FXAdapter>();

        foreach (var adapter in adapters)
        {
            fxAdapters.Add(adapter);
            adapter.init(this);
        }

        this.transform.localScale = new Vector3(character.visualScale, character.visualScale, character.visualScale);

        // A character already at 0 hp or below spawns with its circles hidden and its model
        // deactivated.
        if (character.hp <= 0)
        {
            // if dead when we spawn, turn off selection/target circle and do whatever we do to kill it
            controller.highlight(false);
            controller.setTargetted(false);
            controller.setKilled(true);
        }

        LoadPersistentVFX();
        EventManager.fire(new StageLoadCharacterSpawnedMessage(this));

        // Any character whose xmlName contains "b_hydra" ends up with the whole spawner inactive.
        if(character.xmlName.Contains("b_hydra"))
        {
            this.NullSafeSetActive(false);
        }
    }

    private void LoadPersistentVFX()
    {
        // Each entry is built by EffectSequence_VFX.factoryFromData, begun and fired at once,
        // tracked in activePersistentVFX, and its vfx moved to the "Rift" layer.
        if (character != null && character.persistentVFXData.Count > 0)
        {
            foreach(var pvfx in character.persistentVFXData)
            {
                var sequence = (EffectSequence_VFX_Standard)EffectSequence_VFX.factoryFromData(character.uniqueID, character.uniqueID, pvfx);
                sequence.begin(VisualScriptController.instance);
                sequence.fire(VisualScriptController.instance);
                character.activePersistentVFX.Add(sequence);
                if (sequence.vfx != null)
                    HeroViewer.SetLayerRecursively(sequence.vfx.transform, LayerMask.NameToLayer("Rift"));
            }
        }
    }

    private void findLocators(Transform t)
    {
        // Walks depth first over the whole model, including its root; two transforms with the same
        // locator name make Add throw.
        if (AbilityHitData.stringToLocator.ContainsKey(t.name))
        {
            locators.Add(AbilityHitData.stringToLocator[t.name], t.gameObject);
        }
        int childCount = t.childCount;
        for (int i = 0; i < childCount; i++)
        {
            findLocators(t.GetChild(i));
        }
    }
}

public static class ExtensionMethods
{
    /// <summary>
    /// A depth-first search that skips self and returns the first match or null. With children A
    /// (holding a "meshes" child) and B named "meshes", A's child is returned.
    /// </summary>
    public static Transform FindInChildren(this Transform self, string name)
    {
        var childCount = self.childCount;
        for (int i = 0; i < childCount; i++)
        {
            var child = self.GetChild(i);
            if (child.name == name)
            {
                return child;
            }
            else
            {
                var r = child.FindInChildren(name);
                if (r != null)
                {
                    return r;
                }
            }
        }
        return null;
    }

    public static GameObject FindInChildren(this GameObject self, string name)
    {
        var transform = self.transform;
        var found = FindInChildren(transform, name);
        return found == null ? null : found.gameObject;
    }
}
