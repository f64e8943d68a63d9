using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a star count as a row of star images: the first numStars are shown, in the rank's colour,
/// and the rest are hidden.
/// </summary>
public class StarRankWidget : MonoBehaviour
{
	public List<Image> starImages = new List<Image>();

	/// <summary>
	/// rank is the hero's rank; the row shows the star count only.
	/// </summary>
	public virtual void SetStars(int numStars, int rank = 1, StarRankWidgetColor color = StarRankWidgetColor.Normal)
	{
		Color starColor = ColorForRank(color);
		for (int i = 0; i < starImages.Count; i++)
		{
			starImages[i].NullSafeSetActive(i < numStars);
			starImages[i].color = starColor;
		}
	}

	public void SetHero(Character hero, SpecialStarRanks specialRank = SpecialStarRanks.None)
	{
		SetStars(hero.stars, hero.rank, ColorForHero(hero));
	}

	/// <summary>
	/// The same colours as Character.getStarsColor.
	/// </summary>
	protected static Color ColorForRank(StarRankWidgetColor color)
	{
		switch (color)
		{
			case StarRankWidgetColor.LowRank:
				return Character.BRONZE_COLOR;
			case StarRankWidgetColor.HighRank:
				return Character.GOLD_COLOR;
			default:
				return Character.SILVER_COLOR;
		}
	}

	protected static StarRankWidgetColor ColorForHero(Character hero)
	{
		if (hero.isBronzeHero)
		{
			return StarRankWidgetColor.LowRank;
		}
		if (hero.isAscended)
		{
			return StarRankWidgetColor.HighRank;
		}
		return StarRankWidgetColor.Normal;
	}
}
