/*
 * Shows a player's name, VIP level, account level, avatar and guild on a panel, using either a
 * summary already in hand or one looked up through GlobalDataCache by key. The key-based setPlayer
 * clears the panel, waits for the cache callback and then passes the first returned summary to the
 * virtual summary-based setPlayer, which subclasses override. clearPlayer also goes through that
 * virtual method. The stored summary feeds the account name and ID getters, and a long-press
 * trigger on the avatar opens the player info dialog for that summary. Guild details arrive
 * through a second asynchronous lookup after the rest of the panel is filled.
 */
using System.Collections.Generic;
using Messages.account;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Core_Library.Screen_Management;
using Messages.guild;

namespace Assets.Scripts.Game.MissionLaunch
{
    public class PlayerInfoPanel : MonoBehaviour
    {
        public TextMeshProUGUI playerNameText;
        public TextMeshProUGUI playerVIPLevelText;
        public TextMeshProUGUI playerAccountLevelText;
        public TextMeshProUGUI playerGuildNameText;
        public Image playerGuildImage;
        public Image playerAccountImage;
        [Tooltip("Option to activate showing player info dialog when long pressed on the avatar")]
        public bool showPlayerInfoOnLongPress = true;

        /// <summary>
        /// Last summary passed to setPlayer; it is null when the panel is cleared, and the getters
        /// then return empty strings.
        /// </summary>
        private RxAccount_PlayerSummary _summary;

        void Awake()
        {
            // Blanks the labels and hides the avatar when nothing was set before the panel wakes,
            // so leftover scene text is not shown.
            if (this._summary == null)
            {
                this.clearPlayer();
            }
        }
        /// <summary>
        /// Loads one player by key through the cache and passes showLoadingSpinner on to it;
        /// throwDialogOnLoadFail decides whether an empty or missing result raises an error dialog.
        /// </summary>
        public void setPlayer(string gukey, bool throwDialogOnLoadFail = true, bool showLoadingSpinner = true)
        {
            GlobalDataCache.getPlayerData(new List<string> {gukey}, (bool summarySuccess, List<RxAccount_PlayerSummary> paSummaryList) =>
            {
                // Clears first so a failed lookup leaves an empty panel rather than the previous
                // player's details.
                this.clearPlayer();
                if (paSummaryList != null && paSummaryList.Count > 0)
                {
                    // Unity's overloaded null check is false once the component is destroyed,
                    // which can happen while the request is in flight.
                    if (this != null)
                    {
                        this.setPlayer(paSummaryList[0], true);
                    }
                    return;
                }
                if (throwDialogOnLoadFail && this != null)
                {
                    // Cancel pops the current screen; Retry repeats the lookup with the dialog and
                    // spinner both enabled, whatever the original arguments were.
                    BasicDialogPresenter.PresentBasicDialog("error", "Error", "Could not load player information", false, true, "Cancel", "Retry", true, delegate(BasicDialogController dialog)
                    {
                        dialog.onDialogCancelled.AddListener(delegate(ScreenDialogController a)
                        {
                            ScreenDirector.Director.PopScreen();
                        });
                        dialog.onDialogConfirmed.AddListener(delegate(ScreenDialogController a)
                        {
                            this.setPlayer(gukey, true, true);
                        });
                    }, false);

                }
            }, showLoadingSpinner, false);
        }

        /// <summary>
        /// Passes a null summary with showSummary false, so the long-press trigger is left alone
        /// and the labels are blanked; because the call is virtual, subclass overrides also run.
        /// </summary>
        public virtual void clearPlayer()
        {
            this.setPlayer(null, false);
        }

        /// <summary>
        /// Stores the summary, rewires the avatar long-press when showSummary is true, then fills
        /// or blanks the labels; the guild widgets stay hidden until the guild lookup succeeds.
        /// </summary>
        public virtual void setPlayer(RxAccount_PlayerSummary summary, bool showSummary = true)
        {
            this._summary = summary;
            if(this != null && playerAccountImage.NonNull() && showSummary == true) {
                LongPressEventTrigger trigger = playerAccountImage.gameObject.GetComponent<LongPressEventTrigger>();
                // The trigger component is reused across calls, so its old listeners are removed
                // to keep a single handler bound to the newest summary.
                if (trigger == null) {
                    trigger = playerAccountImage.gameObject.AddComponent<LongPressEventTrigger>();
                } else {
                    trigger.onLongPress.RemoveAllListeners();
                }
                trigger.onLongPress.AddListener(() => {
                    // The handler captures this call's summary and does nothing for a null summary
                    // or one without a player ID.
                    if (summary.NonNull() && summary.playerID.NonNull()) {
                        RxGukey gukey = new RxGukey(summary.playerID);
                        ScreenDirector.Director.PushDialogWithKey("PlayerInfo", sdc => {
                            ChatPlayerInfoDialog info = sdc as ChatPlayerInfoDialog;
                            info.SetPlayerGukey(gukey);
                        });
                    }
                });
            }
            this.playerGuildImage.NullSafeSetActive(false);
            this.playerGuildNameText.NullSafeSetActive(false);
            if (summary == null)
            {
                this.playerNameText.NullSafeSetText(string.Empty);
                this.playerVIPLevelText.NullSafeSetText(string.Empty);
                this.playerAccountLevelText.NullSafeSetText(string.Empty);
                this.playerAccountImage.NullSafeSetActive(false);
                return;
            }
            this.playerAccountImage.NullSafeSetActive(true);
            this.playerNameText.NullSafeSetText(summary.accountName);
            // VIP and account levels are derived from the XP totals and formatted through the
            // label_number string.
            this.playerVIPLevelText.NullSafeSetText(GameDataManager.getLocalizedString("label_number", new object[] { ClientAccountData.VIPLevelForXP(summary.vipXP) }));
            this.playerAccountLevelText.NullSafeSetText(GameDataManager.getLocalizedString("label_number", new object[] { ClientAccountData.AccountLevelForXP(summary.accountXP) }));
            this.playerAccountImage.SafeSetSpriteAsync("atlas-avatars", GameDataManager.emblemIDToPath(summary.accountEmblemID, false), null);
            // Players with an empty lastGuildID keep the guild image and name hidden.
            if (summary.lastGuildID.Length > 0)
            {
                GlobalDataCache.getGuildDataSingle(summary.lastGuildID, delegate(bool summarySuccess, List<RxGuild_Summary> paSummaryList)
                {
                    // Only a successful lookup with a non-null first entry shows the guild
                    // widgets; any other result leaves them hidden by the earlier reset.
                    if (summarySuccess && paSummaryList != null && paSummaryList.Count > 0 && paSummaryList[0] != null)
                    {
                        this.playerGuildImage.NullSafeSetActive(true);
                        this.playerGuildNameText.NullSafeSetActive(true);
                        RxGuild_Summary guildSummary = paSummaryList[0];
                        if (this.playerGuildNameText != null)
                        {
                            this.playerGuildNameText.text = guildSummary.name;
                            this.playerGuildImage.SafeSetSpriteAsync("guild-icons", GameDataManager.emblemIDToPath(guildSummary.emblemID, true), null);
                        }
                    }
                }, false);
            }
        }

        public string GetAccountName()
        {
            return (this._summary.NonNull() ? this._summary.accountName : string.Empty);
        }

        public string GetAccountID()
        {
            return (this._summary.NonNull() ? this._summary.playerID : string.Empty);
        }
    }
}
