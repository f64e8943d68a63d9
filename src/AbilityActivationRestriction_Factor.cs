/*
 * Lets an ability activate only when the team has at least minCount characters whose element
 * equals the configured factor element, recounted from team.getCharacters() on every call.
 */
using System.Xml;
using System.Xml.Serialization;

public class AbilityActivationRestriction_Factor : AbilityActivationRestriction
{
    [XmlAttribute("factor")]
    public Character.Element element = Character.Element.None;
    /// <summary>
    /// The default of -1 is below any count, so the check passes until a min is set in XML.
    /// </summary>
    [XmlAttribute("min")]
    public int minCount = -1;

    public override bool canActivate(Ability ability, Character c, AbilityActivationRestriction.AreaRestriction area, Team team)
    {
        var characters = team.getCharacters();
        int count = 0;
        foreach (var character in characters)
        {
            if (character.element == element)
                count += 1;
        }

        if (count < minCount)
        {
            if (MissionInstance.verboseAttackDebug)
                RxLog.Log("  aborting because we needed " + minCount + " characters with the element " + element + " but only had " + count);
            return false;
        }

        return true;
    }
}
