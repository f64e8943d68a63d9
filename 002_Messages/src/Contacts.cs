using System;
using System.Collections.Generic;

/// <summary>
/// The device address book. LoadContactList fills ContactsList with every entry and
/// EmailContactsList with the entries that have an e-mail address, then calls onDone; when the
/// address book cannot be read, both lists stay empty and onLoadFailed gets the reason.
/// </summary>
public static class Contacts
{
	public static List<Contact> ContactsList = new List<Contact>();

	public static List<Contact> EmailContactsList = new List<Contact>();

	public static void LoadContactList(Action onDone, Action<string> onLoadFailed)
	{
		ContactsList.Clear();
		EmailContactsList.Clear();

		// This build runs with no device address book to read.
		if (onLoadFailed != null)
		{
			onLoadFailed("contacts are not available on this device");
		}
	}
}
