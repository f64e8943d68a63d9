/*
 * Scores 1 or 0 by comparing a scaled stat of the targetChar character against a threshold. The
 * threshold is either a fixed abs value or a scaled stat of the threshold character, and
 * Ability.DoCompare receives the target value first.
 */
using System.Xml;
using System.Xml.Serialization;

public class AbilityBaseDamagerMod_Standard_BasedOnStat : AbilityBaseDamagerMod_Standard
{
    [XmlAttribute("target_char")]
    public string targetChar = "target";
    [XmlAttribute("target_stat")]
    public Character.StatType targetStat = Character.StatType.None;
    [XmlAttribute("target_scale")]
    public float targetScalingFactor = 1f;

    [XmlAttribute("threshold_compare")]
    public Ability.Compare thresholdCompare = Ability.Compare.LessThanOrEqual;
    /// <summary>
    /// -1000000 marks that no fixed threshold is set; only that exact value switches to reading
    /// thresholdStat.
    /// </summary>
    [XmlAttribute("abs")]
    public float absoluteValue = -1000000;
    [XmlAttribute("threshold_char")]
    public string thresholdChar = "target";
    [XmlAttribute("threshold_stat")]
    public Character.StatType thresholdStat = Character.StatType.None;
    [XmlAttribute("threshold_scale")]
    public float thresholdScalingFactor = 1f;

    protected override float evaluateTarget(Character attacker, Character originalTarget, Character target, AttackPacket packet, AttackRecord attackRecord)
    {
        Character targetCharacter = AbilitySecondaryEffect.getCharacter(targetChar, attacker, target, attackRecord.originalTarget);
        float targetStatValue = targetCharacter.getStatValue(targetStat, false) * targetScalingFactor;

        Character thresholdCharacter = target;
        // thresholdChar is not resolved through getCharacter: "target" picks the evaluated
        // character, and any other text picks the attacker.
        if (thresholdChar != "target")
        {
            thresholdCharacter = attacker;
        }

        float thresholdStatValue = absoluteValue;
        // Example: a target stat of 800 with target_scale 0.5 gives 400; with abs unset and a
        // threshold stat of 250 at threshold_scale 2, DoCompare weighs 400 against 500.
        if (absoluteValue == -1000000)
            thresholdStatValue = thresholdCharacter.getStatValue(thresholdStat, false) * thresholdScalingFactor;

        if (MissionInstance.verboseAttackDebug)
        {
            RxLog.Log("AbilityBaseDamagerMod_Standard_BasedOnStat got " + targetStatValue + " from " + targetCharacter.xmlName + " (" + targetStat + "*" + targetScalingFactor + ") vs " +
                thresholdStatValue + " from " + thresholdCharacter.xmlName + "(" + thresholdStat + "*" + thresholdScalingFactor + ") " + thresholdCompare);
        }

        // Because only 1 or 0 is returned, useMult in the standard mod sums the number of
        // characters that pass.
        if (Ability.DoCompare(thresholdCompare, targetStatValue, thresholdStatValue))
        {
            return 1f;
        }
        else
        {
            if (MissionInstance.verboseAttackDebug)
                RxLog.Log("   aborting because threshold was " + thresholdCompare + " but the value was not (" + targetStatValue + " compared to " + thresholdStatValue + ")");
        }
             
        return 0f;
    }
}
