using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One line of the guild war standings: rank, guild name and score, in the guild's colour.
/// </summary>
public class GuildWarLeaderboardContentCell : MonoBehaviour
{
	public TextMeshProUGUI rankText;
	public TextMeshProUGUI guildNameText;
	public TextMeshProUGUI scoreText;
	public Image colorImage;

	/// <summary>
	/// The name shows once the guild's summary has loaded.
	/// </summary>
	public void configure(RxGukey guildID, int rank, int score, Color color)
	{
		rankText.NullSafeSetText(rank.ToString());
		scoreText.NullSafeSetText(score.ToString());
		if (colorImage != null)
		{
			colorImage.color = color;
		}

		GlobalDataCache.getGuildDataSingle(guildID.ToString(), (success, results) =>
		{
			if (this != null && success && results.Count > 0 && results[0] != null)
			{
				guildNameText.NullSafeSetText(results[0].name);
			}
		}, false);
	}
}
