/*
 * Declares a damager mod that carries an amt value read from XML (default 1); its apply changes
 * nothing passed to it.
 */
using System.Xml;
using System.Xml.Serialization;

public class AbilityBaseDamagerMod_ShortenCooldown : AbilityBaseDamagerMod
{
    [XmlAttribute("amt")]
    public int amt = 1;

    public override void apply(MissionInstance mission, Character attacker, Character target, int hitNumber, AttackPacket packet, AttackRecord attackRecord, AnimationSequenceItem seqItem)
    {
    }
}
