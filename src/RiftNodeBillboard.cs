/*
 * Keeps a world-map label attached to one rift node. tick moves it onto the target object,
 * refreshes name and level, and shows raid progress for the node's segment while the owning region
 * has an active raid. setRiftNode must run before tick; until then, or once the node or target is
 * gone, tick destroys the billboard. The region's raid task is cached in _raidTask when the raid
 * state is entered and cleared by DesyncRaid when it is left or the billboard is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;


using TMPro;
using Messages.raid;

/// <summary>
/// Billboard objects on the World Map to indicate raids occuring over a region
/// </summary>
public class RiftNodeBillboard : MonoBehaviour
{
    // Raid Info
    public TextMeshProUGUI nameText;
    public TextMeshProUGUI statusText;
    public GameObject raidingProgressContainer;
    public GameObject raidingProgressBarContainer;
    public TextMeshProUGUI raidingHeaderText;
    public TextMeshProUGUI raidingProgressText;
    public Slider raidingProgressSlider;
    public GameObject raidingDefeatContainer;
    public TextMeshProUGUI raidingDefeatText;

    private RiftNode _node;
    private RiftRegion _region;
    private GameObject _target;

    private RxRaidTask _raidTask;
    private bool _showStatusText;

    /// <summary>
    /// Raid containers start hidden so nothing shows before the first sync finds an active raid.
    /// </summary>
    private void Awake()
    {
        raidingProgressContainer.NullSafeSetActive(false);
        raidingDefeatContainer.NullSafeSetActive(false);
    }

    private void OnDestroy()
    {
        if (_raidTask != null)
        {
            DesyncRaid();
        }
    }

    /// <summary>
    /// Only stores the flag; the level text's visibility changes at the next syncBillboard.
    /// </summary>
    public void showStatusText(bool shown)
    {
        _showStatusText = shown;
    }

    /// <summary>
    /// The region is resolved only here, by the node's ownerRegionID, so syncBillboard keeps using
    /// this reference until setRiftNode is called again.
    /// </summary>
    public virtual void setRiftNode(RiftNode node, GameObject target)
    {
        _node = node;

        _target = target;
        // Can be null when the active region is not a RiftRegion, and syncBillboard then shows no
        // raid info.
        _region = ClientAccountData.LocalPlayer.worldMap.GetActiveRegionForID(_node.ownerRegionID) as RiftRegion;

        nameText.text = node.NodeTitle();
    }

    public RxGukey getNodeID()
    {
        if (_node == null)
        {
            Debug.LogError("no node for node controller");
        }
        return _node.nodeID;
    }

    public virtual void tick()
    {
        if (_node == null || _target == null)
            Destroy(gameObject);
        else
            syncBillboard();
    }

    protected virtual void syncBillboard()
    {
        // The position follows the target only while Camera.current is set; otherwise the last
        // position is kept.
        if (Camera.current != null)
        {
            RectTransform t = gameObject.GetComponent<RectTransform> ();
            t.position = _target.transform.position;
        }

        nameText.text = _node.NodeTitle();
        statusText.text = _node.nodeLevel.ToString();
        statusText.gameObject.SetActive(_showStatusText);

        // All four conditions must hold; otherwise any cached raid task is cleared and the raid
        // containers are hidden.
        if (_region != null && _region.raidTask != null && _region.raidTask.raidState == RxWorldMap_RaidState.Active && _node.IsRaidable()) {
            if (_raidTask == null)
            {
                SyncRaid();
            }
            SetRaidInfo();
        } else {
            if (_raidTask != null) {
                DesyncRaid();
            }
        }
    }

    protected void SyncRaid()
    {
        _raidTask = _region.raidTask;
    }

    protected void DesyncRaid()
    {
        raidingProgressContainer.NullSafeSetActive(false);
        raidingDefeatContainer.gameObject.NullSafeSetActive(false);
        _raidTask = null;
    }

    protected void SetRaidInfo()
    {
        RxWorldMap_RaidTaskSegment segment = _region.raidTask.GetSegmentForNode(_node.nodeID);
        if (segment != null && raidingHeaderText != null)
        {
            raidingHeaderText.gameObject.NullSafeSetActive(true);

            // A RAIDED segment hides both containers, as does any status other than INPROGRESS.
            RaidSegmentStatus segmentStatus = _raidTask.GetRaidSegmentStatus(segment);
            if (segmentStatus == RaidSegmentStatus.RAIDED) {
                raidingDefeatContainer.NullSafeSetActive(false);
                raidingProgressContainer.NullSafeSetActive(false);
            } else if (segmentStatus == RaidSegmentStatus.INPROGRESS) {
                raidingProgressContainer.NullSafeSetActive(true);
                raidingDefeatContainer.NullSafeSetActive(false);

                raidingHeaderText.text = GameDataManager.getLocalizedString("worldmap_raid_raiding");
                raidingProgressBarContainer.NullSafeSetActive(true);
                float seconds = (float)(segment.endDate - segment.beginDate).TotalSeconds;
                // Progress is elapsed time over segment length: a 600 s segment with 180 s elapsed
                // gives 0.3, shown as "30%".
                float percentProgHP = (float)(ClientTime.CurrentTime() - segment.beginDate).TotalSeconds / seconds;
                raidingProgressText.text = (int)(percentProgHP * 100) + "%";
                raidingProgressSlider.value = percentProgHP;
            } else {
                raidingProgressContainer.NullSafeSetActive(false);
                raidingDefeatContainer.NullSafeSetActive(false);
            }
        }
    }
}
