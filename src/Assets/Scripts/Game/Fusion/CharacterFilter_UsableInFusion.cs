using System.Collections.Generic;

/// <summary>
/// Which heroes can be fused into a target for experience: any hero not busy elsewhere. No hero
/// feeds itself, and a locked hero is never used up.
/// </summary>
public class CharacterFilter_UsableInFusion : CharacterFilter
{
    public static bool IsHeroUsableInFusion(List<RxGukey> busyIds, Character target, Character material)
    {
        if (material == target || material.IsLocked)
        {
            return false;
        }
        return !busyIds.Contains(material.uniqueID);
    }
}
