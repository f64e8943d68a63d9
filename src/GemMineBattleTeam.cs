/*
 * Fills the defender portrait slots from a mine node's defender IDs and hides the slots that are
 * left over.
 */
using Messages;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GemMineBattleTeam : MonoBehaviour
{
    public TextMeshProUGUI headerText;
    public Button changeTeamButton;
    public TextMeshProUGUI changeTeamButtonText;

    public List<Image> gemMineDefenderHeroImages = new List<Image>();

    void Start()
    {

    }

    public void UpdateTeam(MineNode defendedNode)
    {
        // A null node leaves every slot as it was.
        if (defendedNode != null)
        {
            int heroIndex = 0;
            // heroIndex advances only for IDs found among the local player's heroes, so portraits
            // pack to the front and defenders beyond the slot count are dropped. For example,
            // defenders A, unknown, B with four slots show A and B in slots 0 and 1 and hide slots
            // 2 and 3.
            for (int i = 0; i < defendedNode.defenderIDs.Count && heroIndex < gemMineDefenderHeroImages.Count; i++)
            {
                if (ClientAccountData.LocalPlayer.checkHeroIDExists(defendedNode.defenderIDs[i]))
                {
                    Character hero = ClientAccountData.LocalPlayer.getHeroByID(defendedNode.defenderIDs[i]);

                    gemMineDefenderHeroImages[heroIndex].SafeSetSpriteAsync("atlas-avatars", hero.bundle.ToLower());
                    gemMineDefenderHeroImages[heroIndex].gameObject.SetActive(true);
                    heroIndex++;
                }
            }

            for (; heroIndex < gemMineDefenderHeroImages.Count; heroIndex++)
            {
                gemMineDefenderHeroImages[heroIndex].gameObject.SetActive(false);
            }
        }
    }

}
