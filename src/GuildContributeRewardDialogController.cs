/*
 * Dialog with two ScrollVis reward slots; its Start connects the confirm button, when assigned, to
 * DialogDidConfirm.
 */
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.EquipmentManagement;
using UnityEngine.Events;

public class GuildContributeRewardDialogController : BasicDialogController
{
	public ScrollVis reward1;
	public ScrollVis reward2;

	protected override void Start() {
		if (ConfirmButton.NonNull())
		{
			ConfirmButton.onClick.AddListener(new UnityAction(this.DialogDidConfirm));
		}
	}
}
