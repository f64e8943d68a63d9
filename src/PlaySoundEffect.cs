/*
 * Plays clipToPlay through SoundManager.instance when the object starts or is destroyed, as its
 * flags choose, or whenever play is called. Nothing plays while clipToPlay is null.
 */
using Assets.Scripts.Core_Library.Screen_Management;
using UnityEngine;

public class PlaySoundEffect : PlaySoundDefinition, IScreenControllerExportItem
{
    public AudioClip clipToPlay;
    public bool playOnStart;
    public bool playOnDestroy;

    public bool playValue = true;

    // Use this for initialization
    void Start()
    {
        if (playOnStart)
            play();

    }

    void OnDestroy()
    {
        if (playOnDestroy)
            play();
    }

    public void play()
    {
        if (clipToPlay != null)
            SoundManager.instance.PlaySFX(clipToPlay);
    }

    public void play(bool value)
    {
        // Plays only when value matches playValue: with playValue true, play(true) plays and
        // play(false) does nothing.
        if (clipToPlay != null && value == playValue)
            SoundManager.instance.PlaySFX(clipToPlay);
    }

    public override void ItemWillBeExportedToScreenPrefab(IScreenControllerExportData exportData)
    {
    }
}
