using System;
using System.Collections.Generic;

/// <summary>
/// Queue of client-side notices (region unlocks, story progress, pending missions...) waiting for a
/// screen that can show them. Notices are matched on their exact type, and taking one removes it,
/// so a screen that cannot use a notice adds it back. Normal notices are handed out before Low
/// ones, each in the order they were added.
/// </summary>
public class ClientNotificationsManager
{
	private List<EventManagerEvent> _normalNotifs = new List<EventManagerEvent>();
	private List<EventManagerEvent> _lowNotifs = new List<EventManagerEvent>();

	public void AddNotif(EventManagerEvent notif)
	{
		AddNotifWithPriority(notif, NotificationsPriority.Normal);
	}

	public void AddNotifWithPriority(EventManagerEvent notif, NotificationsPriority priority)
	{
		if (priority == NotificationsPriority.Low)
		{
			_lowNotifs.Add(notif);
		}
		else
		{
			_normalNotifs.Add(notif);
		}
	}

	/// <summary>
	/// Removes and returns the first notice of one of the types, or null when there is none.
	/// </summary>
	public EventManagerEvent NextNotifWithType(HashSet<Type> types)
	{
		EventManagerEvent notif = TakeFirstWithType(_normalNotifs, types);
		if (notif == null)
		{
			notif = TakeFirstWithType(_lowNotifs, types);
		}
		return notif;
	}

	/// <summary>
	/// Removes and returns every notice of the types, in the order NextNotifWithType would give
	/// them.
	/// </summary>
	public List<EventManagerEvent> AllNotifsWithTypes(HashSet<Type> types)
	{
		List<EventManagerEvent> notifs = new List<EventManagerEvent>();
		EventManagerEvent notif;
		while ((notif = NextNotifWithType(types)) != null)
		{
			notifs.Add(notif);
		}
		return notifs;
	}

	public void ClearNotifsWithTypes(HashSet<Type> types)
	{
		_normalNotifs.RemoveAll(n => types.Contains(n.GetType()));
		_lowNotifs.RemoveAll(n => types.Contains(n.GetType()));
	}

	private static EventManagerEvent TakeFirstWithType(List<EventManagerEvent> notifs, HashSet<Type> types)
	{
		for (int i = 0; i < notifs.Count; i++)
		{
			if (types.Contains(notifs[i].GetType()))
			{
				EventManagerEvent notif = notifs[i];
				notifs.RemoveAt(i);
				return notif;
			}
		}
		return null;
	}
}
