using Assets.Scripts.Game.GuildWar;
using Messages.guild;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The base of one guild on the guild war board, for the guild in its slot: the guild's name and
/// emblem, in the guild's colour.
/// </summary>
public class GuildWarGuildObject : MonoBehaviour
{
	[Tooltip("guild1 to guild10: the war slot this object shows.")]
	public string guildID;

	public TextMeshProUGUI nameText;
	public Image emblemImage;

	[Tooltip("Tinted with the guild's colour.")]
	public Image colorImage;

	public void SetGuild(GuildWarData war, RxGuild_Summary guild)
	{
		if (nameText != null)
		{
			nameText.text = guild.name;
		}

		if (emblemImage != null)
		{
			emblemImage.SafeSetSpriteAsync("guild-icons", GameDataManager.emblemIDToPath(guild.emblemID, true));
		}

		if (colorImage != null)
		{
			colorImage.color = ClientAccountData.LocalPlayer.guildWarManager.getColorForGuild(guild.guildID);
		}
	}
}
