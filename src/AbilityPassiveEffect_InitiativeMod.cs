using System.Xml.Serialization;

/// <summary>
/// Changes how fast its owner's turn meter fills: each share of initiative is raised by perc
/// (0.2 gives 20% more, -0.2 20% less).
/// </summary>
public class AbilityPassiveEffect_InitiativeMod : AbilityPassiveEffect
{
	[XmlAttribute("perc")]
	public float perc = 0f;

	public override float checkInit(MissionInstance mission, float amt, AnimationSequenceItem seqItem)
	{
		if (!_parentAbility.active)
		{
			return amt;
		}
		return amt * (1f + perc);
	}
}
