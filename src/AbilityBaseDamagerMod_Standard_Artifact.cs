/*
 * Makes the standard damager mod apply only when the character resolved from targetChar has an
 * artifact equipped, scoring 1 for yes and 0 for no.
 */
using System.Xml;
using System.Xml.Serialization;

public class AbilityBaseDamagerMod_Standard_Artifact : AbilityBaseDamagerMod_Standard
{
    [XmlAttribute("target_char")]
    public string targetChar = "target";

    protected override float evaluateTarget(Character attacker, Character originalTarget, Character target, AttackPacket packet, AttackRecord attackRecord)
    {
        Character targetCharacter = AbilitySecondaryEffect.getCharacter(targetChar, attacker, target, attackRecord.originalTarget);
        if (!targetCharacter.artifactEquipped)
            return 0f;

        return 1f;
    }
}
