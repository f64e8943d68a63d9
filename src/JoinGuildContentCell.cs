/*
 * Shows one guild in a join list and sends a join request when its button is pressed. The cell is
 * filled either directly from guild data through SetGuild, or by ID through SetGuildID. SetGuildID
 * disables the button, fetches the guild from the server and then calls SetGuild. The button
 * handler reads _guildIsOpen and _guildID at click time. A closed guild gets a join request with
 * dialogs for success, server refusal or timeout. An open guild gets an auto-join that, on
 * success, reloads guild information and closes the top dialog. ShowMembers opens a preview dialog
 * using the members stored by SetGuild.
 */
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;
using TMPro;
using UnityEngine.Events;
using UnityEngine.UI;

public class JoinGuildContentCell : ScrollViewContentCell
{
    public TextMeshProUGUI guildName;
    public Button joinButton;
    public TextMeshProUGUI joinButtonLabel;
    public TextMeshProUGUI guildLevelText;
    public Image bannerImage;
    public TextMeshProUGUI guildMotto;
    public TextMeshProUGUI guildNumMembers;
    public TextMeshProUGUI openStatusText;

    private string _guildID;
    /// <summary>
    /// True until SetGuild replaces it with the guild's open flag.
    /// </summary>
    private bool _guildIsOpen = true;

    /// <summary>
    /// Empty until SetGuild replaces it with the guild's member list.
    /// </summary>
    private System.Collections.Generic.List<Messages.guild.RxGuildMembership> _guildMembers = new System.Collections.Generic.List<Messages.guild.RxGuildMembership>();

    protected override void Awake()
    {
        base.Awake();

        
        // Placeholder text shown until SetGuild supplies the real name.
        this.guildName.text = "Loading...";
        this.openStatusText.text = string.Empty;


        this.joinButton.onClick.AddListener(delegate ()
        {
            // A closed guild goes through the join request with result dialogs; an open guild
            // takes the auto-join branch below.
            if (!this._guildIsOpen)
            {
                CommsManager.Instance.RequestServerResponse<Messages.guild.RxGuild_JoinGuildResponse>(
                new Messages.guild.RxGuild_JoinGuildRequest { guildID = this._guildID },
                new CommsManagerNetMessageResponse<Messages.guild.RxGuild_JoinGuildResponse>(
                (bool success, Messages.guild.RxGuild_JoinGuildResponse joinGuildResponse) =>
                {
                    // success is the transport result and joinGuildResponse.success is the
                    // server's answer. The success dialog needs both.
                    if (success)
                    {
                        if (joinGuildResponse.success)
                        {
                            RxLog.Log("guild join request success");
                            BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString("guild_join_request_success_title"),
                               GameDataManager.getLocalizedString("guild_join_request_success_message"), null, false,
                               GameDataManager.getLocalizedString("guild_join_request_success_confirm_button"),
                               "default_dialog_cancel_button_title", true, false, false);
                        }
                        else
                        {
                            RxLog.Log("guild join request failed");

                            string additionalErrorString = GameDataManager.getLocalizedString("guild_join_request_failure_message");

                            // A non-empty fail reason is appended to the key to pick a
                            // reason-specific message. For example, reason "full" looks up
                            // guild_join_request_failure_message_full.
                            if (!joinGuildResponse.failReasonStr.IsNullOrEmpty())
                            {
                                additionalErrorString = GameDataManager.getLocalizedString("guild_join_request_failure_message_" + joinGuildResponse.failReasonStr);
                            }

                            BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString("guild_join_request_failure_title"),
                                 additionalErrorString, null, false,
                                 GameDataManager.getLocalizedString("guild_join_request_failure_confirm_button"),
                                 "default_dialog_cancel_button_title", true, false, false);
                        }
                    }
                    else
                    {
                        RxLog.Log("guild join request failed timeout");

                        BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString("guild_join_request_failure_timeout_title"),
                                 GameDataManager.getLocalizedString("guild_join_request_failure_timeout_message"), null, false,
                                 GameDataManager.getLocalizedString("guild_join_request_failure_timeout_confirm_button"),
                                 "default_dialog_cancel_button_title", true, false, false);
                    }

                }), true);
            }

            else
            {
                CommsManager.Instance.RequestServerResponse<Messages.guild.RxGuild_AutoJoinGuildResponse>(
                new Messages.guild.RxGuild_AutoJoinGuildRequest { guildID = this._guildID },
                new CommsManagerNetMessageResponse<Messages.guild.RxGuild_AutoJoinGuildResponse>(
                (bool success, Messages.guild.RxGuild_AutoJoinGuildResponse joinGuildResponse) =>
                {
                    // If either check fails here, no dialog appears and nothing is logged.
                    if(success)
                    {
                        if(joinGuildResponse.success)
                        {
                            // Guild information is reloaded before the dialog is popped.
                            ClientAccountData.LocalPlayer.reloadGuildInformation(null);
                            ScreenDirector.Director.PopDialog();
                        }
                    }
                }), true);
            }
        });
    }

    public void SetGuild( Messages.guild.RxGuild guild)
    {
        // The ID is stored as a string, the same form SetGuildID receives and the join requests
        // send.
        this._guildID = guild.guildID.ToString();
        this._guildIsOpen = guild.open;

        if (this._guildIsOpen)
        {
            this.openStatusText.text = GameDataManager.getLocalizedString("guild_search_guild_open");
            this.joinButtonLabel.text = GameDataManager.getLocalizedString("guild_search_guild_open_label");
        }
        else
        {
            this.openStatusText.text = GameDataManager.getLocalizedString("guild_search_guild_closed");
            this.joinButtonLabel.text = GameDataManager.getLocalizedString("guild_search_guild_closed_label");
        }

        this.guildName.text = guild.name;
        // Re-enables the button that SetGuildID disables while loading.
        this.joinButton.enabled = true;
        this.bannerImage.SafeSetSpriteAsync("guild-icons", GameDataManager.emblemIDToPath(guild.emblemID, true));
        // The displayed level is derived from the guild's XP, not sent directly.
        this.guildLevelText.text = GameDataManager.getLocalizedString("guild_join_level", GameDataManager.GuildLevelForXP(guild.xp));
        this.guildMotto.text = guild.motto;
        this.guildNumMembers.text = GameDataManager.getLocalizedString("guild_join_num_members", guild.memberCount, guild.maxMembers);

        this._guildMembers = guild.members;
    }

    public void SetGuildID( string guildID )
    {
        // The cell shows a loading state with the button disabled until the info request returns.
        // On any failure it stays in that state and only a log line is written.
        this._guildID = guildID;
        this.guildName.text = "Loading...";
        this.joinButton.enabled = false;
        
        var  guildRequest = new Messages.guild.RxGuild_GetGuildInfoRequest
        {
            guildGukeys = { guildID }
        };

        CommsManager.Instance.RequestServerResponse<Messages.guild.RxGuild_GetGuildInfoResponse>(
            guildRequest, new CommsManagerNetMessageResponse<Messages.guild.RxGuild_GetGuildInfoResponse>(
                delegate (bool success, Messages.guild.RxGuild_GetGuildInfoResponse getGuildInfoResponse)
                {
                    if(success)
                    {
                        if (getGuildInfoResponse.success)
                        {
                            // Only the first returned guild is used; an empty list is just logged.
                            if(getGuildInfoResponse.guilds.Count > 0)
                            {
                                SetGuild(getGuildInfoResponse.guilds[0]);
                            }
                            else
                            {
                                RxLog.Log("guild info request no guilds");
                            }
                        }
                        else
                        {
                            RxLog.Log("guild info request failed");
                        }
                    }
                    else
                    {
                        RxLog.Log("guild info request failed timeout");
                    }

                }), false);
    }

    public void ShowMembers()
    {
        
        // Uses the displayed name, so opening the preview before data arrives passes "Loading..."
        // and an empty member list.
        ScreenDirector.Director.PushDialogWithKey("GuildMembersPreview", delegate (ScreenDialogController sdc)
        {
            // The direct cast requires the dialog registered under this key to be a
            // GuildMembersPreviewDialogController; otherwise it throws.
            GuildMembersPreviewDialogController membersController = (GuildMembersPreviewDialogController)sdc;
            membersController.SetMembers(guildName.text, _guildMembers);
        });
    }
}
