using Assets.Scripts.Game.GuildWar;
using Messages.guildwar;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A territory on the guild war board: its name in the colour of the guild that holds it. A tap
/// asks the guild war screen to open the territory.
/// </summary>
public class GuildWarTerritoryObject : MonoBehaviour
{
	[Tooltip("The territory this object stands for on the board.")]
	public string territoryDisplayID;

	public TextMeshProUGUI nameText;

	[Tooltip("Tinted with the colour of the guild that holds the territory.")]
	public Image ownerImage;

	private RxGuildWar_Territory _territory;

	private void Awake()
	{
		Button button = GetComponent<Button>();
		if (button != null)
		{
			button.onClick.AddListener(OnClicked);
		}
	}

	public void SetTerritoryInfo(GuildWarData war, RxGuildWar_Territory territory)
	{
		_territory = territory;

		if (nameText != null)
		{
			nameText.text = war.getNameForTerritory(territory.territoryID);
		}

		if (ownerImage != null)
		{
			GuildWarManager guildWarManager = ClientAccountData.LocalPlayer.guildWarManager;
			ownerImage.color = territory.controllingGuildID == default(RxGukey)
				? guildWarManager.getColorForNoGuild()
				: guildWarManager.getColorForGuild(territory.controllingGuildID);
		}
	}

	private void OnClicked()
	{
		if (_territory != null)
		{
			EventManager.fire(new GuildWarTerritoryClickedMessage(_territory));
		}
	}
}
