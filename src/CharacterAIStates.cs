/*
 * Holds a character's AI state and its trigger results. Each state counts its turns, passes every
 * turn start to its transitions and reports whether any fired. Trigger results either apply
 * effects to the character itself or switch on its abilities by AI name.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

// Boss Techs

public class CharacterAIStateAbilityRef
{
	[XmlAttribute("ainame")]
	public string AIName = string.Empty;
	/// <summary>
	/// A ref read without a weight attribute gets weight 1.
	/// </summary>
	[XmlAttribute("weight")]
	public int weight = 1;
}

[XmlRoot("state")]
public class CharacterAIState
{
	[XmlAttribute("name")]
	public string Name { get; set; }

	/// <summary>
	/// allycount counts the living characters of the character's own team and enemycount those of
	/// the opposing team; a team attribute picks the side instead.
	/// </summary>
	[XmlArray(ElementName = "transitions")]
	[XmlArrayItem("basedonstat", typeof(CharacterAIStateTransition_BasedOnStat))]
	[XmlArrayItem("basedoneffect", typeof(CharacterAIStateTransition_BasedOnEffect))]
	[XmlArrayItem("allycount", typeof(CharacterAIStateTransition_BasedOnLivingAllyCount))]
	[XmlArrayItem("enemycount", typeof(CharacterAIStateTransition_BasedOnLivingEnemyCount))]
	[XmlArrayItem("turnstaken", typeof(CharacterAIStateTransition_BasedOnTurnCount))]
	[XmlArrayItem("actionstaken", typeof(CharacterAIStateTransition_BasedOnActionCount))]
	[XmlArrayItem("stateturns", typeof(CharacterAIStateTransition_BasedOnStateTurnCount))]
	[XmlArrayItem("statetotalsturns", typeof(CharacterAIStateTransition_BasedOnStateTurnTotalCount))]
	public CharacterAIStateTransition[] transitions { get; set; }

	[XmlArray(ElementName = "abilities")]
	[XmlArrayItem("abilityref", typeof(CharacterAIStateAbilityRef))]
	public CharacterAIStateAbilityRef[] abilityRefs { get; set; }

	/// <summary>
	/// activate never resets totalTurnsInThisState, so it counts across every stay in this state,
	/// while turnsInThisState restarts at each activation.
	/// </summary>
	public int totalTurnsInThisState = 0;
	public int turnsInThisState = 0;

	public virtual void activate()
	{
		turnsInThisState = 0;
	}

	/// <summary>
	/// Both counters rise before transitions are checked, so on the first turn after activate a
	/// transition sees turnsInThisState as 1. The loop never breaks early: each transition gets its
	/// turnBegin call even after another has fired, and the result only says that at least one
	/// fired.
	/// </summary>
	public virtual bool turnBegin(MissionInstance mission, Character parent)
	{
		turnsInThisState++;
		totalTurnsInThisState++;

		if (transitions.IsNull()) return false;

		bool newState = false;
		foreach (var t in transitions)
		{
			t.turnBegin(mission, this, parent);

			if (t.isTriggered())
				newState = true;
		}

		return newState;
	}
};

public class CharacterAITriggerResult_AddEffect : CharacterAITriggerResult
{
	[XmlArray(ElementName = "effects")]
	[XmlArrayItem("standard", typeof(AbilitySecondaryEffect_CombatEffect))]
	[XmlArrayItem("heal", typeof(AbilitySecondaryEffect_Heal))]
	[XmlArrayItem("shield", typeof(AbilitySecondaryEffect_Shield))]
	[XmlArrayItem("statboost", typeof(AbilitySecondaryEffect_BossTech_BoostStats))]
	public AbilitySecondaryEffect[] SecondaryEffects { get; set; }

	public override void trigger(MissionInstance mission, AnimationSequenceItem seqItem, Character parent)
	{
		if (SecondaryEffects == null) return;

		foreach (var effect in SecondaryEffects)
		{
			// The character is both source and target of the packet, which carries its own element
			// and faction.
			AttackPacket packet = mission.GetOrCreatePacket(parent,
																parent,
																parent.element,
																parent.faction,
																null, 
																"CharacterAITriggerResult_AddEffect");

			// apply may return a different packet or null; only a non-null result is evaluated and
			// has its hitFX played.
			packet = effect.apply(parent, parent, packet, mission, seqItem, null);
			if (packet != null)
			{
				mission.evaluateAttack(parent, parent, packet, seqItem, null);

				if (!effect.hitFX.IsNull())
					VisualScriptController.processFXList(new List<AbilityHitData>(effect.hitFX), parent, parent, mission, seqItem, true);
			}

			mission.ReleasePacketToPool(packet);
		}
	}
};

public class CharacterAITriggerResult_ActivateAbility : CharacterAITriggerResult
{
	[XmlAttribute("ability_ainame")]
	public string abilityAIName { get; set;}

	public override void trigger(MissionInstance mission, AnimationSequenceItem seqItem, Character parent)
	{
		// Every ability whose aiName matches is switched on, not just the first, and each of its
		// passive effects gets missionBegin.
		foreach (var ability in parent.abilities)
		{
			if (ability.aiName == abilityAIName)
			{
				ability.active = true;

				foreach (var effect in ability.passiveEffects)
					effect.missionBegin(mission, seqItem);
			}
		}
	}
};
