/*
 * Base for sound components. It holds the serialized SoundKey and TriggerKey and the trigger
 * choices, and it offers an empty virtual screen-export hook that PlaySoundEffect overrides. Its
 * three setup helpers have empty bodies and do nothing when called.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Core_Library.Screen_Management;
using Random = UnityEngine.Random;

/// <summary>
/// The base class for PlaySoundEffect. Do not add this directly.
/// </summary>
public class PlaySoundDefinition : MonoBehaviour, IScreenControllerExportItem
{
    public enum TriggerOptions { OnStart, OnDestroy, OnClick, OnDropDown, OnToggleOn, OnToggleOff }

    [SerializeField] protected string SoundKey;
    [SerializeField] protected string TriggerKey;

    public virtual void ItemWillBeExportedToScreenPrefab(IScreenControllerExportData exportData)
    {
    }

    protected void SetupAudioSourceForOnClick(PlaySoundEffect source)
    {
    }

    protected void SetupAudioSourceForDropdown(PlaySoundEffect source)
    {
    }

    protected void SetupAudioSourceForOnToggle(PlaySoundEffect source, bool value)
    {
    }
}
