/*
 * Shows one incoming friend invitation as a scroll list row: a player summary, the time since that
 * player's last session, and Visit, Accept and Decline buttons. SetData stores the summary and
 * fills the display. The click handlers later read the player id and account name from that stored
 * summary. Accept and Decline each send one request through CommsManager and answer with a dialog:
 * success, server failure, or connection error. Visit opens that player's barracks.
 */
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;
using Assets.Scripts.Game.Barracks;
using Assets.Scripts.Game.MissionLaunch;
using Engine.Network;
using Messages.friends;
using TMPro;
using UnityEngine.UI;


// FriendRequestContentCell.
//   Wraps PlayerInfoPanel to display summary information for a single player.
//   Displays invitation request resolution buttons.
public class FriendRequestContentCell : ScrollViewContentCell
{
    public PlayerInfoPanel playerInfo;
    public Button visitButton;
    public Button acceptInvitationButton;
    public Button declineInvitationButton;
    public TextMeshProUGUI lastLoginTimeAgo;

    /// <summary>
    /// Summary from the latest SetData call. Every click handler reads the player's id and account
    /// name from it, so SetData has to run before any button is clicked.
    /// </summary>
    private Messages.account.RxAccount_PlayerSummary _playerSummary;

    /// <summary>
    /// Listeners are attached only to buttons assigned on the prefab. An unassigned button is
    /// skipped instead of throwing.
    /// </summary>
    protected override void Awake()
    {
        if (visitButton.NonNull())
        {
            visitButton.onClick.AddListener(OnVisitButtonClicked);
        }

        if (acceptInvitationButton.NonNull())
        {
            acceptInvitationButton.onClick.AddListener(OnAcceptInvitationButtonClicked);
        }

        if (declineInvitationButton.NonNull())
        {
            declineInvitationButton.onClick.AddListener(OnDeclineInvitationButtonClicked);
        }
    }

    public void SetData(Messages.account.RxAccount_PlayerSummary summary)
    {
        RxLog.Log("FriendAddContentCell.SetData " + summary.ToString(), RxLog.ReportingMethod.LocalOnly, true);

        _playerSummary = summary;

        if (playerInfo.NonNull())
        {
            playerInfo.setPlayer(summary, true);
        }
        if (lastLoginTimeAgo.NonNull())
        {
            // Elapsed time since the player's last session began. For example, a start 90 minutes
            // before the client clock gives a 90-minute span, which is formatted into the
            // localized line. A zero or negative span, as when the start date is ahead of the
            // client clock, blanks the text instead.
            var delta = ClientTime.CurrentTime() - _playerSummary.lastSessionStartDate;
            if (delta.TotalSeconds > 0)
            {
                lastLoginTimeAgo.text = GameDataManager.getLocalizedString("panel_friends_last_session_start_time_ago", TimeTools.GetPrettyStringForTime(delta));
            }
            else
            {
                lastLoginTimeAgo.text = string.Empty;
            }
        }
    }

    public void OnVisitButtonClicked()
    {
        RxLog.Log("FriendRequestContentCell.OnVisitButtonClicked", RxLog.ReportingMethod.LocalOnly, true);

        // Opens the barracks of the shown player, keyed by a gukey built from the summary's player
        // id.
        BarrackManager.Instance.ShowBarracks(new RxGukey(_playerSummary.playerID));
    }

    public void OnAcceptInvitationButtonClicked()
    {
        RxLog.Log("FriendRequestContentCell.OnAcceptInvitationButtonClicked", RxLog.ReportingMethod.LocalOnly, true);

        RxFriends_AcceptInvitationRequest request = new RxFriends_AcceptInvitationRequest();
        request.friendAccountGukey = new RxGukey(_playerSummary.playerID);
        // The callback's first flag is the transport outcome, and a false value is handled as a
        // timeout. response.success is the server's verdict on the accept itself.
        CommsManager.Instance.RequestServerResponse<RxFriends_AcceptInvitationResponse>(request, (success, response) =>
        {
            if (success)
            {
                if (response.success)
                {
                    RxLog.Log("invite accept success", RxLog.ReportingMethod.LocalOnly, true);

                    string localizedMessage = GameDataManager.getLocalizedString("panel_friends_invite_accept_success_message", _playerSummary.accountName);
                    BasicDialogPresenter.PresentDefaultBasicDialog("panel_friends_invite_accept_success_title", localizedMessage);
                }
                else
                {
                    RxLog.Log("invite accept failure " + response.errorCode, RxLog.ReportingMethod.LocalOnly, true);

                    string localizedMessage = null;
                    // An isFull error is told apart by errorAccountID. Matching the other player's
                    // id means their friend list is full; matching the local player's gukey string
                    // means the local list is full.
                    if (response.errorCode == "isFull")
                    {
                        if (response.errorAccountID == _playerSummary.playerID)
                        {
                            localizedMessage = GameDataManager.getLocalizedString("panel_friends_invite_accept_failure_friend_full_message", _playerSummary.accountName);
                        }
                        else if (response.errorAccountID == ClientAccountData.LocalPlayer.RumplayerGukey.ToString())
                        {
                            localizedMessage = GameDataManager.getLocalizedString("panel_friends_invite_accept_failure_full_message", _playerSummary.accountName);
                        }
                        else
                        {
                            // An id matching neither side is reported remotely with both ids for
                            // diagnosis, and localizedMessage stays unset for the dialog that
                            // follows.
                            var log_keyValues = new System.Collections.Generic.Dictionary<string, string>();
                            log_keyValues["accountID"] = response.errorAccountID;
                            log_keyValues["friendAccountID"] = _playerSummary.playerID;
                            RxLog.Error("invalid player id is neither local nor friend account id", RxLog.ReportingMethod.LocalAndRemote, log_keyValues);
                        }
                    }
                    else
                    {
                        // Every error code other than isFull gets the generic failure text.
                        localizedMessage = GameDataManager.getLocalizedString("panel_friends_invite_accept_failure_message", _playerSummary.accountName);
                    }

                    BasicDialogPresenter.PresentDefaultBasicDialog("panel_friends_invite_accept_failure_title", localizedMessage);
                }
            }
            else
            {
                RxLog.Log("invite accept timeout", RxLog.ReportingMethod.LocalOnly, true);
                BasicDialogPresenter.PresentBasicConnectionErrorDialog(null, true);
            }
        });
    }

    public void OnDeclineInvitationButtonClicked()
    {
        RxLog.Log("FriendRequestContentCell.OnDeclineInvitationButtonClicked", RxLog.ReportingMethod.LocalOnly, true);

        RxFriends_DeclineInvitationRequest request = new RxFriends_DeclineInvitationRequest();
        request.friendAccountGukey = new RxGukey(_playerSummary.playerID);
        // Same flow as accepting, but without error-code handling: any server failure shows one
        // generic failure dialog.
        CommsManager.Instance.RequestServerResponse<RxFriends_DeclineInvitationResponse>(request, (success, response) =>
        {
            if (success)
            {
                if (response.success)
                {
                    RxLog.Log("invite decline success", RxLog.ReportingMethod.LocalOnly, true);

                    string localizedMessage = GameDataManager.getLocalizedString("panel_friends_invite_decline_success_message", _playerSummary.accountName);
                    BasicDialogPresenter.PresentDefaultBasicDialog("panel_friends_invite_decline_success_title", localizedMessage);
                }
                else
                {
                    RxLog.Log("invite decline failure", RxLog.ReportingMethod.LocalOnly, true);

                    string localizedMessage = GameDataManager.getLocalizedString("panel_friends_invite_decline_failure_message", _playerSummary.accountName);
                    BasicDialogPresenter.PresentDefaultBasicDialog("panel_friends_invite_decline_failure_title", localizedMessage);
                }
            }
            else
            {
                RxLog.Log("invite decline timeout", RxLog.ReportingMethod.LocalOnly, true);
                BasicDialogPresenter.PresentBasicConnectionErrorDialog(null, true);
            }
        });
    }
}
