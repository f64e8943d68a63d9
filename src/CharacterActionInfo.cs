using System.Collections.Generic;
using UnityEngine;

public class CharacterActionInfo
{
	public Character baseTarget;
	public Ability ability;
	public int score;
	public CombatEffect.EffectType creatorEffect = CombatEffect.EffectType.None;

	public CharacterActionInfo(Character target, Ability ab, int score = 0, CombatEffect.EffectType creator = CombatEffect.EffectType.None)
	{
		baseTarget = target;
		ability = ab;
		this.score = score;
		this.creatorEffect = creator;
	}
}

public static class CharacterExtensions
{
	/// <summary>
	/// Keeps at most one item per slot: every item already in the slot is removed first. A null
	/// equipment just empties the slot.
	/// </summary>
	public static void SetEquipmentWithSlot(this List<Equipment> equipmentList, Messages.equipment.RxEquipment_SlotType slotType, Equipment equipment)
	{
		// Clear any existing items of that type
		equipmentList.RemoveAll(delegate (Equipment match){ return (match.slot == slotType);});
		
		// Add the passed item
		if(equipment != null) {
			equipmentList.Add(equipment); // add the replacement equipment
		}
	}

	/// <summary>
	/// Returns the first item in the slot, or null if none. The list must hold no null entries,
	/// since each one's slot is read.
	/// </summary>
	public static Equipment GetEquipmentWithSlot(this List<Equipment> equipmentList, Messages.equipment.RxEquipment_SlotType slotType)
	{
		Equipment retVal = null;

		for (int i = 0; i < equipmentList.Count; i++)
		{
			var current = equipmentList[i];
			if(current.slot == slotType)
			{
				retVal = current;
				break;
			}
		}

		return retVal;
	}
}
