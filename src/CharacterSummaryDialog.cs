using System.Collections.Generic;
using Assets.Scripts.Core_Library.Screen_Management;
using UnityEngine;

/// <summary>
/// A hero's summary: the hero itself, its stats and its leader, crown and crown jewel abilities.
/// It can show a hero of any player.
/// </summary>
public class CharacterSummaryDialog : ScreenDialogController
{
	public HeroViewer heroViewer;
	public HeroInfoControl heroInfo;
	public LeaderAbilityTabControl leaderAbilityTabControl;

	protected Character _character;

	public void SetCharacter(Character c)
	{
		_character = c;
		if (heroViewer != null)
		{
			heroViewer.SetHero(c);
		}
		if (heroInfo != null)
		{
			heroInfo.SetHero(c);
		}
		if (leaderAbilityTabControl != null)
		{
			leaderAbilityTabControl.setCharacter(c);
		}
	}

	/// <summary>
	/// A chat message about a hero carries only a snapshot of it; this fetches the hero as it is
	/// now, by the id the message carries ("igk"), and shows it once it arrives.
	/// </summary>
	public void RequestCharacterUpdate(ChatChannelMessage message)
	{
		string heroGukey = message.SpecialEventData.GetString(ChatMessage.CHATJSON_ITEMGUKEY);
		CommsManager.Instance.RequestServerResponse(new Messages.friends.RxFriends_GetPlatformHeroesRequest()
		{
			heroGukeys = new List<string> { heroGukey }
		}, (bool receivedResponse, Messages.friends.RxFriends_GetPlatformHeroesResponse response) =>
		{
			if (this != null && receivedResponse && response.success && response.platformHeroes.Count > 0)
			{
				Character character = GlobalDataCache.characterFromPlatformItem(response.platformHeroes[0]);
				if (character != null)
				{
					SetCharacter(character);
				}
			}
		});
	}
}
