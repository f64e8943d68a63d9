/*
 * Drives the panel where a player sets who referred them and invites others by email or SMS.
 * SetupPanel resets the widgets, hooks up the email and SMS buttons and calls UpdateView, which
 * shows either the referrer entry field or a lookup of the referrer's player card. SearchFriend
 * looks up the typed text on the server. On a match it opens a confirm dialog whose confirm button
 * calls RequestSetReferredBy with the found player ID. After a successful reply the manager
 * records the referrer and UpdateView runs again. The email path first tries the device contact
 * list and falls back to a dialog for typed, comma-separated addresses.
 */
using System.Collections.Generic;
using Assets.Scripts.Core_Library.Screen_Management;
using static Assets.Scripts.Core_Library.Screen_Management.ScreenDirector;
using Assets.Scripts.Game.MissionLaunch;
using Messages.account;
using Messages.friends;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ReferAFriendPanel : MonoBehaviour
{
	public Button sendEmailsButton;
	public Button sendSMSButton;
	public TextMeshProUGUI friendErrorLabel;
	public GameObject inputFieldGO;
	public TMP_InputField pasteReferrerField;
	public Button submitReferrerButton;
	public TextMeshProUGUI alreadyReferredLabel;
	public PlayerInfoPanel referrerPlayerInfo;
	public TextMeshProUGUI copyIDLabel;
	public Button copyIDButton;
	/// <summary>
	/// Holds the referrer summary most recently fetched in UpdateView.
	/// </summary>
	private RxAccount_PlayerSummary _referrerSummary = null;
	public GameObject spinner;


	/// <summary>
	/// Listeners are added rather than replaced, so each call registers another handler on both
	/// buttons.
	/// </summary>
	public void SetupPanel()
	{
		spinner.NullSafeSetActive(false);
		alreadyReferredLabel.NullSafeSetActive(false);
		pasteReferrerField.placeholder.GetComponent<TextMeshProUGUI>().text = GameDataManager.getLocalizedString("refer_a_friend_code_placeholder");
		inputFieldGO.NullSafeSetActive(false);
		referrerPlayerInfo.NullSafeSetActive(false);
		friendErrorLabel.text = string.Empty;

		sendEmailsButton.onClick.AddListener(ShowEnterEmailDialog);
		sendSMSButton.onClick.AddListener(SendSMSReferral);

		UpdateView();

	}
	private void UpdateView()
	{
		string referrer = ClientAccountData.LocalPlayer.referAFriendManager.GetReferrer();

		// An empty referrer means none is set: the entry field is shown, but locked with an error
		// once the account is past the level limit.
		if (referrer.IsNullOrEmpty())
		{
			alreadyReferredLabel.NullSafeSetActive(false);
			referrerPlayerInfo.NullSafeSetActive(false);			
			inputFieldGO.NullSafeSetActive(true);

			// The user wasn't referred yet.
			// Check to see that the player hasn't leveled up past the max.

			if(!ClientAccountData.LocalPlayer.referAFriendManager.IsUnderAccountLevelLimitToBeReferred())
			{
				pasteReferrerField.interactable = false;
				friendErrorLabel.text = GameDataManager.getLocalizedString("refer_a_friendError_reachedMaxLevel");
			}
		}
		else
		{
			//show player card that had referred
			GlobalDataCache.getPlayerData(new List<string>(){referrer}, (success, results)=>{
				// The card is cleared first and shown again only when a summary arrives, so an
				// empty result leaves the card and label as they were.
				referrerPlayerInfo.clearPlayer();
				if (success)
				{
					if( results.Count > 0 )
					{
						_referrerSummary = results[0];
						referrerPlayerInfo.setPlayer(_referrerSummary);
						referrerPlayerInfo.NullSafeSetActive(true);
						alreadyReferredLabel.NullSafeSetActive(true);
					}
				}
				else
				{
					BasicDialogPresenter.PresentBasicConnectionErrorDialog();
				}
			}, false, false);			

			// The field is hidden right away, without waiting for the lookup to finish.
			inputFieldGO.NullSafeSetActive(false);
		}
	}

	/// <summary>
	/// Only the first matching account is offered; a failed or empty search shows the
	/// could-not-find error, and no response at all changes nothing.
	/// </summary>
	public void SearchFriend()
	{
		// Send server request
			RxFriends_FindAccountsRequest request = new RxFriends_FindAccountsRequest()
			{
				searchKey = pasteReferrerField.text
			};
			CommsManager.Instance.RequestServerResponse<RxFriends_FindAccountsResponse>(request, new CommsManagerNetMessageResponse<RxFriends_FindAccountsResponse>((bool receivedResponse, RxFriends_FindAccountsResponse response) =>
			{
				if (receivedResponse)
				{
					if (response.success)
					{
						if(response.accountInfos != null && response.accountInfos.Count > 0)
						{
							ScreenDirector.Director.PushDialogWithKey("PlayerFound", (sdc) => {
								var playerFoundDC = sdc as PlayerFoundDialogController;
								if(playerFoundDC != null)
								{
									playerFoundDC.SetFriend(response.accountInfos[0].accountSummary.playerID.ToString(),"friend_found","friend_referrer_confirm");
									// The confirm handler sends the referral using the found
									// player's ID, then calls DialogDidConfirm on the dialog.
									playerFoundDC.confirmButton.onClick.AddListener(() =>
									{
										RequestSetReferredBy(response.accountInfos[0].accountSummary.playerID.ToString());
										sdc.DialogDidConfirm();
									});
								}
							});	
							friendErrorLabel.NullSafeSetActive( false );
						}
						else
						{
							friendErrorLabel.text = GameDataManager.getLocalizedString("refer_a_friendError_couldntfind");
							friendErrorLabel.NullSafeSetActive( true );
						}
					}
					else
					{
						friendErrorLabel.text = GameDataManager.getLocalizedString("refer_a_friendError_couldntfind");
						friendErrorLabel.NullSafeSetActive( true );
					}
				}
			}), true, 10);
	}


	private void CopyIDClicked()
	{
		VelmeTix.CopyToClipboard(ClientAccountData.LocalPlayer.RumplayerGukey.ToString());

		BasicDialogPresenter.PresentDefaultBasicDialog("refer_a_friend_title", "refer_a_friend_code_copied");
	}

	/// <summary>
	/// Checks run in order: the level limit, an existing referrer, then an empty entry field. The
	/// request is sent only when all three pass, and it uses referredBy, the found player ID, as
	/// the code rather than the field text.
	/// </summary>
	private void RequestSetReferredBy(string referredBy)
	{
		if(!ClientAccountData.LocalPlayer.referAFriendManager.IsUnderAccountLevelLimitToBeReferred())
		{
			BasicDialogPresenter.PresentDefaultBasicDialog("label_error", "refer_a_friendError_reachedMaxLevel");
		}
		else if (!ClientAccountData.LocalPlayer.referAFriendManager.GetReferrer().IsNullOrEmpty())
		{
			BasicDialogPresenter.PresentDefaultBasicDialog("label_error", "refer_a_friendError_alreadyReferred");
		}
		else if(pasteReferrerField.text.IsNullOrEmpty())
		{
			BasicDialogPresenter.PresentDefaultBasicDialog("label_error", "enter the friend id that you received from your friend");
		}
		else
		{
			RxFriendsReferral_SetReferredByRequest request = new RxFriendsReferral_SetReferredByRequest()
			{
				referralCode = referredBy
			};

			CommsManager.Instance.RequestServerResponse<RxFriendsReferral_SetReferredByResponse>(request, new CommsManagerNetMessageResponse<RxFriendsReferral_SetReferredByResponse>((bool receivedResponse, RxFriendsReferral_SetReferredByResponse response) =>
			{
				if (receivedResponse)
				{
					if (response.success)
					{
						// The manager is updated from the server's referredByGukey before
						// UpdateView runs, so the view reads the new referrer.
						ClientAccountData.LocalPlayer.referAFriendManager.SetReferredBy(response.referredByGukey);
						UpdateView();
					}
					else
					{
						// The error text key is the server's fail reason string appended to a
						// fixed prefix.
						BasicDialogPresenter.PresentDefaultBasicDialog("label_error", "refer_a_friendError_" + response.failReasonStr);
					}
				}
			}), true, 10);
		}
	}
	/// <summary>
	/// Splits on commas only and hands each piece to IsValidEmail unchanged, spaces included. The
	/// first invalid piece stops the loop and fails the whole list, and an empty input yields one
	/// empty piece to check.
	/// </summary>
	private bool AllEmailsValid(string emails)
	{
		string[] tempEmails = emails.Split(',');
		bool result = true;
		foreach (var email in tempEmails)
		{
			if (!UserAccountsManager.Instance.IsValidEmail(email))
			{
				result = false;
				break;
			}
		}
		return result;
	}

	public void ShowEnterEmailDialog()
	{
		// The spinner covers the contact load and is hidden in both the success and the error
		// callbacks.
		spinner.NullSafeSetActive(true);

		Contacts.LoadContactList(()=> 
		{
			spinner.NullSafeSetActive(false);

			ScreenDirector.Director.PushDialogWithKey("FriendsContacts", (sdc) => {
				var contactsDC = sdc as ContactsDialogController;

				contactsDC.Init(true, false);
			});
		}, (errorMessage) =>
		{
			spinner.NullSafeSetActive(false);
	
			// When the contact list cannot load, the player types addresses into an input dialog
			// instead.
			BasicDialogPresenter.PresentDefaultBasicDialog("refer_a_friend_send_email_title", "refer_a_friend_send_email_message", (basicDialog)=>
			{
				basicDialog.InputField.placeholder.GetComponent<Text>().text = GameDataManager.getLocalizedString("account_enter_email");
				basicDialog.InputField.contentType = InputField.ContentType.EmailAddress;
				basicDialog.onDialogConfirmed.AddListener((sdc) => {
					string emails = basicDialog.InputField.text;
					if (!AllEmailsValid(emails))
					{
						BasicDialogPresenter.PresentDefaultBasicDialog("label_error", "refer_a_friend_invalid_email_addresses");
					}
					else
					{
						ReferAFriendManager manager = ClientAccountData.LocalPlayer.referAFriendManager;
						// The whole comma-separated string goes to the manager as one request.
						manager.RequestSendReferrals(emails, (success, failReason) =>
						{
							if(success)
							{
								BasicDialogPresenter.PresentDefaultBasicDialog("refer_a_friend_email_success_title", "refer_a_friend_email_success_desc");
							}
							else
							{
								BasicDialogPresenter.PresentDefaultBasicDialog("refer_a_friend_email_failed_title", GameDataManager.getLocalizedString("refer_a_friend_email_error" + failReason));
	
							}
						});
					}
				});
			}, true, "refer_a_friend_send_email_confirm", "default_dialog_cancel_button_title");
		});
	}

	public void SendSMSReferral()
	{
		string phoneNumber = string.Empty;
		string referralMessage = GameDataManager.getLocalizedString("refer_a_friend_sms_template", ClientAccountData.LocalPlayer.AccountName);
		// The localized message is URL-escaped into the body of an sms: URI whose recipient part
		// is phoneNumber, here empty.
		string smsURL = $"sms:{phoneNumber}?body={System.Uri.EscapeDataString(referralMessage)}";
		Application.OpenURL(smsURL);		
	}
}
