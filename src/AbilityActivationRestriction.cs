using System.Xml.Serialization;

/// <summary>
/// A condition checked for each ability at mission begin; an ability with a failing restriction
/// stays inactive for that mission.
/// </summary>
public abstract class AbilityActivationRestriction
{
	/// <summary>
	/// The kind of battle being fought, for restrictions that only hold in some of them.
	/// </summary>
	public enum AreaRestriction
	{
		[XmlEnum(Name = "mission")] MissionOnly,
		[XmlEnum(Name = "pvp")] PvPOnly,
		[XmlEnum(Name = "all")] All
	}

	public virtual bool canActivate(Ability ability, Character c, AreaRestriction area, Team team)
	{
		return true;
	}
}
