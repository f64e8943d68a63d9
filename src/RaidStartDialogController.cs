/*
 * Open instances are counted in a static counter that BeginScreen raises and EndScreen lowers,
 * readable through RaidStartsActive. Init supplies the task and callback, and LateUpdate advances
 * an unscaled timer each frame to drive the slider.
 */
using Assets.Scripts.Core_Library.Screen_Management;
using System;

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Loading bar shown while a raid start is requested; it completes when the raid leaves
/// PreComputing or after 5 seconds, whichever comes first.
/// </summary>
public class RaidStartDialogController : ScreenDialogController
{
    public static readonly float MAX_PROCESSING_TIME = 5f;
    public delegate void OnRaidStartComplete();
    public Slider loadingSlider;
    private RxRaidTask raidTask;
    private OnRaidStartComplete completionDelegate;

    private static int _raidStartsActive;
    public static int RaidStartsActive { get { return _raidStartsActive; } }

    private float _timeActive = 0f;

    public void Init(RxRaidTask initRaidTask, OnRaidStartComplete onComplete)
    {
        raidTask = initRaidTask;
        completionDelegate = onComplete;
    }

    public override void BeginScreen()
    {
        base.BeginScreen();
        _raidStartsActive++;
    }
    public override void EndScreen()
    {
        base.EndScreen();
        _raidStartsActive--;
    }

    void LateUpdate()
    {
        // Unscaled time keeps the timeout advancing even when the game's time scale is changed.
        _timeActive += Time.unscaledDeltaTime;
        if (_timeActive < MAX_PROCESSING_TIME && raidTask != null && raidTask.raidState == Messages.raid.RxWorldMap_RaidState.PreComputing)
        {
            // The bar shows the larger of the task's precompute progress and the elapsed share, so
            // at 2 seconds it is at least 0.4.
            loadingSlider.value = Math.Max(raidTask.GetPrecomputeProgress(), _timeActive / MAX_PROCESSING_TIME);
        }
        else
        {
            if (completionDelegate != null)
            {
                // The callback is cleared after one call and the task is dropped, so later frames
                // land here again and do nothing more.
                completionDelegate();
                completionDelegate = null;
            }
            raidTask = null;
        }
    }
}
