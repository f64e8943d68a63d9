/*
 * Extends the rift-region billboard with an overlay for a raid region. When the region's anchor
 * point leaves the screen, the overlay is pinned to the padded screen edge and an arrow points
 * toward the region. Init loads the region-type image once. SyncAirshipOverlay recomputes the
 * overlay position in viewport space each time the base class calls it.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;


using TMPro;
using Messages.raid;

/// <summary>
/// Billboard objects on the World Map to indicate raids occuring over a region
/// </summary>
public class EpicRegionBillboard : RiftRegionBillboard
{
    public GameObject airshipIcon;
    public Image indicatorImage;

    /// <summary>
    /// Runs the base setup first so _region is set, then looks up the region type's image by
    /// regionKey in the game data and loads it into indicatorImage.
    /// </summary>
    public override void Init(RiftRegion region, GameObject target, OnClicked clickCallback)
    {
        base.Init(region, target, clickCallback);
        if (_region != null)
        {
            Dictionary<string, object> regionTypeData = GameDataManager.regionTypesData[_region.regionKey];
            indicatorImage.SafeSetSpriteAsync("ui-worldmap", regionTypeData.GetStringWithDefault("regionImage"), null);
        }
    }

    protected override void SyncAirshipOverlay() {
        if (_region != null && airshipOverlay != null && _target != null) {
                airshipOverlay.SetActive(true);

                // The airship icon shows only while the region has at least one occupied item ID.
                airshipIcon.SetActive(_region.GetOccupiedItemIDs().Count > 0);
                Camera cam = Camera.main;
                if (cam == null) {
                    RxLog.Error("Camera main is null", reportingMethod: RxLog.ReportingMethod.LocalAndRemote);
                    return;
                }
                Vector3 viewPoint = cam.WorldToViewportPoint(_airshipOverlayStartPos);
                Vector3 originPoint = cam.WorldToViewportPoint(Camera.main.transform.position);
                // Clamping slides the anchor back along this ray from the camera's viewport point,
                // so the overlay stays on the line toward the off-screen region.
                Vector3 rayDirection = viewPoint - originPoint;
                bool hiddenOnScreen = false;

                if (viewPoint.x > 1f - sidePadding) {
                        viewPoint.x = 1f - sidePadding;
                        // With sidePadding 0.1, origin (0.5, 0.5) and anchor (1.3, 0.8), the ray
                        // is (0.8, 0.3) and x becomes 0.9. The scale is 0.4 / 0.8 = 0.5, so y
                        // becomes 0.5 + 0.15 = 0.65.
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
                // The vertical check uses the point the horizontal check may already have moved,
                // so a corner position is clamped on both axes.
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

                // Off screen, indicatorImage stands in for the airship icon when no items occupy
                // the region. On screen, both the pointer and the image are hidden and the button
                // is disabled.
                if (hiddenOnScreen) {
                        airshipPointerOverlay.SetActive(true);
                        indicatorImage.NullSafeSetActive(_region.GetOccupiedItemIDs().Count <= 0);
                        // Atan2 gives the ray's angle from the +x axis; for ray (0.8, 0.3) the
                        // pointer turns about 20.6 degrees.
                        float rotateZ = Mathf.Atan2(rayDirection.y, rayDirection.x) * Mathf.Rad2Deg;
                        airshipPointerOverlay.transform.rotation = Quaternion.AngleAxis(rotateZ, Vector3.forward);
                        if (airshipButton != null) {
                            airshipButton.interactable = true;
                        }
                } else {
                        airshipPointerOverlay.NullSafeSetActive(false);
                        indicatorImage.NullSafeSetActive(false);
                        if (airshipButton != null) {
                            airshipButton.interactable = false;
                        }
                }
        } else {
            airshipOverlay.NullSafeSetActive(false);
        }
    }
}
