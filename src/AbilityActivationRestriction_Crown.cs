/*
 * Gates an ability on crowns: the acting character's crown must share its ability key with the
 * crown of each team leader, and a non-leader that passes gets ability.effectiveness set to
 * nonLeaderPercentage.
 */
using System.Xml;
using System.Xml.Serialization;
using Messages.equipment;

public class AbilityActivationRestriction_Crown : AbilityActivationRestriction
{
    [XmlAttribute("non_leader_percentage")]
    public float nonLeaderPercentage = 0.1f;
    
    public override bool canActivate(Ability ability, Character c, AbilityActivationRestriction.AreaRestriction area, Team team)
    {
        bool result = true;
        var crown = c.getEquipmentInSlot(RxEquipment_SlotType.crown);
        var characters = team.getAllCharacterLeaders();
        // With no leaders the check passes; a missing crown on either side fails it, and the loop
        // does not stop early, so it logs once per mismatch.
        foreach (var character in characters)
        {
            var otherCrown = character.getEquipmentInSlot(RxEquipment_SlotType.crown);
            if (crown == null || otherCrown == null || crown.abilityKey != otherCrown.abilityKey)
            {
                result = false;
                if (MissionInstance.verboseAttackDebug)
                    RxLog.Log("  aborting ability activation because crown doesn't match leader crown");
            }
        }

        if (result && !c.leader)
        {
            ability.effectiveness = nonLeaderPercentage;
        }

        return result;
    }
}
