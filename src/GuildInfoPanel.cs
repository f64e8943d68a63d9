using UnityEngine;
using TMPro;
using UnityEngine.UI;

using Messages.account;

/// <summary>
/// Header showing the local player's guild name, level, emblem and progress toward the next level;
/// refreshed on each guild-info change event.
/// </summary>
public class GuildInfoPanel : MonoBehaviour
{
	public Slider guildXpSlider;
	public TextMeshProUGUI guildNameText;
	public TextMeshProUGUI guildLevelText;
	public TextMeshProUGUI guildXPText;
	public Image emblemImage;

	void Start ()
	{
		// Called once directly so the panel is filled before any change event arrives; the handler
		// ignores its argument.
		OnGuildInfoChanged(null);
		EventManager.addListener<PlayerGuildInformationChanged>(OnGuildInfoChanged);
	}

	void OnDestroy()
	{
		EventManager.removeListener<PlayerGuildInformationChanged>(OnGuildInfoChanged);
	}

	private void OnGuildInfoChanged(PlayerGuildInformationChanged msg)
	{
		// With no guild, fields keep their previous contents.
		if (ClientAccountData.LocalPlayer.guildData != null)
		{
			// The slider wants progress wrt the current level and the next xp breakpoint.
			// The backend, however, stores only xp, including xp earned towards past levels.
			// Thus, it's necessary to subtract out the xp gained by previous levels
			// from both the progress current and the next breakpoint

			// The xp earned towards the *next* level (between breakpoints)
			float guildXPThroughLevel = GameDataManager.FractionTowardsNextGuildLevel();
			guildXpSlider.value = guildXPThroughLevel;

			// The xp earned over the lifetime of the guild
			int guildXp = ClientAccountData.LocalPlayer.guildData.xp;

			// The level corresponding to that xp (the current level)
			int guildLevel = GameDataManager.GuildLevelForXP(guildXp);

			// The xp needed to achieve the current level
			int guildXPThroughPreviousLevels = GameDataManager.GuildXPForLevel(guildLevel);

			// The xp needed to achieve the next level
			int guildXPForNextLevel = GameDataManager.GuildXPForLevel(guildLevel + 1);

			// Progress is relative to the current level, e.g. level thresholds 1000 and 1500 with
			// 1200 xp give 200 of 500 and 40 percent.
			guildXPText.text = GameDataManager.getLocalizedString ("guild_info_progress",
				guildXPThroughLevel * 100f, guildXp - guildXPThroughPreviousLevels, guildXPForNextLevel - guildXPThroughPreviousLevels);
			guildNameText.text = ClientAccountData.LocalPlayer.guildData.name;
			guildLevelText.text = GameDataManager.getLocalizedString ("guild_info_level", guildLevel);

			emblemImage.SafeSetSpriteAsync("guild-icons", GameDataManager.emblemIDToPath(ClientAccountData.LocalPlayer.guildData.emblemID, true));
		}
	}
}
