/*
 * Raises an ability's standard damage modifiers by values read from XML attributes. apply walks
 * baseDamagerMods and keeps only standard modifiers whose tag matches this upgrade's tags, or all
 * of them when tags is empty. It then adds the deltas in place. getName picks one localized label
 * in a fixed order: description, then armor penetration, crit, proc, and finally damage.
 */
using Engine.Network;
using System;
using UnityEngine;
using System.Xml.Serialization;
using System.Collections.Generic;

public class AbilityUpgrade_DamagerModStandard : AbilityUpgrade
{
    [XmlAttribute("crit_mod")]
    public float critMod = 0f;

    [XmlAttribute("damage_mod")]
    public float damageMod = 0f;

    [XmlAttribute("armor_penetration")]
    public float armorPenetration = 0f;

    [XmlAttribute("proc")]
    public float procMod = 0f;

    public AbilityUpgrade_DamagerModStandard()
    {
    }

    public override string getName()
    {
        if (this.description != "")
        {
            return GameDataManager.getLocalizedString(this.description, new object[0]);
        }
        // Each displayed value is cut to two decimals: 0.157 becomes (int)15.7 = 15, then 15/100 =
        // 0.15.
        if (this.armorPenetration > 0f)
        {
            return GameDataManager.getLocalizedString("ability_upgrade_name_armor_penetration", new object[]
            {
                (int)(this.armorPenetration * 100f) / 100f
            });
        }
        if (this.critMod > 0f)
        {
            return GameDataManager.getLocalizedString("ability_upgrade_name_crit_chance", new object[]
            {
                (int)(this.critMod * 100f) / 100f
            });
        }
        if (this.procMod > 0f)
        {
            return GameDataManager.getLocalizedString("ability_upgrade_name_proc_chance", new object[]
            {
                (int)(this.procMod * 100f) / 100f
            });
        }
        return GameDataManager.getLocalizedString("ability_upgrade_name_damager", new object[]
        {
            (int)(this.damageMod * 100f) / 100f
        });
    }

    public override void apply(Ability ability)
    {
        foreach (AbilityBaseDamagerMod abilityBaseDamagerMod in ability.baseDamagerMods)
        {
            if (abilityBaseDamagerMod is AbilityBaseDamagerMod_Standard)
            {
                // tags.Contains is a substring test on the tags string, so a modifier tag "fire"
                // matches tags "fire,ice". A modifier with an empty tag never matches a non-empty
                // tags string.
                if (this.tags == "" || (abilityBaseDamagerMod.tag != "" && this.tags.Contains(abilityBaseDamagerMod.tag)))
                {
                    AbilityBaseDamagerMod_Standard standardMod = abilityBaseDamagerMod as AbilityBaseDamagerMod_Standard;
                    // Damage and crit are raised only on modifiers that already hold a positive
                    // value, so a zero damageMod stays zero. Armor penetration and proc are added
                    // in every case.
                    if (standardMod.damageMod > 0f)
                    {
                        standardMod.damageMod += this.damageMod;
                    }
                    if (standardMod.critMod > 0f)
                    {
                        standardMod.critMod += this.critMod;
                    }
                    standardMod.armorPenetration += this.armorPenetration;
                    standardMod.proc += this.procMod;
                }
            }
        }
    }

    protected override void processEffects(List<AbilitySecondaryEffect> secondaries)
    {
    }
}
