using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// A lasting rule of a passive ability. The mission calls the hooks below for every passive of
/// every character (unless Amnesia stops them), and each kind reacts to the ones it cares about;
/// the base hooks do nothing.
/// </summary>
public abstract class AbilityPassiveEffect
{
	[XmlAttribute("tag")]
	public string tag = string.Empty;

	/// <summary>
	/// Chance for the reaction to happen; 1 or more always passes.
	/// </summary>
	[XmlAttribute("proc")]
	public float proc = 1f;

	[XmlAttribute("duration")]
	public int duration = 1;

	/// <summary>
	/// The passive is dropped from the ability while fewer upgrades than this are owned.
	/// </summary>
	[XmlAttribute("upgrade_min")]
	public int upgradeMin = 0;

	/// <summary>
	/// Who the passive acts on, seen from its owner: Self is the owner, Attacker and Target are
	/// the characters of the event that set it off.
	/// </summary>
	[XmlAttribute("target")]
	public Ability.Targetting targetting = Ability.Targetting.Self;

	[XmlAttribute("target_count")]
	public int targetCount = 100;

	[XmlAttribute("include_dead")]
	public bool includeDeadTargets = false;

	protected Character _parent;
	protected Ability _parentAbility;

	public virtual void Init(Character parent, Ability parentAbility)
	{
		_parent = parent;
		_parentAbility = parentAbility;
	}

	/// <summary>
	/// Up to targetCount characters picked at random from those the targetting names, with the
	/// event's attacker and target standing for Attacker and Target.
	/// </summary>
	protected List<Character> getTargets(MissionInstance mission, Character attacker, Character target)
	{
		List<Character> possibles = Ability.GetPossibleTargets(mission, _parent, attacker, target, targetting, null, includeDeadTargets, true);
		possibles.RemoveAll(c => c == null);

		List<Character> targets = new List<Character>();
		int count = targetCount;
		while (possibles.Count > 0 && count > 0)
		{
			int index = UnityEngine.Random.Range(0, possibles.Count);
			targets.Add(possibles[index]);
			possibles.RemoveAt(index);
			count--;
		}
		return targets;
	}

	/// <summary>
	/// Dead characters take no passive buffs.
	/// </summary>
	public virtual bool canAttachToCharacter(MissionInstance mission, Character target, AnimationSequenceItem seqItem)
	{
		return target != null && !target.dead;
	}

	public virtual bool missionBegin(MissionInstance mission, AnimationSequenceItem seqItem)
	{
		return true;
	}

	public virtual bool stageBegin(MissionInstance mission, int stageNum, AbilityActivationRestriction.AreaRestriction area, AnimationSequenceItem seqItem, AttackRecord attackRecord)
	{
		return _parentAbility.active;
	}

	/// <summary>
	/// Called at the start of each of the owner's own turns.
	/// </summary>
	public virtual bool selfTurnBegin(MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord)
	{
		return _parentAbility.active;
	}

	/// <summary>
	/// Called at the start of every character's turn.
	/// </summary>
	public virtual bool turnBegin(MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord)
	{
		return true;
	}

	public virtual bool resurrect(MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord)
	{
		return false;
	}

	public virtual void characterDied(MissionInstance mission, Character deceased, Character killer, AnimationSequenceItem seqItem, AttackRecord attackRecord)
	{
	}

	public virtual void reactToEffect(MissionInstance mission, Character attacker, Character target, CombatEffect effect, AnimationSequenceItem seqItem, AttackRecord attackRecord)
	{
	}

	public virtual void reactToEffectPurged(MissionInstance mission, Character attacker, Character target, CombatEffect effect, AnimationSequenceItem seqItem, AttackRecord attackRecord)
	{
	}

	public virtual void reactToAttack(MissionInstance mission, Character attacker, AttackPacket packet, Ability.AttackPhase attackPhase, AnimationSequenceItem seqItem, AttackRecord attackRecord)
	{
	}

	public virtual void reactToHit(MissionInstance mission, Character target, AttackPacket packet, Ability.AttackPhase attackPhase, AnimationSequenceItem seqItem, AttackRecord attackRecord)
	{
	}

	/// <summary>
	/// Called after any character took damage.
	/// </summary>
	public virtual void takeDamage(MissionInstance mission, Character target, AttackPacket packet, AnimationSequenceItem seqItem)
	{
	}

	/// <summary>
	/// Called on the owner's passives before the owner takes damage, to change the packet.
	/// </summary>
	public virtual void checkDamage(MissionInstance mission, AttackPacket packet, AnimationSequenceItem seqItem)
	{
	}

	/// <summary>
	/// Called on the owner's passives before the owner is healed; returns the amount to heal.
	/// </summary>
	public virtual float checkHealing(MissionInstance mission, float amt, AnimationSequenceItem seqItem)
	{
		return amt;
	}

	/// <summary>
	/// Called on the owner's passives each time initiative is handed out; returns the amount
	/// to add.
	/// </summary>
	public virtual float checkInit(MissionInstance mission, float amt, AnimationSequenceItem seqItem)
	{
		return amt;
	}
}
