/*
 * Picks the dialog by the notice's runtime type. The checks run in order and the first match wins,
 * so each notice opens at most one dialog. The matched message is captured by a lambda, and that
 * lambda hands it to the dialog's Init once the director has created the controller for the dialog
 * key.
 */
using Assets.Scripts.Core_Library.Screen_Management;
using Engine.Network;
using Messages.account;
using Messages.guild;

/// <summary>
/// Shows the notices the server pushes about the account or the guild, each in its own dialog
/// pushed on top of whatever is showing. A notice with no dialog of its own is only logged.
/// </summary>
public class ServerNotificationsManager
{
    public void AddNotif(RxNetMessageBase notif)
    {
        if (notif is RxAccount_AccountLevelUpMessage)
        {
            RxAccount_AccountLevelUpMessage levelUpMessage = notif as RxAccount_AccountLevelUpMessage;
            // The callback receives the controller the director made for "AccountLevelUp". The
            // as-cast yields null if that key maps to another controller type, and then Init is
            // skipped.
            ScreenDirector.Director.PushDialogWithKey("AccountLevelUp", controller =>
            {
                AccountLevelUpDialogController dialog = controller as AccountLevelUpDialogController;
                if (dialog != null)
                {
                    dialog.Init(levelUpMessage);
                }
            });
        }
        else if (notif is RxAccount_AccountVIPLevelUpMessage)
        {
            RxAccount_AccountVIPLevelUpMessage vipLevelUpMessage = notif as RxAccount_AccountVIPLevelUpMessage;
            ScreenDirector.Director.PushDialogWithKey("VIPLevelUp", controller =>
            {
                VIPLevelUpDialogController dialog = controller as VIPLevelUpDialogController;
                if (dialog != null)
                {
                    dialog.Init(vipLevelUpMessage);
                }
            });
        }
        else if (notif is RxGuild_LevelUpMessage)
        {
            RxGuild_LevelUpMessage guildLevelUpMessage = notif as RxGuild_LevelUpMessage;
            // Guild notices go through the same push-then-Init pattern as the account notices
            // above.
            ScreenDirector.Director.PushDialogWithKey("GuildLevelUp", controller =>
            {
                GuildLevelUpDialogController dialog = controller as GuildLevelUpDialogController;
                if (dialog != null)
                {
                    dialog.Init(guildLevelUpMessage);
                }
            });
        }
        else
        {
            // Only the type name is logged, and only locally.
            RxLog.Log("ServerNotificationsManager: no dialog for " + notif.GetType().Name, RxLog.ReportingMethod.LocalOnly);
        }
    }
}
