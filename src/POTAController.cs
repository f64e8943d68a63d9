/*
 * Plays the inherited unlock presentation with titleLocalizationKey whenever a POTAUnlockedMessage
 * arrives. The listener is active from Awake until OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class POTAController : RiftUnlockController
{
    protected override void Awake()
    {
        base.Awake();

        EventManager.addListener<POTAUnlockedMessage>(OnShowPOTAUnlocked);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        EventManager.removeListener<POTAUnlockedMessage>(OnShowPOTAUnlocked);
    }

    private void OnShowPOTAUnlocked(POTAUnlockedMessage msg)
    {
        StartCoroutine(MoveToAndShowUnlock(titleLocalizationKey));
    }
}
