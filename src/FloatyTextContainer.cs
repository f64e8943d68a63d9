using UnityEngine;
using DG;
using DG.Tweening;

/// <summary>
/// Attach this to a gameobject to enable attaching and queueing FloatyTextPrefabs
/// The gameobject that this is attached to should be the "characterRoot" transform of the combat character.
/// </summary>
public class FloatyTextContainer : MonoBehaviour, IFloatyTextContainer
{
    /// <summary>
    /// Spawn time of the last queued floaty on this container; FloatyTextManager uses it to space
    /// floaties at least floatyDelayMinTime apart.
    /// </summary>
    private FloatyTextPrefab lastFloatyPrefab = null;

    // FloatyTextManager reference time
    private float _lastFloatySpawnTime;

    /// <summary>
    /// Returns the object that FloatyTextPrefabs will be attached to
    /// </summary>
    public virtual GameObject floatyAnchor
    {
        get { return gameObject; }
    }

    public float lastFloatySpawnTime()
    {
        return _lastFloatySpawnTime;
    }

    public void setLastFloatySpawnTime(float value)
    {
        _lastFloatySpawnTime = value;
    }

    /// <summary>
    /// Attach and initalize a prefab
    /// </summary>
    public void attachFloatyText(FloatyTextPrefab ft)
    {
        ft.spawnTime = Time.time;
        // Set before reparenting with worldPositionStays false, so the 30-unit upward offset is
        // kept in the anchor's local space.
        ft.transform.localPosition = new UnityEngine.Vector3( 0, 30, 0 );
        ft.transform.SetParent(floatyAnchor.transform, false);
        ft.transform.SetAsLastSibling();
        lastFloatyPrefab = ft;
    }
}
