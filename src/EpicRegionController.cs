/*
 * Region controller for epic regions. When it is given its region, it goes through the pending
 * "epic region added" notifications and plays an unlock reveal for its own region. The reveal
 * coroutine pans the camera to this controller if needed, waits for the pan, and then pushes an
 * unlock dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using Assets.Scripts.Core_Library.Screen_Management;

public class EpicRegionController : RiftRegionController
{
	public override void SetRegion(RiftRegion region)
	{
		// This is an exact type check, so a subclass of EpicRegion is rejected as well.
		if (region.GetType() == typeof(EpicRegion))
		{
			base.SetRegion(region);
			List<EventManagerEvent> notifEvents = ClientAccountData.LocalPlayer.clientNotifsManager.AllNotifsWithTypes(new HashSet<Type> { typeof(AddEpicRegionMessage) });
			foreach (EventManagerEvent ev in notifEvents)
			{
				AddEpicRegionMessage addRegionMsg = ev as AddEpicRegionMessage;
				// Notifications for other regions are given back through AddNotif, so only a match
				// for this region starts the reveal here.
				if (addRegionMsg.region.regionID == region.regionID)
				{
					StartCoroutine(MoveToAndShowUnlock());
				}
				else
				{
					ClientAccountData.LocalPlayer.clientNotifsManager.AddNotif(ev);
				}
			}
		}
		else
		{
			RxLog.Error("assigning non epic region to epic region controller", RxLog.ReportingMethod.LocalAndRemote);
		}
	}

	public void OnShowUnlock(AddEpicRegionMessage msg)
	{
		StartCoroutine(MoveToAndShowUnlock());
	}

	IEnumerator MoveToAndShowUnlock()
	{
		// The whole reveal is skipped until the intro tutorials are complete.
		if (ClientAccountData.LocalPlayer.questManager.IntroTutorialsCompleted())
		{
			// Only x and y are compared, so a camera already centered over this controller skips
			// the pan and the wait.
			if (Camera.main.transform.position.x != transform.position.x || Camera.main.transform.position.y != transform.position.y)
			{
				EventManager.fire(new CameraMoveToMessage(transform.position, WorldMapNotificationsHandler.MAP_UNLOCK_MOVE_SPEED, WorldMapNotificationsHandler.MAP_UNLOCK_MOVE_ZOOM));
				yield return new WaitForSeconds(WorldMapNotificationsHandler.MAP_UNLOCK_MOVE_SPEED);
			}

			ScreenDirector.Director.PushDialogWithKey("MapUnlockDialog", (ScreenDialogController controller) =>
			{
				MapUnlockDialog mud = controller as MapUnlockDialog;

				mud.titleText.text = GameDataManager.getLocalizedString("worldmap_epic_appeared");

				mud.onDialogCancelled.AddListener((ScreenDialogController sdc) =>
				{
					EventManager.fire(new CameraMoveToMessage(Camera.main.transform.position, WorldMapNotificationsHandler.MAP_UNLOCK_MOVE_SPEED));
				});
			});
		}
	}
}
