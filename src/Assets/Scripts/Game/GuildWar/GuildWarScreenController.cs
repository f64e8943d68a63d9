/*
 * Runs the guild war map screen: it aims the camera, keeps one board object shared by all
 * instances in a static field, and redraws that board and a toast list as server refresh messages
 * arrive. BeginScreen and EndScreen add and remove the server-message and claim-points listeners,
 * and ScreenDidAppear and ScreenWillDisappear do the same for click listeners and board
 * visibility. Each frame, Update either re-polls war status when the heartbeat is stale, shows a
 * maintenance dialog once, or redraws the phase timers and leaderboard. Node clicks split into
 * PvE, friendly defense and PvP flows, each built from the mission launch screen plus a server
 * request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using DG.Tweening;
using TMPro;

using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.MissionLaunch;
using Messages.mission;
using Messages.account;
using Messages.telemetry;
using Messages.guildwar;
using Messages.guild;
using Assets.Scripts.Game.Replay;

namespace Assets.Scripts.Game.GuildWar
{
    /// <summary>
    /// A ScreenController whose board lives in a static field, so a new instance of this screen
    /// reuses a board loaded by an earlier one until DestroyStaticGuildWarBoardObject clears it.
    /// </summary>
    public class GuildWarScreenController : ScreenController
    {
        /// <summary>
        /// Collects unscaled frame time in Update; the timer and leaderboard block runs only while
        /// it is above 1. Nothing in this class lowers it, so once it passes 1 that block runs on
        /// every frame that reaches it.
        /// </summary>
        public float UpdateLimiter = 1.0f;

        /// <summary>
        /// Filled in the inspector; Update fills cell i from scoresByRank[i] and hides any cell
        /// with no matching rank.
        /// </summary>
        public List<GuildWarLeaderboardContentCell> leaderboardCells = new List<GuildWarLeaderboardContentCell>();

        /// <summary>
        /// Shows the prep countdown or the war-over text; Update clears it first on each timer pass
        /// that has a real end time.
        /// </summary>
        public TextMeshProUGUI prepPhaseText;

        /// <summary>
        /// Hidden outside the active phase; during it, shown only when the launch config enables
        /// guild war boosts.
        /// </summary>
        public GameObject boostsParent;
        public TextMeshProUGUI endTimerText;
        public TextMeshProUGUI doubleBannersText;

        /// <summary>
        /// Handed to the guild war manager in Awake, which later serves them back through
        /// getColorForGuild for leaderboard cells.
        /// </summary>
        public Color guild1Color;
        public Color guild2Color;
        public Color guild3Color;
        public Color neutralColor;

        /// <summary>
        /// Signature of the callback LoadBoard runs once the board exists, whether it was just
        /// loaded or already present.
        /// </summary>
        public delegate void GuildWarBoardLoadedCallback();

        /// <summary>
        /// Shown or hidden in BeginScreen from the launch config's replay-sharing flag.
        /// </summary>
        public GameObject ReplaysButton;

        /// <summary>
        /// Receives the full toast list built in refreshToasts; each call hands over a fresh list.
        /// </summary>
        public GuildWarToastScrollViewController toastScrollView;

        /// <summary>
        /// The one board instance, created by LoadBoard and destroyed by
        /// DestroyStaticGuildWarBoardObject; null means the next appearance must load it first.
        /// </summary>
        private static GuildWarBoard _board;

        /// <summary>
        /// When the manager's time since the last status message exceeds this, Update asks the
        /// manager to reload the war.
        /// </summary>
        private static readonly float STATUS_HEARTBEAT_DELAY = 120.0f;
        /// <summary>
        /// It is cleared only on a successful reload; after a failure it stays set, so no further
        /// reload starts while the disconnect dialog leads the player off the screen.
        /// </summary>
        private bool _checkingGuildWarConnection = false; // prevent re-entry if an ajax call is taking a while
        /// <summary>
        /// Set once the maintenance dialog has been shown, so Update does not push it again on
        /// later frames.
        /// </summary>
        private bool _killedByMaintenance = false;
        /// <summary>
        /// Maps a mission ticket to its territory, filled when PvE or PvP begins. Dictionary.Add
        /// throws if the same ticket ID is added twice.
        /// </summary>
        private Dictionary<RxGukey, string> ticketIDToTerritoryID = new Dictionary<RxGukey, string>();

        /// <summary>
        /// Pushes the inspector colors to the guild war manager before any screen callback runs,
        /// skipping when there is no local player or manager yet.
        /// </summary>
        private void Awake()
        {
            if(ClientAccountData.LocalPlayer != null && ClientAccountData.LocalPlayer.guildWarManager != null)
                ClientAccountData.LocalPlayer.guildWarManager.SetColors(guild1Color, guild2Color, guild3Color, neutralColor);
        }

        /// <summary>
        /// Prepares the view and subscribes to server refreshes; the matching removals are in
        /// EndScreen, so the two must stay paired.
        /// </summary>
        public override void BeginScreen()
        {
            base.BeginScreen();
            // The replays entry point follows the last launch config, so it can differ between
            // sessions.
            ReplaysButton.NullSafeSetActive(LoginManager.Instance.lastGameLaunch.GuildWarReplaySharingEnabled);

            // Fixed camera pose for the board: 400 units back on z, no rotation, 60 degree field
            // of view.
            Camera c = Camera.main;
            Transform camTransform = c.transform;
            camTransform.position = new Vector3(0, 0, -400);
            camTransform.rotation = Quaternion.Euler(Vector3.zero);
            c.fieldOfView = 60f;

            // Claim requests and the three server refresh kinds are routed to this instance from
            // here until EndScreen.
            EventManager.addListener<GuildWarClaimPointsMessage>(OnGuildWarClaimPointsMessage);
            CommsManager.Instance.AddServerMessageListener<RxGuildWar_RefreshStateMessage>(OnRefreshStateMessage);
            CommsManager.Instance.AddServerMessageListener<RxGuildWar_RefreshTerritoryMessage>(OnRefreshTerritoryMessage);
            CommsManager.Instance.AddServerMessageListener<RxGuildWar_RefreshNodeMessage>(OnRefreshNodeMessage);

            // If the war is already in its post phase on entry, the end-of-war dialog opens right
            // away on top of the screen.
            if (ClientAccountData.LocalPlayer != null && ClientAccountData.LocalPlayer.guildWarManager.guildWar != null)
            {
                if (ClientAccountData.LocalPlayer.guildWarManager.guildWar.inPostPhase())
                    ScreenDirector.Director.PushDialogWithKey("GuildWarEnd");
            }

            

        }

        /// <summary>
        /// Removes exactly the four listeners BeginScreen added, so refreshes stop reaching this
        /// instance once it ends.
        /// </summary>
        public override void EndScreen()
        {
            base.EndScreen();

            CommsManager.Instance.RemoveServerMessageListener<RxGuildWar_RefreshStateMessage>(OnRefreshStateMessage);
            CommsManager.Instance.RemoveServerMessageListener<RxGuildWar_RefreshTerritoryMessage>(OnRefreshTerritoryMessage);
            CommsManager.Instance.RemoveServerMessageListener<RxGuildWar_RefreshNodeMessage>(OnRefreshNodeMessage);
            EventManager.removeListener<GuildWarClaimPointsMessage>(OnGuildWarClaimPointsMessage);
        }

        /// <summary>
        /// Shows the board and configures it from current war data, loading it first when no board
        /// exists yet.
        /// </summary>
        public override void ScreenDidAppear()
        {
            base.ScreenDidAppear();
            // When loading is needed, showing and configuring wait for the LoadBoard callback,
            // since LoadWar needs _board set.
            if(GuildWarScreenController.NeedsBoardObjectLoad)
            {
                // Show leaderboard and timer
                StartCoroutine(LoadBoard(delegate() {
                    _board.NullSafeSetActive(true);
                    LoadWar();
                }));
            } else {
                // Show leaderboard and timer
                _board.NullSafeSetActive(true);
                LoadWar();
            }

            // Territory and node clicks are handled only while visible; ScreenWillDisappear
            // removes both.
            EventManager.addListener<GuildWarTerritoryClickedMessage>(OnGuildWarTerritoryClickedMessage);
            EventManager.addListener<GuildWarNodeClickedMessage>(OnGuildWarNodeClickedMessage);
        }

        /// <summary>
        /// Hides the board without destroying it, so the next appearance can reuse it without
        /// reloading.
        /// </summary>
        public override void ScreenWillDisappear()
        {
            base.ScreenWillDisappear();
            // Hide leaderboard and timer
            _board.NullSafeSetActive(false); 
            // Also stops a LoadBoard still waiting on its asset; _board is assigned only after
            // that wait, so it stays null and the next appearance loads again.
            StopAllCoroutines();

            EventManager.removeListener<GuildWarTerritoryClickedMessage>(OnGuildWarTerritoryClickedMessage);
            EventManager.removeListener<GuildWarNodeClickedMessage>(OnGuildWarNodeClickedMessage);
        }

        /// <summary>
        /// True while no board instance exists; ScreenDidAppear uses it to choose between loading
        /// and reusing.
        /// </summary>
        public static bool NeedsBoardObjectLoad
        {
            get
            {
                return _board == null;
            }
        }

        /// <summary>
        /// Rebuilds the whole toast list: one defense toast per event, then one score toast per
        /// territory where the local player has unclaimed banners. A null list returns at once and
        /// leaves the current toasts unchanged.
        /// </summary>
        public void refreshToasts(List<RxGuildWar_DefenseEvent> messages)
        {
            // Only a null list stops here; an empty list still yields score toasts from current
            // territory data.
            if (messages == null) return;
            GuildWarData data = ClientAccountData.LocalPlayer.guildWarManager.guildWar;
            RxGukey me = ClientAccountData.LocalPlayer.RumplayerGukey;

            List<GuildWarToastMessage> toastMessages = new List<GuildWarToastMessage>();

            // Defense toasts keep the order of the incoming event list and come before all score
            // toasts.
            foreach (RxGuildWar_DefenseEvent msg in messages)
            {
                toastMessages.Add(new GuildWarToastMessage_Defense(msg));
            }

            // Walks every node in each territory, summing only entries whose playerID matches the
            // local player.
            foreach (RxGuildWar_Territory territory in data.territories.Values)
            {
                // Reset per territory, so each territory gets its own total; for example nodes
                // holding 3 and 2 of the player's banners give one toast for 5.
                int banners = 0;
                foreach (RxGuildWar_Node node in territory.nodes)
                {
                    foreach (RxGuildWar_Node_UnclaimedBanners banner in node.unclaimedBanners)
                    {
                        if (banner.playerID == me)
                        {
                            banners += banner.banners;
                        }
                    }
                }

                // Territories where the player has nothing to claim get no score toast.
                if(banners > 0)
                {
                    toastMessages.Add(new GuildWarToastMessage_Score(new RxGukey(), territory.territoryID, banners));
                }
            }

            // The scroll view receives the complete rebuilt list, not changes against the previous
            // one.
            toastScrollView.refresh(toastMessages);
        }

        /// <summary>
        /// Sends a claim request for the clicked territory. The response callback does nothing, so
        /// any change on screen comes from later server refresh messages.
        /// </summary>
        private void OnGuildWarClaimPointsMessage(GuildWarClaimPointsMessage msg)
        {
            // send the request
            CommsManager cm = CommsManager.Instance;
            // The request carries only the territory ID taken from the message.
            RxGuildWar_ClaimPointsRequest netMsg = new RxGuildWar_ClaimPointsRequest();
            netMsg.territoryID = msg.territory.territoryID;

            // Callback parameters are received and ignored.
            cm.RequestServerResponse<RxGuildWar_ClaimPointsResponse>(netMsg, new CommsManagerNetMessageResponse<RxGuildWar_ClaimPointsResponse>((receivedBoosterResponse, claimResponse) =>
            {
            }), true, 10.0f);
        }

        /// <summary>
        /// Checks in order: a stale heartbeat, then maintenance, then redraws timers and
        /// leaderboard; only one branch runs per frame.
        /// </summary>
        private void Update()
        {
            // One timestamp serves all the countdowns below so they agree within a frame.
            System.DateTime now = ClientTime.CurrentTime();

            // The flag guard keeps a second reload from starting while one is still pending.
            if (!_checkingGuildWarConnection && ClientAccountData.LocalPlayer != null && 
                ClientAccountData.LocalPlayer.guildWarManager.TimeSinceLastGuildWarStatusMessageReceived > STATUS_HEARTBEAT_DELAY)
            {
                // Set before the call so frames that arrive during the reload skip this branch.
                _checkingGuildWarConnection = true;
                ClientAccountData.LocalPlayer.guildWarManager.LoadGuildWar((success, failReasonStr, toastMessages) => 
                {
                    // On failure a dialog appears whose confirm button pops this screen; divider
                    // clicks are turned off so it must be answered.
                    if(!success)
                    {
                        BasicDialogPresenter.PresentDefaultBasicDialog("guild_war_disconnected_title", "guild_war_disconnected_message",
                            delegate(BasicDialogController basicDialog)
                            {
                                basicDialog.CancelOnDialogDividerClick = false;
                                basicDialog.onDialogConfirmed.AddListener(delegate { ScreenDirector.Director.PopScreen(); } );
                            }, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
                    }
                    else 
                    {
                        // Only success clears the flag, re-arming the heartbeat check; the
                        // returned events then rebuild the toasts.
                        _checkingGuildWarConnection = false;
                        refreshToasts(toastMessages);
                    }
                });
            }
            else if (!_killedByMaintenance && ClientAccountData.LocalPlayer != null && ClientAccountData.LocalPlayer.guildWarManager.MaintenanceActive)
            {
                // Same leave-the-screen dialog as the disconnect case, with maintenance text.
                BasicDialogPresenter.PresentDefaultBasicDialog("guildwar_maintenance_title", "guildwar_maintenance_message",
                    delegate(BasicDialogController basicDialog)
                    {
                        basicDialog.CancelOnDialogDividerClick = false;
                        basicDialog.onDialogConfirmed.AddListener(delegate { ScreenDirector.Director.PopScreen(); } );
                    }, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);

                // Marking this after presenting keeps later frames from pushing a second dialog
                // while maintenance stays active.
                _killedByMaintenance = true;
            }
            else
            {
                // Read each pass since reloads and refreshes can swap the war object; a null war
                // skips the timer block.
                GuildWarData war = ClientAccountData.LocalPlayer.guildWarManager.guildWar;

                // Unscaled time, so the accumulator still grows when the game time scale is
                // changed.
                UpdateLimiter += Time.unscaledDeltaTime;

                // Runs only when enough time has built up and war data exists.
                if (UpdateLimiter > 1f && war != null)
                {
                    DateTime endTime = war.endTime;
                    
                    // An end time of DateTime.MaxValue skips the phase text entirely, though the
                    // leaderboard below is still filled.
                    if(endTime != System.DateTime.MaxValue)
                    {
                        // Cleared first so a phase that writes no text leaves the field empty.
                        prepPhaseText.text = string.Empty;

                        // Phases are tested in order post, prep, active, then ended; the first
                        // match wins.
                        if(war.inPostPhase())
                        {
                            boostsParent.NullSafeSetActive(false); 
                            endTimerText.NullSafeSetActive(false);
                            doubleBannersText.NullSafeSetActive(false);
                            prepPhaseText.text = GameDataManager.getLocalizedString("guildwar_is_over_text");
                        }
                        else if (war.inPrepPhase())
                        {
                            boostsParent.NullSafeSetActive(false); 
                            endTimerText.NullSafeSetActive(false);
                            doubleBannersText.NullSafeSetActive(false);
                            // Shows startTime - (now - prepTimeInMins). For example startTime
                            // 12:00, now 11:50 and prepTimeInMins 30 give 40 minutes.
                            DateTime prepTime = war.startTime;
                            prepPhaseText.text = GameDataManager.getLocalizedString("guildwar_prep_phase_text", 
                                                                                    TimeTools.GetPrettyStringForTime(prepTime - now.AddMinutes(-war.prepTimeInMins)));
                        }
                        else if(now < endTime)
                        {
                            // Active phase: boosts follow the launch config, the prep text is
                            // hidden, and the end and double-banner labels are shown.
                            boostsParent.NullSafeSetActive(LoginManager.Instance.lastGameLaunch.GuildWarBoostsEnabled); 
                            prepPhaseText.NullSafeSetActive(false);
                            endTimerText.NullSafeSetActive(true);
                            doubleBannersText.NullSafeSetActive(true);
                            // The ends-in countdown runs to the post phase start, not to endTime.
                            DateTime startPostPhaseTime = war.GetPostPhaseStart();

                            endTimerText.text = GameDataManager.getLocalizedString("guildwar_ends_in_text",
                                                                                  TimeTools.GetPrettyStringForTime(startPostPhaseTime - now));

                            // Double banners begin doubleBannerTimeInMins before the post phase;
                            // with a post phase at 20:00 and 60 minutes that is 19:00.
                            DateTime doubleBannerStartTime = startPostPhaseTime.AddMinutes(-war.doubleBannerTimeInMins);
                            // With that 19:00 start, now 18:30 shows a 30 minute countdown, while
                            // now 19:10 shows the active label.
                            if(now > doubleBannerStartTime)
                            {
                                doubleBannersText.text = GameDataManager.getLocalizedString("guildwar_doublebanners_active");
                            }
                            else
                            {
                                doubleBannersText.text = GameDataManager.getLocalizedString("guildwar_doublebanners_begins_in", 
                                                                                            TimeTools.GetPrettyStringForTime(doubleBannerStartTime - now));
                            }

                        }
                        else
                        {
                            doubleBannersText.NullSafeSetActive(false);
                            boostsParent.NullSafeSetActive(false);
                            endTimerText.NullSafeSetActive(false);
                            prepPhaseText.text = GameDataManager.getLocalizedString("guildwar_is_over_text");
                        }
                    }
                    // Fills cells by rank index, so cell i shows the guild at scoresByRank[i].
                    for(int i = 0; i < leaderboardCells.Count; ++i)
                    {
                        GuildWarLeaderboardContentCell cell = leaderboardCells[i];

                        // With 4 cells and 3 ranked scores, cells 0 to 2 are shown and cell 3 is
                        // hidden.
                        if(war.scoresByRank.Count > i)
                        {
                            cell.NullSafeSetActive(true);
                            cell.configure(ClientAccountData.LocalPlayer.guildWarManager.guildWar.scoresByRank[i].guildID,
                                ClientAccountData.LocalPlayer.guildWarManager.guildWar.scoresByRank[i].rank,
                                ClientAccountData.LocalPlayer.guildWarManager.guildWar.scoresByRank[i].score,
                                ClientAccountData.LocalPlayer.guildWarManager.getColorForGuild(ClientAccountData.LocalPlayer.guildWarManager.guildWar.scoresByRank[i].guildID));
                        }
                        else
                        {
                            
                            // Hidden rather than cleared, so its old contents return if it is
                            // shown again.
                            cell.NullSafeSetActive(false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Redraws only the changed territory from the message data when a board exists.
        /// </summary>
        private void OnRefreshTerritoryMessage(RxGuildWar_RefreshTerritoryMessage msg)
        {
            if (_board != null)
            {
                _board.UpdateSingleTerritory(msg.territory);
            }
            refreshToasts(null);
        }

        /// <summary>
        /// The message carries a node; the board redraws that node's whole territory, looked up by
        /// ID from the manager's war data.
        /// </summary>
        private void OnRefreshNodeMessage(RxGuildWar_RefreshNodeMessage msg)
        {
            if (_board != null)
            {
                _board.UpdateSingleTerritory(ClientAccountData.LocalPlayer.guildWarManager.guildWar.getTerritoryByID(msg.node.territoryID));
            }
        }

        /// <summary>
        /// Ignored until the board exists, since LoadWar needs it; once present, the board is
        /// reconfigured from the whole war and toasts rebuilt from the message events.
        /// </summary>
        private void OnRefreshStateMessage(RxGuildWar_RefreshStateMessage msg)
        {
            if (_board == null) return;
            LoadWar();
            refreshToasts(msg.events);
        }

        /// <summary>
        /// Opens the territory dialog and gives it the clicked territory once the dialog controller
        /// is created.
        /// </summary>
        private void OnGuildWarTerritoryClickedMessage(GuildWarTerritoryClickedMessage msg)
        {
            ScreenDirector.Director.PushDialogWithKey("GuildWarTerritory", delegate(ScreenDialogController controller) 
            {
                GuildWarTerritoryDialog territoryDialog = (GuildWarTerritoryDialog)controller;
                territoryDialog.SetTerritory(msg.territory);
            });
        }

        /// <summary>
        /// Fills both teams' perk managers for a guild war mission: guild perks for each side, then
        /// fort bonuses for the defenders and bounty bonuses for the attackers.
        /// </summary>
        private void attachBuffsToMissionInfo(MissionInfo info, RxGukey enemyGuildID, string contestedTerritoryID, RxGuildWar_BeginMissionResponse launchResponse)
        {
            // Reload replaces the player team's perks with the local guild's war perks before the
            // extra bonuses are added.
            RxGuildWar_GuildInfo myGuildInfo = ClientAccountData.LocalPlayer.guildWarManager.guildWar.getGuildInfo(ClientAccountData.LocalPlayer.guildData.guildID);
            info.playerTeamPerkManager.Reload(myGuildInfo.perks);

            // Apply guild buffs
            if (enemyGuildID != default(RxGukey))
            {
                // Skipped when enemyGuildID is the default key, as in PvE, so the opponent keeps
                // its existing perks.
                RxGuildWar_GuildInfo enemyGuildInfo = ClientAccountData.LocalPlayer.guildWarManager.guildWar.getGuildInfo(enemyGuildID);
                info.opponentTeamPerkManager.Reload(enemyGuildInfo.perks);
            }

            // FORT
            if(launchResponse.fortPresent)
            {
                // A fort adds a defense and a damage perk to the opponent team, each with one mod
                // valued from game defs.
                RxAccount_Perk defenseboost = new RxAccount_Perk();
                defenseboost.perkType = RxAccount_PerkType.GuildWar_HomeNodeDefenseBoost;
                
                RxAccount_PerkMod mod = new RxAccount_PerkMod();
                mod = new RxAccount_PerkMod();
                // The strength comes from game defs at launch, so the data can change it without a
                // code change.
                mod.data = GameDataManager.gameDefs.GetFloat("guild_war_fort_damagereductionboost");
                mod.source = "Fort Defense Bonus";
                defenseboost.mods.Add(mod);
                // AddPerk after the earlier Reload, so the fort bonus sits on top of the enemy
                // guild's perks.
                info.opponentTeamPerkManager.AddPerk(defenseboost);
                
                // Second fort perk, with the damage boost value, also for the opponent team.
                RxAccount_Perk attackBoost = new RxAccount_Perk();
                attackBoost.perkType = RxAccount_PerkType.GuildWar_HomeNodeDamageBoost;
                
                mod = new RxAccount_PerkMod();
                mod = new RxAccount_PerkMod();
                mod.data = GameDataManager.gameDefs.GetFloat("guild_war_fort_damageboost");
                mod.source = "Fort Attack Bonus";
                attackBoost.mods.Add(mod);
                info.opponentTeamPerkManager.AddPerk(attackBoost);
            }
            
            // BOUNTY
            if(launchResponse.bountyUsed)
            {
                // A used bounty gives the same two perk types to the player team, valued by the
                // bounty keys.
                RxAccount_Perk otherDefenseboost = new RxAccount_Perk();
                otherDefenseboost.perkType = RxAccount_PerkType.GuildWar_HomeNodeDefenseBoost;
                
                RxAccount_PerkMod otherDefenseMod = new RxAccount_PerkMod();
                otherDefenseMod = new RxAccount_PerkMod();
                otherDefenseMod.data = GameDataManager.gameDefs.GetFloat("guild_war_bounty_damagereductionboost");
                otherDefenseMod.source = "Bounty Defense Bonus";
                otherDefenseboost.mods.Add(otherDefenseMod);
                // Added to the player's team, mirroring the fort case, which boosts the opponent.
                info.playerTeamPerkManager.AddPerk(otherDefenseboost);
                
                RxAccount_Perk otherAttackBoost = new RxAccount_Perk();
                otherAttackBoost.perkType = RxAccount_PerkType.GuildWar_HomeNodeDamageBoost;
                
                otherDefenseMod = new RxAccount_PerkMod();
                otherDefenseMod = new RxAccount_PerkMod();
                otherDefenseMod.data = GameDataManager.gameDefs.GetFloat("guild_war_bounty_damageboost");
                otherDefenseMod.source = "Bounty Attack Bonus";
                otherAttackBoost.mods.Add(otherDefenseMod);
                info.playerTeamPerkManager.AddPerk(otherAttackBoost);
            }
        }


        /// <summary>
        /// Checks whether the click is allowed, then branches on the node owner: no guild means
        /// PvE, the local guild means setting a defense, any other guild means PvP.
        /// </summary>
        private void OnGuildWarNodeClickedMessage(GuildWarNodeClickedMessage msg)
        {
            // Nothing happens on a click before war data exists.
            if(!ClientAccountData.LocalPlayer.guildWarManager.HasGuildWarData)
                return;

            // The server-side attack check is mirrored here so blocked clicks fail before any
            // screen opens.
            bool guildCanAttack = ClientAccountData.LocalPlayer.guildWarManager.guildWar.guildCanAttackTerritory(ClientAccountData.LocalPlayer.guildData.guildID, msg.node.territoryID);                   
            // A node counts as the player's when they control it, or when their guild holds it
            // with no defending team set.
            bool myNode = (msg.node.controllingPlayerID == ClientAccountData.LocalPlayer.RumplayerGukey || 
                (msg.node.controllingGuildID == ClientAccountData.LocalPlayer.guildData.guildID && msg.node.controllingTeamIDs.Count == 0));
            
            // Either condition alone is enough to continue.
            if (!guildCanAttack && !myNode)
            {
                BasicDialogPresenter.PresentDefaultBasicDialog("label_error", "guildwar_error_cantattack");
            }
            else 
            {
                // The default key means no airship is free in the guild war context.
                RxGukey launchAirshipID = ClientAccountData.LocalPlayer.firstAvailableAirshipID(ClientAccountData.BusyContext.GuildWar);
                
                // A free airship is needed unless the player already controls the node.
                if((msg.node.controllingPlayerID != ClientAccountData.LocalPlayer.RumplayerGukey) && launchAirshipID == default(RxGukey))
                {
                    BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString("no_available_airships_title"), 
                                                                       GameDataManager.getLocalizedString("no_available_airships_text"));
                }
                else
                {
                    // Fetched now for the mission descriptions built in the callbacks below.
                    string locationName = ClientAccountData.LocalPlayer.guildWarManager.guildWar.getNameForTerritory(msg.node.territoryID);
    
                    // this is an instance against npcs
                    if (msg.node.controllingGuildID == default(RxGukey)) 
                    {
                        // PvE is refused in prep, after the war ends, and in the post phase.
                        if(ClientAccountData.LocalPlayer.guildWarManager.guildWar.inPrepPhase())
                        {
							BasicDialogPresenter.PresentDefaultBasicDialog("label_error", GameDataManager.getLocalizedString("guildwar_prep_phase_error"));
                        }
                        else if(ClientAccountData.LocalPlayer.guildWarManager.guildWar.hasEnded() || ClientAccountData.LocalPlayer.guildWarManager.guildWar.inPostPhase())
                        {
                            BasicDialogPresenter.PresentDefaultBasicDialog("label_error", GameDataManager.getLocalizedString("guildwar_over_message"));
                        }
                        else
                        {
                            // The launch screen picks heroes and an airship; the node is committed
                            // only after its callback reports success.
                            ScreenDirector.Director.PushScreenWithKey("MissionLaunch", delegate (ScreenController controller) 
                            {
                                MissionLaunchScreenController missionLaunch = controller as MissionLaunchScreenController;

                                // The node level goes in as the mission level, and the node
                                // mission XML drives the setup.
                                missionLaunch.Initialize(MissionType.GuildWarPvE, ClientAccountData.BusyContext.GuildWar, msg.nodeMissionXML, string.Empty, null, msg.node.nodeLevel, true, 1, null, null, false, 
                                delegate (bool missionLaunchSuccess, MissionLaunchScreenResult missionLaunchResponse)
                                {
                                    // A cancelled launch sends nothing and leaves the launch
                                    // screen to its own handling.
                                    if(missionLaunchSuccess)
                                    {
                                        // The request carries the node version number along with
                                        // the chosen team and airship.
                                        CommsManager.Instance.RequestServerResponse(
                                            new RxGuildWar_BeginMissionRequest() { nodeID = msg.node.nodeID, nodeVersionNumber = msg.node.versionNumber,
                                                                                   characterIDs = missionLaunchResponse.selectedHeroIDs, airshipID = missionLaunchResponse.selectedAirshipID },
                                            new CommsManagerNetMessageResponse<RxGuildWar_BeginMissionResponse>(
                                                delegate(bool receivedResponse, RxGuildWar_BeginMissionResponse response)
                                                {
                                                    if (receivedResponse)
                                                    {
                                                        // Ok, we're ready to launch
                                                        if (response.success)
                                                        {
                                                            // Stored before the mission XML loads, so the
                                                            // ticket's territory is recorded even if that load
                                                            // takes time.
                                                            ticketIDToTerritoryID.Add(response.ticketID, msg.node.territoryID);
                                                            // The server's mission info lacks the XML text; it
                                                            // is loaded by file name and attached before
                                                            // MissionInfo is built.
                                                            GameDataManager.LoadMissionXMLs(new List<string>() { msg.node.missionXML }, delegate(string fileName, string xmlString)
                                                            {
                                                                response.missionInfo.missionXMLString = xmlString;

                                                                MissionInfo info = new MissionInfo(response.missionInfo, msg.node.nodeLevel);

                                                                // PvE passes the default key, so only the local
                                                                // guild's perks and any fort or bounty bonuses
                                                                // apply.
                                                                attachBuffsToMissionInfo(info, default(RxGukey), msg.node.territoryID, response);

                                                                // The launch screen is popped just before combat
                                                                // begins.
                                                                ScreenDirector.Director.PopScreen();
                                                                string researchDesc = GameDataManager.getLocalizedString("missiondesc_guildwar_pve", ClientAccountData.LocalPlayer.AccountName, locationName);
                                                                ClientAccountData.LocalPlayer.MissionManager.BeginCombat(info, researchDesc, true, missionLaunchResponse.lastStageAttackOrder, MissionType.GuildWarPvE);
                                                            });
                                                        }
                                                        else
                                                        {
                                                            // Both branches show the server's reason and log it
                                                            // remotely; the energy case currently uses the same
                                                            // handling.
                                                            if (response.failReasonCode == RxMission_FailReasonCode.NotEnoughEnergy)
                                                            {
                                                                BasicDialogPresenter.PresentDefaultBasicDialog("label_error",response.failReasonStr);
                                                                RxLog.Error("WorldMapScreenController got a failed RxMission_BeginNodeMissionResponse", 
                                                                            RxLog.ReportingMethod.LocalAndRemote, 
                                                                            new Dictionary<string, string> { { "failReasonStr", response.failReasonStr } });
                                                            }
                                                            else
                                                            {
                                                                BasicDialogPresenter.PresentDefaultBasicDialog("label_error", response.failReasonStr);
                                                                RxLog.Error("WorldMapScreenController got a failed RxMission_BeginNodeMissionResponse", 
                                                                            RxLog.ReportingMethod.LocalAndRemote, 
                                                                            new Dictionary<string, string> { { "failReasonStr", response.failReasonStr } });
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // A timeout or lost reply shows a connection error
                                                        // instead of the server's reason.
                                                        BasicDialogPresenter.PresentBasicConnectionErrorDialog(LoginManager.ConditionallyLocalizeFailMessage("errormessage_serverfailedrespond"), true);
                                                    }
                                                }), 
                                                timeout: 10f);

                                    }
                                }, 
                                requestAttackOrder: false);
                            } );    
                        }
                    }
                    // this is a friendly node and we are ready to set it defense
                    else if(msg.node.controllingGuildID == ClientAccountData.LocalPlayer.guildData.guildID)
                    {
                        // Defense setting stays allowed in prep and post phases; only an ended war
                        // blocks it.
                        if(ClientAccountData.LocalPlayer.guildWarManager.guildWar.hasEnded())
                        {
                            BasicDialogPresenter.PresentDefaultBasicDialog("label_error", GameDataManager.getLocalizedString("guildwar_over_message"));
                        }
                        else
                        {
                            // No real mission exists for a defense; a bare XML only sets team
                            // size, max_team_size from game defs or 4 if missing.
                            MissionXML fakeXML = new MissionXML();
                            fakeXML.TeamSize = GameDataManager.gameDefs.GetInt("max_team_size", 4);
                            List<RxGukey> initialIDs = new List<RxGukey>();

                            // When the player already holds the node, their current heroes and
                            // airship are preselected; otherwise the picker starts empty.
                            if(msg.node.controllingPlayerID == ClientAccountData.LocalPlayer.RumplayerGukey)
                            {
                                initialIDs.AddRange(msg.node.controllingTeamIDs);
                                initialIDs.Add(msg.node.controllingAirshipID);
                            }

                            // The launch screen is reused as a team picker; its result becomes the
                            // defense request.
                            ScreenDirector.Director.PushScreenWithKey("MissionLaunch", delegate (ScreenController controller) 
                            {
                                MissionLaunchScreenController missionLaunch = controller as MissionLaunchScreenController;
                                missionLaunch.Initialize(MissionType.SetFriendlyDefense, ClientAccountData.BusyContext.GuildWar, fakeXML, string.Empty, null, 1, true, 0, initialIDs, null, false, 
                                                        delegate (bool missionLaunchSuccess, MissionLaunchScreenResult missionLaunchResponse)
                                {
                                    // Popped before checking success, so the picker closes on both
                                    // confirm and cancel.
                                    ScreenDirector.Director.PopScreen();

                                    // A cancelled pick sends no request.
                                    if(missionLaunchSuccess)
                                    {
                                        CommsManager.Instance.RequestServerResponse(
                                            new RxGuildWar_SetDefenseRequest() { nodeID = msg.node.nodeID, nodeVersionNumber = msg.node.versionNumber,
                                                                                 characterIDs = missionLaunchResponse.selectedHeroIDs, airshipID = missionLaunchResponse.selectedAirshipID },
                                            new CommsManagerNetMessageResponse<RxGuildWar_SetDefenseResponse>(
                                                delegate(bool receivedLaunchResponse, RxGuildWar_SetDefenseResponse missionResponse)
                                                {
                                                    if (receivedLaunchResponse)
                                                    {
                                                        if (missionResponse.success)
                                                        {
                                                        }
                                                        else
                                                        {
                                                            // Unlike the PvE path, the reason string is passed
                                                            // through localization before display.
                                                            BasicDialogPresenter.PresentDefaultBasicDialog("Error", GameDataManager.getLocalizedString(missionResponse.failReasonStr));
                                                            RxLog.Error("Guild War SetDefense failed", 
                                                                        RxLog.ReportingMethod.LocalAndRemote, 
                                                                        new Dictionary<string, string> { { "failReasonStr", missionResponse.failReasonStr } });
                                                        }
                                                    }
                                                    else
                                                    {
                                                        BasicDialogPresenter.PresentBasicConnectionErrorDialog(LoginManager.ConditionallyLocalizeFailMessage("errormessage_serverfailedrespond"), true);
                                                    }
                                                }), 
                                                timeout: 10f);
                                    }
                                    else
                                    {
                                    }
                                }, 
                                requestAttackOrder: false);
                            } );
                        }
                    }
                    else // PvP
                    {
                        // PvP has the same phase gates as PvE.
                        if(ClientAccountData.LocalPlayer.guildWarManager.guildWar.inPrepPhase())
                        {
                            BasicDialogPresenter.PresentDefaultBasicDialog("label_error", GameDataManager.getLocalizedString("guildwar_prep_phase_error"));
                        }
                        else if(ClientAccountData.LocalPlayer.guildWarManager.guildWar.hasEnded() || ClientAccountData.LocalPlayer.guildWarManager.guildWar.inPostPhase())
                        {
                            BasicDialogPresenter.PresentDefaultBasicDialog("label_error", GameDataManager.getLocalizedString("guildwar_over_message"));
                        }
                        else
                        {

                            // Load up the defending team info
                            CommsManager.Instance.RequestServerResponse(
                                new RxGuildWar_GetTeamRequest() { characterIDs = msg.node.controllingTeamIDs },
                                new CommsManagerNetMessageResponse<RxGuildWar_GetTeamResponse>( delegate(bool receivedResponse, RxGuildWar_GetTeamResponse response)
                            {
                                // The launch screen opens only for a received, successful team
                                // reply; otherwise the click ends with no dialog.
                                if (receivedResponse && response.success)
                                {

                                    ScreenDirector.Director.PushScreenWithKey("MissionLaunch", delegate (ScreenController controller) 
                                    {
                                        MissionLaunchScreenController missionLaunch = controller as MissionLaunchScreenController;
                                        // Built from the fetched defending team; the node's energy
                                        // cost is shown and the controlling player ID is used as
                                        // the opponent key.
                                        missionLaunch.InitializeFromArenaTeam(msg.node.controllingPlayerID.ToString(), ClientAccountData.BusyContext.GuildWar, true, msg.node.nodeLevel, response.team, MissionType.GuildWarPvP, msg.node.energyCost,
                                        delegate (bool missionLaunchSuccess, ArenaLaunchScreenResult arenaLaunchResponse)
                                        {
                                            // ok, so this is what you do on confirm
                                            if (missionLaunchSuccess)
                                            {
                                                // The begin request has the same shape as the PvE
                                                // one, but the team and airship come from the arena
                                                // launch result.
                                                CommsManager.Instance.RequestServerResponse(
                                                    new RxGuildWar_BeginMissionRequest() { nodeID = msg.node.nodeID, nodeVersionNumber = msg.node.versionNumber, characterIDs = arenaLaunchResponse.selectedHeroIDs, airshipID = arenaLaunchResponse.selectedAirshipID },
                                                    new CommsManagerNetMessageResponse<RxGuildWar_BeginMissionResponse>(delegate(bool receivedLaunchResponse, RxGuildWar_BeginMissionResponse missionResponse)
                                                    {
                                                        if (receivedLaunchResponse)
                                                        {

                                                            // Ok, we're ready to launch
                                                            if (missionResponse.success)
                                                            {
                                                                // A second begin with a ticket already stored would
                                                                // throw here, since Add refuses duplicate keys.
                                                                ticketIDToTerritoryID.Add(missionResponse.ticketID, msg.node.territoryID);
                                                                // The launch screen's mission info gets the server
                                                                // ticket and the PvP type before combat uses it.
                                                                arenaLaunchResponse.fakeMissionInfo.ticketID = missionResponse.missionInfo.ticket.ticket;
                                                                arenaLaunchResponse.fakeMissionInfo.missionType = MissionType.GuildWarPvP;
                                                                
                                                                // Passing the defending guild ID loads that guild's
                                                                // perks onto the opponent team.
                                                                attachBuffsToMissionInfo(arenaLaunchResponse.fakeMissionInfo, msg.node.controllingGuildID, 
                                                                                        msg.node.territoryID, missionResponse);
                                                                
                                                                // Popped only after a successful begin; failures
                                                                // leave the launch screen open under the error
                                                                // dialog.
                                                                ScreenDirector.Director.PopScreen();
                                                                
                                                                string researchDesc = string.Empty;
                                                                // A node with no controlling player uses the
                                                                // empty-node label in place of an enemy name.
                                                                if(msg.node.controllingPlayerID == default(RxGukey))
                                                                {
                                                                    researchDesc = GameDataManager.getLocalizedString("missiondesc_guildwar_pvp", ClientAccountData.LocalPlayer.AccountName, 
                                                                                                                      GameDataManager.getLocalizedString("missiondesc_emptynode"), locationName);
                                                                }
                                                                else
                                                                {
                                                                    // Reads the enemy name from the global cache by the
                                                                    // player key's string form.
                                                                    RxAccount_PlayerSummary enemy = GlobalDataCache.getPlayerData(msg.node.controllingPlayerID.ToString());
                                                                    researchDesc = GameDataManager.getLocalizedString("missiondesc_guildwar_pvp", ClientAccountData.LocalPlayer.AccountName, enemy.accountName, locationName);
                                                                }
                                                                
                                                                ClientAccountData.LocalPlayer.MissionManager.BeginCombat(arenaLaunchResponse.fakeMissionInfo, researchDesc, true, 
                                                                                                                            arenaLaunchResponse.lastStageAttackOrder, MissionType.GuildWarPvP);
                                                            }
                                                            else
                                                            {
                                                                BasicDialogPresenter.PresentDefaultBasicDialog("Error", GameDataManager.getLocalizedString(missionResponse.failReasonStr));
                                                                RxLog.Error("GuildWar got a failed RxMission_BeginNodeMissionResponse", 
                                                                            RxLog.ReportingMethod.LocalAndRemote, 
                                                                            new Dictionary<string, string> { { "failReasonStr", missionResponse.failReasonStr } });
                                                            }
                                                        }
                                                        else
                                                        {
                                                            BasicDialogPresenter.PresentBasicConnectionErrorDialog(LoginManager.ConditionallyLocalizeFailMessage("errormessage_serverfailedrespond"), true);
                                                        }
                                                    }),
                                                    timeout: 10f);

                                            }
                                            else if (arenaLaunchResponse.confirmFailReasonStr != string.Empty)
                                            {
                                                // Shown only when the launch was not confirmed and a
                                                // reason exists; an empty reason means a quiet
                                                // cancel.
                                                BasicDialogPresenter.PresentDefaultBasicDialog("error", arenaLaunchResponse.confirmFailReasonStr);
                                                RxLog.Error("GuildWar got a failed mission launch",
                                                            RxLog.ReportingMethod.LocalAndRemote,
                                                            new Dictionary<string, string> { { "confirmFailReasonStr", arenaLaunchResponse.confirmFailReasonStr } });
                                            }
                                        });
                                    });
                                }
                            }), timeout: 10f);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads the replay list dialog, switches it to guild war defense mode, then pushes it, so
        /// the mode is set before it is shown.
        /// </summary>
        public void OnDefenseReplaysClicked()
        {
            ScreenDirector.Director.LoadDialogScreen("ReplayList", delegate(ScreenDialogController controller)
            {
                ReplayListDialogController replayDialog = (ReplayListDialogController)controller;
                replayDialog.SetMode(ReplayListDialogController.ReplayListDialogControllerMode.GuildWarDefense);
                ScreenDirector.Director.PushDialog(replayDialog);
            });
        }

        /// <summary>
        /// Coroutine that instantiates the board prefab from the asset bundle only when none
        /// exists, then runs the callback in both cases.
        /// </summary>
        public static IEnumerator LoadBoard(GuildWarBoardLoadedCallback callback = null)
        {
            // grab the board prefab from the asset bundle
            if (_board == null)
            {
                // Waits on the async bundle load; stopping the coroutine here leaves _board null.
                AssetBundles.AssetBundleLoadAssetOperation loadBoardOperation = AssetBundles.AssetBundleManager.LoadAssetAsync("guildwarbase", "GuildWarBoard2", typeof(GameObject));
                yield return loadBoardOperation;

                GameObject boardPrefab = loadBoardOperation.GetAsset<GameObject>();
                GameObject boardObj = GameObject.Instantiate(boardPrefab);
                boardObj.name = "GuildWarBoard2";
                _board = boardObj.GetComponent<GuildWarBoard>();
            }

            // Also runs when no load was needed, so callers can always rely on it.
            if (callback != null)
                callback();
        }

        /// <summary>
        /// Hides the board but keeps it for reuse.
        /// </summary>
        public static void DeactivateBoard()
        {
            _board.NullSafeSetActive(false);
        }

        /// <summary>
        /// Configures the board from current war data; it needs _board to be set first.
        /// </summary>
        public static void LoadWar()
        {
            _board.Configure(ClientAccountData.LocalPlayer.guildWarManager.guildWar);
        }

        /// <summary>
        /// Destroys the shared board except while the current screen's key is GuildWar2.
        /// </summary>
        public static void DestroyStaticGuildWarBoardObject()
        {
            // On the GuildWar2 screen the call does nothing, so the board on display stays.
            if (_board != null && ScreenDirector.Director.currentScreen.ScreenKey != "GuildWar2")
            {
                GameObject.DestroyImmediate(_board.gameObject);
                // Cleared so NeedsBoardObjectLoad turns true and the next appearance loads a new
                // board.
                _board = null;
            }
        }


    }
}
