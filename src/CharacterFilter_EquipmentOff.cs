/*
 * Walks the list in place and removes each hero found with something in a slot. HasEquipmentOn
 * checks every slot type except none and stops at the first filled one.
 */
using System.Collections.Generic;
using Messages.equipment;

/// <summary>
/// Keeps the heroes with nothing equipped.
/// </summary>
public class CharacterFilter_EquipmentOff : CharacterFilter
{
    public override void filter(List<Character> characters)
    {
        int i = 0;
        while (i < characters.Count)
        {
            if (HasEquipmentOn(characters[i]))
            {
                // i stays put here, because RemoveAt moves the next hero into index i.
                characters.RemoveAt(i);
            }
            else
            {
                ++i;
            }
        }
    }

    private static bool HasEquipmentOn(Character character)
    {
        foreach (RxEquipment_SlotType slot in System.Enum.GetValues(typeof(RxEquipment_SlotType)))
        {
            if (slot != RxEquipment_SlotType.none && character.getEquipmentInSlot(slot) != null)
            {
                return true;
            }
        }
        return false;
    }
}
