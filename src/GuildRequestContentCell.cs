/*
 * A scroll-list row for one pending guild join request, with accept and reject buttons. Awake
 * wires both buttons once. Each click opens a confirm dialog; confirming locks that dialog and
 * sends RxGuild_ManageGuildRequestsRequest for the row's player, with accept set to true or false.
 * A successful response removes the request locally and fires RemoveGuildRequestsEvent, and a
 * refusal or timeout opens a dialog of its own. SetPlayerInfo supplies the player the handlers act
 * on, and SetButtonsInteractable lets the list enable or disable both buttons.
 */
using System.Collections.Generic;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;
using Assets.Scripts.Game.MissionLaunch;
using Messages.account;
using Messages.guild;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One pending join request row with accept and reject buttons, each asking for confirmation before
/// it sends the request.
/// </summary>
public class GuildRequestContentCell : ScrollViewContentCell {

    public PlayerInfoPanel playerInfoPanel;
    public Button acceptButton, rejectButton;

    /// <summary>
    /// Set by SetPlayerInfo; the button handlers read it when clicked, so a recycled cell acts on
    /// whichever player it shows at that moment.
    /// </summary>
    private RxAccount_PlayerSummary _summary;

    /// <summary>
    /// Listeners are attached here rather than in SetPlayerInfo, so showing another player in the
    /// same cell does not stack extra handlers on the buttons.
    /// </summary>
    protected override void Awake() {
        base.Awake();

        // The confirm message is built from _summary.accountName at click time, so it names
        // whoever the cell shows when pressed.
        acceptButton.onClick.AddListener(() => {
            BasicDialogPresenter.PresentDefaultBasicDialog(
                GameDataManager.getLocalizedString("guild_join_request_accept_confirm_title"),
                GameDataManager.getLocalizedString("guild_join_request_accept_confirm_message",
                    _summary.accountName), (basicDialog) => {
                        // The confirm handler is attached inside the callback that receives the
                        // presented dialog, so it changes that dialog's buttons and message and no
                        // other.
                        basicDialog.onDialogConfirmed.AddListener((dialog) => {
                            // Hiding both buttons and turning off divider cancel keeps the dialog
                            // open and stops a second confirm while the server request is in
                            // flight.
                            basicDialog.CancelButton.NullSafeSetActive(false);
                            basicDialog.ConfirmButton.NullSafeSetActive(false);
                            basicDialog.CancelOnDialogDividerClick = false;

                            // This text replaces the confirm message while the request runs; none
                            // of the response branches below edit this dialog again, and failures
                            // open a separate dialog instead.
                            basicDialog.DialogMessage.text = "Processing Request...";

                            // The last two arguments, true and 10, are passed the same way for
                            // accept, reject and guild search.
                            CommsManager.Instance.RequestServerResponse(new RxGuild_ManageGuildRequestsRequest {
                                playerIDs = new List<string> { _summary.playerID },
                                accept = true
                            }, new CommsManagerNetMessageResponse<RxGuild_ManageGuildRequestsResponse>(
                                (success, manageGuildResponse) => {
                                    // Three outcomes are handled. The outer flag is whether a
                                    // response arrived at all, the inner one is the server's
                                    // verdict, and each failing case uses its own pair of
                                    // localized title and message keys.
                                    if (success) {
                                        if (manageGuildResponse.success) {
                                            RxLog.Log("success! accept request", RxLog.ReportingMethod.LocalOnly, true);

                                            // The new member is added locally with the grade
                                            // "member" so the member list shows them without
                                            // fetching the guild again.
                                            var mm = new RxGuildMembership();
                                            mm.playerID = _summary.playerID;
                                            mm.grade = "member";
                                            // guildData.guildID is converted with ToString because
                                            // the membership record holds the guild ID as a
                                            // string.
                                            mm.guildID = ClientAccountData.LocalPlayer.guildData.guildID.ToString();
                                            ClientAccountData.LocalPlayer.guildData.members.Add(mm);
                                            // The chat announcement is sent only when the name
                                            // lookup returns at least one result; it does not
                                            // check the success flag.
                                            GlobalDataCache.getPlayerData(new List<string> { mm.playerID }, (playerCacheSuccess, results) => {
                                                if (results != null && results.Count > 0) {
                                                    ClientAccountData.LocalPlayer.ChatManager.SendSpecialEventToGuildChat(ChatSpecialEvent.FactorySpecialEventForGuildMemberAccepted(results[0].accountName, mm.playerID));
                                                }
                                            }, false, false);

                                            // The local request list drops only the single ID this
                                            // cell sent, while the event carries the server's
                                            // list; GuildRequestsScrollViewController removes
                                            // every row whose ID is in that list and then
                                            // recreates its cells.
                                            ClientAccountData.LocalPlayer.RemoveGuildRequest(_summary.playerID);
                                            // Listeners get the server's playerIDsAffected, which
                                            // may differ from the single ID that was sent.
                                            EventManager.fire(new RemoveGuildRequestsEvent(manageGuildResponse.playerIDsAffected));
                                        }
                                        else {
                                            RxLog.Log("failed accept request", RxLog.ReportingMethod.LocalOnly, true);
                                            BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString("guild_join_request_accept_failure_title"),
                                                GameDataManager.getLocalizedString("guild_join_request_accept_failure_message"));
                                        }
                                    }
                                    else {
                                        // Reached when no usable response arrives within the
                                        // request's limit, so the timeout keys are used instead of
                                        // the refusal keys.
                                        RxLog.Log("failed timeout accept request", RxLog.ReportingMethod.LocalOnly, true);
                                        BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString("guild_join_request_accept_failure_timeout_title"),
                                                GameDataManager.getLocalizedString("guild_join_request_accept_failure_timeout_message"));
                                    }
                                }), true, 10);
                        });
                    }, true);
        });

        // Reject follows the same confirm, lock and send steps as accept with accept set to false.
        // On success it only removes the request; no membership entry is added and no chat event
        // is sent.
        rejectButton.onClick.AddListener(() => {
            BasicDialogPresenter.PresentDefaultBasicDialog(
                GameDataManager.getLocalizedString("guild_join_request_reject_confirm_title"),
                GameDataManager.getLocalizedString("guild_join_request_reject_confirm_message",
                    _summary.accountName), (basicDialog) => {
                        basicDialog.onDialogConfirmed.AddListener((dialog) => {
                            // Same lock as accept: with no buttons and divider cancel off, a
                            // second confirm cannot send a duplicate request while this one is
                            // pending.
                            basicDialog.CancelButton.NullSafeSetActive(false);
                            basicDialog.ConfirmButton.NullSafeSetActive(false);
                            basicDialog.CancelOnDialogDividerClick = false;

                            basicDialog.DialogMessage.text = "Processing Request...";

                            CommsManager.Instance.RequestServerResponse(new RxGuild_ManageGuildRequestsRequest() {
                                playerIDs = new List<string> { _summary.playerID },
                                accept = false
                            }, new CommsManagerNetMessageResponse<RxGuild_ManageGuildRequestsResponse>(
                                (success, manageGuildResponse) => {
                                    if (success) {
                                        if (manageGuildResponse.success) {
                                            RxLog.Log("success! reject request", RxLog.ReportingMethod.LocalOnly, true);
                                            // As with accept, the local removal uses this cell's
                                            // player ID, and list rows follow the server's
                                            // playerIDsAffected through the event.
                                            ClientAccountData.LocalPlayer.RemoveGuildRequest(_summary.playerID);
                                            EventManager.fire(new RemoveGuildRequestsEvent(manageGuildResponse.playerIDsAffected));
                                        }
                                        else {
                                            RxLog.Log("failed reject request", RxLog.ReportingMethod.LocalOnly, true);
                                            // A server refusal leaves the request in the local
                                            // list and in the rows, so the player can try again.
                                            BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString("guild_join_request_reject_failure_title"),
                                                GameDataManager.getLocalizedString("guild_join_request_reject_failure_message"));
                                        }
                                    }
                                    else {
                                        RxLog.Log("failed timeout reject request", RxLog.ReportingMethod.LocalOnly, true);
                                        // On timeout nothing local is changed; the request stays
                                        // listed until a refresh or a later success removes it.
                                        BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString("guild_join_request_reject_failure_timeout_title"),
                                                GameDataManager.getLocalizedString("guild_join_request_reject_failure_timeout_message"));
                                    }
                                }), true, 10);
                        });
                    }, true);
        });
    }

    /// <summary>
    /// Must be called before either button is clicked, otherwise the handlers dereference a null
    /// _summary.
    /// </summary>
    public void SetPlayerInfo(RxAccount_PlayerSummary summary) {
        // Kept for the button handlers, which read it only when clicked, so the latest call
        // decides which player accept or reject acts on.
        _summary = summary;
        playerInfoPanel.setPlayer(summary);
    }

    /// <summary>
    /// GuildRequestsScrollViewController passes true only when the local player's guild grade is
    /// owner or officer. A Button that is not interactable does not invoke onClick, so other
    /// members can see requests but cannot open either confirm dialog.
    /// </summary>
    public void SetButtonsInteractable(bool active) {
        acceptButton.interactable = active;
        rejectButton.interactable = active;
    }
}
