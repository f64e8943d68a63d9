/*
 * Filter button bound to one equipment set type. Activation enables that set type in the target
 * scroll view. Clicks report the type and the button's active state to the panel given through
 * SetOwner, and are ignored if no owner was set.
 */
using UnityEngine;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.EquipmentManagement;
using Messages.equipment;

public class SetTypeButton : AbstractFilterButton
{
	public RxEquipment_SetType setType;

	private EquipmentSetPanel _owner;
	[SerializeField, RequiredForScreen]
	private InventoryEquipmentScrollView _targetEquipmentScrollView = null;
	
	public override void Start()
	{
		// Set before base.Start runs, so clicking an already active button does not deactivate it.
		AllowsDeactivationOnClick = false;
		base.Start();
	}

	public void SetOwner(EquipmentSetPanel owner)
	{
		_owner = owner;
	}

	public override void OnActivated()
	{		
		if (_targetEquipmentScrollView != null)
		{
			_targetEquipmentScrollView.SetEnabledSetType(setType);
		}					
	}

	public override void OnClicked()
	{
		if (_owner != null)
		{
			_owner.SetActiveType(setType, Active);
		}						
	}

	public override void OnDeactivated()
	{
	}	
}
