using System.Xml.Serialization;

/// <summary>
/// Fires while the character carries the effect, or with absent set while it does not.
/// </summary>
public class CharacterAIStateTransition_BasedOnEffect : CharacterAIStateTransition
{
	[XmlAttribute("effect")]
	public CombatEffect.EffectType effect = CombatEffect.EffectType.None;
	[XmlAttribute("absent")]
	public bool absent = false;

	protected override bool check(MissionInstance mission, CharacterAIState state, Character parent)
	{
		return parent.hasEffectOfType(effect) != absent;
	}
}
