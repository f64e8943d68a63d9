/*
 * Filter toggle for one equipment rarity: activating it enables that rarity in the target scroll
 * view, deactivating it disables that rarity, and a plain click does nothing.
 */
using Assets.Scripts.Core_Library.Screen_Management;
using Messages.equipment;
using UnityEngine;

public class EquipmentRarityFilterButton : AbstractFilterButton {

    public override void OnActivated()
    {
        _targetEquipmentScrollView.EnableRarity(Rarity);
    }

    public override void OnDeactivated()
    {
        _targetEquipmentScrollView.DisableRarity(Rarity);
    }

    public override void OnClicked()
    {
        //Noop
    }

    public RxEquipment_Rarity Rarity;

    [SerializeField]
    [RequiredForScreen]
    private Assets.Scripts.Game.EquipmentManagement.InventoryEquipmentScrollView _targetEquipmentScrollView;
}
