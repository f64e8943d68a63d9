/*
 * Presents the account dialogs for registering an email, recovering an account through an emailed
 * code, and renaming the player. Each flow opens a BasicDialogPresenter dialog and wires its input
 * field and confirm or cancel listeners, and those listeners send ClientAccountData requests and
 * chain further dialogs from the callbacks. A lazily created shared instance keeps the only state,
 * the last email that registered successfully, and that value switches ShowRegisterEmail into its
 * pending-verification branch. IsValidEmail gates every email request, and MaskEmail hides
 * addresses in messages. GetPlayerNameEditText builds the rename confirm label from the current
 * rename offer's price.
 */
using Messages.store;
using System.Text.RegularExpressions;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.Quest;
using Assets.Scripts.Game.Tutorial;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System;

public class UserAccountsManager
{
    /// <summary>
    /// Created on the first read of Instance; the public constructor also allows separate
    /// instances, each with its own pendingVerificationEmail.
    /// </summary>
    private static UserAccountsManager _instance;
    /// <summary>
    /// Set only after a registration request succeeds and never cleared here; while non-null, and
    /// no registered email exists, ShowRegisterEmail shows the pending branch.
    /// </summary>
    private string pendingVerificationEmail;

    public UserAccountsManager()
    {

    }

    public static UserAccountsManager Instance
    {
        get
        {
            if (_instance == null)
                _instance = new UserAccountsManager();
            return _instance;
        }
    }

    public bool IsValidEmail(string emailAddress)
    {
        // Empty input and addresses longer than 254 characters are rejected before any regex runs.
        if (emailAddress.IsNullOrEmpty() || emailAddress.Length > 254)
            return false;

        Regex addressSplitter = new Regex("@");
        string[] addressParts = addressSplitter.Split(emailAddress);

        // Email should contain only one @ sign
        if (addressParts.Length != 2)
            return false;

        // There must be something before the @ sign
        if (addressParts[0].Length < 1 || addressParts[0].Length > 64)
            return false;

        string pattern = @"^[A-Za-z0-9](([_\.\-\+]?[a-zA-Z0-9]+)*)@([A-Za-z0-9]+)(([\.\-]?[a-zA-Z0-9]+)*)\.([A-Za-z]{2,})$";

        return Regex.IsMatch(emailAddress, pattern);
    }

    public string MaskEmail(string emailAddress)
    {
        return Regex.Replace(emailAddress, @"(?<=[\w]{1})[\w-\._\+%]*(?=[\w]{1}@)", x => new string('*', Mathf.Min(x.Length, 10)));
    }

    /// <summary>
    /// Picks one of three dialogs: a registered email shows its masked address with a
    /// contact-support button, a pending email shows the entry form plus a restart button, and
    /// otherwise the plain entry form is shown.
    /// </summary>
    public void ShowRegisterEmail()
    {
        // Only the final branch shows this initial key; the other two replace it with a localized
        // message carrying the masked address.
        string message = "account_register_email_desc";
        var playerEmail = LoginManager.Instance.lastGameLaunch.RegisteredEmail;
        if (playerEmail != null)
        {
            message = GameDataManager.getLocalizedString("account_register_email_already_registered_desc", MaskEmail(playerEmail));

            BasicDialogPresenter.PresentDefaultBasicDialog("account_register_email_title", message, (BasicDialogController basicDialog) => 
            {
                basicDialog.onDialogConfirmed.AddListener((sdc) => 
                {
                    // SupportURL is read when the button is clicked, not when the dialog is built.
                    VelmeTixSystemAdditions.OpenURL(LoginManager.Instance.lastGameLaunch.SupportURL);
                });
            },
            true, "default_dialog_contact_support_button_title", "default_dialog_cancel_button_title");
        }
        else if (pendingVerificationEmail != null)
        {
            message = GameDataManager.getLocalizedString("account_register_email_pending_verification_desc", MaskEmail(pendingVerificationEmail));

            BasicDialogPresenter.PresentDefaultBasicDialog("account_register_email_title", message, (BasicDialogController basicDialog) => 
            {
                basicDialog.MiddleButton.NullSafeSetActive(true);
                basicDialog.MiddleButtonText.text = GameDataManager.getLocalizedString("account_register_email_restart");
                // Restart logs out at once, without any new address being submitted.
                basicDialog.MiddleButton.onClick.AddListener(LoginManager.Instance.ForceLogout);

                basicDialog.InputField.placeholder.GetComponent<Text>().text = GameDataManager.getLocalizedString("account_enter_email");
                basicDialog.InputField.contentType = InputField.ContentType.EmailAddress;

                basicDialog.onDialogConfirmed.AddListener((sdc) =>
                {
                    string emailAddress = basicDialog.InputField.text;
                    // Invalid input shows an error dialog and sends nothing; valid input locks the
                    // field before the asynchronous request.
                    bool emailValid = IsValidEmail(emailAddress);
                    if (emailValid)
                    {
                        basicDialog.InputField.interactable = false;

                        ClientAccountData.LocalPlayer.RequestToRegisterEmail(emailAddress, delegate(bool playerRegisterSuccess, string errorCode)
                        {
                            if (playerRegisterSuccess)
                            {
                                // Recording the address makes the next ShowRegisterEmail call open
                                // the pending branch; confirming the success dialog then logs the
                                // player out.
                                pendingVerificationEmail = emailAddress;

                                BasicDialogPresenter.PresentDefaultBasicDialog("account_register_email_success_title", "account_register_email_success_desc", (dialog) => 
                                {
                                    dialog.onDialogConfirmed.AddListener((cont) =>
                                    {
                                        LoginManager.Instance.ForceLogout();
                                    });
                                },
                                false, "account_register_email_restart", "default_dialog_cancel_button_title");
                            }
                            else
                            {
                                // The server's error code picks the message key, so a code "abc"
                                // looks up "account_register_email_error_abc".
                                string failMessage = "account_register_email_error_" + errorCode;
                                BasicDialogPresenter.PresentDefaultBasicDialog("account_register_email_failed_title", GameDataManager.getLocalizedString(failMessage));
                            }
                        });
                    }
                    else
                    {
                        // The field is reopened so the player can correct the address.
                        basicDialog.InputField.interactable = true;
                        BasicDialogPresenter.PresentDefaultBasicDialog("account_register_email_failed_title", "account_email_not_valid");
                    }
                });
            },
            true, "account_register_email_confirm_button", "default_dialog_cancel_button_title", true, true);
        }
        else
        {
            // Same submit flow as the pending branch, but without the restart button and with the
            // generic description.
            BasicDialogPresenter.PresentDefaultBasicDialog("account_register_email_title", message, (BasicDialogController basicDialog) => 
            {
                basicDialog.InputField.placeholder.GetComponent<Text>().text = GameDataManager.getLocalizedString("account_enter_email");
                basicDialog.InputField.contentType = InputField.ContentType.EmailAddress;

                basicDialog.onDialogConfirmed.AddListener((sdc) => 
                {
                    string emailAddress = basicDialog.InputField.text;
                    bool emailValid = IsValidEmail(emailAddress);
                    if (emailValid)
                    {
                        basicDialog.InputField.interactable = false;

                        ClientAccountData.LocalPlayer.RequestToRegisterEmail(emailAddress, delegate(bool playerRegisterSuccess, string errorCode)
                        {
                            if (playerRegisterSuccess)
                            {
                                pendingVerificationEmail = emailAddress;

                                BasicDialogPresenter.PresentDefaultBasicDialog("account_register_email_success_title", "account_register_email_success_desc", (dialog) => 
                                {
                                    dialog.onDialogConfirmed.AddListener((cont) =>
                                    {
                                        LoginManager.Instance.ForceLogout();
                                    });
                                },
                                false, "account_register_email_restart", "default_dialog_cancel_button_title");
                            }
                            else
                            {
                                string failMessage = "account_register_email_error_" + errorCode;
                                BasicDialogPresenter.PresentDefaultBasicDialog("account_register_email_failed_title", GameDataManager.getLocalizedString(failMessage));
                            }
                        });
                    }
                    else
                    {
                        basicDialog.InputField.interactable = true;
                        BasicDialogPresenter.PresentDefaultBasicDialog("account_register_email_failed_title", "account_email_not_valid");
                    }
                });                
            }, 
            true, "account_register_email_confirm_button", "default_dialog_cancel_button_title", true, true);
        }
    }

    /// <summary>
    /// Recovery takes two requests: the first sends a code to the entered email, and the second
    /// submits that email together with the code the player types into a follow-up dialog.
    /// </summary>
    public void ShowRecoverAccount()
    {
        string message = "account_recover_account_desc";
        BasicDialogPresenter.PresentDefaultBasicDialog("account_recover_account_title", message, (BasicDialogController basicDialog) => 
        {
            basicDialog.InputField.placeholder.GetComponent<Text>().text = GameDataManager.getLocalizedString("account_enter_email");
            basicDialog.InputField.contentType = InputField.ContentType.EmailAddress;

            basicDialog.onDialogConfirmed.AddListener((sdc) => 
            {
                string emailAddress = basicDialog.InputField.text;
                bool emailValid = IsValidEmail(emailAddress);

                if (emailValid)
                {
                    basicDialog.InputField.interactable = false;

                    ClientAccountData.LocalPlayer.RequestCodeToRecoverAccount(emailAddress, delegate(bool playerRecoverSuccess, string errorCode)
                    {
                        if (playerRecoverSuccess)
                        {
                            // emailAddress is captured here so the code request below goes out
                            // with the same address that received the code.
                            BasicDialogPresenter.PresentDefaultBasicDialog("account_recover_account_enter_code_title", GameDataManager.getLocalizedString("account_recover_account_enter_code_desc", MaskEmail(emailAddress)), 
                            (codeVerificationDialog) => 
                            {
                                codeVerificationDialog.InputField.placeholder.GetComponent<Text>().text = GameDataManager.getLocalizedString("account_enter_code");

                                codeVerificationDialog.onDialogConfirmed.AddListener((confSDC) =>
                                {
                                    string code = codeVerificationDialog.InputField.text;
                                    // The code is sent as typed; on success LoginManager completes
                                    // the recovery.
                                    ClientAccountData.LocalPlayer.RequestToRecoverAccount(emailAddress, code, delegate(bool confirmCodeSuccess, string confirmCodeFailMsgStr)
                                    {
                                        if (confirmCodeSuccess)
                                        {
                                            LoginManager.Instance.AccountRecovered();
                                        }
                                        else
                                        {
                                            BasicDialogPresenter.PresentDefaultBasicDialog("account_recover_account_failed_title", "Something went wrong.");
                                        }
                                    });
                                });
                            }, 
                            true, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, true);
                        }
                        else
                        {
                            // With no error code the generic invalid-email message is shown;
                            // otherwise the key is built from the code.
                            string failMessage = "account_email_not_valid";
                            if (!errorCode.IsNullOrEmpty())
                            {
                                failMessage = "account_recover_account_error_" + errorCode;

                                // Only the "kError" code is also logged locally and remotely, with
                                // the email and the code as fields.
                                if (errorCode == "kError")
                                {
                                    var descFields = new System.Collections.Generic.Dictionary<string, string>();
                                    descFields["email"] = emailAddress;
                                    descFields["errorCode"] = errorCode;

                                    RxLog.Log("Failed to recover account in a generic way", RxLog.ReportingMethod.LocalAndRemote, descFields);
                                }
                            }
                            BasicDialogPresenter.PresentDefaultBasicDialog("account_recover_account_failed_title", failMessage);
                        }
                    });
                }
                else
                {
                    // The field is reopened after invalid input so the player can try again.
                    basicDialog.InputField.interactable = true;
                    BasicDialogPresenter.PresentDefaultBasicDialog("account_register_email_failed_title", "account_email_not_valid");
                }
            });
        },
        true, "account_register_email_confirm_button", "default_dialog_cancel_button_title", true, true);
    }

    /// <summary>
    /// Quest conversation progress is blocked while renaming and released on cancel, after a
    /// successful rename once offers refresh, or on one tutorial-only failure path.
    /// </summary>
    public void ShowEditPlayerName()
    {
        string message = "edit_player_name_desc";
        BasicDialogPresenter.PresentDefaultBasicDialog("edit_player_name_title", message, (BasicDialogController editNameDialog) => 
        {
            QuestConvoDialogController.BlockProgress = true;

            // Clicking outside the dialog does not dismiss it.
            editNameDialog.CancelOnDialogDividerClick = false;
            // Stays disabled until onValueChanged reports a valid name.
            editNameDialog.ConfirmButton.interactable = false;
            editNameDialog.InputField.placeholder.GetComponent<Text>().text = ClientAccountData.LocalPlayer.AccountName;

            editNameDialog.InputField.onValidateInput += delegate(string text, int charIndex, char addedChar)
            {
                // Builds the text as it would look with the typed character inserted at its index;
                // returning '\0' makes the InputField drop that character, so the field never
                // holds a name that fails isPlayerNameValid.
                string nameEdit = text.Insert(charIndex, addedChar.ToString());
                if (!ClientAccountData.isPlayerNameValid(nameEdit))
                {
                    return '\0';
                }
                else
                {
                    return addedChar;
                }
            };

            editNameDialog.InputField.onValueChanged.AddListener(delegate(string result)
            {
                editNameDialog.ConfirmButton.interactable = ClientAccountData.isPlayerNameValid(result);
            });

            editNameDialog.onDialogConfirmed.AddListener((sdc) => 
            {
                bool cancelled = editNameDialog.InputField.wasCanceled;

                // Cancelling, an unchanged name, or an invalid name just resets the field to the
                // current name and sends nothing.
                if (cancelled || editNameDialog.InputField.text == ClientAccountData.LocalPlayer.AccountName || !ClientAccountData.isPlayerNameValid(editNameDialog.InputField.text))
                {
                    editNameDialog.InputField.text = ClientAccountData.LocalPlayer.AccountName;
                    return;
                }

                // The second dialog asks the player to confirm the new name before the request is
                // sent.
                string yesNoMessage = GameDataManager.getLocalizedString("account_user_id_rename_confirm_message", editNameDialog.InputField.text);
                BasicDialogPresenter.PresentDefaultBasicDialog("account_user_id_rename_confirm_title", yesNoMessage, (basicDialog) => 
                {
                    basicDialog.onDialogConfirmed.AddListener((csdc) =>
                    {
                        ClientAccountData.LocalPlayer.RequestToUpdatePlayerName(editNameDialog.InputField.text, delegate(bool playerUpdateNameSuccess, string failMsgStr)
                        {
                            if (playerUpdateNameSuccess)
                            {
                                // The edit dialog is popped only if it is still on top, so another
                                // dialog is never popped by mistake.
                                if (ScreenDirector.Director.currentDialog == editNameDialog)
                                    ScreenDirector.Director.PopDialog();

                                // BlockProgress stays true until the offers request calls back,
                                // whatever its success flag.
                                ClientAccountData.LocalPlayer.storeManager.RequestOffers(delegate(bool requestOffersSuccess)
                                {
                                    QuestConvoDialogController.BlockProgress = false;
                                });
                            }
                            else
                            {
                                // "nameUnavailable" gets its own message; any other failure reuses
                                // the failure title key as the message text.
                                string failureMessage = (failMsgStr == "nameUnavailable") ? "account_user_id_rename_failed_name_unavailable_message" : "account_user_id_rename_failed_title";
                                BasicDialogPresenter.PresentDefaultBasicDialog("account_user_id_rename_failed_title", failureMessage, (failDialog) => 
                                {
                                    // Only for an empty failure reason while a tutorial script
                                    // runs do both buttons close the edit dialog and release
                                    // BlockProgress; otherwise the edit dialog stays open and
                                    // progress stays blocked.
                                    if (failMsgStr.IsNullOrEmpty() && TutorialManager.Instance.ScriptIsActive())
                                    {
                                        failDialog.onDialogCancelled.AddListener((fsdc) => 
                                        {
                                            if (ScreenDirector.Director.currentDialog == editNameDialog)
                                                ScreenDirector.Director.PopDialog();

                                            QuestConvoDialogController.BlockProgress = false;
                                        });

                                        failDialog.onDialogConfirmed.AddListener((fsdc) => 
                                        {
                                            if (ScreenDirector.Director.currentDialog == editNameDialog)
                                                ScreenDirector.Director.PopDialog();

                                            QuestConvoDialogController.BlockProgress = false;
                                        });
                                    }
                                });
                            }
                        });
                    });
                },
                true, GetPlayerNameEditText("account_user_id_rename_confirm_confirm_button", "account_user_id_rename_confirm_confirm_button_with_price"), "default_dialog_cancel_button_title", true, false);
            });

            // Cancelling the edit dialog always releases the quest block.
            editNameDialog.onDialogCancelled.AddListener((sdc) => 
            {
                QuestConvoDialogController.BlockProgress = false;
            });
        }, 
        true, "account_user_id_rename_confirm_confirm_button", "default_dialog_cancel_button_title", true, true);
    }

    /// <summary>
    /// Prefers the limited rename offer while the store says it can still be redeemed, otherwise
    /// the standard one.
    /// </summary>
    public string GetRenameOfferID()
    {
        var offerManager = ClientAccountData.LocalPlayer.storeManager;
        if (offerManager.CanRedeemLimitedOffer("account_change_name_limited"))
        {
            return "account_change_name_limited";
        }

        return "account_change_name";
    }

    /// <summary>
    /// Returns null unless the offer, its price and a non-empty currency icon string all exist;
    /// otherwise it fills the chosen key with the localized icon and the amount.
    /// </summary>
    public string GetPlayerNameEditText(string renameStringID, string renameWithPriceStringID)
    {
        String renameString = null;

        var offerId = GetRenameOfferID();
        RxStore_OfferItem renameOffer = ClientAccountData.LocalPlayer.storeManager.GetStoreOfferForOfferID(offerId);

        if (renameOffer.NonNull())
        {
            if (renameOffer.price.NonNull())
            {
                // Only the first currency pair of the price is read.
                string keyCurrency = renameOffer.price.currencyPairs[0].currencyKey;
                string currencyIconString = GameDataManager.currencyData[keyCurrency].GetStringWithDefault("iconString");
                if (!currencyIconString.IsNullOrEmpty())
                {
                    long renamePrice = renameOffer.price.currencyPairs[0].currencyAmount;
                    // A price of 50 selects renameWithPriceStringID and shows the icon with 50,
                    // while a price of 0 or less selects renameStringID.
                    String stringId = (renamePrice > 0) ? renameWithPriceStringID : renameStringID;

                    renameString = GameDataManager.getLocalizedString(stringId, GameDataManager.getLocalizedString(currencyIconString), renamePrice);
                }
            }
            else
            {
                RxLog.Warning("Player Name - Rename offer's price is null");
            }
        }
        else
        {
            RxLog.Warning("Player Name - Rename offer is null");
        }

        return renameString;
    }
}
