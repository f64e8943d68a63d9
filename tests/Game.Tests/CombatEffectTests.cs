using Xunit;

/// <summary>
/// Combat effects meeting the effects already on a character, in a mission on the shipped game data.
/// </summary>
public class CombatEffectTests
{
	[Fact]
	public void CriticalAndPlainEffectsOfOneTypeCoexist()
	{
		Character hero, ally, enemy;
		MissionInstance mission = BattleTests.StartedMission(out hero, out ally, out enemy);
		AnimationSequenceItem seq = new AnimationSequenceItem_WaitForTime(0);

		Assert.True(ally.addEffect(mission, hero, CombatEffect.factory(null, ally, CombatEffect.EffectType.PowerBuffInc, 2), seq, null));
		Assert.True(ally.addEffect(mission, hero, CombatEffect.factory(null, ally, CombatEffect.EffectType.PowerBuffInc, 3, true), seq, null));
		Assert.Contains(ally.effects, e => e.type == CombatEffect.EffectType.PowerBuffInc && !e.critical && e.duration == 2);
		Assert.Contains(ally.effects, e => e.type == CombatEffect.EffectType.PowerBuffInc && e.critical && e.duration == 3);

		// One of the same flag still merges into the one there, keeping the longer duration.
		Assert.True(ally.addEffect(mission, hero, CombatEffect.factory(null, ally, CombatEffect.EffectType.PowerBuffInc, 4), seq, null));
		Assert.Equal(2, ally.effects.FindAll(e => e.type == CombatEffect.EffectType.PowerBuffInc).Count);
		Assert.Contains(ally.effects, e => e.type == CombatEffect.EffectType.PowerBuffInc && !e.critical && e.duration == 4);

		// A critical shield beside a plain one leaves the plain one's amount as it was.
		CombatEffect shield = CombatEffect.factory(null, ally, CombatEffect.EffectType.Shield, 2, false, 100f);
		Assert.True(ally.addEffect(mission, hero, shield, seq, null));
		Assert.True(ally.addEffect(mission, hero, CombatEffect.factory(null, ally, CombatEffect.EffectType.Shield, 2, true, 100f), seq, null));
		Assert.Equal(2, ally.effects.FindAll(e => e.type == CombatEffect.EffectType.Shield).Count);
		Assert.Equal(100f, shield.GetType().GetField("shieldAmt").GetValue(shield));
	}

	[Fact]
	public void CappedDebuffExtensionPassesOverBuffs()
	{
		Character hero, ally, enemy;
		MissionInstance mission = BattleTests.StartedMission(out hero, out ally, out enemy);
		AnimationSequenceItem seq = new AnimationSequenceItem_WaitForTime(0);
		Assert.True(ally.addEffect(mission, hero, CombatEffect.factory(null, ally, CombatEffect.EffectType.PowerBuffInc, 2), seq, null));
		CombatEffect debuff = CombatEffect.factory(null, ally, CombatEffect.EffectType.DodgeDebuff, 2);
		Assert.True(ally.addEffect(mission, hero, debuff, seq, null));

		// Extends one debuff by one turn.
		CombatEffect extend = CombatEffect.factory(null, ally, CombatEffect.EffectType.ExtendDebuffDuration, 0, false, 1f, string.Empty, false, 1f);
		ally.addEffect(mission, hero, extend, seq, null);
		extend.start(mission, seq, null);
		Assert.Equal(3, debuff.duration);
		Assert.Equal(2, ally.getEffectOfType(CombatEffect.EffectType.PowerBuffInc).duration);
	}
}
