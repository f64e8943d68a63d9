/*
 * Fills one scroll-list row with a contact's name, photo, email addresses and phone numbers, and
 * tracks which of them the player ticks. SetContact writes values into fixed-size label arrays and
 * hides the unused slots. It also rewires each toggle so that ticking adds or removes the matching
 * address or number in this cell's lists and reports the change to the ContactsDialogController.
 * The dialog reads the ticks back through GetSelectedEmails and calls SetInteractable to lock or
 * unlock every toggle around its selection cap.
 */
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

	public void SetContact(Contact c, ContactsDialogController cd, bool hideEmail = false, bool hidePhone = false)
	{
		int slot = 0;
		// With no photo the previous sprite is kept; a new sprite covers the whole texture with
		// its pivot at the centre.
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
			slot = 0;
			if (!hideEmail)
			{
				slot = 0;
				// Fills slots up to the smaller of the address count and the label count, so 3
				// addresses and 2 labels show only the first 2.
				while (slot < c.Emails.Count && slot < emails.Length)
				{
					emails[slot].text = c.Emails[slot].Address;
					emails[slot].NullSafeSetActive(true);
					slot++;
				}
			}
			// With hideEmail true, slot stays 0, so every email label is hidden.
			for (; slot < emails.Length; slot++)
			{
				emails[slot].NullSafeSetActive(false);
			}
		}
		if (hidePhone)
		{
			phonesGO.NullSafeSetActive(false);
		}
		if (c.Phones != null)
		{
			slot = 0;
			if (!hidePhone)
			{
				while (slot < c.Phones.Count && slot < phoneNumbers.Length)
				{
					phoneNumbers[slot].text = c.Phones[slot].Number;
					phoneNumbers[slot].NullSafeSetActive(true);
					slot++;
				}
			}
			// Labels past the last filled slot are hidden, and with hidePhone true every label is
			// hidden; when c.Phones is null the labels keep their earlier state.
			for (; slot < phoneNumbers.Length; slot++)
			{
				phoneNumbers[slot].NullSafeSetActive(false);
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
		slot = 0;
		// Toggle listeners from an earlier contact are cleared above before new ones are added.
		while (slot < phonetoggles.Length && c.Phones != null && slot < c.Phones.Count)
		{
			// Copies the loop index so each listener captures its own slot instead of the final
			// value of slot.
			int closureBreaker = slot;
			phonetoggles[slot].onValueChanged.AddListener(delegate(bool value)
			{
				if (value)
				{
					selectedNumbers.Add(c.Phones[closureBreaker].Number);
				}
				else
				{
					selectedNumbers.Remove(c.Phones[closureBreaker].Number);
				}
				// The dialog's count moves by one for each tick or untick, whether it came from a
				// phone or an email toggle.
				cd.AddToSelected(value);
			});
			slot++;
		}
		slot = 0;
		// Only toggles that have a matching email get a listener; extra toggles are left with none
		// after the clearing above.
		while (slot < emailtoggles.Length && c.Emails != null && slot < c.Emails.Count)
		{
			int closureBreaker = slot;
			emailtoggles[slot].onValueChanged.AddListener(delegate(bool value)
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
			slot++;
		}
	}

	public string GetSelectedEmails()
	{
		// Joins the ticked addresses in tick order with commas and no spaces, and gives an empty
		// string when none are ticked.
		return string.Join(",", selectedEmails.ToArray());
	}

	public string GetSelectedNumbers()
	{
		return string.Join(",", selectedNumbers.ToArray());
	}

	/// <summary>
	/// Changes only whether the toggles respond; their ticked state and the selection lists stay as
	/// they are.
	/// </summary>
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
