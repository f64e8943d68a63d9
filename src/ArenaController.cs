/*
 * Extends the rift unlock controller with an arena unlock listener, added after the base setup and
 * removed after the base teardown; each arena unlock message starts the move-to-and-show-unlock
 * coroutine.
 */
using Assets.Scripts.Core_Library.Screen_Management;
using UnityEngine;

public class ArenaController : RiftUnlockController
{	
	protected override void Awake()
	{
		base.Awake();
		EventManager.addListener<ArenaUnlockedMessage>(OnShowArenaUnlocked);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		EventManager.removeListener<ArenaUnlockedMessage>(OnShowArenaUnlocked);
	}

	private void OnShowArenaUnlocked(ArenaUnlockedMessage msg) {
		StartCoroutine(MoveToAndShowUnlock(titleLocalizationKey));
	}
}
