/*
 * Runs the dialog where guild fields are edited and saved. BeginScreen fills the inputs from the
 * local player's guild data, attaches per-keystroke validators, and shows either ConfirmButton or
 * UndeadConfirmButton depending on whether a changed name is affordable under the
 * "guild_change_name" store offer. Confirming sends one RxGuild_UpdateGuildRequest, first asking
 * for confirmation when the name differs. On success it updates the cached guild data and fires
 * PlayerGuildInformationChanged, which OnGuildInfoChanged also handles to refill the fields.
 * Emblem changes go through ChooseEmblemDialog and their own request. EndScreen removes the two
 * event listeners that BeginScreen adds.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Core_Library.Screen_Management;
using Messages.store;
using Messages.guild;

/*
 * Controls new/redesigned guild management dialog
 */
public class GuildManageDialogController : BasicDialogController
{
	#region Editor variables

	/// <summary>
	/// Shown instead of ConfirmButton when the rename offer costs more than the player holds;
	/// clicking it opens the store for that currency rather than saving. BeginScreen uses it and
	/// its label without a null check.
	/// </summary>
	public Button 				UndeadConfirmButton;
	public TextMeshProUGUI 		UndeadConfirmButtonText;

	[RequiredForScreen]
	public InputField 			guildNameInput;
	[RequiredForScreen]
	public TextMeshProUGUI 		guildNameText;
	[RequiredForScreen]
	public InputField 			guildMottoInput;
	[RequiredForScreen]
	public InputField 			guildAnnouncementInput;

	/// <summary>
	/// Optional; the rename-cost sentence is written only when this is assigned.
	/// </summary>
	public TextMeshProUGUI		guildNameInfoText;

	[RequiredForScreen]
	public Image 				emblemImage;
	[RequiredForScreen]
	public Button 				changeEmblemButton;

	/// <summary>
	/// Read and written by BeginScreen, OnGuildInfoChanged and RequestUpdate without a null check;
	/// its value is sent as the request's open flag.
	/// </summary>
	public Toggle 				AutoJoinToggle;
	#endregion

	#region ScreenController functions
	public override void BeginScreen()
	{
		base.BeginScreen();

		// The dialog stays open on divider clicks and isn't dismissed automatically; the cancel
		// handler and a successful RequestUpdate pop it explicitly.
		CancelOnDialogDividerClick = false;
		DismissAutomatically = false;

		// The read-only name label is hidden; the editable name input is shown instead.
		guildNameText.NullSafeSetActive(false);
		ConfirmButtonText.text = GameDataManager.getLocalizedString ("guild_update_confirm_button");
		UndeadConfirmButtonText.text = GameDataManager.getLocalizedString ("guild_update_confirm_button");
		UndeadConfirmButton.onClick.AddListener (OnUndeadConfirmButtonClicked);
		// With no offer ID, RefreshConfirmButtonsForOffer keeps its state true, so the dialog
		// opens with ConfirmButton visible and UndeadConfirmButton hidden.
		this.RefreshConfirmButtonsForOffer ();
		guildNameInput.onValidateInput += OnValidateGuildName;
		// Once the name text changes, the button pair and labels are recomputed, because a name
		// that differs from the cached one brings the rename offer's cost into play.
		guildNameInput.onValueChanged.AddListener ((string result) => {
			this.RefreshConfirmButtonsForGuildName(result);
		});
			
		guildMottoInput.onValidateInput += OnValidateGuildMotto;
			
		guildAnnouncementInput.onValidateInput += OnValidateGuildAnnouncement;

		// Builds the rename-cost note from the first currency pair of the rename offer; if the
		// offer or its price is null, the authored text is left as is.
		if (guildNameInfoText.NonNull())
		{
			var storeID = "guild_change_name";
			Messages.store.RxStore_OfferItem offer = ClientAccountData.LocalPlayer.storeManager.GetStoreOfferForOfferID(storeID);
			if (offer.NonNull () && offer.price.NonNull())
			{
				string currencyKey = offer.price.currencyPairs [0].currencyKey;
				long currencyAmount = offer.price.currencyPairs [0].currencyAmount;

				// The currency's icon string is itself used as a localization key when the note is
				// formatted, with the raw amount and the localized currency title.
				string currency = GameDataManager.currencyData[currencyKey].GetStringWithDefault ("iconString");
				string currencyTitle = AccountCurrencyData.GetCurrencyTitleForKeyAndAmount (currencyKey, currencyAmount);

				guildNameInfoText.text = GameDataManager.getLocalizedString ("guild_update_name_info", 
					GameDataManager.getLocalizedString(currency),
					currencyAmount,
					GameDataManager.getLocalizedString(currencyTitle));
			}
		}

		// The emblem chooser gets its filter and current default on its begin event; confirming it
		// sends RxGuild_SetEmblemRequest at once, separately from the Confirm button's update.
		changeEmblemButton.onClick.AddListener(() => {
			ScreenDirector.Director.LoadDialogScreen("ChooseEmblemDialog", 
				(ScreenDialogController controller) => {
				ChooseEmblemDialogController emblemDialog = controller as ChooseEmblemDialogController;
				emblemDialog.onBeginScreenEvent.AddListener(() => {
					emblemDialog.setFilter(ChooseEmblemDialogController.DisplayType.GuildEmblems);
					emblemDialog.setDefault(ClientAccountData.LocalPlayer.guildData.emblemID);
				});
				emblemDialog.onDialogConfirmed.AddListener((ScreenDialogController sdc) => {
					CommsManager.Instance.RequestServerResponse(new RxGuild_SetEmblemRequest() {
						emblemID = emblemDialog.GetChosenEmblemID()
					}, (bool success, RxGuild_SetEmblemResponse getGuildInfoResponse) => {
						// Only when the response arrived and the server accepted are the image,
						// the cached emblemID and the change event updated; otherwise nothing
						// changes and no dialog appears.
						if (success && getGuildInfoResponse.success)
						{
							SetEmblemID(emblemDialog.GetChosenEmblemID());
							// Caching the ID here also makes later RequestUpdate calls send the
							// new emblem, since they read emblemID from guildData.
							ClientAccountData.LocalPlayer.guildData.emblemID = emblemDialog.GetChosenEmblemID();
							EventManager.fire(new PlayerGuildInformationChanged());
						}
					});
				});
				ScreenDirector.Director.PushDialog(emblemDialog);
			});
		});
		// Only a player whose grade string equals the owner grade sees the emblem button.
		changeEmblemButton.NullSafeSetActive(ClientAccountData.LocalPlayer.guildGrade == RxGuild_Grade.owner.convertToString());

		AutoJoinToggle.isOn = ClientAccountData.LocalPlayer.guildData.open;

		ConfirmButton.onClick.AddListener(OnConfirmButtonClicked);

		CancelButton.onClick.AddListener(() => {
			ScreenDirector.Director.PopDialog();
		});

		//Set current guild data
		OnGuildInfoChanged(null);

		// EndScreen removes both listeners; each addListener here needs its matching
		// removeListener there.
		EventManager.addListener<PlayerGuildInformationChanged>(OnGuildInfoChanged);
		EventManager.addListener<AccountCurrencyData.Updated> (OnAccountCurrencyUpdated);
	}

	public override void EndScreen()
	{
		EventManager.removeListener<AccountCurrencyData.Updated> (OnAccountCurrencyUpdated);
		EventManager.removeListener<PlayerGuildInformationChanged>(OnGuildInfoChanged);
		base.EndScreen();
	}

    /// <summary>
    /// Uses the same path conversion as OnGuildInfoChanged, so both load the emblem sprite from the
    /// same "guild-icons" location.
    /// </summary>
    private void SetEmblemID(string emblemID)
    {
		emblemImage.SafeSetSpriteAsync("guild-icons", GameDataManager.emblemIDToPath(emblemID, true));
    }

	/// <summary>
	/// Called once with null from BeginScreen and then on every PlayerGuildInformationChanged; msg
	/// is never read. It overwrites every input from guildData, so unsaved edits are replaced
	/// whenever the event fires. If guildData is null, nothing changes.
	/// </summary>
	void OnGuildInfoChanged(PlayerGuildInformationChanged msg)
	{
		if (ClientAccountData.LocalPlayer.guildData != null)
		{
			guildNameInput.text = ClientAccountData.LocalPlayer.guildData.name;
			guildNameText.text = ClientAccountData.LocalPlayer.guildData.name;
			guildMottoInput.text = ClientAccountData.LocalPlayer.guildData.motto;
			guildAnnouncementInput.text = ClientAccountData.LocalPlayer.guildData.announcement;

			emblemImage.SafeSetSpriteAsync("guild-icons", GameDataManager.emblemIDToPath(ClientAccountData.LocalPlayer.guildData.emblemID, true));

			AutoJoinToggle.isOn = ClientAccountData.LocalPlayer.guildData.open;
		}
	}

	/// <summary>
	/// A balance change can flip whether the rename is affordable, so the buttons are recomputed
	/// for the name currently typed.
	/// </summary>
	void OnAccountCurrencyUpdated(AccountCurrencyData.Updated currencyUpdatedEvent)
	{
		this.RefreshConfirmButtonsForGuildName (guildNameInput.text);
	}

	bool ValidateGuildName(string guildName)
	{
		bool isValid = true;
		// Accepts 1 to 30 characters that pass Utils.IsStringASCIICharset; an empty name or a
		// 31-character name fails.
		if (guildName.Length > 30 || guildName.Length == 0 || !Utils.IsStringASCIICharset(guildName))
		{
			isValid = false;
		}

		return isValid;
	}

	bool ValidateGuildMotto(string guildMotto)
	{
		bool isValid = true;
		// Unlike the name, an empty motto passes; the cap is 50 characters.
		if (guildMotto.Length > 50 || !Utils.IsStringASCIICharset(guildMotto))
		{
			isValid = false;
		}
		return isValid;
	}

	bool ValidateGuildAnnouncement(string guildAnnouncement)
	{
		bool isValid = true;
		// Capped at the same length as a chat message; accepted announcements are also posted to
		// guild chat.
		if (guildAnnouncement.Length > ChatMessage.CHAT_MESSAGE_CHARACTER_LIMIT || !Utils.IsStringASCIICharset(guildAnnouncement))
		{
			isValid = false;
		}
		return isValid;
	}

	private char OnValidateGuildName(string text, int charIndex, char addedChar)
	{
		// Builds the text as it would look after insertion. For example, with 30 characters
		// already present any insert gives 31 and is rejected; returning '\0' makes the InputField
		// drop the character.
		string stringToValidate = text.Insert(charIndex, addedChar.ToString());
		if (!ValidateGuildName(stringToValidate))		//Due to the way strings are added via this method, we need is  to validate string as we WOULD add it.
		{
			addedChar = '\0';
		}
		return addedChar;
	}

	private char OnValidateGuildMotto(string text, int charIndex, char addedChar)
	{
		// Same insert-then-check pattern as the name, against the 50-character motto rule.
		string stringToValidate = text.Insert(charIndex, addedChar.ToString());
		if (!ValidateGuildMotto(stringToValidate))		//Due to the way strings are added via this method, we need is  to validate string as we WOULD add it.
		{
			addedChar = '\0';
		}
		return addedChar;
	}

	private char OnValidateGuildAnnouncement(string text, int charIndex, char addedChar)
	{
		// Same insert-then-check pattern, against the chat length limit.
		string stringToValidate = text.Insert(charIndex, addedChar.ToString());
		if (!ValidateGuildAnnouncement(stringToValidate))		//Due to the way strings are added via this method, we need is  to validate string as we WOULD add it.
		{
			addedChar = '\0';
		}
		return addedChar;
	}

	/// <summary>
	/// Sends only the name. If accepted, guildData and the change event are updated and a success
	/// dialog is shown; if the server rejects it or no response arrives, the input reverts to the
	/// cached name and a matching failure dialog is shown.
	/// </summary>
	void OnFinishedEditingGuildName(string result)
	{
		CommsManager.Instance.RequestServerResponse(new RxGuild_SetNameRequest() {
			name = result
		}, 
			(bool success, RxGuild_SetNameResponse response) => {
			if (success)
			{
				if (response.success)	//Name is available
				{
					ClientAccountData.LocalPlayer.guildData.name = result;
					EventManager.fire(new PlayerGuildInformationChanged());
					BasicDialogPresenter.PresentDefaultBasicDialog (GameDataManager.getLocalizedString ("guild_set_name_success_title"), GameDataManager.getLocalizedString ("guild_set_name_success_message"), null, false);
				}
				else					//Name already taken
				{
					guildNameInput.text = ClientAccountData.LocalPlayer.guildData.name;
					BasicDialogPresenter.PresentDefaultBasicDialog (GameDataManager.getLocalizedString ("guild_set_name_failure_title"), GameDataManager.getLocalizedString ("guild_set_name_failure_message"), null, false);
				}
			}
			else				//No response
			{
				guildNameInput.text = ClientAccountData.LocalPlayer.guildData.name;
				BasicDialogPresenter.PresentDefaultBasicDialog (GameDataManager.getLocalizedString ("guild_set_name_failure_timeout_title"), GameDataManager.getLocalizedString ("guild_set_name_failure_timeout_message"), null, false);
			} 
		});
	}

	/// <summary>
	/// Same three outcomes as the name request, applied to the motto field and its cached value.
	/// </summary>
	void OnFinishedEditingGuildMotto(string result)
	{
		CommsManager.Instance.RequestServerResponse(new RxGuild_SetMottoRequest() {
			motto = result
		},
			(bool success, RxGuild_SetMottoResponse response) => {
				if (success)
				{
					if (response.success)
					{
						ClientAccountData.LocalPlayer.guildData.motto = result;
						EventManager.fire(new PlayerGuildInformationChanged());
						BasicDialogPresenter.PresentDefaultBasicDialog (GameDataManager.getLocalizedString ("guild_set_motto_success_title"), GameDataManager.getLocalizedString ("guild_set_motto_success_message"), null, false);
					}
					else
					{
						guildMottoInput.text = ClientAccountData.LocalPlayer.guildData.motto;
						BasicDialogPresenter.PresentDefaultBasicDialog (GameDataManager.getLocalizedString ("guild_set_motto_failure_title"), GameDataManager.getLocalizedString ("guild_set_motto_failure_message"), null, false);
					}
				}
				else				//No response
				{
					guildMottoInput.text = ClientAccountData.LocalPlayer.guildData.motto;
					BasicDialogPresenter.PresentDefaultBasicDialog (GameDataManager.getLocalizedString ("guild_set_motto_failure_timeout_title"), GameDataManager.getLocalizedString ("guild_set_motto_failure_timeout_message"), null, false);
				} 
			});
	}

	public void OnAutoJoinValueChanged()
	{
	
	}

	/// <summary>
	/// Same outcomes as the other single-field requests; on acceptance the new announcement is also
	/// sent to guild chat.
	/// </summary>
	void OnFinishedEditingGuildAnnouncement(string result)
	{
		CommsManager.Instance.RequestServerResponse(new RxGuild_SetAnnouncementRequest() {
			announcement = result
		},
			(bool receivedResponse, RxGuild_SetAnnouncementResponse response) => {
				if (receivedResponse)
				{
					if (response.success)
					{
						ClientAccountData.LocalPlayer.guildData.announcement = result;
						EventManager.fire(new PlayerGuildInformationChanged());
						BasicDialogPresenter.PresentDefaultBasicDialog (GameDataManager.getLocalizedString ("guild_set_announcement_success_title"), GameDataManager.getLocalizedString ("guild_set_announcement_success_message"), null, false);

						ClientAccountData.LocalPlayer.ChatManager.SendNewAnnouncementToGuildChat(result);
					}
					else
					{
						guildAnnouncementInput.text = ClientAccountData.LocalPlayer.guildData.announcement;
						BasicDialogPresenter.PresentDefaultBasicDialog (GameDataManager.getLocalizedString ("guild_set_announcement_failure_title"), GameDataManager.getLocalizedString ("guild_set_announcement_failure_message"), null, false);
					}
				}
				else				//No response
				{
					guildAnnouncementInput.text = ClientAccountData.LocalPlayer.guildData.announcement;
					BasicDialogPresenter.PresentDefaultBasicDialog (GameDataManager.getLocalizedString ("guild_set_announcement_failure_timeout_title"), GameDataManager.getLocalizedString ("guild_set_announcement_failure_timeout_message"), null, false);
				} 
			});
	}

	void OnConfirmButtonClicked()
	{
		// An unchanged name saves immediately. A changed name first shows a confirmation whose
		// confirm label carries the rename cost, and only that dialog's confirm event calls
		// RequestUpdate.
		if (this.guildNameInput.text == ClientAccountData.LocalPlayer.guildData.name) {
			this.RequestUpdate ();
		} else {
			BasicDialogPresenter.PresentDefaultBasicDialog (
				"guild_update_confirm_title", 
				"guild_update_confirm_message", 
				(BasicDialogController basicDialog) => {
					basicDialog.onDialogConfirmed.AddListener ((ScreenDialogController dialog) => {
						this.RequestUpdate ();
					});
				},
				true, 
				this.GetConfirmText("guild_update_confirm_button", "guild_update_confirm_button_with_cost"), 
				"default_dialog_cancel_button_title");
		}
	}

	/// <summary>
	/// Motto, announcement and the open flag always come from the inputs. Emblem ID and guild XP
	/// come from cached guildData, not from the dialog.
	/// </summary>
	private void RequestUpdate()
	{
		RxGuild_UpdateGuildRequest request = new RxGuild_UpdateGuildRequest();
		// The name is set only for the owner and only when it differs from the cache; otherwise
		// request.name keeps its default.
		if (ClientAccountData.LocalPlayer.guildGrade == RxGuild_Grade.owner.convertToString() 
			&& this.guildNameInput.text != ClientAccountData.LocalPlayer.guildData.name) {
			request.name = this.guildNameInput.text;
		}
		request.motto = guildMottoInput.text;
		request.announcement = guildAnnouncementInput.text;
		request.open = AutoJoinToggle.isOn;
		request.emblemID = ClientAccountData.LocalPlayer.guildData.emblemID;

		// Need to send guild xp.
		request.guildXP = ClientAccountData.LocalPlayer.guildData.xp;

		CommsManager.Instance.RequestServerResponse(request, 
			(bool receivedResponse, RxGuild_UpdateGuildResponse response) => {
				if (receivedResponse)
				{
					if (response.success)
					{
						// The name was sent only for owners, so only owners copy the typed name
						// into guildData.
						if (ClientAccountData.LocalPlayer.guildGrade == RxGuild_Grade.owner.convertToString()) {
							ClientAccountData.LocalPlayer.guildData.name = guildNameInput.text;
						}
						// Compared before the overwrite below, so guild chat gets the announcement
						// only when it actually changed.
						bool announcementChanged = ClientAccountData.LocalPlayer.guildData.announcement != guildAnnouncementInput.text;
						ClientAccountData.LocalPlayer.guildData.motto = guildMottoInput.text;
						ClientAccountData.LocalPlayer.guildData.announcement = guildAnnouncementInput.text;
						ClientAccountData.LocalPlayer.guildData.open = request.open;
						// The event refills this dialog's fields through OnGuildInfoChanged before
						// the dialog is popped and the success dialog shown.
						EventManager.fire(new PlayerGuildInformationChanged());
						ScreenDirector.Director.PopDialog ();
						BasicDialogPresenter.PresentDefaultBasicDialog ("guild_update_success_title", "guild_update_success_message", null, false);

						if (announcementChanged) {
							ClientAccountData.LocalPlayer.ChatManager.SendNewAnnouncementToGuildChat(guildAnnouncementInput.text);
						}
					}
					else
					{
						// Only the announcement input reverts; the other fields keep their typed
						// values.
						guildAnnouncementInput.text = ClientAccountData.LocalPlayer.guildData.announcement;
						this.DisplayFailureDialogForFailReasonString (response.failReasonStr);
					}
				}
				else
				{
					// With no response, a generic connection error is shown and every input keeps
					// its typed value.
					BasicDialogPresenter.PresentBasicConnectionErrorDialog();
				}
			});
	}

	/// <summary>
	/// Maps the server's fail reason to a message key. Any other reason, including null, falls to
	/// the generic message, and the title is the generic failure key in every case.
	/// </summary>
	private void DisplayFailureDialogForFailReasonString(string failReasonStr) {
		string failureTitle = "guild_update_failure_message";
		string failureMessage = string.Empty;

		switch( failReasonStr )
		{
		case "nameUnavailable":
			failureMessage = "guild_update_failure_name_unavailable_message";
			break;
		case "mottoUnavailable":
			failureMessage = "guild_update_failure_motto_unavailable_message";
			break;
		case "announcementUnavailable":
			failureMessage = "guild_update_failure_announcement_unavailable_message";
			break;
		default:
			failureMessage = "guild_update_failure_message";
			break;
		}

		BasicDialogPresenter.PresentDefaultBasicDialog (
			failureTitle,
			failureMessage, 
			null, 
			false, 
			"guild_create_failure_confirm_button",
			string.Empty);
	}

	/// <summary>
	/// Returns null when the offer, its price or the currency icon string is missing. Otherwise an
	/// amount of 0 picks renameStringID and, for example, 150 picks renameWithPriceStringID,
	/// formatted with the localized icon and the amount.
	/// </summary>
	private string GetConfirmText(string renameStringID, string renameWithPriceStringID) {
		string confirmText = null;

		var offerID = "guild_change_name";
		Messages.store.RxStore_OfferItem offer = ClientAccountData.LocalPlayer.storeManager.GetStoreOfferForOfferID(offerID);
		if (offer.NonNull()) {
			if (offer.price.NonNull()) {
				string currencyKey = offer.price.currencyPairs[0].currencyKey;
				string currency = GameDataManager.currencyData[currencyKey].GetStringWithDefault("iconString");
				if (!currency.IsNullOrEmpty())
				{
					long currencyAmount = offer.price.currencyPairs [0].currencyAmount;
					confirmText = GameDataManager.getLocalizedString ( currencyAmount > 0 ? renameWithPriceStringID : renameStringID, 
						GameDataManager.getLocalizedString(currency),
						currencyAmount);
				}
			} else {
				RxLog.Warning ("Rename offer's price is null");
			}
		} else {
			RxLog.Warning("Rename offer is null");
		}

		return confirmText;
	}

	/// <summary>
	/// A name equal to the cached one needs no offer, so the buttons reset with the plain label.
	/// Any other name lets the rename offer decide which button shows, and both labels get the cost
	/// text.
	/// </summary>
	private void RefreshConfirmButtonsForGuildName(string guildName) {
		if (guildName == ClientAccountData.LocalPlayer.guildData.name) {
			this.RefreshConfirmButtonsForOffer ();
			this.ConfirmButtonText.text = GameDataManager.getLocalizedString ("guild_update_confirm_button");
			this.UndeadConfirmButtonText.text = GameDataManager.getLocalizedString ("guild_update_confirm_button");
		} else {
			string offerID = "guild_change_name";
			this.RefreshConfirmButtonsForOffer (offerID);
			this.ConfirmButtonText.text = this.GetConfirmText ("guild_update_confirm_button", "guild_update_confirm_button_with_cost");
			this.UndeadConfirmButtonText.text = this.GetConfirmText ("guild_update_confirm_button", "guild_update_confirm_button_with_cost");
		}
	}

	/// <summary>
	/// state true shows ConfirmButton and false shows UndeadConfirmButton, so exactly one is
	/// active. With no ID, no offer or no price, state stays true. For example, a cost of 500
	/// against a balance of 300 gives false.
	/// </summary>
	private void RefreshConfirmButtonsForOffer( string renameOfferID = null ) {
		bool state = true;

		if (renameOfferID.NonNull () && !renameOfferID.IsNullOrEmpty()) {
			Messages.store.RxStore_OfferItem offer = ClientAccountData.LocalPlayer.storeManager.GetStoreOfferForOfferID (renameOfferID);
			if (offer.NonNull () && offer.price.NonNull ()) {
				string currencyKey = offer.price.currencyPairs [0].currencyKey;
				long currencyAmount = offer.price.currencyPairs [0].currencyAmount;
				long currencyTotal = ClientAccountData.LocalPlayer.currency.getCurrency (currencyKey);
				state = currencyAmount <= currencyTotal;
			}
		}
		this.ConfirmButton.NullSafeSetActive (state);
		this.UndeadConfirmButton.NullSafeSetActive (!state);
	}

	/// <summary>
	/// Repeats the affordability check from RefreshConfirmButtonsForOffer. When unaffordable it
	/// opens the contextual store for the offer's currency; if the balance now covers the cost, it
	/// only logs an error.
	/// </summary>
	private void OnUndeadConfirmButtonClicked() {
		string offerID = "guild_change_name";
		if (offerID.NonNull () && !offerID.IsNullOrEmpty()) {
			Messages.store.RxStore_OfferItem offer = ClientAccountData.LocalPlayer.storeManager.GetStoreOfferForOfferID (offerID);
			if (offer.NonNull () && offer.price.NonNull ()) {

				string currencyKey = offer.price.currencyPairs [0].currencyKey;
				long currencyAmount = offer.price.currencyPairs [0].currencyAmount;
				long currencyTotal = ClientAccountData.LocalPlayer.currency.getCurrency (currencyKey);
				bool canAfford = currencyAmount <= currencyTotal;

				if (!canAfford) {
					StorePresenter.PresentStoreContextualDialogForCurrencyID ("StoreContextual", currencyKey);
				} else {
					RxLog.Error ("can afford offer in undead button handler");
				}
			}
		}
	}
	#endregion
}
