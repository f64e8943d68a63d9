/*
 * Lets the player name and create a guild by buying the store offer "guild_create". BeginScreen
 * must run first: it hooks per-keystroke length limits onto the three inputs, prices the buttons
 * from the offer's first currency pair, and shows either the create button or the fallback button
 * depending on whether the player can afford it. A create click sends the name, motto,
 * announcement and the emblem held in _emblemID. On success it reloads guild info, and
 * waitForGuildRefresh polls until guildData appears before offering the guild screen. The emblem
 * chooser and SetEmblemID share _emblemID, which starts as "default".
 */
using Assets.Scripts.Core_Library.UI_Elements;
using Messages.guild;
using Messages.store;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

using Assets.Scripts.Core_Library.Screen_Management;

public class GuildCreateDialogController : BasicDialogController
{
	[RequiredForScreen] public InputField guildNameInput;
	[RequiredForScreen] public InputField guildMottoInput;
	[RequiredForScreen] public InputField guildAnnouncementInput;

	[RequiredForScreen] public Button createGuildButton;
	[RequiredForScreen] public TextMeshProUGUI createGuildButtonText;

	[RequiredForScreen] public Button undeadCreateGuildButton;
	[RequiredForScreen] public TextMeshProUGUI undeadCreateGuildButtonText;

	/// <summary>
	/// Emblem sent with the creation request and handed to the chooser as its preselected entry;
	/// only SetEmblemID writes it.
	/// </summary>
	private string _emblemID = null;
	[RequiredForScreen] public Image emblemImage;
	[RequiredForScreen] public Button changeEmblemButton;

	public override void BeginScreen()
	{
		base.BeginScreen();

		guildNameInput.onValidateInput += OnValidateGuildName;
		guildMottoInput.onValidateInput += OnValidateGuildMotto;
		guildAnnouncementInput.onValidateInput += OnValidateGuildAnnouncement;

		Messages.store.RxStore_OfferItem guildOfferItem = ClientAccountData.LocalPlayer.storeManager.GetStoreOfferForOfferID("guild_create");

		// Only the first currency pair of the price is read, here and in
		// OnUndeadCreateButtonClicked, so a price with several currencies is shown and checked in
		// just one of them.
		string currencyKey = guildOfferItem.price.currencyPairs[0].currencyKey;

		var currencyRow = GameDataManager.currencyData[currencyKey];
		string currencyStringID = currencyRow.GetStringWithDefault("iconString");

		// Without an icon string, both labels keep whatever text they already had, so no price is
		// shown.
		if (!string.IsNullOrEmpty(currencyStringID)) {
			createGuildButtonText.text = GameDataManager.getLocalizedString("guild_create_button_with_price", GameDataManager.getLocalizedString (currencyStringID), guildOfferItem.price.currencyPairs[0].currencyAmount);
			undeadCreateGuildButtonText.text = GameDataManager.getLocalizedString("guild_create_button_with_price", GameDataManager.getLocalizedString (currencyStringID), guildOfferItem.price.currencyPairs[0].currencyAmount);
		}
		bool doesPlayerHaveEnough = ClientAccountData.LocalPlayer.storeManager.CanAffordStoreOffer("guild_create");
		// Exactly one of the two buttons is visible: the real create button when the offer is
		// affordable, and the other one otherwise.
		createGuildButton.NullSafeSetActive(doesPlayerHaveEnough);
		undeadCreateGuildButton.NullSafeSetActive(!doesPlayerHaveEnough);


		createGuildButton.onClick.AddListener(() => 
		{
			// Motto and announcement may be empty; only the name must have text before a request
			// is sent.
			if(!guildNameInput.text.IsNullOrEmpty())
			{
				var creationRequest = new RxGuild_CreateGuildRequest();
				creationRequest.name = guildNameInput.text;
				creationRequest.emblemID = _emblemID;
				creationRequest.motto = guildMottoInput.text;
				creationRequest.announcement = guildAnnouncementInput.text;

				CommsManager.Instance.RequestServerResponse<RxGuild_CreateGuildResponse>(creationRequest, new CommsManagerNetMessageResponse<RxGuild_CreateGuildResponse>((requestSuccess, response) => 
				{
					// When requestSuccess is false, no usable reply arrived, so it is reported as
					// a connection error rather than as a server refusal.
					if(requestSuccess)
					{
						if(response.success)
						{
							// Refresh player info and wait until it's updated
							ClientAccountData.LocalPlayer.reloadGuildInformation();

							StartCoroutine(waitForGuildRefresh());
						} else {
							DisplayFailureDialogForFailReasonString(response.failReasonStr);
						}
					} else {
						RxLog.Log("create guild failure timeout");
						BasicDialogPresenter.PresentBasicConnectionErrorDialog ();
					}
				}));
			}
			else
			{
				BasicDialogPresenter.PresentDefaultBasicDialog ("guild_create_empty_name_title", "guild_create_empty_name_message", confirmButtonTitle:"default_dialog_confirm_button_title", cancelButtonTitle: "default_dialog_cancel_button_title", showConfirmButton:true, showsCancelButton:false, showTitleBar:false);
			}
		});

		undeadCreateGuildButton.onClick.AddListener(OnUndeadCreateButtonClicked);

		// Emblem
		SetEmblemID("default");
		changeEmblemButton.onClick.AddListener(() => 
		{
			ScreenDirector.Director.LoadDialogScreen("ChooseEmblemDialog", (controller) => 
			{
				var emblemDialog = controller as ChooseEmblemDialogController;
				// These listeners are attached before PushDialog, so the guild-emblem filter and
				// the current _emblemID as preselection are applied when the chooser's begin event
				// fires.
				emblemDialog.onBeginScreenEvent.AddListener(() => 
				{
					emblemDialog.setFilter(ChooseEmblemDialogController.DisplayType.GuildEmblems);
					emblemDialog.setDefault(_emblemID);
				});
				emblemDialog.onDialogConfirmed.AddListener((sdc) => 
				{
					// Only confirming replaces _emblemID and the preview image; leaving the
					// chooser any other way changes neither.
					SetEmblemID(emblemDialog.GetChosenEmblemID());
				});
				ScreenDirector.Director.PushDialog(emblemDialog);
			});
		});
	}

	private void DisplayFailureDialogForFailReasonString(string failReasonStr)
	{
		string dialog_title_key = string.Empty;
		string dialog_message_key = string.Empty;

		// Maps the server's reason to localization keys; any other value, including null, falls to
		// the generic text. For example, "mottoUnavailable" gives the generic title with the
		// motto-specific message, while only "nameUnavailable" gets its own title.
		switch(failReasonStr)
		{
		case "nameUnavailable":
			dialog_title_key = "guild_create_failure_name_unavailable_title";
			dialog_message_key = "guild_create_failure_name_unavailable_message";
			break;
		case "mottoUnavailable":
			dialog_title_key = "guild_create_failure_title";
			dialog_message_key = "guild_create_failure_motto_unavailable_message";
			break;
		case "announcementUnavailable":
			dialog_title_key = "guild_create_failure_title";
			dialog_message_key = "guild_create_failure_announcement_unavailable_message";
			break;
		default:
			dialog_title_key = "guild_create_failure_title";
			dialog_message_key = "guild_create_failure_message";
			break;
		}

		BasicDialogPresenter.PresentDefaultBasicDialog(dialog_title_key, dialog_message_key, confirmButtonTitle:"guild_create_failure_confirm_button", showsCancelButton:false, showTitleBar:false);
	}

	/// <summary>
	/// Polls once a second until guildData appears, for at most the 20 seconds the reload's request
	/// may take (10, and 10 more while logging in again); if the reload has not filled it by then,
	/// the shield comes down and the connection error says the server did not respond.
	/// </summary>
	IEnumerator waitForGuildRefresh()
	{
		ScreenDirector.Director.RequestWaitingShield(nonConnectionBased:false);

		// If guildData is already set, the loop body never runs and the shield is released at
		// once.
		for(int waited = 0; ClientAccountData.LocalPlayer.guildData == null && waited < 20; waited++)
		{
			yield return new WaitForSeconds(1f);
		}

		ScreenDirector.Director.ReleaseWaitingShield();

		if(ClientAccountData.LocalPlayer.guildData == null)
		{
			BasicDialogPresenter.PresentBasicConnectionErrorDialog (LoginManager.ConditionallyLocalizeFailMessage("errormessage_serverfailedrespond"));
			yield break;
		}

		BasicDialogPresenter.PresentDefaultBasicDialog ("guild_create_success_title", "guild_create_success_message", (basicDialog) => 
		{
			// Automatic dismissal is turned off so that the confirm handler controls the exit: it
			// clears the dialog stack and then opens GuildMain.
			basicDialog.DismissAutomatically = false;

			basicDialog.onDialogConfirmed.AddListener((sdc) => 
			{
				// Dismiss dialogs and push into the guild main screen.
				ScreenDirector.Director.PopAllDialogs();
				ScreenDirector.Director.PushScreenWithKey("GuildMain");
			});

		}, showsCancelButton:false, confirmButtonTitle: "guild_create_success_confirm_button", showTitleBar: false);
	}

	private void SetEmblemID(string emblemID)
	{
		_emblemID = emblemID;
		emblemImage.SafeSetSpriteAsync("guild-icons", GameDataManager.emblemIDToPath(emblemID, true));
	}

	private bool ValidateGuildName(string guildName) 
	{
		bool validated = true;

		// Validation
		if(guildName.Length > 30 || guildName.Length == 0)
		{
			validated = false;
		}

		return validated;
	}

	private bool ValidateGuildMotto(string guildMotto) 
	{
		bool validated = true;

		// Validation
		if(guildMotto.Length > 50)
		{
			validated = false;
		}

		return validated;
	}

	private bool ValidateGuildAnnouncement(string guildAnnouncement) 
	{
		bool validated = true;

		// Validation
		if(guildAnnouncement.Length > ChatMessage.CHAT_MESSAGE_CHARACTER_LIMIT)
		{
			validated = false;
		}

		return validated;
	}

	private char OnValidateGuildName(string text, int charIndex, char addedChar) 
	{
		// The candidate text is built by inserting the typed character at its index, so the limit
		// is checked against the length the field would have. For example, with 30 characters
		// already in the name, any insertion makes 31 and is rejected.
		string tempText = text.Insert(charIndex, addedChar.ToString());
		if(!ValidateGuildName(tempText)) 
		{
			// Returning '\0' tells the InputField to drop the character instead of inserting it.
			addedChar = '\0';
		}
		return addedChar;
	}

	private char OnValidateGuildMotto(string text, int charIndex, char addedChar) 
	{
		string tempText = text.Insert(charIndex, addedChar.ToString());
		if(!ValidateGuildMotto(tempText)) 
		{
			addedChar = '\0';
		}
		return addedChar;
	}

	private char OnValidateGuildAnnouncement(string text, int charIndex, char addedChar) 
	{
		string tempText = text.Insert(charIndex, addedChar.ToString());
		if(!ValidateGuildAnnouncement(tempText)) 
		{
			addedChar = '\0';
		}
		return addedChar;
	}

	private void OnUndeadCreateButtonClicked()
	{
		// Check to see if the player can afford the offer
		Messages.store.RxStore_OfferItem guildOfferItem = ClientAccountData.LocalPlayer.storeManager.GetStoreOfferForOfferID("guild_create");

		string currencyKey = guildOfferItem.price.currencyPairs[0].currencyKey;
		long requiredAmount = guildOfferItem.price.currencyPairs[0].currencyAmount;

		long haveAmount = ClientAccountData.LocalPlayer.currency.getCurrency(currencyKey);

		// This button is shown only when CanAffordStoreOffer returned false. If the balance is
		// still short, the store dialog for that currency opens so the player can get more.
		if(haveAmount < requiredAmount)
		{
			// Present the store contextual dialog
			StorePresenter.PresentStoreContextualDialogForCurrencyID("StoreContextual", currencyKey);
		} else {
			// Reaching this point means the balance now covers the price, and this handler does
			// nothing beyond logging.
			RxLog.Error("invalid guild create state");
		}
	}
}
