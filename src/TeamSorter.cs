/*
 * Comparers for ordering teams, each result multiplied by dir so -1 reverses the order.
 * SortTeamByName orders by name ascending. SortTeamByStars sums each team's member stars, then
 * levels, with higher totals first and name as the last tie-breaker.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public abstract class TeamSorter : IComparer<Team>
{
	public int dir = 1;

	protected TeamSorter()
	{
	}

	public abstract int Compare(Team x, Team y);
}

public class SortTeamByName : TeamSorter
{
	public override int Compare(Team x, Team y)
	{
		return dir * x.getName().CompareTo(y.getName());
	}
}

public class SortTeamByStars : TeamSorter
{
	public override int Compare(Team x, Team y)
	{
		// Totals are recomputed on every comparison. For example, a team with stars 5+4=9 sorts
		// after one totaling 10, and level sums only count when the star totals are equal.
		int stars_x = 0;
		int level_x = 0;
		foreach (var character in x.getCharacters())
		{
			stars_x += character.stars;
			level_x += character.level;
		}
		int stars_y = 0;
		int level_y = 0;
		foreach (var character in y.getCharacters())
		{
			stars_y += character.stars;
			level_y += character.level;
		}
		if (stars_x != stars_y)
		{
			return dir * stars_y.CompareTo(stars_x);
		}

		if (level_x != level_y)
		{
			return dir * level_y.CompareTo(level_x);
		}

		return dir * x.getName().CompareTo(y.getName());
	}
}
