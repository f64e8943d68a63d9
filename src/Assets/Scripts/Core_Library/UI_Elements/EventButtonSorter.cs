using System.Collections.Generic;

namespace Assets.Scripts.Core_Library.UI_Elements
{
	/// <summary>
	/// The order of the HUD's event buttons: events that are on first, the one ending soonest
	/// first, then upcoming events, the one starting soonest first. The id breaks ties.
	/// </summary>
	public class EventButtonSorter : IComparer<EventButtonController>
	{
		public int Compare(EventButtonController x, EventButtonController y)
		{
			bool xActive = x.IsActive;
			bool yActive = y.IsActive;
			if (xActive != yActive)
			{
				return xActive ? -1 : 1;
			}
			int byTime = x.NextChangeTime.CompareTo(y.NextChangeTime);
			if (byTime != 0)
			{
				return byTime;
			}
			return string.CompareOrdinal(x.eventID, y.eventID);
		}
	}
}
