using System;

/// <summary>
/// Community vote tallies for one hero, with the time they were fetched. Rating strings are the
/// HERO_RATING_REGION followed by "_high_hero_ratings", "_mid_hero_ratings" or "_low_hero_ratings".
/// </summary>
public class HeroRating
{
	public DateTime timestamp;

	public int highRatingCount;

	public int midRatingCount;

	public int lowRatingCount;

	public int GetRatingCount()
	{
		return highRatingCount + midRatingCount + lowRatingCount;
	}

	/// <summary>
	/// Adds amount to the tally the rating names; an unknown rating changes nothing.
	/// </summary>
	public void IncrementRating(string rating, int amount)
	{
		if (rating == HeroRatingManager.HERO_RATING_REGION + "_high_hero_ratings")
		{
			highRatingCount += amount;
		}
		else if (rating == HeroRatingManager.HERO_RATING_REGION + "_mid_hero_ratings")
		{
			midRatingCount += amount;
		}
		else if (rating == HeroRatingManager.HERO_RATING_REGION + "_low_hero_ratings")
		{
			lowRatingCount += amount;
		}
	}
}
