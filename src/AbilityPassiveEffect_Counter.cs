using System.Xml.Serialization;

/// <summary>
/// Keeps a count of counter_type, from 0 up to max, shown on its owner as a counter effect whose
/// number is the count. Abilities read the count and may consume it, which sets it back to 0.
/// </summary>
public class AbilityPassiveEffect_Counter : AbilityPassiveEffect
{
	[XmlAttribute("counter_type")]
	public string counterType = string.Empty;
	[XmlAttribute("amount")]
	public int amount = 1;
	[XmlAttribute("max")]
	public int maxCount = 10;

	protected int _counter = 0;

	public string GetCounterType()
	{
		return counterType;
	}

	public int GetCounter()
	{
		return _counter;
	}

	public void ConsumeCounter(MissionInstance mission, AnimationSequenceItem seqItem)
	{
		_counter = 0;
		updateDisplay(mission, seqItem);
	}

	protected void addToCounter(MissionInstance mission, AnimationSequenceItem seqItem)
	{
		if (!_parentAbility.active || _parent.dead)
		{
			return;
		}
		_counter = UnityEngine.Mathf.Min(_counter + amount, maxCount);
		updateDisplay(mission, seqItem);
	}

	public override bool missionBegin(MissionInstance mission, AnimationSequenceItem seqItem)
	{
		_counter = 0;
		return true;
	}

	/// <summary>
	/// The counter effect's duration is the number shown, so a count of 0 lets it expire.
	/// </summary>
	protected void updateDisplay(MissionInstance mission, AnimationSequenceItem seqItem)
	{
		CombatEffect display = _parent.getEffectOfType(CombatEffect.EffectType.CounterDisplay);
		if (display != null)
		{
			display.duration = _counter;
		}
		else if (_counter > 0 && seqItem != null)
		{
			display = CombatEffect.factory(_parent, _parent, CombatEffect.EffectType.CounterDisplay, _counter, false, 0, string.Empty, false, 0, string.Empty);
			if (_parent.addEffect(mission, _parent, display, seqItem, null))
			{
				display.start(mission, seqItem, null);
			}
		}

		if (seqItem != null)
		{
			_parent.effectsDirty(mission, seqItem);
		}
	}
}
