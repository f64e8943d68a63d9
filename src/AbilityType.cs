/// <summary>
/// The kinds of team-wide ability a mission launch screen shows: the leader's own, the crown's and
/// the crown jewel's.
/// </summary>
public enum AbilityType
{
	Leader,
	Crown,
	CrownJewel
}
