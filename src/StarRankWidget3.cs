using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The compact star rank: one star in the rank's colour beside the count. No stars hides it.
/// </summary>
public class StarRankWidget3 : StarRankWidget
{
	public Image starImage;
	public TextMeshProUGUI countText;

	public override void SetStars(int numStars, int rank = 1, StarRankWidgetColor color = StarRankWidgetColor.Normal)
	{
		starImage.NullSafeSetActive(numStars > 0);
		countText.NullSafeSetActive(numStars > 0);
		if (starImage != null)
		{
			starImage.color = ColorForRank(color);
		}
		if (countText != null)
		{
			countText.text = numStars.ToString();
		}
	}
}
