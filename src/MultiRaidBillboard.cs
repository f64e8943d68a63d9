/*
 * Aggregates several rift regions with raid tasks into one billboard showing a combined completion
 * count, average progress and an edge-clamped airship overlay. Regions enter through AddRegion.
 * Every TICK_FRAME_DELAY frames, InternalUpdate calls SetView through SyncBillboard, which
 * refreshes the view and drops regions whose raid task has gone. The overlay is repositioned every
 * frame while any region remains.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;


using TMPro;
using Messages.raid;

public class MultiRaidBillboard : RiftRegionBillboard
{
    /// <summary>
    /// Holds only regions that had a raid task when added; SetView prunes any whose task later
    /// becomes null.
    /// </summary>
    protected List<BaseRiftRegion> _regions = new List<BaseRiftRegion>();

    /// <summary>
    /// Ignores regions without a raid task and regions already in the list, so repeated calls never
    /// duplicate an entry.
    /// </summary>
    public void AddRegion(BaseRiftRegion region) {
        if (region.raidTask != null && !_regions.Contains(region)) {
            _regions.Add(region);
        }
    }

    protected override void InternalUpdate()
    {
        // frameCounter is reset to 0 and then incremented, so a tick fires every TICK_FRAME_DELAY
        // frames. With a delay of 10, the counter runs from 1 to 10 between ticks.
        bool shouldTick = (frameCounter >= TICK_FRAME_DELAY);
        if (_regions.Count > 0)
        {
            if (shouldTick)
            {
                SyncBillboard();
                statusText.NullSafeSetActive(ClientAccountData.LocalPlayer.questManager.IntroTutorialsCompleted());
            }
            SyncAirshipOverlay();
        }
        // Festival indicators refresh on each tick even when no regions are left.
        if (shouldTick)
        {
            UpdateFestivalIndicators();
            frameCounter = 0;
        }
        frameCounter++;
    }

    protected override void SyncBillboard() {
        if (_regions.Count > 0)
        {
            SetView();
        }
    }

    protected override void SetView()
    {
        float progress = 0f;
        int numComplete = 0;
        // Removal is deferred to a second pass so the indexed loop never skips entries as the list
        // shrinks.
        List<BaseRiftRegion> regionsToRemove = new List<BaseRiftRegion>();
        for (int i = 0; i < _regions.Count; i++)
        {
            if (_regions[i].raidTask != null)
            {
                if (_regions[i].raidTask.IsComplete())
                {
                    // A completed raid counts as full progress, 1, whatever GetRaidProgress would
                    // report.
                    progress += 1f;
                    numComplete++;
                } else {
                    progress += _regions[i].raidTask.GetRaidProgress();
                }
            }
            else
            {
                regionsToRemove.Add(_regions[i]);
            }
        }

        for (int i = 0; i < regionsToRemove.Count; i++)
        {
            _regions.Remove(regionsToRemove[i]);
        }

        // Checked again because pruning can empty the list; this also keeps the average below from
        // dividing by zero.
        if (_regions.Count > 0)
        {
            progressContainer.NullSafeSetActive(true);
            // The collect button replaces the view-progress button only once every remaining raid
            // is complete.
            collectButton.NullSafeSetActive(numComplete == _regions.Count);
            viewProgressButton.NullSafeSetActive(numComplete != _regions.Count);
            SetText(headerText, GameDataManager.getLocalizedString("worldmap_multi_raid_completion", numComplete, _regions.Count));
            // Three regions, one complete and two at 0.5 and 0.2, give 1.7 / 3 ≈ 0.567. The cast
            // truncates this, so it shows as "56%".
            float percentProgHP = progress / _regions.Count;
            progressText.text = (int)(percentProgHP * 100) + "%";
            progressSlider.value = percentProgHP;
        } else {
            progressContainer.NullSafeSetActive(false);
        }
    }

    protected override void SyncAirshipOverlay() {
        // Uses the same edge clamping as the single-region billboard, but the overlay stays
        // anchored whenever any region is tracked and no icon or indicator image is toggled.
        bool shouldAnchor = _regions.Count > 0;
        if (shouldAnchor && airshipOverlay != null && _target != null) {
                airshipOverlay.SetActive(true);

                Camera cam = Camera.main;
                if (cam == null) {
                    RxLog.Error("Camera main is null", reportingMethod: RxLog.ReportingMethod.LocalAndRemote);
                    return;
                }
                Vector3 viewPoint = cam.WorldToViewportPoint(_airshipOverlayStartPos);
                Vector3 originPoint = cam.WorldToViewportPoint(Camera.main.transform.position);
                Vector3 rayDirection = viewPoint - originPoint;
                bool hiddenOnScreen = false;

                if (viewPoint.x > 1f - sidePadding) {
                        viewPoint.x = 1f - sidePadding;
                        Vector3 crossThreshhold = rayDirection * (viewPoint.x - originPoint.x) / rayDirection.x;
                        viewPoint.y = originPoint.y + crossThreshhold.y;
                        hiddenOnScreen = true;
                }
                else if (viewPoint.x < sidePadding) {
                        viewPoint.x = sidePadding;
                        Vector3 crossThreshhold = rayDirection * (viewPoint.x - originPoint.x) / rayDirection.x;
                        viewPoint.y = originPoint.y + crossThreshhold.y;
                        hiddenOnScreen = true;
                }
                if (viewPoint.y > 1f - topPadding) {
                        viewPoint.y = 1f - topPadding;
                        Vector3 crossThreshhold = rayDirection * (viewPoint.y - originPoint.y) / rayDirection.y;
                        viewPoint.x = originPoint.x + crossThreshhold.x;
                        hiddenOnScreen = true;
                }
                else if (viewPoint.y < botPadding) {
                        viewPoint.y = botPadding;
                        Vector3 crossThreshhold = rayDirection * (viewPoint.y - originPoint.y) / rayDirection.y;
                        viewPoint.x = originPoint.x + crossThreshhold.x;
                        hiddenOnScreen = true;
                }

                // Translate the airshipOverlay to the capped position
                airshipOverlay.transform.position = cam.ViewportToWorldPoint(viewPoint);

                if (hiddenOnScreen) {
                        airshipPointerOverlay.SetActive(true);
                        float rotateZ = Mathf.Atan2(rayDirection.y, rayDirection.x) * Mathf.Rad2Deg;
                        airshipPointerOverlay.transform.rotation = Quaternion.AngleAxis(rotateZ, Vector3.forward);
                        if (airshipButton != null) {
                            airshipButton.interactable = true;
                        }
                } else {
                        airshipPointerOverlay.NullSafeSetActive(false);
                        if (airshipButton != null) {
                            airshipButton.interactable = false;
                        }
                }
        } else {
            airshipOverlay.NullSafeSetActive(false);
        }
    }
}
