/*
 * Plays scripted action-camera sequences for attacks. Camera adapters are registered by ident when
 * the component wakes, and playSequence builds a CameraSequence for a named attack and makes it
 * the one current sequence. Each frame, Update ticks that sequence with the frame delta and passes
 * this manager in, then clears it once it reports complete. Camera and animation events from
 * EventManager are forwarded to the current sequence while one exists. activateCamera and
 * deactivateCamera keep at most one adapter active at a time, and the static instance field points
 * at the manager that woke most recently.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActionCameraManager : MonoBehaviour
{
    /// <summary>
    /// Public list read once in Awake. Each entry's ident becomes its key in _cameras, so two
    /// entries with the same ident make Awake throw from Dictionary.Add.
    /// </summary>
    public List<ActionCameraAdapter> adaptersToLoad = new List<ActionCameraAdapter>();
    /// <summary>
    /// Lookup table filled in Awake and read by getAdapter and activateCamera. Entries are never
    /// added or removed afterwards.
    /// </summary>
    private Dictionary<string, ActionCameraAdapter> _cameras = new Dictionary<string, ActionCameraAdapter>();
    /// <summary>
    /// Adapter activated most recently and not yet deactivated, or null when none is active.
    /// </summary>
    private ActionCameraAdapter _currentCamera = null;

    /// <summary>
    /// The only sequence that is ticked and sent events. playSequence overwrites it and Update
    /// clears it on completion.
    /// </summary>
    private CameraSequence _currentSequence;

    /// <summary>
    /// Set from the CAMERA_DEBUG build config value in Start, so it stays false until this
    /// component's Start runs.
    /// </summary>
    public static bool verboseCameraDebug = false;

    /// <summary>
    /// Assigned in Awake and cleared in OnDestroy. If more than one manager is alive it points at
    /// whichever woke last, and destroying any of them sets it to null.
    /// </summary>
    static public ActionCameraManager instance = null;

    private void Awake()
    {
        instance = this;
        foreach (var adapter in adaptersToLoad)
        {
            _cameras.Add(adapter.ident, adapter);
        }
        // The two listeners added here are removed in OnDestroy, so their registration lasts
        // exactly as long as this component.
        EventManager.addListener<CameraAnimationEventFired>(OnCameraAnimationEventFired);
        EventManager.addListener<AnimationEventFired>(OnAnimationEventFired);
    }

    private void Start()
    {
        verboseCameraDebug = BuildConfig.GetBoolConfigValue("CAMERA_DEBUG");
    }

    private void OnDestroy()
    {
        instance = null;
        EventManager.removeListener<CameraAnimationEventFired>(OnCameraAnimationEventFired);
        EventManager.removeListener<AnimationEventFired>(OnAnimationEventFired);
    }

    void OnCameraAnimationEventFired(CameraAnimationEventFired evt)
    {
        // Events that arrive while no sequence is playing are dropped, not queued.
        if (_currentSequence != null)
        {
            _currentSequence.handleCameraEvent(evt);
        }
    }

    void OnAnimationEventFired(AnimationEventFired evt)
    {
        // Logging here depends on VisualScriptController's debug flag, not on verboseCameraDebug.
        if (VisualScriptController.verboseVisualScriptDebug)
        {
            RxLog.Log("OnAnimationEventFired " + _currentSequence + " " + evt.evt);
        }
        if (_currentSequence != null)
        {
            _currentSequence.handleAnimationEvent(evt);
        }
    }

    /// <summary>
    /// Returns null rather than throwing for an unknown ident, so callers must check the result.
    /// </summary>
    public ActionCameraAdapter getAdapter(string ident)
    {
        if (_cameras.ContainsKey(ident))
        {
            return _cameras[ident];
        }
        return null;
    }

    public void activateCamera(string ident)
    {
        // The old camera is deactivated before the lookup. An unknown ident therefore leaves no
        // camera active, and activating the ident that is already active deactivates it and then
        // activates it again.
        if (_currentCamera != null)
        {
            deactivateCamera();
        }
        if (_cameras.ContainsKey(ident))
        {
            _currentCamera = _cameras[ident];
            _currentCamera.activateCamera();
        }
    }

    public void deactivateCamera()
    {
        // Does nothing when no camera is active.
        if (_currentCamera != null)
        {
            _currentCamera.deactivateCamera();
            _currentCamera = null;
        }
    }

    bool _flip = false;

    public void Update()
    {
        if (_currentSequence != null)
        {
            // The manager passes itself so that sequence steps can call back into it.
            _currentSequence.tick(Time.deltaTime, this);
            // Completion is checked right after the tick. A sequence that finishes during a frame
            // is dropped in that same frame, and later events are no longer forwarded to it.
            if (_currentSequence.complete)
            {
                _currentSequence = null;
            }
        }
    }

    /// <summary>
    /// Builds a fixed list of events for sequenceName, makes it current and returns it. A sequence
    /// that is already playing is replaced before its remaining steps run, and it is no longer
    /// ticked or sent events. An unrecognised name matches no case and produces a sequence with no
    /// events, which still replaces the current one.
    /// </summary>
    public CameraSequence playSequence(RxGukey attackerID, RxGukey targetID, List<RxGukey> otherTargetsUniqueID, string sequenceName)
    {
        CameraSequence toReturn = new CameraSequence();

        // Most cases share one shape. They move the attacker, target and other targets to the
        // ActionCameraHidden layer, start a camera, change time dilation and wait for the
        // cameraFlip animation event. Then they set dilation back to 1, revert to the main camera
        // and put the characters back on the Rift layer. The cases differ in the camera name, the
        // character it is placed on and the DilateTime values.
        switch (sequenceName)
        {
            // ranged1 and ranged2 differ only in the second value of their first DilateTime, 0.333
            // versus 0.
            case "ranged1":
                toReturn.events.Add(new CameraSequenceEvent_AdjustCharacterLayer("ActionCameraHidden", attackerID, targetID, otherTargetsUniqueID));
                // The forwardFace camera is placed on the attacker.
                toReturn.events.Add(new CameraSequenceEvent_PlayCameraOnCharacter("forwardFace", attackerID));
                toReturn.events.Add(new CameraSequenceEvent_DilateTime(0.8f, 0.333f));
                toReturn.events.Add(new CameraSequenceEvent_WaitForAnimationEvent("cameraFlip"));
                toReturn.events.Add(new CameraSequenceEvent_DilateTime(1f, 0.1f));
                toReturn.events.Add(new CameraSequenceEvent_RevertToMainCam());
                toReturn.events.Add(new CameraSequenceEvent_AdjustCharacterLayer("Rift", attackerID, targetID, otherTargetsUniqueID));
                break;
            case "ranged2":
                toReturn.events.Add(new CameraSequenceEvent_AdjustCharacterLayer("ActionCameraHidden", attackerID, targetID, otherTargetsUniqueID));
                toReturn.events.Add(new CameraSequenceEvent_PlayCameraOnCharacter("forwardFace", attackerID));
                toReturn.events.Add(new CameraSequenceEvent_DilateTime(0.8f, 0f));
                toReturn.events.Add(new CameraSequenceEvent_WaitForAnimationEvent("cameraFlip"));
                toReturn.events.Add(new CameraSequenceEvent_DilateTime(1f, 0.1f));
                toReturn.events.Add(new CameraSequenceEvent_RevertToMainCam());
                toReturn.events.Add(new CameraSequenceEvent_AdjustCharacterLayer("Rift", attackerID, targetID, otherTargetsUniqueID));
                break;
            // quickmelee1 and melee1 differ only in the second value of their first DilateTime,
            // 0.3 versus 0.8.
            case "quickmelee1":
                toReturn.events.Add(new CameraSequenceEvent_AdjustCharacterLayer("ActionCameraHidden", attackerID, targetID, otherTargetsUniqueID));
                // The melee cameras are placed on the target instead of the attacker, and they
                // pass an extra true argument that no other case in this method uses.
                toReturn.events.Add(new CameraSequenceEvent_PlayCameraOnCharacter("melee", targetID, true));
                toReturn.events.Add(new CameraSequenceEvent_DilateTime(0.7f, 0.3f));
                toReturn.events.Add(new CameraSequenceEvent_WaitForAnimationEvent("cameraFlip"));
                toReturn.events.Add(new CameraSequenceEvent_DilateTime(1f, 0.1f));
                toReturn.events.Add(new CameraSequenceEvent_RevertToMainCam());
                toReturn.events.Add(new CameraSequenceEvent_AdjustCharacterLayer("Rift", attackerID, targetID, otherTargetsUniqueID));
                break;
            case "melee1":
                toReturn.events.Add(new CameraSequenceEvent_AdjustCharacterLayer("ActionCameraHidden", attackerID, targetID, otherTargetsUniqueID));
                toReturn.events.Add(new CameraSequenceEvent_PlayCameraOnCharacter("melee", targetID, true));
                toReturn.events.Add(new CameraSequenceEvent_DilateTime(0.7f, 0.8f));
                toReturn.events.Add(new CameraSequenceEvent_WaitForAnimationEvent("cameraFlip"));
                toReturn.events.Add(new CameraSequenceEvent_DilateTime(1f, 0.1f));
                toReturn.events.Add(new CameraSequenceEvent_RevertToMainCam());
                toReturn.events.Add(new CameraSequenceEvent_AdjustCharacterLayer("Rift", attackerID, targetID, otherTargetsUniqueID));
                break;
            // Each custom case uses its own camera name on the attacker. Apart from the DilateTime
            // values, the steps are the same as in the ranged cases.
            case "pistoleer_custom":
                // Demonstration of custom animations.
                toReturn.events.Add(new CameraSequenceEvent_AdjustCharacterLayer("ActionCameraHidden", attackerID, targetID, otherTargetsUniqueID));
                toReturn.events.Add(new CameraSequenceEvent_PlayCameraOnCharacter("pistoleer_3a", attackerID));
                toReturn.events.Add(new CameraSequenceEvent_DilateTime(0.7f, 0f));
                toReturn.events.Add(new CameraSequenceEvent_WaitForAnimationEvent("cameraFlip"));
                toReturn.events.Add(new CameraSequenceEvent_DilateTime(1f, 0.1f));
                toReturn.events.Add(new CameraSequenceEvent_RevertToMainCam());
                toReturn.events.Add(new CameraSequenceEvent_AdjustCharacterLayer("Rift", attackerID, targetID, otherTargetsUniqueID));
                break;
            case "monk_custom":
                // Demonstration of custom animations.
                toReturn.events.Add(new CameraSequenceEvent_AdjustCharacterLayer("ActionCameraHidden", attackerID, targetID, otherTargetsUniqueID));
                toReturn.events.Add(new CameraSequenceEvent_PlayCameraOnCharacter("monk_3a", attackerID));
                toReturn.events.Add(new CameraSequenceEvent_DilateTime(0.9f, 0f));
                toReturn.events.Add(new CameraSequenceEvent_WaitForAnimationEvent("cameraFlip"));
                toReturn.events.Add(new CameraSequenceEvent_DilateTime(1f, 0.1f));
                toReturn.events.Add(new CameraSequenceEvent_RevertToMainCam());
                toReturn.events.Add(new CameraSequenceEvent_AdjustCharacterLayer("Rift", attackerID, targetID, otherTargetsUniqueID));
                break;
            case "roland_custom":
                // Demonstration of custom animations.
                toReturn.events.Add(new CameraSequenceEvent_AdjustCharacterLayer("ActionCameraHidden", attackerID, targetID, otherTargetsUniqueID));
                toReturn.events.Add(new CameraSequenceEvent_PlayCameraOnCharacter("roland_4a", attackerID));
                toReturn.events.Add(new CameraSequenceEvent_DilateTime(0.7f, 0.8f));
                toReturn.events.Add(new CameraSequenceEvent_WaitForAnimationEvent("cameraFlip"));
                toReturn.events.Add(new CameraSequenceEvent_DilateTime(1f, 0.1f));
                toReturn.events.Add(new CameraSequenceEvent_RevertToMainCam());
                toReturn.events.Add(new CameraSequenceEvent_AdjustCharacterLayer("Rift", attackerID, targetID, otherTargetsUniqueID));
                break;
            // The tutorial cases wait for slowStart and slowEnd animation events and change
            // dilation between them. roland_tutorial has no cameraFlip wait, so slowEnd is the
            // last animation event it waits for.
            case "roland_tutorial":
                toReturn.events.Add(new CameraSequenceEvent_AdjustCharacterLayer("ActionCameraHidden", attackerID, targetID, otherTargetsUniqueID));
                toReturn.events.Add(new CameraSequenceEvent_PlayCameraOnCharacter("roland_tutorial", attackerID));

                toReturn.events.Add(new CameraSequenceEvent_WaitForAnimationEvent("slowStart"));
                toReturn.events.Add(new CameraSequenceEvent_DilateTime(0.2f, 0.1f));
                toReturn.events.Add(new CameraSequenceEvent_WaitForAnimationEvent("slowEnd"));
                // Two DilateTime steps follow slowEnd back to back, first to 0.8 and then to 1.
                toReturn.events.Add(new CameraSequenceEvent_DilateTime(0.8f, 0.4f));
                // Full speed is restored before reverting to the main camera.
                toReturn.events.Add(new CameraSequenceEvent_DilateTime(1f, 0.1f));
                toReturn.events.Add(new CameraSequenceEvent_RevertToMainCam());
                toReturn.events.Add(new CameraSequenceEvent_AdjustCharacterLayer("Rift", attackerID, targetID, otherTargetsUniqueID));
                break;
            // Same as roland_tutorial except that the first dilation is 0.4 and a cameraFlip wait
            // is added after slowEnd, before dilation returns to 1.
            case "roland_a1_tutorial":
                toReturn.events.Add(new CameraSequenceEvent_AdjustCharacterLayer("ActionCameraHidden", attackerID, targetID, otherTargetsUniqueID));
                toReturn.events.Add(new CameraSequenceEvent_PlayCameraOnCharacter("roland_a1_tutorial", attackerID));

                toReturn.events.Add(new CameraSequenceEvent_WaitForAnimationEvent("slowStart"));
                toReturn.events.Add(new CameraSequenceEvent_DilateTime(0.4f, 0.1f));
                toReturn.events.Add(new CameraSequenceEvent_WaitForAnimationEvent("slowEnd"));
                toReturn.events.Add(new CameraSequenceEvent_DilateTime(0.8f, 0.4f));
                toReturn.events.Add(new CameraSequenceEvent_WaitForAnimationEvent("cameraFlip"));
                toReturn.events.Add(new CameraSequenceEvent_DilateTime(1f, 0.1f));
                toReturn.events.Add(new CameraSequenceEvent_RevertToMainCam());
                toReturn.events.Add(new CameraSequenceEvent_AdjustCharacterLayer("Rift", attackerID, targetID, otherTargetsUniqueID));
                break;
            // After slowEnd this case dilates straight to 1, so unlike most cases it adds no
            // DilateTime(1f, 0.1f) after cameraFlip.
            case "roland_a2_tutorial":
                toReturn.events.Add(new CameraSequenceEvent_AdjustCharacterLayer("ActionCameraHidden", attackerID, targetID, otherTargetsUniqueID));
                toReturn.events.Add(new CameraSequenceEvent_PlayCameraOnCharacter("roland_a2_tutorial", attackerID));

                toReturn.events.Add(new CameraSequenceEvent_WaitForAnimationEvent("slowStart"));
                toReturn.events.Add(new CameraSequenceEvent_DilateTime(0.4f, 0.4f));
                toReturn.events.Add(new CameraSequenceEvent_WaitForAnimationEvent("slowEnd"));
                toReturn.events.Add(new CameraSequenceEvent_DilateTime(1f, 0.4f));
                toReturn.events.Add(new CameraSequenceEvent_WaitForAnimationEvent("cameraFlip"));
                toReturn.events.Add(new CameraSequenceEvent_RevertToMainCam());
                toReturn.events.Add(new CameraSequenceEvent_AdjustCharacterLayer("Rift", attackerID, targetID, otherTargetsUniqueID));
                break;
            // minotaur_tutorial has no DilateTime step at all. It only waits for cameraFlip and
            // then reverts.
            case "minotaur_tutorial":
                toReturn.events.Add(new CameraSequenceEvent_AdjustCharacterLayer("ActionCameraHidden", attackerID, targetID, otherTargetsUniqueID));
                toReturn.events.Add(new CameraSequenceEvent_PlayCameraOnCharacter("minotaur_tutorial", attackerID));

                toReturn.events.Add(new CameraSequenceEvent_WaitForAnimationEvent("cameraFlip"));
                toReturn.events.Add(new CameraSequenceEvent_RevertToMainCam());
                toReturn.events.Add(new CameraSequenceEvent_AdjustCharacterLayer("Rift", attackerID, targetID, otherTargetsUniqueID));
                break;
            // Like roland_a2_tutorial, dilation returns to 1 after slowEnd, so nothing follows
            // cameraFlip except the revert and the layer reset.
            case "minotaur_a2_tutorial":
                toReturn.events.Add(new CameraSequenceEvent_AdjustCharacterLayer("ActionCameraHidden", attackerID, targetID, otherTargetsUniqueID));
                toReturn.events.Add(new CameraSequenceEvent_PlayCameraOnCharacter("minotaur_a2_tutorial", attackerID));

                toReturn.events.Add(new CameraSequenceEvent_WaitForAnimationEvent("slowStart"));
                toReturn.events.Add(new CameraSequenceEvent_DilateTime(0.8f, 0.2f));
                toReturn.events.Add(new CameraSequenceEvent_WaitForAnimationEvent("slowEnd"));
                toReturn.events.Add(new CameraSequenceEvent_DilateTime(1f, 0.1f));
                toReturn.events.Add(new CameraSequenceEvent_WaitForAnimationEvent("cameraFlip"));
                toReturn.events.Add(new CameraSequenceEvent_RevertToMainCam());
                toReturn.events.Add(new CameraSequenceEvent_AdjustCharacterLayer("Rift", attackerID, targetID, otherTargetsUniqueID));
                break;
            // zoom starts a camera that is not placed on a character and waits a fixed 1.5 via
            // WaitForTime instead of an animation event, so its end does not depend on any
            // animation event.
            case "zoom":
                toReturn.events.Add(new CameraSequenceEvent_AdjustCharacterLayer("ActionCameraHidden", attackerID, targetID, otherTargetsUniqueID));
                toReturn.events.Add(new CameraSequenceEvent_PlayCamera("zoom"));
                toReturn.events.Add(new CameraSequenceEvent_WaitForTime(1.5f));
                toReturn.events.Add(new CameraSequenceEvent_RevertToMainCam());
                toReturn.events.Add(new CameraSequenceEvent_AdjustCharacterLayer("Rift", attackerID, targetID, otherTargetsUniqueID));
                _flip = !_flip;
                break;
            // dragon uses the same dilation values as melee1, 0.7 and 0.8, but places its camera
            // on the attacker.
            case "dragon":
                toReturn.events.Add(new CameraSequenceEvent_AdjustCharacterLayer("ActionCameraHidden", attackerID, targetID, otherTargetsUniqueID));
                toReturn.events.Add(new CameraSequenceEvent_PlayCameraOnCharacter("dragon", attackerID));
                toReturn.events.Add(new CameraSequenceEvent_DilateTime(0.7f, 0.8f));
                toReturn.events.Add(new CameraSequenceEvent_WaitForAnimationEvent("cameraFlip"));
                toReturn.events.Add(new CameraSequenceEvent_DilateTime(1f, 0.1f));
                toReturn.events.Add(new CameraSequenceEvent_RevertToMainCam());
                toReturn.events.Add(new CameraSequenceEvent_AdjustCharacterLayer("Rift", attackerID, targetID, otherTargetsUniqueID));
                break;
            // riftcaller_a3 matches dragon step for step apart from the camera name.
            case "riftcaller_a3":
                toReturn.events.Add(new CameraSequenceEvent_AdjustCharacterLayer("ActionCameraHidden", attackerID, targetID, otherTargetsUniqueID));
                toReturn.events.Add(new CameraSequenceEvent_PlayCameraOnCharacter("riftcaller_a3", attackerID));
                toReturn.events.Add(new CameraSequenceEvent_DilateTime(0.7f, 0.8f));
                toReturn.events.Add(new CameraSequenceEvent_WaitForAnimationEvent("cameraFlip"));
                toReturn.events.Add(new CameraSequenceEvent_DilateTime(1f, 0.1f));
                toReturn.events.Add(new CameraSequenceEvent_RevertToMainCam());
                toReturn.events.Add(new CameraSequenceEvent_AdjustCharacterLayer("Rift", attackerID, targetID, otherTargetsUniqueID));
                break;
            case "archer_aoe":
                toReturn.events.Add(new CameraSequenceEvent_AdjustCharacterLayer("ActionCameraHidden", attackerID, targetID, otherTargetsUniqueID));
                toReturn.events.Add(new CameraSequenceEvent_PlayCameraOnCharacter("archer_aoe", attackerID));
                // archer_aoe's first dilation uses 0.5 and 0.3.
                toReturn.events.Add(new CameraSequenceEvent_DilateTime(0.5f, 0.3f));
                toReturn.events.Add(new CameraSequenceEvent_WaitForAnimationEvent("cameraFlip"));
                toReturn.events.Add(new CameraSequenceEvent_DilateTime(1f, 0.1f));
                toReturn.events.Add(new CameraSequenceEvent_RevertToMainCam());
                toReturn.events.Add(new CameraSequenceEvent_AdjustCharacterLayer("Rift", attackerID, targetID, otherTargetsUniqueID));
                break;
            // samurai_cat_a3 has four DilateTime steps. It goes to 0.45, waits 0.3, drops to 0.01,
            // immediately goes back to 1, waits for cameraFlip and then sets 1 once more.
            case "samurai_cat_a3":
                toReturn.events.Add(new CameraSequenceEvent_AdjustCharacterLayer("ActionCameraHidden", attackerID, targetID, otherTargetsUniqueID));
                toReturn.events.Add(new CameraSequenceEvent_PlayCameraOnCharacter("samurai_cat_a3", attackerID));
                toReturn.events.Add(new CameraSequenceEvent_DilateTime(0.45f, 0.3f));
                toReturn.events.Add(new CameraSequenceEvent_WaitForTime(0.3f));
                toReturn.events.Add(new CameraSequenceEvent_DilateTime(0.01f, 0.1f));
                toReturn.events.Add(new CameraSequenceEvent_DilateTime(1f, 0.4f));
                toReturn.events.Add(new CameraSequenceEvent_WaitForAnimationEvent("cameraFlip"));
                toReturn.events.Add(new CameraSequenceEvent_DilateTime(1f, 0.1f));
                toReturn.events.Add(new CameraSequenceEvent_RevertToMainCam());
                toReturn.events.Add(new CameraSequenceEvent_AdjustCharacterLayer("Rift", attackerID, targetID, otherTargetsUniqueID));
                break;
        }

        // Reached for every name, including unrecognised ones, so any call replaces the current
        // sequence.
        _currentSequence = toReturn;
        return toReturn;
    }
}
