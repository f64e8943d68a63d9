/*
 * Comparers that order player summaries by account level or by last session start date, breaking
 * ties by account name in the same direction; the sign passed in sets the direction.
 */
using System.Collections.Generic;

using Messages.account;

public abstract class PlayerSummarySorter : IComparer<RxAccount_PlayerSummary>
{
	/// <summary>
	/// Multiplies every comparison result, so the default of -1 sorts descending and 1 sorts
	/// ascending.
	/// </summary>
	protected int _sortSign = -1;
	public abstract int Compare(RxAccount_PlayerSummary summary1, RxAccount_PlayerSummary summary2);
	public PlayerSummarySorter() { }
	public PlayerSummarySorter(int sign) 
	{
		_sortSign = sign;
	}
}
public class PlayerSummarySorters
{
	public class SortByAccountLevel : PlayerSummarySorter
	{
		public SortByAccountLevel(int sign) : base(sign) { }

		public override int Compare(RxAccount_PlayerSummary summary1, RxAccount_PlayerSummary summary2)
		{
			   int playerLevel1 = ClientAccountData.AccountLevelForXP(summary1.accountXP);
			   int playerLevel2 = ClientAccountData.AccountLevelForXP(summary2.accountXP);

			   if (playerLevel1 != playerLevel2)
			   {
				   // With sign -1, levels 5 and 8 give 5.CompareTo(8) = -1, times -1 = 1, so the
				   // level 8 player sorts first.
				   return _sortSign * playerLevel1.CompareTo(playerLevel2);
			   }
			   
			   return _sortSign * summary1.accountName.CompareTo(summary2.accountName);
		}
	}

	public class SortByLastSessionStartDate : PlayerSummarySorter
	{
		public SortByLastSessionStartDate(int sign) : base(sign) { }

		public override int Compare(RxAccount_PlayerSummary summary1, RxAccount_PlayerSummary summary2)
		{
			if (summary1.lastSessionStartDate != summary2.lastSessionStartDate)
			{
				return _sortSign * summary1.lastSessionStartDate.CompareTo(summary2.lastSessionStartDate);
			}

			return _sortSign * summary1.accountName.CompareTo(summary2.accountName);
		}
	}
}
