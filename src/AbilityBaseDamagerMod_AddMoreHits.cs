using System.Xml;
using System.Xml.Serialization;

/// <summary>
/// Adds the configured hits and any mod bonuses through getHits. Its apply does nothing.
/// </summary>
public class AbilityBaseDamagerMod_AddMoreHits : AbilityBaseDamagerMod
{
    [XmlAttribute("hits")]
    public int hits = 1;
    [XmlAttribute("max_hits")]
    public float maxExtraHits = 1f;
    [XmlAttribute("cap_at_original_hits")]
    public bool capAtOriginalHits = true;

    public override void apply(MissionInstance mission, Character attacker, Character target, int hitNumber, AttackPacket packet, AttackRecord attackRecord, AnimationSequenceItem seqItem)
    {
        // needed to override base abstract
    }

    /// <summary>
    /// Get hits makes it possible to apply more hits based on our mods or what not
    /// </summary>
    public int getHits(MissionInstance mission, Character attacker, Character target, AttackPacket packet, AttackRecord attackRecord)
    {
        // Each mod's value is truncated toward zero before it is added, so 0.9 contributes nothing
        // and -1.5 contributes -1. The result is not clamped here and can go negative.
        int resultHits = hits;
        if (mods != null)
        {
            foreach (var effectProcMod in mods)
            {
                resultHits += (int)effectProcMod.getAppliedMod(mission, attacker, target, attackRecord);
            }
        }

        return resultHits;
    }
}
