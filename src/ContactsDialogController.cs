/*
 * Runs the referral contact picker. It feeds contact rows to the scroll view as its data source,
 * counts the ticks each ContactCell reports against a cap read from game definitions, and sends
 * the ticked email addresses as referrals. Init must run first, since it reads the cap, sets the
 * hide flags and wires the send button. hideEmail picks the source list: Contacts.ContactsList
 * when emails are hidden, otherwise Contacts.EmailContactsList.
 */
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class ContactsDialogController : ScreenDialogController, IScrollViewContentControllerDataSource
{
	public ScrollViewContentController contactsScrollView;

	public Button sendButton;

	public TMPro.TextMeshProUGUI currentSelectedCount;

	public bool hideEmail;

	public bool hidePhone;

	private int selectedCount;

	private int maxSelectableCount;

	public void Init(bool showEmails, bool showPhones)
	{
		maxSelectableCount = GameDataManager.gameDefs.GetInt("refer_a_friend_max_invites", 10);
		hideEmail = !showEmails;
		hidePhone = !showPhones;
		sendButton.onClick.AddListener(OnSelectClicked);
		// Send stays disabled until AddToSelected records at least one tick.
		sendButton.interactable = false;
	}

	public void CellSelected(ScrollViewContentCell cell, int index)
	{
	}

	public void ConfigureCellForIndex(ScrollViewContentCell cell, int index)
	{
		// Must pick the same list as NumberOfCellsInTable, or an index could run past the end of
		// the list.
		if (hideEmail)
		{
			(cell as ContactCell).SetContact(Contacts.ContactsList[index], this, hideEmail, hidePhone);
		}
		else
		{
			(cell as ContactCell).SetContact(Contacts.EmailContactsList[index], this, hideEmail, hidePhone);
		}
	}

	public int NumberOfCellsInTable()
	{
		if (hideEmail)
		{
			return Contacts.ContactsList.Count;
		}
		return Contacts.EmailContactsList.Count;
	}

	public void AddToSelected(bool add)
	{
		if (add)
		{
			selectedCount++;
			// With a cap of 10, the tenth tick turns off interaction in every cell that the scroll
			// view returns.
			if (selectedCount >= maxSelectableCount)
			{
				foreach (ScrollViewContentCell cell in contactsScrollView.GetCells())
				{
					(cell as ContactCell).SetInteractable(false);
				}
			}
		}
		else
		{
			// The check runs before the decrement, so only a step down from exactly the cap, such
			// as 10 to 9, re-enables the cells.
			if (selectedCount == maxSelectableCount)
			{
				foreach (ScrollViewContentCell cell in contactsScrollView.GetCells())
				{
					(cell as ContactCell).SetInteractable(true);
				}
			}
			selectedCount--;
		}
		sendButton.interactable = selectedCount > 0;
		if (currentSelectedCount.NonNull())
		{
			// The text is filled with the current count and the cap.
			currentSelectedCount.text = GameDataManager.getLocalizedString("refer_a_friend_max_invites", selectedCount, maxSelectableCount);
		}
	}

	public void OnSelectClicked()
	{
		// Phone numbers are never sent here; when emails are hidden, send only confirms the
		// dialog.
		if (!hideEmail)
		{
			StringBuilder stringBuilder = new StringBuilder();
			int cellCount = NumberOfCellsInTable();
			int cellPosition = 1;
			// cellPosition counts the cells against the total row count to decide on a comma; with
			// 5 rows, a ticked cell at position 2 appends its addresses and then a comma.
			foreach (ScrollViewContentCell cell in contactsScrollView.GetCells())
			{
				if ((cell as ContactCell).GetSelectedEmails().Length > 0)
				{
					stringBuilder.Append((cell as ContactCell).GetSelectedEmails());
					if (cellPosition < cellCount)
					{
						stringBuilder.Append(",");
					}
				}
				cellPosition++;
			}
			string selectedEmails = stringBuilder.ToString();
			// With nothing ticked the dialog confirms without making a request.
			if (selectedEmails.Length > 0)
			{
				ClientAccountData.LocalPlayer.referAFriendManager.RequestSendReferrals(selectedEmails, delegate(bool success, string failReason)
				{
					if (success)
					{
						BasicDialogPresenter.PresentDefaultBasicDialog("refer_a_friend_email_success_title", "refer_a_friend_email_success_desc");
					}
					else
					{
						// The error text key is the fixed prefix with failReason appended
						// directly.
						BasicDialogPresenter.PresentDefaultBasicDialog("refer_a_friend_email_failed_title", GameDataManager.getLocalizedString("refer_a_friend_email_error" + failReason));
					}
					// Confirms after either outcome, once the result dialog has been presented.
					DialogDidConfirm();
				});
			}
			else
			{
				DialogDidConfirm();
			}
		}
		else
		{
			DialogDidConfirm();
		}
	}
}
