/*
 * Applies a conditional bonus to an attack packet. ShouldApplyMod checks the proc roll and the
 * inherited crit, kill, artifact and hit-number gates. apply then sums evaluateTarget over the
 * chosen characters and scales the crit, damage, armor penetration and lifesteal bonuses by that
 * sum. Subclasses change only evaluateTarget, which returns how strongly the bonus applies to one
 * character; the base version returns 1.
 */
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

public class AbilityBaseDamagerMod_Standard : AbilityBaseDamagerMod
{
    [XmlAttribute("crit_mod")]
    public float critMod = 0f;
    [XmlAttribute("damage_mod")]
    public float damageMod = 0f;
    [XmlAttribute("armor_penetration")]
    public float armorPenetration = 0f;
    [XmlAttribute("lifesteal")]
    public float lifesteal = 0f;
    [XmlAttribute("aoe")]
    public int aoe = 0;
    [XmlAttribute("use_mult")]
    public bool useMult = false;
    /// <summary>
    /// Selects the characters to evaluate: "all", "attacker" or "target" pulls that side's team
    /// from the mission, empty evaluates only the hit target, and any other text yields no
    /// characters, so nothing is applied.
    /// </summary>
    [XmlAttribute("target_team")]
    public string targetTeam = string.Empty;

    protected virtual bool ShouldApplyMod(MissionInstance mission, Character attacker, Character target, int hitNumber, AttackPacket packet, AttackRecord attackRecord)
    {
        // calculate additional proc chance from effects
        var procChance = proc;
        if (mods != null)
        {
            foreach (var effectProcMod in mods)
            {
                // This adds to a local copy of proc, so the bonus applies to this call only.
                // Each mod value is truncated to an integer.
                procChance += (int)effectProcMod.getAppliedMod(mission, attacker, target, attackRecord);
            }
        }

        // The proc chance must beat the roll strictly; a roll equal to procChance fails.
        if (procChance <= BaseMissionData.rollPercent())
            return false;

        if (critCount > 0 &&
            !packet.isCritical)
            return false;

        if (killCount > 0 &&
            !packet.killedTarget)
            return false;

        if (artifactRequired &&
            !attacker.artifactEquipped)
            return false;

        // hitNumber must lie within minHitsForProc to maxHitsForProc, inclusive.
        if (minHitsForProc > hitNumber ||
            maxHitsForProc < hitNumber)
            return false;

        return true;
    }
    public override void apply(MissionInstance mission, Character attacker, Character target, int hitNumber, AttackPacket packet, AttackRecord attackRecord, AnimationSequenceItem seqItem)
    {
        if (!ShouldApplyMod(mission, attacker, target, hitNumber, packet, attackRecord))
            return;

        float modDamageTaken = 0f;
        if (targetTeam != string.Empty)
        {
            List<Character> characters = new List<Character>();
            if (targetTeam == "all" || targetTeam == "attacker")
            {
                characters.AddRange(mission.getCharactersFromTeam(attacker.teamType, false, true));
            }
            if (targetTeam == "all" || targetTeam == "target")
            {
                characters.AddRange(mission.getCharactersFromTeam(target.teamType, false, true));
            }

            foreach (Character character in characters)
            {
                modDamageTaken += evaluateTarget(attacker, target, character, packet, attackRecord);

                // Without useMult the scan stops at the first character that gives a positive
                // value, and that value is later clamped to 1.
                if (!useMult)
                {
                    if (modDamageTaken > 0)
                        break;
                }
            }
        }
        else
        {
            modDamageTaken += evaluateTarget(attacker, target, target, packet, attackRecord);
        }


        // Totals at or below 0.001 count as no effect. Example with useMult and damageMod 0.5: a
        // total of 2 turns initialPower 100 into 100 + 100*0.5*2 = 200.
        if (modDamageTaken <= 0.001f)
            return;
        else if (!useMult)
            modDamageTaken = 1f;

        // This only ever sets aoe to true; it never clears a flag set elsewhere.
        if (aoe == 1)
            packet.aoe = true;

        packet.addToStatValue(Character.StatType.Crit, critMod * modDamageTaken);
        packet.initialPower = packet.initialPower + (packet.initialPower * damageMod * modDamageTaken);
        packet.addToStatValue(Character.StatType.ArmorPenetration, armorPenetration * modDamageTaken);
        packet.addToStatValue(Character.StatType.Lifesteal, lifesteal * modDamageTaken);
    }

    protected virtual float evaluateTarget(Character attacker, Character originalTarget, Character target, AttackPacket packet, AttackRecord attackRecord)
    {
        return 1f;
    }
}
