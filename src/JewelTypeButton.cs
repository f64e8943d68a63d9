/*
 * Filter button for one jewel shape: a click reports its state to the owning panel, and activation
 * narrows the linked inventory jewel list to that shape.
 */
using UnityEngine;

using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.EquipmentManagement;

public class JewelTypeButton : AbstractFilterButton
{
    public Messages.equipment.RxEquipment_JewelShape jewelType;

    [SerializeField]
    [RequiredForScreen]
    private InventoryJewelScrollView _targetJewelScrollView;

    private JewelTypePanel owner;

    public override void Start()
    {
        AllowsDeactivationOnClick = false;
        base.Start();
    }

    public void SetOwner(JewelTypePanel owner)
    {
        this.owner = owner;

        // Registering an owner replays a click at once, so the panel syncs its selection with this
        // button's current Active state.
        OnClicked();
    }

    public override void OnClicked()
    {
        if (owner != null)
        {
            owner.SetActiveType(jewelType, Active);
        }
    }

    public override void OnActivated()
    {
        if (_targetJewelScrollView != null)
        {            
            _targetJewelScrollView.SetEnabledJewelShape(jewelType);
        }
    }

    public override void OnDeactivated()
    {
    }
}
