/*
 * Lets an ability activate only when at least minCount team characters report hasTrait for the
 * configured trait, recounted from team.getCharacters() on every call.
 */
using System.Xml;
using System.Xml.Serialization;

public class AbilityActivationRestriction_Trait : AbilityActivationRestriction
{
    [XmlAttribute("trait")]
    public Character.Traits trait;
    /// <summary>
    /// With the default of -1 no count can fall short, so the restriction always passes.
    /// </summary>
    [XmlAttribute("min")]
    public int minCount = -1;

    public override bool canActivate(Ability ability, Character c, AbilityActivationRestriction.AreaRestriction area, Team team)
    {
        var characters = team.getCharacters();
        int count = 0;
        foreach (var character in characters)
        {
            if (character.hasTrait(trait))
                count += 1;
        }

        if (count < minCount)
        {
            if (MissionInstance.verboseAttackDebug)
                RxLog.Log("  aborting because we needed " + minCount + " characters with the trait " + trait + " but only had " + count);
            return false;
        }

        return true;
    }
}
