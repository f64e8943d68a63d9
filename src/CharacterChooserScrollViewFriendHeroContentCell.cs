/*
 * Cell variant that also shows the friend's account name for a hero, looked up by unique ID
 * through the local player's friends manager. The label is cleared first, so a reused cell never
 * keeps an old name.
 */
using Assets.Scripts.Game.Characters;
using Messages.account;
using TMPro;
using UnityEngine;

public class CharacterChooserScrollViewFriendHeroContentCell : CharacterChooserScrollViewContentCell
{
    public TextMeshProUGUI friendNameText;

    public override void SetCharacter(Character character)
    {
        characterPortraitContainer.setCharacter(character, 1);
        friendNameText.text = string.Empty;

        if (character != null)
        {
            RxAccount_PlayerSummary summary = ClientAccountData.LocalPlayer.GetFriendsManager().GetFriendSummaryForHeroID(character.uniqueID);
            if (summary != null)
            {
                friendNameText.text = summary.accountName;
            }
        }
    }
}
