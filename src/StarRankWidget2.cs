using UnityEngine;

/// <summary>
/// The star row that keeps its empty places: stars past the count stay shown, faded, so the row
/// always shows the full scale.
/// </summary>
public class StarRankWidget2 : StarRankWidget
{
	[Tooltip("Alpha of the star places past the count.")]
	public float emptyStarAlpha = 0.25f;

	public override void SetStars(int numStars, int rank = 1, StarRankWidgetColor color = StarRankWidgetColor.Normal)
	{
		Color starColor = ColorForRank(color);
		Color emptyColor = new Color(starColor.r, starColor.g, starColor.b, emptyStarAlpha);
		for (int i = 0; i < starImages.Count; i++)
		{
			starImages[i].NullSafeSetActive(true);
			starImages[i].color = i < numStars ? starColor : emptyColor;
		}
	}
}
