/*
 * Shows the local player's guild profile, with owner-only manage and disband actions, or a leave
 * action for everyone else. BeginScreen sets button visibility from the player's guild grade and
 * attaches click handlers. Disband and leave each open a confirmation dialog and lock it while the
 * server request runs. On success they clear the local guild data, fire
 * PlayerGuildInformationChanged, replace the root screen with Outpost and show a result dialog.
 * OnGuildInfoChanged fills the text, slider and emblem from the local guild data, once at the
 * start and again on each guild change event until EndScreen unsubscribes.
 */
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.Guilds;
using Messages.guild;
using UnityEngine.UI;

public class ViewGuildProfileScreenController : ScreenController
{
    public TMPro.TextMeshProUGUI guildNameText;
    public TMPro.TextMeshProUGUI guildLevelText;
    public Slider guildXpSlider;
    public TMPro.TextMeshProUGUI guildXpText;
    public Image emblemImage;
    public TMPro.TextMeshProUGUI guildMottoText;
    public TMPro.TextMeshProUGUI guildAnnouncementText;
    public TMPro.TextMeshProUGUI guildMembersValueText;
    public Button leaveGuildButton;
    public Button disbandGuildButton;
    public Button manageGuildButton;

    #region Overrides

    public override void BeginScreen()
    {
        base.BeginScreen();

        // Only the owner sees the manage button; its dialog is loaded by key without blocking and
        // is pushed once its controller is ready.
        manageGuildButton.NullSafeSetActive(ClientAccountData.LocalPlayer.guildGrade == RxGuild_Grade.owner.convertToString());
        manageGuildButton.onClick.AddListener(() => 
        {
            ScreenDirector.Director.LoadDialogScreen("GuildManageDialog", (controller) =>
            {
                GuildManageDialogController guildManageDialog = controller as GuildManageDialogController;
                ScreenDirector.Director.PushDialog(guildManageDialog);
            });
        });

        // Disband and leave use this same flag with opposite values, so exactly one of the two
        // buttons is shown.
        bool owner = ClientAccountData.LocalPlayer.guildGrade == RxGuild_Grade.owner.convertToString();
        disbandGuildButton.NullSafeSetActive(owner);
        disbandGuildButton.onClick.AddListener(() =>
        {
            BasicDialogPresenter.PresentDefaultBasicDialog("guild_disband_confirm_title", "guild_disband_confirm_message", (basicDialog) =>
            {
                basicDialog.onDialogConfirmed.AddListener((dialog) =>
                {
                    // Disable buttons after confirming to avoid disband spamming
                    basicDialog.CancelButton.NullSafeSetActive(false);
                    basicDialog.ConfirmButton.NullSafeSetActive(false);
                    // Tapping the divider can no longer cancel the dialog while the request is
                    // pending.
                    basicDialog.CancelOnDialogDividerClick = false;
                    basicDialog.DialogMessage.text = "Processing Request...";

                    CommsManager.Instance.RequestServerResponse<RxGuild_DisbandGuildResponse>(new RxGuild_DisbandGuildRequest(), 
                        new CommsManagerNetMessageResponse<RxGuild_DisbandGuildResponse>((requestSuccess, response) => 
                        {
                            // requestSuccess reports whether a reply came back at all, while
                            // response.success is the server's verdict on the disband, and each
                            // outcome has its own dialog keys.
                            if (requestSuccess)
                            {
                                if (response.success)
                                {
                                    // Local data is cleared before the event fires, so listeners
                                    // that read guildData see the player without a guild.
                                    ClientAccountData.LocalPlayer.removeGuildData();
                                    EventManager.fire(new PlayerGuildInformationChanged());
                                    // Navigation to Outpost happens before the result dialog is
                                    // presented.
                                    ScreenDirector.Director.ReplaceRootScreenWithKey("Outpost");
                                    BasicDialogPresenter.PresentDefaultBasicDialog("guild_disband_success_title", "guild_disband_success_message", null, false, "guild_disband_success_confirm_button", string.Empty);
                                }
                                else
                                {
                                    BasicDialogPresenter.PresentDefaultBasicDialog("guild_disband_failure_title", "guild_disband_failure_message", null, false, "guild_disband_failure_confirm_button", string.Empty);
                                }
                            }
                            else
                            {
                                // Reached when the request itself fails; the timeout dialog keys
                                // are used here rather than the failure ones.
                                BasicDialogPresenter.PresentDefaultBasicDialog("guild_disband_failure_timeout_title", "guild_disband_failure_timeout_message", null, false, "guild_disband_failure_timeout_confirm_button", string.Empty);
                            }

                        }));
                });
            }, true, "guild_disband_confirm_confirm_button", "guild_disband_confirm_cancel_button");
        });

        leaveGuildButton.NullSafeSetActive(!owner);
        leaveGuildButton.onClick.AddListener(() =>
        {
            BasicDialogPresenter.PresentDefaultBasicDialog("guild_leave_confirm_title", "guild_leave_confirm_message", (basicDialog) =>
            {
                basicDialog.onDialogConfirmed.AddListener((dialog) =>
                {
                    // Disable buttons after confirming to avoid leave spamming
                    basicDialog.CancelButton.NullSafeSetActive(false);
                    basicDialog.ConfirmButton.NullSafeSetActive(false);
                    basicDialog.CancelOnDialogDividerClick = false;
                    basicDialog.DialogMessage.text = "Processing Request...";
                    // Leaving is sent as a removal request that names only the local player's own
                    // ID.
                    RxGuild_RemoveGuildMembersRequest req = new RxGuild_RemoveGuildMembersRequest();
                    req.playerIDs.Add(ClientAccountData.LocalPlayer.RumplayerGukey.ToString());

                    CommsManager.Instance.RequestServerResponse<RxGuild_RemoveGuildMembersResponse>(req, 
                        new CommsManagerNetMessageResponse<RxGuild_RemoveGuildMembersResponse>((success, response) =>
                        {
                            if (success)
                            {
                                ClientAccountData.LocalPlayer.removeGuildData();
                                EventManager.fire(new PlayerGuildInformationChanged());
                                ScreenDirector.Director.ReplaceRootScreenWithKey("Outpost");
                                BasicDialogPresenter.PresentDefaultBasicDialog("guild_leave_success_title", "guild_leave_success_message", null, false);
                            }
                            else
                            {
                                // On failure the locked confirmation dialog is popped before the
                                // connection error dialog is shown.
                                DialogPopper.PopTopDialog();
                                BasicDialogPresenter.PresentBasicConnectionErrorDialog(LoginManager.ConditionallyLocalizeFailMessage("errormessage_serverfailedrespond"));
                            }
                        }));
                });
            });
        });

        // Fills the view once with the current data before subscribing; the event argument is not
        // used.
        OnGuildInfoChanged(null);

        EventManager.addListener<PlayerGuildInformationChanged>(OnGuildInfoChanged);
    }

    public override void EndScreen()
    {
        base.EndScreen();
        EventManager.removeListener<PlayerGuildInformationChanged>(OnGuildInfoChanged);
    }

    public override void ScreenDidAppear()
    {
    }

    public override void ScreenWillDisappear()
    {
    }

    #endregion

    private void SetEmblemID(string emblemID)
    {
        // Loads the emblem sprite without blocking, from the guild-icons group, at the path
        // emblemIDToPath gives for the ID.
        emblemImage.SafeSetSpriteAsync("guild-icons", GameDataManager.emblemIDToPath(emblemID, true));
    }

    private void OnGuildInfoChanged(PlayerGuildInformationChanged msg)
    {
        // Nothing is updated when there is no guild data, which is the case right after disband or
        // leave clears it.
        if (ClientAccountData.LocalPlayer.guildData != null)
        {
            PlayerGuild guild = ClientAccountData.LocalPlayer.guildData;

            guildNameText.text = guild.name;

            // The slider fraction comes straight from GameDataManager, not from the XP values
            // computed below.
            float frac = GameDataManager.FractionTowardsNextGuildLevel();
            guildXpSlider.value = frac;

            int xp = ClientAccountData.LocalPlayer.guildData.xp;
            int level = GameDataManager.GuildLevelForXP(xp);

            // XP is shown relative to the current level. With GuildXPForLevel(level) = 1000,
            // GuildXPForLevel(level + 1) = 1500 and xp = 1200, the text receives 200 and 500
            // alongside the percentage frac * 100.
            int xpForThisLevel = GameDataManager.GuildXPForLevel(level);
            int xpForNextLevel = GameDataManager.GuildXPForLevel(level + 1);
            guildXpText.text = GameDataManager.getLocalizedString("guild_profile_progress", frac * 100f, xp - xpForThisLevel, xpForNextLevel - xpForThisLevel);
            guildLevelText.text = GameDataManager.getLocalizedString("guild_profile_level", level);

            // Same sprite load as SetEmblemID, done inline.
            emblemImage.SafeSetSpriteAsync("guild-icons", GameDataManager.emblemIDToPath(guild.emblemID, true));

            guildMottoText.text = guild.motto;
            guildAnnouncementText.text = guild.announcement;
            guildMembersValueText.text = GameDataManager.getLocalizedString("guild_profile_members_value", guild.members.Count, guild.maxMembers);
        }
    }
}
