using System.Collections.Generic;

/// <summary>
/// An order for the team chooser. dir 1 gives the natural order and -1 reverses it.
/// </summary>
public abstract class TeamSorter : IComparer<Team>
{
	public int dir = 1;

	public abstract int Compare(Team x, Team y);
}

/// <summary>
/// Teams by name, then by id.
/// </summary>
public class SortTeamByName : TeamSorter
{
	public override int Compare(Team x, Team y)
	{
		int byName = string.Compare(x.getName(), y.getName(), System.StringComparison.CurrentCultureIgnoreCase);
		if (byName != 0)
		{
			return dir * byName;
		}
		return dir * x.teamID.ToString().CompareTo(y.teamID.ToString());
	}
}

/// <summary>
/// Teams by their heroes' stars added up, most first, then by name.
/// </summary>
public class SortTeamByStars : TeamSorter
{
	public override int Compare(Team x, Team y)
	{
		int xStars = TotalStars(x);
		int yStars = TotalStars(y);
		if (xStars != yStars)
		{
			return dir * yStars.CompareTo(xStars);
		}
		return new SortTeamByName { dir = dir }.Compare(x, y);
	}

	private static int TotalStars(Team team)
	{
		int stars = 0;
		foreach (Character c in team.getCharacters())
		{
			if (c != null)
			{
				stars += c.stars;
			}
		}
		return stars;
	}
}
