/*
 * Drives one row of the guild member management list. It shows a member's summary, guild grade,
 * guild XP and time since their last session start, and turns the row's controls into events. The
 * grade tabs, the delete button and the undo button do not call the server themselves. They fire
 * ViewGuildMembers_ChangeMemberGrade and ViewGuildMembers_RemoveMember through EventManager for
 * the list controller to collect. SetPlayerInfo has to run before the buttons are used, because
 * the handlers read the stored _summary. Choosing owner goes through a confirmation dialog, and
 * OnDesiredOwnerSelected lets the list make other rows drop an owner choice.
 */
using UnityEngine;
using UnityEngine.UI;
using Messages.account;
using Messages.guild;
using TMPro;
using System;
using Assets.Scripts.Game.Shared;
using Assets.Scripts.Game.MissionLaunch;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;

public class GuildMembersManageContentCell : ScrollViewContentCell
{
    public PlayerInfoPanel playerInfoPanel;
    public TextMeshProUGUI gradeText;
    public TextMeshProUGUI guildXPText;
    public Button deleteButton;
    public Button undoButton;
    public TabButtonGroup membershipPanel;
    public TabButton ownerButton;

    public TextMeshProUGUI lastSessionStartTimeAgoText;

    /// <summary>
    /// SetPlayerInfo sets this to the loaded grade for non-owner rows. OnDeleteClicked sets it to
    /// "1" when the row is marked for deletion, and undo sets it to empty. Nothing in this class
    /// reads it back.
    /// </summary>
    public string tempData = string.Empty;

    /// <summary>
    /// _playerGrade is the grade the row was loaded with. _confirmedGradeData is the grade last
    /// announced with a change event. SetPlayerInfo starts both at the same value.
    /// </summary>
    private string _playerGrade = string.Empty;
    private string _confirmedGradeData;

    private RxAccount_PlayerSummary _summary;

    protected override void Awake()
    {
        base.Awake();
        gradeText.text = string.Empty;

        deleteButton.onClick.AddListener(OnDeleteClicked);
        undoButton.onClick.AddListener(OnUndoClicked);

        membershipPanel.onSelected.AddListener(OnGradeButtonSelected);

        // The owner tab is shown only when the local player is the guild owner, so only the owner
        // can hand over ownership from this list.
        ownerButton.NullSafeSetActive(ClientAccountData.LocalPlayer.guildGrade == RxGuild_Grade.owner.convertToString());
    }

    // Use this for initialization
    void Start ()
    {
    }

    public void SetPlayerInfo(RxAccount_PlayerSummary summary, DateTime lastSessionStartDate, string grade, int guildXP)
    {
        _summary = summary;

        playerInfoPanel.setPlayer(summary, true);
        gradeText.text = GameDataManager.getLocalizedString(GameDataManager.GuildMemberGradeStringIDByGrade(grade));
        _playerGrade = grade;
        // The confirmed grade is set before setSelectedByData so that a selection equal to the
        // loaded grade is ignored by OnGradeButtonSelected instead of firing a change.
        _confirmedGradeData = grade;

        guildXPText.text = GameDataManager.getLocalizedString("guild_members_manage_guild_xp", guildXP);

        // An owner row hides its grade tabs and delete button, so the owner cannot be regraded or
        // removed from this row.
        if (_playerGrade == RxGuild_Grade.owner.convertToString())
        {
            membershipPanel.NullSafeSetActive(false);
            deleteButton.NullSafeSetActive(false);
        }
        else
        {
            membershipPanel.NullSafeSetActive(true);
            tempData = _playerGrade;
            membershipPanel.setSelectedByData(_playerGrade);
            deleteButton.NullSafeSetActive(true);
        }

        if (lastSessionStartTimeAgoText.NonNull())
        {
            // Example: a start time three hours before ClientTime.CurrentTime() gives a three hour
            // TimeSpan, which TimeTools.GetPrettyStringForTime formats for the label.
            TimeSpan timeSinceLastSessionStart = ClientTime.CurrentTime() - lastSessionStartDate;
            lastSessionStartTimeAgoText.text = GameDataManager.getLocalizedString("guild_members_manage_last_session_start_time_ago",
                TimeTools.GetPrettyStringForTime(timeSinceLastSessionStart));
        }

        // The owner tab is checked again on each SetPlayerInfo, so it follows the local player's
        // grade at the time the row is filled.
        ownerButton.NullSafeSetActive(ClientAccountData.LocalPlayer.guildGrade == RxGuild_Grade.owner.convertToString());
    }

    // -----------------------------------------------------------------------------------
    // OnDeleteClicked
    // -----------------------------------------------------------------------------------
    private void OnDeleteClicked()
    {
        // A row whose selected tab is owner cannot also be deleted. The user gets an error dialog
        // and no event is fired.
        if (membershipPanel.CurrentlySelectedTabButton == ownerButton)
        {
            string message = GameDataManager.getLocalizedString("guild_members_manage_delete_owner_error_message", _summary.accountName);
            BasicDialogPresenter.PresentDefaultBasicDialog("guild_members_manage_delete_owner_error_title", message, null, false);
            return;
        }

        // The row switches to its pending-removal state: undo replaces delete, and the list
        // controller adds the player to its removal set.
        tempData = "1";

        undoButton.NullSafeSetActive(true);
        deleteButton.NullSafeSetActive(false);

        EventManager.fire(new ViewGuildMembers_RemoveMember(_summary.playerID, true));
    }

    // -----------------------------------------------------------------------------------
    // OnUndoClicked
    // -----------------------------------------------------------------------------------
    private void OnUndoClicked()
    {
        // Reverses OnDeleteClicked by firing remove=false. The controller only drops IDs it holds,
        // so this has no effect for a player who was not marked.
        tempData = string.Empty;

        undoButton.NullSafeSetActive(false);
        deleteButton.NullSafeSetActive(true);

        EventManager.fire(new ViewGuildMembers_RemoveMember(_summary.playerID, false));
    }

    // -----------------------------------------------------------------------------------
    // OnGradeButtonSelected
    // -----------------------------------------------------------------------------------
    private void OnGradeButtonSelected(ITabButton button)
    {
        var tabButton = button as TabButton;

        // desiredGrade is the tab's data string. Reselecting the grade already confirmed returns
        // here without firing, which also keeps the cancel path's reselect from sending a change.
        var desiredGrade = tabButton.tabData;
        if (desiredGrade == _confirmedGradeData)
        {
            return;
        }
        
        // Choosing owner waits for confirmation. On confirm, the grade is recorded and announced,
        // and any pending deletion of this row is cancelled through OnUndoClicked. Both undo and
        // delete are then hidden, so the future owner's row cannot be queued for removal.
        if (desiredGrade == "owner")
        {
            string message = GameDataManager.getLocalizedString("guild_members_manage_change_owner_message", _summary.accountName);
            BasicDialogPresenter.PresentDefaultBasicDialog("guild_members_manage_change_owner_title", 
                message, dialog => {
                    dialog.onDialogConfirmed.AddListener(sdc => {
                        _confirmedGradeData = tabButton.tabData;
                        EventManager.fire(new ViewGuildMembers_ChangeMemberGrade(_summary.playerID, desiredGrade));
                        OnUndoClicked();
                        undoButton.NullSafeSetActive(false);
                        deleteButton.NullSafeSetActive(false);
                    });

                    dialog.onDialogCancelled.AddListener(sdc =>
                    {
                        RxLog.Log("cancel change owner");
                        // On cancel, the tabs go back to the last confirmed grade, or to the
                        // loaded grade when none is set, so the row shows what the list has
                        // recorded.
                        string grade = _confirmedGradeData ?? _playerGrade;
                        membershipPanel.setSelectedByData(grade);
                    });
                }, true);
        }
        else
        {
            // Leaving a confirmed owner choice brings back the delete button that the owner
            // confirmation hid.
            if (_confirmedGradeData == "owner")
            {
                undoButton.NullSafeSetActive(false);
                deleteButton.NullSafeSetActive(true);
            }
            _confirmedGradeData = tabButton.tabData;
            EventManager.fire(new ViewGuildMembers_ChangeMemberGrade(_summary.playerID, desiredGrade));
        }
    }

    // -----------------------------------------------------------------------------------
    // OnDesiredOwnerSelected
    // -----------------------------------------------------------------------------------
    public void OnDesiredOwnerSelected(string playerID)
    {
        // Example: rows A and B, where A had owner confirmed, and then B is chosen as owner. A
        // receives B's playerID, and its tabs return to A's loaded grade, so only one row keeps
        // owner selected.
        if (_confirmedGradeData == "owner"
            && _summary.playerID != playerID)
        {
            membershipPanel.setSelectedByData(_playerGrade);
        }
    }
}
