/*
 * Picks the action a combat character takes on its turn, as a CharacterActionInfo holding a
 * target, an ability and a score. ChooseAction first gathers usable abilities, lets status effects
 * such as confuse, counter, revenge, provoke and free attack force a target, and then falls back
 * to a cached action. Failing those, it scores every ability against every target.
 * getPossibleTargets narrows each ability's targets to allies plus one group of enemies, such as
 * taunting, preferred or element-based. getActionFromList then takes the best or a random action
 * from the highest non-empty priority bucket. Floaty status text is queued on a zero-length wait
 * item in the attacker's animation sequence.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HeroAIManager
{
	/// <summary>
	/// Returns null when the character has no usable ability or when a forced counter, revenge or
	/// free attack target has died. With best set, actions are picked by top score and invincible
	/// enemies are avoided; without it, picks within a bucket are random.
	/// </summary>
	public static CharacterActionInfo ChooseAction(MissionInstance mission, AnimationSequenceGroup animationGroup, Character attacker, Character desiredTargetCharacter, bool best = false)
	{
		AnimationSequence animationSequenceForCharacter = animationGroup.getOrCreateSequenceForCharacter(attacker);
		// A zero-length wait item that exists only to carry the floaty status texts queued below,
		// so they play at the start of this character's sequence.
		AnimationSequenceItem_WaitForTime item = new AnimationSequenceItem_WaitForTime(0f);
		animationSequenceForCharacter.addSequenceItem(item);
		if (MissionInstance.verboseAIDebug)
		{
			RxLog.Error("chooseAction begins for " + attacker.xmlName, RxLog.ReportingMethod.LocalOnly, true, null);
		}
		List<Ability> availableAbilities = new List<Ability>();
		if (attacker.characterAI != null)
		{
			// An ability is kept when its aiName matches a ref in the current AI state and its
			// hint is not Never. The list keeps the order of the refs, not the order of
			// attacker.abilities.
			foreach (CharacterAIStateAbilityRef stateAbilityRef in attacker.characterAI.currentState.abilityRefs)
			{
				using (List<Ability>.Enumerator abilityEnumerator = attacker.abilities.GetEnumerator())
				{
					while (abilityEnumerator.MoveNext())
					{
						Ability abilityInstance = abilityEnumerator.Current;
						if (abilityInstance.aiName == stateAbilityRef.AIName && abilityInstance.targettingFilterHint != Ability.AbilityAIPriority.Never)
						{
							availableAbilities.Add(abilityInstance);
						}
					}
				}
			}
			// An AI state that matches nothing is reported, and the character falls back to every
			// non-Never ability so that it can still act.
			if (availableAbilities.Count == 0)
			{
				RxLog.Error("hero has an AI state with no available abilities", RxLog.ReportingMethod.LocalAndRemote, new Dictionary<string, string>
				{
					{
						"hero",
						attacker.xmlName
					},
					{
						"state",
						attacker.characterAI.currentState.Name
					}
				});
				for (int i = 0; i < attacker.abilities.Count; i++)
				{
					if (attacker.abilities[i].targettingFilterHint != Ability.AbilityAIPriority.Never)
					{
						availableAbilities.Add(attacker.abilities[i]);
					}
				}
			}
		}
		else
		{
			for (int j = 0; j < attacker.abilities.Count; j++)
			{
				if (attacker.abilities[j].targettingFilterHint != Ability.AbilityAIPriority.Never)
				{
					availableAbilities.Add(attacker.abilities[j]);
				}
			}
		}
		if (availableAbilities.Count == 0)
		{
			Dictionary<string, string> extras = new Dictionary<string, string>
			{
				{
					"hero",
					attacker.xmlName
				}
			};
			RxLog.Error("No available moves for Character", RxLog.ReportingMethod.LocalAndRemote, extras);
			return null;
		}
		// The first available ability is the default for forced attacks, for silence and berserk,
		// and for a weighted pick that chooses nothing.
		Ability baseAbility = availableAbilities[0];
		CharacterActionInfo chosenAction = null;
		bool confused = false;
		// Once a confuse effect is found, the remaining effects are skipped. Among the others, a
		// later counter, revenge or free attack effect replaces a target that an earlier effect
		// chose.
		foreach (CombatEffect combatEffect in attacker.effects)
		{
			if (!confused)
			{
				switch (combatEffect.type)
				{
				case CombatEffect.EffectType.Confuse:
				{
					confused = true;
					List<Character> confuseTargets = new List<Character>();
					// A confused character attacks its own living teammates and not itself. Only
					// when it has none does it pick from the opposing team.
					confuseTargets.AddRange(mission.getCharactersFromTeam(attacker.teamType, false, true));
					confuseTargets.Remove(attacker);
					if (confuseTargets.Count <= 0)
					{
						confuseTargets.AddRange(mission.getCharactersFromTeam(MissionInfo.opposingTeam(attacker.teamType), false, true));
						confuseTargets.Remove(attacker);
					}
					Character confuseTarget = confuseTargets[UnityEngine.Random.Range(0, confuseTargets.Count)];
					chosenAction = new CharacterActionInfo(confuseTarget, baseAbility, 10000, CombatEffect.EffectType.Confuse);
					item.addEffect(new EffectSequence_FireEvent(new FloatyTextMessage(attacker, GameDataManager.getLocalizedString("confused_floaty_text", new object[0]), FloatyTextManager.FloatyTextType.Status).setOffset(-20f), 0f));
					if (MissionInstance.verboseAttackDebug)
					{
						RxLog.Log(string.Concat(new string[]
						{
							"confused! forcing ",
							attacker.xmlName,
							" to attack ",
							chosenAction.baseTarget.xmlName
						}), RxLog.ReportingMethod.LocalOnly, true, null);
					}
					break;
				}
				// A counterattack replaces any action chosen so far by an earlier non-confuse
				// effect. If its target has died, the whole turn is given up rather than falling
				// through to normal AI.
				case CombatEffect.EffectType.CounterAttacking:
					if (chosenAction == null || chosenAction.creatorEffect != CombatEffect.EffectType.Confuse)
					{
						if (combatEffect.target.dead)
						{
							if (MissionInstance.verboseAttackDebug)
							{
								RxLog.Log("aborting counterattack because the target is dead", RxLog.ReportingMethod.LocalOnly, true, null);
							}
							return null;
						}
						chosenAction = new CharacterActionInfo(combatEffect.target, baseAbility, 10000, CombatEffect.EffectType.CounterAttacking);
						item.addEffect(new EffectSequence_FireEvent(new FloatyTextMessage(attacker, GameDataManager.getLocalizedString("counter_floaty_text", new object[0]), FloatyTextManager.FloatyTextType.Status).setOffset(-20f), 0f));
						if (MissionInstance.verboseAttackDebug)
						{
							RxLog.Log(string.Concat(new string[]
							{
								"counterattacking! forcing ",
								attacker.xmlName,
								" to attack ",
								chosenAction.baseTarget.xmlName
							}), RxLog.ReportingMethod.LocalOnly, true, null);
						}
					}
					break;
				// A revenge attack follows the same rules as a counterattack: it overrides earlier
				// choices and gives up the turn when its target is dead.
				case CombatEffect.EffectType.RevengeAttacking:
					if (chosenAction == null || chosenAction.creatorEffect != CombatEffect.EffectType.Confuse)
					{
						if (combatEffect.target.dead)
						{
							if (MissionInstance.verboseAttackDebug)
							{
								RxLog.Log("aborting revenge attack because the target is dead", RxLog.ReportingMethod.LocalOnly, true, null);
							}
							return null;
						}
						chosenAction = new CharacterActionInfo(combatEffect.target, baseAbility, 10000, CombatEffect.EffectType.RevengeAttacking);
						item.addEffect(new EffectSequence_FireEvent(new FloatyTextMessage(attacker, GameDataManager.getLocalizedString("revenge_floaty_text", new object[0]), FloatyTextManager.FloatyTextType.Status).setOffset(-20f), 0f));
						if (MissionInstance.verboseAttackDebug)
						{
							RxLog.Log(string.Concat(new string[]
							{
								"revenge! forcing ",
								attacker.xmlName,
								" to attack ",
								chosenAction.baseTarget.xmlName
							}), RxLog.ReportingMethod.LocalOnly, true, null);
						}
					}
					break;
				case CombatEffect.EffectType.Provoke:
				{
					CombatEffect.CombatEffect_Provoke provokeEffect = combatEffect as CombatEffect.CombatEffect_Provoke;
					// A provoke from a dead provoker is expired by setting its duration to 0 and
					// does not force anything.
					if (provokeEffect.provoker.dead)
					{
						combatEffect.duration = 0;
						break;
					}
					// Provoke never overrides a target already forced by an earlier effect in the
					// list.
					if (chosenAction != null)
					{
						break;
					}
					if (MissionInstance.verboseAttackDebug)
					{
						RxLog.Log("possibly provoked! by " + provokeEffect.provoker.baseXMLName, RxLog.ReportingMethod.LocalOnly, true, null);
					}
					// The provoked text is not shown when a counter or free attack effect is also
					// present, since that effect shows its own text.
					if (!attacker.hasEffectOfType(CombatEffect.EffectType.CounterAttacking) && !attacker.hasEffectOfType(CombatEffect.EffectType.FreeAttacking))
					{
						item.addEffect(new EffectSequence_FireEvent(new FloatyTextMessage(attacker, GameDataManager.getLocalizedString("provoked_floaty_text", new object[0]), FloatyTextManager.FloatyTextType.Status).setOffset(-20f), 0f));
					}
					chosenAction = new CharacterActionInfo(provokeEffect.provoker, baseAbility, 10000, CombatEffect.EffectType.Provoke);
					break;
				}
				case CombatEffect.EffectType.FreeAttacking:
				{
					Ability freeAttackAbility = baseAbility;
					// str1 holds the aiName of the ability that the free attack should use. If no
					// ability has that aiName, the default ability is used.
					if (string.Empty != (combatEffect as CombatEffect.CombatEffect_Empty).str1)
					{
						string aaiName = (combatEffect as CombatEffect.CombatEffect_Empty).str1;
						using (List<Ability>.Enumerator abilityEnumerator = attacker.abilities.GetEnumerator())
						{
							while (abilityEnumerator.MoveNext())
							{
								Ability candidate = abilityEnumerator.Current;
								if (candidate.aiName != string.Empty && candidate.aiName == aaiName)
								{
									freeAttackAbility = candidate;
									break;
								}
							}
						}
					}
					if (combatEffect.target != null)
					{
						if (combatEffect.target.dead)
						{
							// A dead forced target ends the turn unless str2 contains
							// allowAttackShift. In that case the code goes on to the random-target
							// pick below.
							if (!(combatEffect as CombatEffect.CombatEffect_Empty).str2.Contains("allowAttackShift"))
							{
								if (MissionInstance.verboseAttackDebug)
								{
									RxLog.Log("aborting free attack because the forced target is dead", RxLog.ReportingMethod.LocalOnly, true, null);
								}
								return null;
							}
						}
						else
						{
							chosenAction = new CharacterActionInfo(combatEffect.target, freeAttackAbility, 10000, CombatEffect.EffectType.FreeAttacking);
							if (MissionInstance.verboseAttackDebug)
							{
								RxLog.Log(string.Concat(new string[]
								{
									"Free attacking! forcing ",
									attacker.xmlName,
									" to attack ",
									chosenAction.baseTarget.xmlName,
									" with ability ",
									baseAbility.name
								}), RxLog.ReportingMethod.LocalOnly, true, null);
							}
						}
					}
					// A random opposing target is picked only when nothing has been chosen yet,
					// for example when the effect has no target or its target died and shifting is
					// allowed. With no opponents left, normal AI selection runs instead.
					if (chosenAction == null)
					{
						if (MissionInstance.verboseAttackDebug)
						{
							RxLog.Log("Free attacking!  but able to pick a random target", RxLog.ReportingMethod.LocalOnly, true, null);
						}
						List<Character> opposingCharacters = mission.getCharactersFromTeam(MissionInfo.opposingTeam(attacker.teamType), false, true);
						if (opposingCharacters.Count > 0)
						{
							chosenAction = new CharacterActionInfo(opposingCharacters[UnityEngine.Random.Range(0, opposingCharacters.Count)], freeAttackAbility, 10000, CombatEffect.EffectType.FreeAttacking);
							if (MissionInstance.verboseAttackDebug)
							{
								RxLog.Log("    picked " + chosenAction.baseTarget.xmlName, RxLog.ReportingMethod.LocalOnly, true, null);
							}
						}
						else if (MissionInstance.verboseAttackDebug)
						{
							RxLog.Log("    no valid targets to pick from, performing normal attack using AI", RxLog.ReportingMethod.LocalOnly, true, null);
						}
					}
					if (chosenAction != null)
					{
						item.addEffect(new EffectSequence_FireEvent(new FloatyTextMessage(attacker, GameDataManager.getLocalizedString("freeattack_floaty_text", new object[0]), FloatyTextManager.FloatyTextType.Status).setOffset(-20f), 0f));
					}
					break;
				}
				}
			}
		}
		// Runs after the effect scan, so it sees any provoke duration that was set to 0 above.
		attacker.effectsDirty(mission, item);
		// A cached action is used only when no effect forced a target, and only if its target
		// still has hp above 0 and its ability is selectable. The cache is cleared either way, so
		// it applies to one turn at most.
		if (attacker.cachedAction != null && chosenAction == null)
		{
			if (attacker.cachedAction.baseTarget.hp > 0f && attacker.cachedAction.ability.isSelectable())
			{
				chosenAction = attacker.cachedAction;
				if (MissionInstance.verboseAttackDebug)
				{
					RxLog.Log(string.Concat(new string[]
					{
						"using cached action of use ",
						attacker.cachedAction.ability.name,
						" on ",
						attacker.cachedAction.baseTarget.xmlName
					}), RxLog.ReportingMethod.LocalOnly, true, null);
				}
			}
			attacker.cachedAction = null;
		}
		if (chosenAction == null)
		{
			List<Ability> candidateAbilities = new List<Ability>(availableAbilities);
			// Silence or berserk limits the choice to the default ability. If both are present,
			// only the silenced text is shown.
			if (attacker.hasEffectOfType(CombatEffect.EffectType.Silence) || attacker.hasEffectOfType(CombatEffect.EffectType.Berserk))
			{
				candidateAbilities.Clear();
				candidateAbilities.Add(baseAbility);
				if (attacker.hasEffectOfType(CombatEffect.EffectType.Silence))
				{
					item.addEffect(new EffectSequence_FireEvent(new FloatyTextMessage(attacker, GameDataManager.getLocalizedString("silenced_floaty_text", new object[0]), FloatyTextManager.FloatyTextType.Status), 0f));
				}
				else if (attacker.hasEffectOfType(CombatEffect.EffectType.Berserk))
				{
					item.addEffect(new EffectSequence_FireEvent(new FloatyTextMessage(attacker, GameDataManager.getLocalizedString("berserk_floaty_text", new object[0]), FloatyTextManager.FloatyTextType.Status), 0f));
				}
				if (MissionInstance.verboseAIDebug)
				{
					RxLog.Log("silenced!  must use only basic attack", RxLog.ReportingMethod.LocalOnly, true, null);
				}
			}
			else
			{
				// Abilities that are not selectable, such as those on cooldown, are dropped from
				// the candidates. The original list is kept for the lookup by aiName further down.
				for (int k = 0; k < availableAbilities.Count; k++)
				{
					if (!availableAbilities[k].isSelectable())
					{
						if (MissionInstance.verboseAttackDebug)
						{
							RxLog.Log(string.Concat(new object[]
							{
								"removing ability ",
								availableAbilities[k].name,
								" because cooldownRemaining is ",
								availableAbilities[k].cooldownRemaining
							}), RxLog.ReportingMethod.LocalOnly, true, null);
						}
						candidateAbilities.Remove(availableAbilities[k]);
					}
				}
				if (attacker.characterAI != null)
				{
					int totalWeight = 0;
					List<CharacterAIStateAbilityRef> weightedRefs = new List<CharacterAIStateAbilityRef>();
					// Builds the weighted pool from refs that match a selectable candidate. A ref
					// with weight -1 is forced: the first one clears any positive-weight refs
					// collected so far, and after that positive-weight refs are skipped. The -1
					// refs are then picked uniformly.
					foreach (CharacterAIStateAbilityRef abilityRef in attacker.characterAI.currentState.abilityRefs)
					{
						foreach (Ability candidate in candidateAbilities)
						{
							if (abilityRef.AIName == candidate.aiName)
							{
								if (abilityRef.weight == -1)
								{
									if (weightedRefs.Count > 0 && weightedRefs[0].weight != -1)
									{
										weightedRefs.Clear();
										totalWeight = 0;
									}
								}
								else if (weightedRefs.Count > 0 && weightedRefs[0].weight == -1)
								{
									continue;
								}
								weightedRefs.Add(abilityRef);
								totalWeight += abilityRef.weight;
							}
						}
					}
					candidateAbilities.Clear();
					CharacterAIStateAbilityRef chosenRef = null;
					// The roll lies in [0, totalWeight). With weights 1 and 3, roll 0 picks the
					// first ref and rolls 1 to 3 pick the second. When totalWeight is 0, no ref
					// is picked.
					int roll = UnityEngine.Random.Range(0, totalWeight);
					if (weightedRefs.Count > 0 && weightedRefs[0].weight < 0)
					{
						chosenRef = weightedRefs[UnityEngine.Random.Range(0, weightedRefs.Count)];
					}
					else
					{
						// Subtracting weights in order finds the ref whose range holds the roll.
						// With weights 2 and 5 and a roll of 4, 4-2=2 stays non-negative and
						// 2-5=-3 selects the second ref.
						for (int l = 0; l < weightedRefs.Count; l++)
						{
							roll -= weightedRefs[l].weight;
							if (roll < 0)
							{
								chosenRef = weightedRefs[l];
								break;
							}
						}
					}
					// No weighted ref matched a selectable ability, or all weights were 0, so the
					// base ability is used even if it is on cooldown.
					if (chosenRef == null)
					{
						candidateAbilities.Add(baseAbility);
					}
					else
					{
						// The chosen ref becomes the first ability in availableAbilities with the
						// same aiName, so after this the candidates hold exactly one ability.
						foreach (Ability ability in availableAbilities)
						{
							if (chosenRef.AIName == ability.aiName)
							{
								candidateAbilities.Add(ability);
								break;
							}
						}
					}
				}
			}
			// For a character without AI whose abilities are all unselectable, this list is empty,
			// every bucket stays empty, and the method returns null.
			availableAbilities = candidateAbilities;
			Character preferredTarget = null;
			// A living desired target wins. Otherwise, on the final stage, an Opponent-team
			// attacker follows lastStageAttackOrder.
			if (desiredTargetCharacter != null && !desiredTargetCharacter.dead)
			{
				preferredTarget = desiredTargetCharacter;
			}
			else if (attacker.teamType == Team.TeamType.Opponent && mission.isFinalStage() && mission.lastStageAttackOrder != null && mission.lastStageAttackOrder.Count > 0)
			{
				List<Character> opponents = mission.getCharactersFromTeam(Team.TeamType.Opponent, true, true);
				// Each entry is an index into the opponents list, and the first living,
				// unstealthed character at one of those indices is chosen. Scanning stops at the
				// first index past the end: with order [2, 0] and two opponents, index 2 stops the
				// scan and nothing is chosen.
				for (int m = 0; m < mission.lastStageAttackOrder.Count; m++)
				{
					int orderIndex = mission.lastStageAttackOrder[m];
					if (orderIndex >= opponents.Count)
					{
						break;
					}
					if (!opponents[orderIndex].dead)
					{
						if (!opponents[orderIndex].hasEffectOfType(CombatEffect.EffectType.Stealth))
						{
							preferredTarget = opponents[orderIndex];
							break;
						}
					}
				}
			}
			List<Character> targets = new List<Character>();
			List<CharacterActionInfo> highPriorityActions = new List<CharacterActionInfo>();
			List<CharacterActionInfo> mediumPriorityActions = new List<CharacterActionInfo>();
			List<CharacterActionInfo> lowPriorityActions = new List<CharacterActionInfo>();
			List<CharacterActionInfo> poorActions = new List<CharacterActionInfo>();
			List<CharacterActionInfo> stealthActions = new List<CharacterActionInfo>();
			// A berserk character uses its single ability on a random valid target. Score 100 in
			// the high bucket guarantees that this action is picked.
			if (attacker.hasEffectOfType(CombatEffect.EffectType.Berserk))
			{
				targets = availableAbilities[0].filterTargets(HeroAIManager.getPossibleTargets(mission, availableAbilities[0], best, attacker, preferredTarget, out Character lowestHealthTarget), mission, true);
				if (targets.Count > 0)
				{
					CharacterActionInfo berserkAction = new CharacterActionInfo(targets[UnityEngine.Random.Range(0, targets.Count)], availableAbilities[0], 100, CombatEffect.EffectType.None);
					highPriorityActions.Add(berserkAction);
				}
			}
			else
			{
				foreach (Ability ability in availableAbilities)
				{
					targets.Clear();
					// The targets are filtered twice: once inside getPossibleTargets and again
					// here. lowestHealthTarget is recomputed for each ability.
					targets = ability.filterTargets(HeroAIManager.getPossibleTargets(mission, ability, best, attacker, preferredTarget, out Character lowestHealthTarget), mission, true);
					if (MissionInstance.verboseAIDebug)
					{
						RxLog.Warning(string.Concat(new object[]
						{
							"eval of ",
							ability.name,
							" has ",
							targets.Count,
							" valid targets"
						}), RxLog.ReportingMethod.LocalOnly, true, null);
					}
					using (List<Character>.Enumerator targetEnumerator = targets.GetEnumerator())
					{
						while (targetEnumerator.MoveNext())
						{
							Character c = targetEnumerator.Current;
							CharacterActionInfo action;
							// Stealthed enemies get score -100 in their own bucket, which is
							// considered only after every other bucket is empty.
							if (c.teamType != attacker.teamType && c.hasEffectOfType(CombatEffect.EffectType.Stealth))
							{
								action = new CharacterActionInfo(c, ability, -100, CombatEffect.EffectType.None);
								stealthActions.Add(action);
							}
							else if (best && c.teamType != attacker.teamType && c.hasEffectOfType(CombatEffect.EffectType.Invincibility))
							{
								action = new CharacterActionInfo(c, ability, -100, CombatEffect.EffectType.None);
								poorActions.Add(action);
							}
							else
							{
								int evaluateFunc = ability.evaluateTarget(mission, c, mission.getTeam(c.teamType), mission.getTeam(MissionInfo.opposingTeam(c.teamType)));
								action = new CharacterActionInfo(c, ability, evaluateFunc, CombatEffect.EffectType.None);
								// Scores of 0 or below go to the poor bucket whatever the
								// ability's hint.
								if (action.score <= 0)
								{
									poorActions.Add(action);
								}
								else
								{
									if (c.teamType != attacker.teamType)
									{
										// An enemy that is the lowest-health target has its score
										// scaled by 1 plus its HP lost. A score of 40 with
										// HPPercentLost 0.5 becomes (int)(40 * 1.5) = 60.
										if (c == lowestHealthTarget)
										{
											action.score = (int)(action.score * (1f + c.getStatValue(Character.StatType.HPPercentLost, false, false)));
										}
									}
									// A hint other than Low, Medium or High puts the action in no
									// bucket.
									switch (ability.targettingFilterHint)
									{
									case Ability.AbilityAIPriority.Low:
										lowPriorityActions.Add(action);
										break;
									case Ability.AbilityAIPriority.Medium:
										mediumPriorityActions.Add(action);
										break;
									case Ability.AbilityAIPriority.High:
										highPriorityActions.Add(action);
										break;
									}
								}
							}
							if (MissionInstance.verboseAIDebug)
							{
								RxLog.Log(string.Concat(new object[]
								{
									"eval of ",
									ability.name,
									" (hint ",
									ability.targettingFilterHint,
									" ) on ",
									c.xmlName,
									" returned ",
									action.score
								}), RxLog.ReportingMethod.LocalOnly, true, null);
							}
						}
					}
				}
			}
			// Buckets are tried in strict order, so one high-priority action wins over any number
			// of better-scored medium ones.
			if (highPriorityActions.Count > 0)
			{
				chosenAction = HeroAIManager.getActionFromList(highPriorityActions, best);
			}
			else if (mediumPriorityActions.Count > 0)
			{
				chosenAction = HeroAIManager.getActionFromList(mediumPriorityActions, best);
			}
			else if (lowPriorityActions.Count > 0)
			{
				chosenAction = HeroAIManager.getActionFromList(lowPriorityActions, best);
			}
			else if (poorActions.Count > 0)
			{
				chosenAction = HeroAIManager.getActionFromList(poorActions, best);
			}
			else if (stealthActions.Count > 0)
			{
				chosenAction = HeroAIManager.getActionFromList(stealthActions, best);
			}
		}
		return chosenAction;
	}

	/// <summary>
	/// Returns the attacker's teammates that the ability allows, plus one group of enemies picked
	/// in this order: taunting, preferred, disadvantaged, neutral, then avoided. The out parameter
	/// returns the living enemy with the lowest HPPercent that is not DeathMarked and not avoided,
	/// or null.
	/// </summary>
	private static List<Character> getPossibleTargets(MissionInstance mission, Ability ab, bool best, Character attacker, Character preferredTarget, out Character lowestHealthPercTarget)
	{
		lowestHealthPercTarget = null;
		bool ignoresTaunt = false;
		bool ignoresStealth = false;
		// If any one filter of the ability ignores taunt or stealth, the whole ability does.
		foreach (TargettingFilter targettingFilter in ab.targettingFilters)
		{
			if (targettingFilter.ignoreTaunt)
			{
				ignoresTaunt = true;
			}
			if (targettingFilter.ignoreStealth)
			{
				ignoresStealth = true;
			}
		}
		List<Character> targets = new List<Character>();
		targets.AddRange(mission.allCharacters);
		targets = ab.filterTargets(targets, mission, true);
		List<Character> enemies = new List<Character>();
		int i = 0;
		// Moves enemies out of targets in place. The index only advances when nothing was removed,
		// because RemoveAt shifts the next item into slot i.
		while (i < targets.Count)
		{
			if (targets[i].teamType != attacker.teamType)
			{
				enemies.Add(targets[i]);
				targets.RemoveAt(i);
			}
			else
			{
				i++;
			}
		}
		if (enemies.Count > 0)
		{
			List<Character> tauntingEnemies = new List<Character>();
			List<Character> preferredEnemies = new List<Character>();
			List<Character> disadvantagedEnemies = new List<Character>();
			List<Character> neutralEnemies = new List<Character>();
			List<Character> avoidedEnemies = new List<Character>();
			foreach (Character enemy in enemies)
			{
				// Dead and Immutable enemies fall into no group, so they can never be returned.
				if (!enemy.dead)
				{
					if (!enemy.hasEffectOfType(CombatEffect.EffectType.Immutable))
					{
						// A taunt counts only while the taunter is neither stunned nor asleep.
						if (!ignoresTaunt && enemy.hasEffectOfType(CombatEffect.EffectType.Taunt) && !enemy.hasEffectOfType(CombatEffect.EffectType.Stun) && !enemy.hasEffectOfType(CombatEffect.EffectType.Sleep))
						{
							tauntingEnemies.Add(enemy);
						}
						else if (best && enemy.hasEffectOfType(CombatEffect.EffectType.Invincibility))
						{
							avoidedEnemies.Add(enemy);
						}
						else if (!ignoresStealth && enemy.hasEffectOfType(CombatEffect.EffectType.Stealth))
						{
							avoidedEnemies.Add(enemy);
						}
						else
						{
							if (enemy.hasEffectOfType(CombatEffect.EffectType.DeathMark))
							{
								preferredEnemies.Add(enemy);
							}
							else
							{
								// The candidate is replaced when none is set, when this enemy has
								// no DeathShield and a lower HPPercent, or when the current holder
								// is berserk. That last case lets any later enemy take the place
								// of a berserk one.
								if (lowestHealthPercTarget == null || (!enemy.hasEffectOfType(CombatEffect.EffectType.DeathShield) && enemy.getStatValue(Character.StatType.HPPercent, false, false) < lowestHealthPercTarget.getStatValue(Character.StatType.HPPercent, false, false)) || (lowestHealthPercTarget != null && lowestHealthPercTarget.hasEffectOfType(CombatEffect.EffectType.Berserk)))
								{
									lowestHealthPercTarget = enemy;
								}
								Character.ElementCompare elementCompare = Character.compareElement(attacker.element, enemy.element);
								if (elementCompare == Character.ElementCompare.Advantage)
								{
									preferredEnemies.Add(enemy);
								}
								else if (elementCompare == Character.ElementCompare.Neutral)
								{
									neutralEnemies.Add(enemy);
								}
								else
								{
									disadvantagedEnemies.Add(enemy);
								}
							}
						}
					}
				}
			}
			float healthMargin = 0.15f;
			// The lowest-health enemy becomes preferred only when every other enemy, including
			// dead or avoided ones, is at least 0.15 higher. With 0.30 against 0.40,
			// 0.40-0.15=0.25 is below 0.30, so it fails; against 0.50 it holds. With best set,
			// DeathShield enemies are left out of the check.
			if (lowestHealthPercTarget != null && !preferredEnemies.Contains(lowestHealthPercTarget))
			{
				bool isClearlyLowest = true;
				foreach (Character other in enemies)
				{
					if (other == lowestHealthPercTarget)
					{
						continue;
					}
					if (best)
					{
						if (other.hasEffectOfType(CombatEffect.EffectType.DeathShield))
						{
							continue;
						}
					}
					if (other.getStatValue(Character.StatType.HPPercent, false, false) - healthMargin < lowestHealthPercTarget.getStatValue(Character.StatType.HPPercent, false, false))
					{
						isClearlyLowest = false;
						break;
					}
				}
				if (isClearlyLowest)
				{
					preferredEnemies.Add(lowestHealthPercTarget);
				}
			}
			// An unstealthed preferred target replaces the whole preferred group, though taunting
			// enemies still come first.
			if (preferredTarget != null && !preferredTarget.hasEffectOfType(CombatEffect.EffectType.Stealth))
			{
				preferredEnemies.Clear();
				preferredEnemies.Add(preferredTarget);
			}
			if (tauntingEnemies.Count > 0)
			{
				enemies = tauntingEnemies;
			}
			else if (preferredEnemies.Count > 0)
			{
				enemies = preferredEnemies;
			}
			else if (disadvantagedEnemies.Count > 0)
			{
				enemies = disadvantagedEnemies;
			}
			else if (neutralEnemies.Count > 0)
			{
				enemies = neutralEnemies;
			}
			else
			{
				// Avoided enemies are the last resort. If this group is empty too, only teammates
				// are returned.
				enemies = avoidedEnemies;
			}
			targets.AddRange(enemies);
		}
		return targets;
	}

	/// <summary>
	/// Orders actions by descending score, so the highest score comes first.
	/// </summary>
	private static int sortCharacterActionInfo(CharacterActionInfo p1, CharacterActionInfo p2)
	{
		return p2.score.CompareTo(p1.score);
	}

	private static CharacterActionInfo getActionFromList(List<CharacterActionInfo> cai, bool useBest = false)
	{
		if (cai.Count <= 0)
		{
			return null;
		}
		// With useBest, the caller's list is sorted in place and the highest score is returned.
		// Ties come in no set order, since List.Sort is not stable. Otherwise any entry is equally
		// likely.
		if (useBest)
		{
			cai.Sort(new Comparison<CharacterActionInfo>(HeroAIManager.sortCharacterActionInfo));
			return cai[0];
		}
		return cai[UnityEngine.Random.Range(0, cai.Count)];
	}
}
