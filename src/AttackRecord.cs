using System.Collections.Generic;

/// <summary>
/// Per-attack tally of damage, heals, crits, kills and landed effects, keyed by each hero's unique
/// ID string.
/// </summary>
public class AttackRecord
{
	public Ability baseAbility;
	public Character attacker;
	public Character originalTarget;
    public Character lastTargetStruck;
    public Character lastEnemyStruck = null;    // This is used to reference the last enemy the attack recorded struck in a multi-hit attack. Used for status effects that transfer/purge/etc and spawning corpse bombs.
    public CombatEffect lastEffectPurgedTransferredOrStolen = null;    // This is a dumb way of doing it, however after a condition detonates/purges, we need to append these values to the original combat record (else purges would only be able to have a value of aoe=true hitting with bleed with aim 150, etc).
    public CombatEffect.EffectType lastEffectTypeLanded = CombatEffect.EffectType.None;    // This is used for bonus deck sets (damage the next time you [statuseffecttype]).
    public bool estimateOnly = false;   // this lets us know this is just a fake attack record which is used for skill estimates only.

    public Dictionary<string, HeroAttackEntry> heroEntries = new Dictionary<string, HeroAttackEntry>();

	/// <summary>
	/// Totals are only changed through the add methods, so they always equal the sums over hero
	/// entries.
	/// </summary>
	public int totalDamage { get; private set; }
    public int totalInstantHeal { get; private set; }        // total amount of health recovered instantly in this attack - not tracking hot/other effects or death free areas that would restore hp

	public AttackRecord(Character attacker, Ability ability, Character originalTarget)
	{

		this.attacker = attacker;
		this.baseAbility = ability;
		this.originalTarget = originalTarget;
		this.lastTargetStruck = originalTarget;
        this.lastEnemyStruck = null;
		this.totalDamage = 0;
		this.totalInstantHeal = 0;

    }

	public HeroAttackEntry getEntryFor(string heroID)
	{
		// Returns null for a hero not yet touched by this attack; the other getters create an
		// entry instead.
		if(heroEntries.ContainsKey(heroID)){
			return heroEntries[heroID];
		}

		return null;
	}

	public int landedEffectOfTypeCount(CombatEffect.EffectType effectType)
	{
		int ret = 0;

		foreach (var entry in heroEntries.Values)
			{
				ret += entry.landedEffectOfTypeCount(effectType);
			}

		return ret;
	}

	public int landedEffectTotalCount()
	{

		int ret = 0;

		foreach (var entry in heroEntries.Values)
		{
				foreach (var effect in entry.effectEntries)
				{
					if (effect.rolled < effect.baseProcChance)
					{
						ret++;
					}
				}
		}

		return ret;
	}

	/// <summary>
	/// lastTargetStruck follows every hero hit, allies included, while lastEnemyStruck only changes
	/// for a different team.
	/// </summary>
	protected void setLastStruck(Character hero)
	{
		lastTargetStruck = hero;
        if(attacker != null)    // Sanity check (Shouldn't occur)
        {
            // A null hero throws here; callers must pass a real character.
            if (hero.teamType != attacker.teamType)
            {
                lastEnemyStruck = hero;
            }
        }
    }

	public void addDamageToHero(Character hero, int damage)
	{

		var heroEntry = getOrCreateEntryForHero(hero);

		heroEntry.totalDamageTaken += damage;
		// Overwritten on each hit, so it holds only the most recent hit's damage while the total
		// keeps growing.
		heroEntry.damageTakenLastHit = damage;
		totalDamage += damage;

		setLastStruck(hero);
	}

    /// <summary>
    /// Healing does not change the last struck target.
    /// </summary>
    public void addToTotalInstantHealed(Character hero, int healing)
    {
        var heroEntry = getOrCreateEntryForHero(hero);

        heroEntry.totalInstantHealed += healing;
        this.totalInstantHeal += healing;
    }

    /// <summary>
    /// Reading creates an empty entry for an untouched hero, which then counts in the totals and
    /// effect counts.
    /// </summary>
    public int getDamageOnHero(Character hero, bool total = true)
	{
		var heroEntry = getOrCreateEntryForHero(hero);

		if(total){
			return heroEntry.totalDamageTaken;
		} else {
			return heroEntry.damageTakenLastHit;
		}
	}

	public void addCritToHero(Character hero, int count = 1)
	{

		var heroEntry = getOrCreateEntryForHero(hero);

		heroEntry.crits += count;

		setLastStruck(hero);
	}

	public int critCountOnHero(Character hero)
	{
		var heroEntry = getOrCreateEntryForHero(hero);

		return heroEntry.crits;
	}

	public int totalCrits()
	{
		int crits = 0;

		foreach(var entry in heroEntries.Values)
		{
			crits += entry.crits;
		}

		return crits;
	}

	public void addKilledToHero(Character hero)
	{

		var heroEntry = getOrCreateEntryForHero(hero);

		heroEntry.killed = true;

		setLastStruck(hero);
	}

	public bool killedHero(Character hero)
	{
		var heroEntry = getOrCreateEntryForHero(hero);
		return heroEntry.killed;
	}

	public int totalKills()
	{

		int kills = 0;

		foreach(var entry in heroEntries.Values)
		{
			if(entry.killed){
				kills++;
			}
		}

		return kills;
	}

	/// <summary>
	/// baseProc is stored but rolled stays 0 until the caller sets it, so an unset roll counts as
	/// landed whenever the chance is above 0.
	/// </summary>
	public EffectEntry addEffectToHero(Character hero, CombatEffect.EffectType effectType, float baseProc = 1f)
	{

		var heroEntry = getOrCreateEntryForHero(hero);

		var newEntry = new EffectEntry();
		newEntry.effectType = effectType;
		newEntry.baseProcChance = baseProc;

		heroEntry.effectEntries.Add(newEntry);

		setLastStruck(hero);

		lastEffectTypeLanded = effectType;

		return newEntry;
	}


	protected HeroAttackEntry getOrCreateEntryForHero(Character hero)
	{

		if(heroEntries.ContainsKey(hero.uniqueID.ToString())){
			return heroEntries[hero.uniqueID.ToString()];
		}

		var newEntry = new HeroAttackEntry();
		newEntry.hero = hero;
		heroEntries.Add(hero.uniqueID.ToString(), newEntry);

		return newEntry;

	}

}


public class HeroAttackEntry
{
	public Character hero;
	public List<EffectEntry> effectEntries = new List<EffectEntry>();

	public int totalDamageTaken;
	public int totalInstantHealed;            // tracks instantly healed amount
	public int damageTakenLastHit;

	public int crits;

	public bool killed = false;

	public int landedEffectOfTypeCount(CombatEffect.EffectType effectType)
	{
		int ret = 0;

		foreach (var entry in effectEntries) {
			// An effect counts as landed only when its roll is below its base chance, e.g. rolled
			// 0.3 with chance 0.5 lands.
			if(entry.effectType == effectType && entry.rolled < entry.baseProcChance){
				ret++;
			}
		}

		return ret;
	}
}

public class EffectEntry
{
	public CombatEffect.EffectType effectType;
	public float baseProcChance;
	public float rolled;

}
