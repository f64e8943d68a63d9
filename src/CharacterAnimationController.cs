/*
 * Controls one instantiated character model: it plays Animator states, relays animation events to
 * EventManager, swaps or edits materials on the model's renderers, toggles the selection and
 * target circles, and moves the model along local z in a run coroutine. CharacterSpawnController
 * adds it with AddComponent and then calls setCharacter and setCircles. Awake records every
 * material slot under the "meshes" child in matLinks, so the change methods reach every slot and
 * revertMaterial can restore the original material and shader.
 */
using Assets.Scripts.Game;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharacterAnimationController : MonoBehaviour
{
    public Character character;
    /// <summary>
    /// The selection and target circles are handed in by setCircles; either may be null, so
    /// highlight and setTargetted check before toggling.
    /// </summary>
    GameObject selectionCircle;
    GameObject targetCircle;
    Ability activeAbility;
    float indicatorTime = 0;
    Animator _animator;
    /// <summary>
    /// One material slot of one renderer, with the material and shader it had when Awake ran.
    /// </summary>
    protected class GameObjectMaterialLink
    {
        public GameObject gameObject;
        public Material material;
        public Shader shader;
        public int materialIndex;
        public Renderer materialRenderer;
    }

    protected List<GameObjectMaterialLink> matLinks = new List<GameObjectMaterialLink>();

    public bool sequencePlaying;

    public Dictionary<string, List<EffectSequence_VFX_Standard>> animationVFX = new Dictionary<string, List<EffectSequence_VFX_Standard>>();

    /// <summary>
    /// Both spellings lead to the same handler, so an animation event naming either method reaches
    /// it.
    /// </summary>
    public void AnimEvent(AnimationEvent evt)
    {
        animEvent(evt);
    }

    public void animEvent(AnimationEvent evt)
    {
        if (character == null) return;
        EventManager.fire(new AnimationEventFired(character.uniqueID, evt.stringParameter));
        // The "animComplete" event resets the Animator speed that playAnimation may have changed.
        if (evt.stringParameter == "animComplete")
        {
            _animator.speed = 1f;
        }
    }

    public void setStunned(bool isStunned)
    {
        if (_animator != null)
        {
            _animator.SetBool("stunned", isStunned);
        }
    }

    public void playAnimation(string animName, float speed = 1f)
    {
        if (VisualScriptController.verboseVisualScriptDebug)
        {
            RxLog.Log("PlayAnim " + animName + " on " + character.xmlName);
        }
        if (_animator != null)
        {
            // The speed stays on the Animator for later states until another playAnimation call or
            // an "animComplete" event resets it.
            _animator.speed = speed;
            _animator.Play(animName);
        }
    }

    /// <summary>
    /// Renderer.materials hands back a copy of the array, so each slot is written into that copy
    /// and the whole array assigned back. The saved shader is reapplied because changeShader edits
    /// the shader on the slot's material object, which can be the one saved in the link.
    /// </summary>
    public void revertMaterial()
    {
        foreach(var matLink in matLinks)
        {
            var mats = matLink.materialRenderer.materials;
            mats[matLink.materialIndex] = matLink.material;
            mats[matLink.materialIndex].shader = matLink.shader;
            matLink.materialRenderer.materials = mats;
        }
    }

    public void changeMaterial(string matName)
    {
        // The one loaded material goes into every slot; the originals stay in matLinks for
        // revertMaterial.
        var mat = Resources.Load<Material>(matName);
        foreach (var matLink in matLinks)
        {
            var mats = matLink.materialRenderer.materials;
            mats[matLink.materialIndex] = mat;
            matLink.materialRenderer.materials = mats;
        }
    }

    public Shader changeShader(string shaderName)
    {
        // Unlike changeMaterial, this sets the shader on each slot's current material without
        // reassigning the array, and returns the loaded shader to the caller.
        var shader = Resources.Load<Shader>(shaderName);
        foreach (var matLink in matLinks)
        {
            matLink.materialRenderer.materials[matLink.materialIndex].shader = shader;
        }
        return shader;
    }

    public void changeMaterialValue(string name, float value)
    {
        foreach (var matLink in matLinks)
        {
            matLink.materialRenderer.materials[matLink.materialIndex].SetFloat(name, value);
        }
    }

    public void changeSortingOrder(int sortingOrder)
    {
        foreach (var matLink in matLinks)
        {
            matLink.materialRenderer.sortingOrder = sortingOrder;
        }
    }

    void Awake()
    {
        _animator = GetComponent<Animator>();

        // Get mesh link
        var meshRoot = gameObject.FindInChildren("meshes");
        // FindInChildren searches the whole hierarchy depth first for "meshes"; only its direct
        // children are scanned, and only the renderers on those children themselves.
        if (meshRoot != null)
        {
            for (var i = 0; i < meshRoot.transform.childCount; i++)
            {
                var child = meshRoot.transform.GetChild(i);

                var renderers = child.GetComponents<Renderer>();
                foreach (var renderer in renderers)
                {
                    // Each material slot becomes one link, so a child whose renderer has three
                    // materials adds links with indices 0, 1 and 2.
                    for (var j = 0; j < renderer.materials.Length; j++)
                    {
                        if (renderer != null)
                        {
                            var link = new GameObjectMaterialLink();
                            link.gameObject = child.gameObject;
                            link.materialRenderer = renderer;
                            link.materialIndex = j;
                            link.material = link.materialRenderer.materials[j];
                            link.shader = link.material.shader;
                            matLinks.Add(link);
                        }
                    }
                }
            }
        }

    }

    public void setCircles(GameObject selectionCircle, GameObject targetCircle)
    {
        this.selectionCircle = selectionCircle;
        this.targetCircle = targetCircle;
    }

    public void setCharacter(Character c)
    {
        character = c;
        // A missing Animator is reported only for characters that are none of these four hero
        // kinds.
        if (_animator == null && !(c.isEvoHero || c.isSkillHero || c.isXpHero || c.isRankHero))
        {
            RxLog.Error("couldn't find an animator component for ", RxLog.ReportingMethod.LocalAndRemote, new Dictionary<string, string> { { "hero", c.xmlName } });
        }
    }

    public void despawn()
    {
        character = null;
    }

    public void doRun(float distance, float time, float initialZOffset = 0)
    {
        // StartCoroutine fails on an inactive GameObject, so the run is skipped while the object
        // is inactive.
        if (gameObject.activeSelf)
        {
            StartCoroutine(runCycle(distance, time, initialZOffset));
        }
    }

    /// <summary>
    /// Moves the model linearly along local z: with distance 4 and time 2 it is 1 unit ahead after
    /// 0.5 seconds. The initial offset is applied before basePos is taken, so the end point is
    /// start plus offset plus distance. A time of 0 or less skips the loop and jumps straight to
    /// the end in "idle".
    /// </summary>
    IEnumerator runCycle(float distance, float time, float initialZOffset)
    {
        if (initialZOffset != 0)
        {
            transform.localPosition = transform.localPosition + new Vector3(0, 0, initialZOffset);
        }

        Vector3 basePos = transform.localPosition;
        float baseTime = Time.time;
        
        while (Time.time - baseTime < time)
        {
            playAnimation("run");
            transform.localPosition = basePos + new Vector3(0, 0, distance * ((Time.time - baseTime) / time));
            yield return new WaitForEndOfFrame();
        }

        playAnimation("idle");
        transform.localPosition = basePos + new Vector3(0, 0, distance);
    }

    public void setTargetted(bool isTargetted)
    {
        if (targetCircle != null)
        {
            targetCircle.SetActive(isTargetted);
        }
    }

    /// <summary>
    /// Only affects characters already marked dead; living ones keep their active state.
    /// </summary>
    public void showIfDead(bool show)
    {
        if (character == null)
            return;

        if (character.dead)
            gameObject.SetActive(show);
    }

    public void highlight(bool isHighlighted)
    {
        if (selectionCircle != null)
        {
            selectionCircle.SetActive(isHighlighted);
        }
    }

    public void setKilled(bool killed)
    {
        if (MissionInstance.verboseAttackDebug)
        {
            RxLog.Log("setKilled " + killed + " " + character.localizedName);
        }

        gameObject.SetActive(!killed);
        if (!killed)
        {
            // Clears a leftover stun pose when a fighter comes back to life.
            setStunned(false);
        }
    }
    /// <summary>
    /// Decrements indicatorTime by delta and clamps it at 0.
    /// </summary>
    public void update(float delta)
    {
        if (indicatorTime > 0)
        {
            indicatorTime -= delta;
            if (indicatorTime <= 0)
            {
                indicatorTime = 0;
            }
        }
    }
}
