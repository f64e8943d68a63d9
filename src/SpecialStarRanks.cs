/// <summary>
/// A rank shown in place of a hero's own stars. None shows the hero's stars.
/// </summary>
public enum SpecialStarRanks
{
	None
}
