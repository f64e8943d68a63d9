/// <summary>
/// A hit struck in person; it has no FX of its own beyond the launch and hit lists.
/// </summary>
public class AbilityHitData_Melee : AbilityHitData
{
}
