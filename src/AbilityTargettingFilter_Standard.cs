/// <summary>
/// The "standard" targetting element of ability data.
/// </summary>
public class AbilityTargettingFilter_Standard : TargettingFilter_Standard
{
}
