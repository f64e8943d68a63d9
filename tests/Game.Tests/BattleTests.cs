/*
 * Plays a two-stage story mission headless through MissionInstance and tests single combat rules
 * on the characters of a mission that has just begun. LoadGameData loads the game data and creates
 * a TutorialManager if none exists. StoryTeam builds the hero team that both paths use. PlayBattle
 * ticks the mission until its callback hands back a result, and records every visual script group
 * it queues as JSON text. The rule tests use StartedMission and Hit to get a hero, an ally and an
 * enemy, then call the rule's own methods directly.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using AssetBundles;
using Assets.Scripts.Game.Tutorial;
using Engine.Network;
using Messages.mission;
using UnityEngine;
using Xunit;

/// <summary>
/// Battles played through MissionInstance on the shipped game data, and the combat rules that
/// decide them.
/// </summary>
public class BattleTests
{
	// A two-stage story mission and the story team of the shipped data.
	const string StoryMission = "story1_mission2";
	static readonly string[] StoryHeroes = { "knight_nature", "cleric_water", "pistoleer_fire" };

	/// <summary>
	/// Loads the shipped game data the way the game does; the first scene carries the tutorial
	/// manager that every stage reports to.
	/// </summary>
	static void LoadGameData()
	{
		Game.Tests.TestPlayer.LoadGameData();
		// The manager is created only when no instance exists yet. One engine frame then runs
		// after adding it, before any mission starts.
		if (TutorialManager.Instance == null)
		{
			new GameObject("TutorialManager").AddComponent<TutorialManager>();
			EngineLoop.Frame();
		}
	}

	static List<Character> StoryTeam(int level)
	{
		List<Character> team = new List<Character>();
		foreach (string key in StoryHeroes)
		{
			// A fresh random key from RxGukey.NewRandom() goes to each hero. A null from the
			// factory fails the test here, not later inside the mission.
			Character c = Character.factoryBaseCharacterWithLevel(key, 3, level, false, 1, false, RxGukey.NewRandom());
			Assert.NotNull(c);
			team.Add(c);
		}
		return team;
	}

	/// <summary>
	/// Plays the battle headless: the mission runs its own turns on tick, and the groups it queues
	/// for the visualizer are kept as their replay JSON.
	/// </summary>
	static RxMission_MissionResultInfo PlayBattle(MissionInfo info, List<string> scripts)
	{
		RxMission_MissionResultInfo result = null;
		// The delegate is kept in a local so that the same instance can be removed in the finally
		// block below.
		EventManager.GenericDelegate<PlayVisualScriptMessage> record = msg => scripts.Add(msg.group.ToJson().ToJson());
		EventManager.addListener<PlayVisualScriptMessage>(record);
		try
		{
			// The callback sets result, and that ends the loop below.
			MissionInstance mission = new MissionInstance(info, true, r => result = r);
			mission.beginMission();
			// The loop runs at most 10000 ticks of 0.25, which is 2500 simulated seconds. If no
			// result arrives by then, null is returned and the caller's NotNull assertion fails.
			for (int i = 0; i < 10000 && result == null; i++)
			{
				mission.tick(0.25f);
			}
		}
		finally
		{
			// Removing the listener stops later tests from appending to this scripts list.
			EventManager.removeListener<PlayVisualScriptMessage>(record);
		}
		return result;
	}

	[Fact]
	public void StoryMissionIsFoughtToAResult()
	{
		LoadGameData();
		MissionInfo info = new MissionInfo(StoryTeam(10), StoryMission, MissionType.StoryBattleOrRaid);
		Assert.NotEmpty(info.stages);

		List<string> scripts = new List<string>();
		RxMission_MissionResultInfo result = PlayBattle(info, scripts);

		Assert.NotNull(result);
		Assert.True(result.result == RxMission_MissionResult.Victory || result.result == RxMission_MissionResult.Defeat, "result was " + result.result);

		// One side lies dead: every enemy of the last stage fought, or every hero.
		bool heroesDown = info.primaryTeam.getCharacters().TrueForAll(c => c.hp <= 0);
		// The index is clamped to the last stage, so it stays in range even if lastStage equals
		// stages.Count. With two stages and lastStage 2, stage 1 is read. Heroes count as down by
		// hp, enemies by their dead flag.
		bool enemiesDown = info.stages[System.Math.Min(result.lastStage, info.stages.Count - 1)].opposingTeam.getCharacters().TrueForAll(c => c.dead);
		Assert.True(heroesDown || enemiesDown);
		// A Victory must have all enemies down and at least one hero alive. A Defeat must not.
		Assert.Equal(result.result == RxMission_MissionResult.Victory, enemiesDown && !heroesDown);

		// The script shows blows, heals and effects that came and went.
		string all = string.Join("\n", scripts);
		Assert.True(HasFloaty(scripts, "Normal") || HasFloaty(scripts, "Crit") || HasFloaty(scripts, "Blocked"), "nobody was struck");
		Assert.True(HasFloaty(scripts, "Heal") || HasFloaty(scripts, "CritHeal"), "no hero was healed");
		Assert.Contains("EffectSequence_UpdateEffects", all);
		Assert.Contains("EffectSequence_KillCharacter", all);
	}

	static bool HasFloaty(List<string> scripts, string type)
	{
		// Spaces are stripped from each script before matching. For type "Crit" the needle is
		// "floatyTextType":"Crit", so a script with a space after the colon still matches.
		string needle = "\"floatyTextType\":\"" + type + "\"";
		foreach (string s in scripts)
		{
			if (s.Replace(" ", string.Empty).Contains(needle))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// A mission whose first turn has been taken, for trying rules on its characters.
	/// </summary>
	internal static MissionInstance StartedMission(out Character hero, out Character ally, out Character enemy)
	{
		LoadGameData();
		MissionInfo info = new MissionInfo(StoryTeam(10), StoryMission, MissionType.StoryBattleOrRaid);
		// No result callback is passed, because these tests only look at the characters after
		// beginMission.
		MissionInstance mission = new MissionInstance(info, true, null);
		mission.beginMission();
		// Indexes 0 and 1 need at least two player characters; the story team supplies three.
		hero = mission.getCharactersFromTeam(Team.TeamType.Player)[0];
		ally = mission.getCharactersFromTeam(Team.TeamType.Player)[1];
		enemy = mission.getCharactersFromTeam(Team.TeamType.Opponent)[0];
		// Whatever the first turn left on the ally is cleared, so each rule is tried alone.
		ally.effects.Clear();
		return mission;
	}

	/// <summary>
	/// The packet has no element or faction. Its damage is preset, so checkDamage and takeDamage
	/// start from exactly this number.
	/// </summary>
	static AttackPacket Hit(MissionInstance mission, Character attacker, Character target, float damage)
	{
		AttackPacket packet = mission.GetOrCreatePacket(attacker, target, Character.Element.None, Character.Faction.None, null, "test");
		packet.actualDamageDealt = damage;
		return packet;
	}

	[Fact]
	public void HealStopsAtMaximumHealth()
	{
		Character hero, ally, enemy;
		MissionInstance mission = StartedMission(out hero, out ally, out enemy);
		AnimationSequenceItem seq = new AnimationSequenceItem_WaitForTime(0);
		float max = ally.getStatValue(Character.StatType.HP);
		// The ally starts at half health so that the first heal has room to raise it.
		ally.setCurrentHP(max * 0.5f);

		AbilitySecondaryEffect_Heal heal = new AbilitySecondaryEffect_Heal();
		heal.stat = Character.StatType.HP;
		heal.scalingFactor = 0.25f;
		AttackRecord record = new AttackRecord(hero, null, ally);
		// apply only builds the packet, which must be an InstantHeal. The health changes only in
		// evaluateAttack.
		AttackPacket packet = heal.apply(hero, ally, mission.GetOrCreatePacket(hero, ally, hero.element, hero.faction, null, "test"), mission, seq, record);
		Assert.Equal(CombatEffect.EffectType.InstantHeal, packet.effectType);
		mission.evaluateAttack(hero, ally, packet, seq, record);
		Assert.True(ally.hp > max * 0.5f, "the heal did nothing");

		// A scaling factor of 100 asks for far more than the missing health, yet the result must
		// equal the maximum exactly.
		heal.scalingFactor = 100f;
		packet = heal.apply(hero, ally, mission.GetOrCreatePacket(hero, ally, hero.element, hero.faction, null, "test"), mission, seq, record);
		mission.evaluateAttack(hero, ally, packet, seq, record);
		Assert.Equal(max, ally.hp);
	}

	[Fact]
	public void ShieldTakesDamageBeforeHealth()
	{
		Character hero, ally, enemy;
		MissionInstance mission = StartedMission(out hero, out ally, out enemy);
		AnimationSequenceItem seq = new AnimationSequenceItem_WaitForTime(0);
		// Full health first, so any drop in hp comes from the blows below.
		ally.setCurrentHP(ally.getStatValue(Character.StatType.HP));
		float hp = ally.hp;

		AbilitySecondaryEffect_Shield shield = new AbilitySecondaryEffect_Shield();
		shield.duration = 2;
		shield.stat = Character.StatType.HP;
		shield.scalingFactor = 0.1f;
		// The shield's size is read before it is applied, so the breaking blow can be sized from
		// it.
		float shieldAmount = shield.getShieldAmount(hero, ally);
		AttackRecord record = new AttackRecord(hero, null, ally);
		AttackPacket packet = shield.apply(hero, ally, mission.GetOrCreatePacket(hero, ally, hero.element, hero.faction, null, "test"), mission, seq, record);
		mission.evaluateAttack(hero, ally, packet, seq, record);
		Assert.True(ally.hasEffectOfType(CombatEffect.EffectType.Shield));

		// A hit smaller than the shield leaves the health untouched.
		AttackPacket blow = Hit(mission, enemy, ally, 1f);
		ally.checkDamage(mission, blow, seq);
		ally.takeDamage(mission, blow, seq);
		Assert.Equal(hp, ally.hp);

		// A hit bigger than the shield breaks it, and only what the shield could not hold reaches
		// the health.
		float big = shieldAmount * 3f;
		blow = Hit(mission, enemy, ally, big);
		ally.checkDamage(mission, blow, seq);
		ally.takeDamage(mission, blow, seq);
		Assert.True(ally.hp < hp, "the broken shield held everything");
		Assert.True(hp - ally.hp < big, "the shield held nothing");
		Assert.False(ally.hasEffectOfType(CombatEffect.EffectType.Shield));
	}

	[Fact]
	public void StandardFilterKeepsOnlyTheNamedSide()
	{
		Character hero, ally, enemy;
		MissionInstance mission = StartedMission(out hero, out ally, out enemy);

		TargettingFilter_Standard allies = new TargettingFilter_Standard();
		allies.filter = Ability.Targetting.SelfTeam;
		// The filter works on a copy of allCharacters, not on the mission's own list.
		List<Character> kept = allies.filterTargets(new List<Character>(mission.allCharacters), mission, hero, true);
		Assert.NotEmpty(kept);
		Assert.All(kept, c => Assert.Equal(Team.TeamType.Player, c.teamType));

		TargettingFilter_Standard enemies = new TargettingFilter_Standard();
		enemies.filter = Ability.Targetting.Enemy;
		// Both the health and the dead flag are set, and the Enemy filter must drop this
		// character.
		enemy.setCurrentHP(0);
		enemy.dead = true;
		kept = enemies.filterTargets(new List<Character>(mission.allCharacters), mission, hero, true);
		Assert.All(kept, c => Assert.Equal(Team.TeamType.Opponent, c.teamType));
		Assert.DoesNotContain(enemy, kept);

		AbilityTargettingFilter_RequireSpecificEffect stunned = new AbilityTargettingFilter_RequireSpecificEffect();
		stunned.effect = CombatEffect.EffectType.Stun;
		// None of the remaining opponents is stunned, so requiring a Stun effect keeps none of
		// them.
		Assert.Empty(stunned.filterTargets(kept, mission, hero, true));
	}

	[Fact]
	public void BuffWearsOffAfterItsDuration()
	{
		Character hero, ally, enemy;
		MissionInstance mission = StartedMission(out hero, out ally, out enemy);
		AnimationSequenceItem seq = new AnimationSequenceItem_WaitForTime(0);
		float power = ally.getStatValue(Character.StatType.Power);

		// With 2 here, the buff survives the first turnEnds and is gone after the second, and
		// Power returns to its starting value.
		CombatEffect buff = CombatEffect.factory(null, ally, CombatEffect.EffectType.PowerBuffInc, 2);
		Assert.True(ally.addEffect(mission, hero, buff, seq, null));
		buff.start(mission, seq, null);
		buff.fresh = false;
		Assert.True(ally.getStatValue(Character.StatType.Power) > power);

		ally.turnEnds(mission, seq);
		Assert.True(ally.hasEffectOfType(CombatEffect.EffectType.PowerBuffInc));
		ally.turnEnds(mission, seq);
		Assert.False(ally.hasEffectOfType(CombatEffect.EffectType.PowerBuffInc));
		Assert.Equal(power, ally.getStatValue(Character.StatType.Power));
	}

	/// <summary>
	/// The passive halves incoming damage while the owner's health fraction is at or below 0.5. At
	/// full health a 100 blow stays 100; at 40% health it becomes 50.
	/// </summary>
	const string GuardianAbility =
		"<ability><name>test_guardian</name>" +
		"<passive_effects><damage_reduction amount=\"0.5\" threshold_stat=\"hppercent\" threshold_compare=\"lte\" threshold_scale=\"0.5\"/></passive_effects>" +
		"</ability>";

	[Fact]
	public void DamageReductionPassiveReactsOnlyBelowItsThreshold()
	{
		Character hero, ally, enemy;
		MissionInstance mission = StartedMission(out hero, out ally, out enemy);
		AnimationSequenceItem seq = new AnimationSequenceItem_WaitForTime(0);

		AbilityXML xml = (AbilityXML)new XmlSerializer(typeof(AbilityXML)).Deserialize(new StringReader(GuardianAbility));
		// The passive is built for the ally and added straight to its passives list.
		Ability guardian = new Ability(xml, ally, 0, ally.abilities.Count);
		Assert.True(guardian.isPassive());
		ally.passives.Add(guardian);

		ally.setCurrentHP(ally.getStatValue(Character.StatType.HP));
		AttackPacket blow = Hit(mission, enemy, ally, 100f);
		// Only checkDamage runs, so the reduced value stays readable on the packet and the ally's
		// health is not touched.
		ally.checkDamage(mission, blow, seq);
		Assert.Equal(100f, blow.actualDamageDealt);

		ally.setCurrentHP(ally.getStatValue(Character.StatType.HP) * 0.4f);
		blow = Hit(mission, enemy, ally, 100f);
		ally.checkDamage(mission, blow, seq);
		Assert.Equal(50f, blow.actualDamageDealt);
	}

	// An effect whose apply mods hold an empty (nil) entry, with a proc chance upgrade.
	const string ProcUpgradeAbility =
		"<ability xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"><name>test_proc_upgrade</name>" +
		"<secondary_effects><standard effect=\"stun\" proc=\"0.5\"><apply_mods><standard xsi:nil=\"true\"/><standard proc=\"0.5\"/></apply_mods></standard></secondary_effects>" +
		"<upgrades><procchance amt=\"0.25\"/></upgrades></ability>";

	[Fact]
	public void ProcChanceUpgradePassesOverAnEmptyApplyMod()
	{
		Character hero, ally, enemy;
		MissionInstance mission = StartedMission(out hero, out ally, out enemy);
		AbilityXML xml = (AbilityXML)new XmlSerializer(typeof(AbilityXML)).Deserialize(new StringReader(ProcUpgradeAbility));
		// Both procs are 0.5 in the XML; the 0.25 upgrade raises them to 0.75. applyMods[0] is the
		// nil entry, and the upgrade must pass over it without failing.
		Ability ability = new Ability(xml, hero, 1, hero.abilities.Count);
		AbilitySecondaryEffect stun = ability.secondaryEffects[0];
		Assert.Equal(0.75f, stun.proc);
		Assert.Equal(0.75f, stun.applyMods[1].proc);

		// Scoring a target and applying the effect pass over it too.
		stun.evaluateTargetFull(hero, enemy, ability, mission);
		// A null record is passed. The test passes as long as neither call throws.
		stun.apply(hero, enemy, new AttackPacket(hero, enemy, hero.element, hero.faction, ability), mission, new AnimationSequenceItem_WaitForTime(0), null);
	}

	[Fact]
	public void BossStateLeavesOnItsEnemyCount()
	{
		Character hero, ally, enemy;
		MissionInstance mission = StartedMission(out hero, out ally, out enemy);
		// The state's one transition goes to rage when the enemy count is at most 1.
		CharacterAIState state = (CharacterAIState)new XmlSerializer(typeof(CharacterAIState)).Deserialize(new StringReader(
			"<state name=\"calm\"><transitions><enemycount compare=\"lte\" value=\"1\" state=\"rage\"/></transitions></state>"));

		// The boss's side keeps all of its members; the heroes' side is cut down to one.
		List<Character> heroes = mission.getCharactersFromTeam(Team.TeamType.Player);
		// The loop starts at 1, so heroes[0] stays alive. From the enemy's side exactly one
		// opponent then remains, and turnBegin must report the transition.
		for (int i = 1; i < heroes.Count; i++)
		{
			heroes[i].setCurrentHP(0);
			heroes[i].dead = true;
		}
		Assert.True(state.turnBegin(mission, enemy));
	}

	[Fact]
	public void WeightedAbilityRefsAreRolledByTheirWeights()
	{
		Character hero, ally, enemy;
		MissionInstance mission = StartedMission(out hero, out ally, out enemy);
		// Passives and moves that the AI never uses are left out, so the weighted refs can match
		// only usable moves.
		List<Ability> moves = hero.abilities.FindAll(a => !a.isPassive() && a.targettingFilterHint != Ability.AbilityAIPriority.Never);
		Assert.True(moves.Count >= 2);
		// The two moves are renamed to the AI names that the state's refs point at.
		moves[0].aiName = "light";
		moves[1].aiName = "heavy";
		CharacterAIState state = new CharacterAIState();
		state.abilityRefs = new CharacterAIStateAbilityRef[] {
			new CharacterAIStateAbilityRef { AIName = "light", weight = 1 },
			new CharacterAIStateAbilityRef { AIName = "heavy", weight = 3 } };
		hero.characterAI = new CharacterAIXML();
		hero.characterAI.currentState = state;
		hero.effects.Clear();

		// Weights one and three pick the light move about a quarter of the time.
		int light = 0;
		for (int i = 0; i < 400; i++)
		{
			// Cooldowns and the cached action are reset on every pass. This makes each choice a
			// fresh weighted roll rather than a repeat of the last one.
			moves[0].cooldownRemaining = 0;
			moves[1].cooldownRemaining = 0;
			hero.cachedAction = null;
			CharacterActionInfo action = HeroAIManager.ChooseAction(mission, new AnimationSequenceGroup(), hero, null);
			if (action.ability == moves[0])
			{
				light++;
			}
		}
		// The expected count is 400 × 1/4 = 100 light picks. The range 50 to 150 allows for
		// chance.
		Assert.InRange(light, 50, 150);
	}

	[Fact]
	public void BattleScriptSurvivesAReplayRoundTrip()
	{
		Character hero, ally, enemy;
		MissionInstance mission = StartedMission(out hero, out ally, out enemy);

		EffectSequenceGroup group = new EffectSequenceGroup();
		group.effects.Add(new EffectSequence_UpdateHP(ally, -0.25f));
		group.effects.Add(new EffectSequence_PlayAnimation(hero.uniqueID, "attack1", 0.5f));
		group.effects.Add(new EffectSequence_KillCharacter(enemy, 1f));
		group.effects.Add(new EffectSequence_FireEvent(new ToggleAbilityHUD(true)));

		// The group goes to a JSON object, then to text, then back through a new JsonObject and
		// FactoryFromJson.
		EffectSequenceGroup copy = EffectSequenceGroup.FactoryFromJson(new JsonObject(group.ToJson().ToJson()));
		// The HUD toggle has no replay form and is left out; the character steps come back whole.
		Assert.Equal(3, copy.effects.Count);
		Assert.IsType<EffectSequence_UpdateHP>(copy.effects[0]);
		// The PlayAnimation offset of 0.5 and the KillCharacter duration of 1 must survive the
		// round trip unchanged.
		Assert.Equal(0.5f, copy.effects[1].offset);
		Assert.Equal(1f, copy.effects[2].duration);
	}
}
