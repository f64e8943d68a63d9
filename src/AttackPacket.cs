/*
 * Carries one attack through damage resolution: attacker, ability, element, faction, an optional
 * status effect, and outcome fields filled on completion. Packets are reused. init first clears
 * every field through resetForPooling, then copies the attacker's offensive stats into a private
 * table and flags free attacks. The table adds rather than overwrites, so later additions stack on
 * the attacker's values.
 */
using System.Collections.Generic;
using UnityEngine;

public class AttackPacket
{
    public Character attacker;

    public Ability ability;

    /// <summary>
    /// init does not set this; it stays 0 after the reset until a caller fills it.
    /// </summary>
    public float initialPower;
    public Character.Element element;
    public Character.Faction faction;

    public Character initialTarget;

    public CombatEffect.EffectType effectType = CombatEffect.EffectType.None;

    public bool dispellable = true;

    public int effectDuration = 1;
    public float effectData = 0;
    public string effectStr = "";

    public bool aoe;
    public bool isFreeAttack;
    public bool isReflect;

    public bool effectCaresAboutDisenchant;

    public float actualProcChance = 0;

    public bool effectForceCrit = false;

    public float effectData2 = 0;
    public string effectStr2 = "";

    // Things filled on completion
    public bool isCritical = false;
    public bool isSuperCritical = false;
    public bool isWeak = false;

    public float actualDamageDealt;

    public CombatEffect.EffectType damageSource = CombatEffect.EffectType.None;

    public bool killedTarget = false;

    public int kills = 0;
    public int crits = 0;

    public string packetsource = "";

    /// <summary>
    /// A missing stat reads as 0. The table is cleared on reset, so a reused packet keeps no stats
    /// from its last use.
    /// </summary>
    private Dictionary<Character.StatType, float> _stats = new Dictionary<Character.StatType, float>();

    public AttackPacket(Character creator, Character initialTarget, Character.Element element, Character.Faction faction, Ability ability)
    {
        init(creator, initialTarget, element, faction, ability);
    }

    public void resetForPooling()
    {
        attacker = null;
        ability = null;
        initialPower = 0;
        element = Character.Element.None;
        faction = Character.Faction.None;
        initialTarget = null;
        aoe = false;
        isFreeAttack = false;
        isReflect = false;
        effectType = CombatEffect.EffectType.None;
        dispellable = true;
        effectDuration = 1;
        effectData = 0;
        effectStr = "";
        effectData2 = 0;
        effectStr2 = "";
        actualProcChance = 0;
        effectForceCrit = false;
        effectCaresAboutDisenchant = false;
        isCritical = false;
        isSuperCritical = false;
        isWeak = false;
        actualDamageDealt = 0;
        damageSource = CombatEffect.EffectType.None;
        killedTarget = false;
        kills = 0;
        crits = 0;
        packetsource = "";
        _stats.Clear();
    }

    public void init(Character creator, Character initialTarget, Character.Element element, Character.Faction faction, Ability ability)
    {

        // The reset must come first: addToStatValue accumulates, so a reused packet would
        // otherwise double its crit and every other copied stat.
        resetForPooling();

        attacker = creator;
        this.ability = ability;

        this.element = element;
        this.faction = faction;
        this.initialTarget = initialTarget;

        // These are copies of the attacker's current values, so later changes to the attacker do
        // not alter a packet already built.
        this.addToStatValue(Character.StatType.Crit, creator.getStatValue(Character.StatType.Crit));
        this.addToStatValue(Character.StatType.CritBonus, creator.getStatValue(Character.StatType.CritBonus));
        this.addToStatValue(Character.StatType.SuperCritChance, creator.getStatValue(Character.StatType.SuperCritChance));
        this.addToStatValue(Character.StatType.WeakHitChance, creator.getStatValue(Character.StatType.WeakHitChance));
        this.addToStatValue(Character.StatType.Amp, creator.getStatValue(Character.StatType.Amp));
        this.addToStatValue(Character.StatType.Aim, creator.getStatValue(Character.StatType.Aim));
        this.addToStatValue(Character.StatType.ArmorPenetration, creator.getStatValue(Character.StatType.ArmorPenetration));
        this.addToStatValue(Character.StatType.Lifesteal, creator.getStatValue(Character.StatType.Lifesteal));

        // Check for free attacking
        foreach (CombatEffect effect in creator.effects)
        {
            // One counter-, free- or revenge-attacking effect on the attacker is enough to flag
            // the packet.
            if (effect.type == CombatEffect.EffectType.CounterAttacking || effect.type == CombatEffect.EffectType.FreeAttacking || effect.type == CombatEffect.EffectType.RevengeAttacking)
            {
                isFreeAttack = true;
            }
        }

    }

    public float getStatValue(Character.StatType stat)
    {
        if (!_stats.ContainsKey(stat))
        {
            return 0;
        }

        return _stats[stat];
    }

    /// <summary>
    /// Returns the new total. For example, a copied Crit of 0.1 plus addToStatValue(Crit, 0.05)
    /// returns 0.15.
    /// </summary>
    public float addToStatValue(Character.StatType stat, float value)
    {
        if (!_stats.ContainsKey(stat))
        {
            _stats.Add(stat, value);
        }
        else
        {
            _stats[stat] += value;
        }

        return _stats[stat];
    }

    public override string ToString()
    {
        return "AttackPacket: power " + initialPower + " element " + element + " armorPen " + this.getStatValue(Character.StatType.ArmorPenetration) + " critChance " + this.getStatValue(Character.StatType.Crit) + " effect " + effectType;
    }

}
