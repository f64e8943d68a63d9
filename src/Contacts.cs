using System;
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;

/// <summary>
/// The device address book. LoadContactList fills ContactsList with every entry and
/// EmailContactsList with the entries that have an e-mail address, then calls onDone; when the
/// address book cannot be read, both lists stay empty and onLoadFailed gets the reason.
/// This build has no device: its address book is the file contacts.json in the persistent data
/// folder, a list of entries such as { "Name": "Dana", "Emails": [ "dana@example.com" ], "Phones": [ "555 0100" ] }.
/// </summary>
public static class Contacts
{
	public static List<Contact> ContactsList = new List<Contact>();

	public static List<Contact> EmailContactsList = new List<Contact>();

	public static void LoadContactList(Action onDone, Action<string> onLoadFailed)
	{
		ContactsList.Clear();
		EmailContactsList.Clear();

		string file = Path.Combine(Application.persistentDataPath, "contacts.json");
		if (!File.Exists(file))
		{
			if (onLoadFailed != null)
			{
				onLoadFailed("contacts are not available on this device");
			}
			return;
		}

		JsonData entries = JsonMapper.ToObject(File.ReadAllText(file));
		for (int i = 0; i < entries.Count; i++)
		{
			JsonData entry = entries[i];
			// The entry's lists are empty, not null, when it has no address or number: the contact cells count them.
			Contact contact = new Contact { Name = (string)entry["Name"], Emails = new List<EmailContact>(), Phones = new List<PhoneContact>() };
			for (int e = 0; entry.Keys.Contains("Emails") && e < entry["Emails"].Count; e++)
			{
				contact.Emails.Add(new EmailContact { Address = (string)entry["Emails"][e], Type = "Personal" });
			}
			for (int p = 0; entry.Keys.Contains("Phones") && p < entry["Phones"].Count; p++)
			{
				contact.Phones.Add(new PhoneContact { Number = (string)entry["Phones"][p], Type = "Mobile" });
			}
			ContactsList.Add(contact);
			if (contact.Emails.Count > 0)
			{
				EmailContactsList.Add(contact);
			}
		}
		if (onDone != null)
		{
			onDone();
		}
	}
}
