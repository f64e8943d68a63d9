/*
 * Shows the local player's guild name, member count and member lists, with a manage view for
 * owners and officers. BeginScreen wires the manage list's save and cancel callbacks, subscribes
 * to guild events and starts a reload, and EndScreen removes those subscriptions. A reload is a
 * two-step handshake: OnRefreshMembersButtonClicked sets _requestedRefresh and disables the
 * refresh button, then the next PlayerGuildInformationChanged event clears the flag, runs
 * Refresh(true) and enables the button again. Refresh sets visibility by guild grade, fills the
 * header and always returns to the plain members list.
 */
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;
using Assets.Scripts.Game.Shared;
using Messages.guild;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ViewGuildMembersScreenController : ScreenController
{
    #region required objects for this screen controller
    [RequiredForScreen]
    public TabButtonGroup tabButtonGroup;

    [RequiredForScreen]
    public GuildMembersScrollViewController membersScrollViewController;

    [RequiredForScreen]
    public GuildRequestsScrollViewController requestsScrollViewController;

    [RequiredForScreen]
    public GuildMembersManageScrollViewController membersManageScrollViewController;

    [RequiredForScreen]
    public Button manageButton;

    [RequiredForScreen]
    public Button refreshButton;

    [RequiredForScreen]
    public TMPro.TextMeshProUGUI guildName;

    [RequiredForScreen]
    public TMPro.TextMeshProUGUI guildNumMembers;

    #endregion

    /// <summary>
    /// Set only while a reload started here is pending; guild change events that arrive while it is
    /// false are ignored.
    /// </summary>
    public bool _requestedRefresh = false;

    public ViewGuildMembersScreenController() : base() { }

    #region ScreenController Overrides

    public override void BeginScreen()
    {
        base.BeginScreen();

        membersManageScrollViewController.SetOnSaveCallback(OnMembersManageSave);
        membersManageScrollViewController.SetOnCancelCallback(OnMembersManageCancel);

        EventManager.addListener<RemoveGuildRequestsEvent>(OnRemoveGuildRequestsEvent);
        EventManager.addListener<PlayerGuildInformationChanged>(OnPlayerGuildDataChanged);

        membersScrollViewController.SetOwner(this);
        requestsScrollViewController.SetOwner(this);

        OnRefreshMembersButtonClicked();
    }

    private void OnRemoveGuildRequestsEvent(RemoveGuildRequestsEvent msg)
    {
        membersScrollViewController.Refresh();
    }

    public override void EndScreen()
    {
        base.EndScreen();
        EventManager.removeListener<PlayerGuildInformationChanged>(OnPlayerGuildDataChanged);
        EventManager.removeListener<RemoveGuildRequestsEvent>(OnRemoveGuildRequestsEvent);
    }

    private void OnPlayerGuildDataChanged(PlayerGuildInformationChanged eventObj)
    {
        if(!_requestedRefresh)
        {
            return;
        }

        _requestedRefresh = false;
        Refresh(true);

        refreshButton.interactable = true;
    }

    #endregion

    #region data
    public void Refresh(bool refreshChildren)
    {
        // Only the owner and officer grades get the manage button and tab group, and grades are
        // compared as the strings produced by convertToString.
        if(ClientAccountData.LocalPlayer.guildGrade == RxGuild_Grade.owner.convertToString() ||
           ClientAccountData.LocalPlayer.guildGrade == RxGuild_Grade.officer.convertToString())
        {
            manageButton.NullSafeSetActive(true);
            tabButtonGroup.NullSafeSetActive(true);
        }
        else
        {
            manageButton.NullSafeSetActive(false);

            // For other grades each tab button is hidden one by one, and the group object itself
            // is left as it is.
            foreach(TabButton button in tabButtonGroup.tabButtonList)
            {
                button.NullSafeSetActive(false);
            }
        }

        // Header text is updated only when guild data is present; without it the previous name and
        // count stay on screen.
        if (ClientAccountData.LocalPlayer.guildData != null)
        {
            guildName.text = ClientAccountData.LocalPlayer.guildData.name;
            guildNumMembers.text = GameDataManager.getLocalizedString("guild_members_num_members", ClientAccountData.LocalPlayer.guildData.members.Count, ClientAccountData.LocalPlayer.guildData.maxMembers);
        }

        // Passing false, as the cancel path does, only resets visibility and does not reload the
        // three lists.
        if(refreshChildren)
        {
            membersScrollViewController.Refresh();
            requestsScrollViewController.Refresh();
            membersManageScrollViewController.Refresh();
        }

        // Every call ends on the plain members list, which also closes the manage view after a
        // save or cancel.
        membersScrollViewController.NullSafeSetActive(true);
        membersManageScrollViewController.NullSafeSetActive(false);

    }

    public void OnManageButtonClicked()
    {
        RxLog.Log("ViewGuildMembersScreenController.OnManageButtonClicked");
        manageButton.NullSafeSetActive(false);
        membersManageScrollViewController.NullSafeSetActive(true);
        membersScrollViewController.NullSafeSetActive(false);
        requestsScrollViewController.NullSafeSetActive(false);
    }

    /// <summary>
    /// Removed IDs are dropped from the members list before Refresh(true) reloads all three lists.
    /// </summary>
    private void OnMembersManageSave(List<string> playerIDsRemoved)
    {
        RxLog.Log("ViewGuildMembersScreenController.OnMembersManageSave");
        membersScrollViewController.RemoveMembers(playerIDsRemoved);
        Refresh(true);
    }

    private void OnMembersManageCancel()
    {
        RxLog.Log("ViewGuildMembersScreenController.OnMembersManageCancel");
        Refresh(false);
    }

    #endregion

    #region controls

    public void OnRefreshMembersButtonClicked()
    {
        _requestedRefresh = true;
        // No callback is passed; the screen waits for the PlayerGuildInformationChanged event
        // instead, and the refresh button stays disabled until that event arrives.
        ClientAccountData.LocalPlayer.reloadGuildInformation(null);

        refreshButton.interactable = false;
    }

    public void SetRefreshButtonVisibility(bool visible)
    {
        // Checks for null directly rather than through NullSafeSetActive, and toggles the button's
        // whole GameObject.
        if(refreshButton != null)
        {
            refreshButton.gameObject.SetActive(visible);
        }
    }

    public void SetManageButtonVisibility(bool visible)
    {
        manageButton.NullSafeSetActive(visible);
    }
    #endregion
}
