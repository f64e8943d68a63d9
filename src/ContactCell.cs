using Assets.Scripts.Core_Library.UI_Elements;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ContactCell : ScrollViewContentCell
{
	public TMPro.TextMeshProUGUI contactName;

	public TMPro.TextMeshProUGUI[] phoneNumbers;

	public TMPro.TextMeshProUGUI[] emails;

	public Image contactImage;

	public Toggle[] phonetoggles;

	public Toggle[] emailtoggles;

	public GameObject emailsGO;

	public GameObject phonesGO;

	private List<string> selectedEmails = new List<string>();

	private List<string> selectedNumbers = new List<string>();

	/// <summary>
	/// Fills labels up to the shorter of the contact's entries and the available slots, then hides
	/// leftover slots.
	/// </summary>
	public void SetContact(Contact c, ContactsDialogController cd, bool hideEmail = false, bool hidePhone = false)
	{
		int num = 0;
		if (c.PhotoTexture != null)
		{
			contactImage.sprite = Sprite.Create(c.PhotoTexture, new Rect(0f, 0f, c.PhotoTexture.width, c.PhotoTexture.height), new Vector2(0.5f, 0.5f));
		}
		contactName.text = c.Name;
		if (hideEmail)
		{
			emailsGO.NullSafeSetActive(false);
		}
		if (c.Emails != null)
		{
			num = 0;
			if (!hideEmail)
			{
				num = 0;
				while (num < c.Emails.Count && num < emails.Length)
				{
					emails[num].text = c.Emails[num].Address;
					emails[num].NullSafeSetActive(true);
					num++;
				}
			}
			// With hideEmail true, num stays 0, so every email label is hidden.
			for (; num < emails.Length; num++)
			{
				emails[num].NullSafeSetActive(false);
			}
		}
		if (hidePhone)
		{
			phonesGO.NullSafeSetActive(false);
		}
		if (c.Phones != null)
		{
			num = 0;
			if (!hidePhone)
			{
				while (num < c.Phones.Count && num < phoneNumbers.Length)
				{
					phoneNumbers[num].text = c.Phones[num].Number;
					phoneNumbers[num].NullSafeSetActive(true);
					num++;
				}
			}
			for (; num < phoneNumbers.Length; num++)
			{
				phoneNumbers[num].NullSafeSetActive(false);
			}
		}
		for (int i = 0; i < phonetoggles.Length; i++)
		{
			phonetoggles[i].onValueChanged.RemoveAllListeners();
		}
		for (int i = 0; i < emailtoggles.Length; i++)
		{
			emailtoggles[i].onValueChanged.RemoveAllListeners();
		}
		num = 0;
		// Toggle listeners from an earlier contact are cleared above before new ones are added.
		while (num < phonetoggles.Length && c.Phones != null && num < c.Phones.Count)
		{
			// Copies the loop index so each listener captures its own slot instead of the final
			// value of num.
			int closureBreaker = num;
			phonetoggles[num].onValueChanged.AddListener(delegate(bool value)
			{
				if (value)
				{
					selectedNumbers.Add(c.Phones[closureBreaker].Number);
				}
				else
				{
					selectedNumbers.Remove(c.Phones[closureBreaker].Number);
				}
				// The dialog keeps the overall count across all cells for the invite cap.
				cd.AddToSelected(value);
			});
			num++;
		}
		num = 0;
		while (num < emailtoggles.Length && c.Emails != null && num < c.Emails.Count)
		{
			int closureBreaker = num;
			emailtoggles[num].onValueChanged.AddListener(delegate(bool value)
			{
				if (value)
				{
					selectedEmails.Add(c.Emails[closureBreaker].Address);
				}
				else
				{
					selectedEmails.Remove(c.Emails[closureBreaker].Address);
				}
				cd.AddToSelected(value);
			});
			num++;
		}
	}

	/// <summary>
	/// Comma-joined, for example "a@x,b@y"; empty when nothing is selected.
	/// </summary>
	public string GetSelectedEmails()
	{
		return string.Join(",", selectedEmails.ToArray());
	}

	public string GetSelectedNumbers()
	{
		return string.Join(",", selectedNumbers.ToArray());
	}

	public void SetInteractable(bool interactable)
	{
		for (int i = 0; i < phonetoggles.Length; i++)
		{
			phonetoggles[i].interactable = interactable;
		}
		for (int j = 0; j < emailtoggles.Length; j++)
		{
			emailtoggles[j].interactable = interactable;
		}
	}
}
