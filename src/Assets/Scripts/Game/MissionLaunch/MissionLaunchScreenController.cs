/*
 * Drives the pre-battle team screen: the player fills mission slots from their own heroes,
 * friends' heroes or a saved team, sees costs and panels chosen by mission type, and launches a
 * battle or raid once checks pass. Callers enter through one of the Initialize paths. The arena,
 * tournament and friendly-duel paths first turn an opponent's PVP team into stage 0 enemies of a
 * mission file, then reach the full Initialize, which wires the choosers. Chooser callbacks go
 * through toggleCharacter or toggleFriendCharacter, which keep playerContainers, currentTeam, the
 * power score and the required-hero flags in step. The buttons wired in BeginScreen call
 * CheckRequirements, which passes an airship ID on to LaunchMission or to CheckRaidRequirements
 * and StartRaid; EndScreen removes the currency listener and deletes teams marked deleted on the
 * server.
 */
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.Shared;
using Assets.Scripts.Game.Tutorial;
using Messages.currency;
using Messages.hero;
using Messages.pvp;
using Messages.raid;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Logic;

namespace Assets.Scripts.Game.MissionLaunch
{
    /// <summary>
    /// Derives from MissionLaunchBaseScreenController, whose side supplies the members used here
    /// but not declared, such as confirmButton, titleText, _characterChooser, _leaderPanel,
    /// _missionXML, _busyContext, _result, currentTeam and lastStageAttackOrder. BeginScreen hides
    /// the opponent, attack order and stats panels, so running it after an Initialize call would
    /// undo the panels that Initialize chose.
    /// </summary>
    public class MissionLaunchScreenController : MissionLaunchBaseScreenController
    {
        [RequiredForScreen]
        [SerializeField] protected TeamChooser _teamChooser;
        [RequiredForScreen]
        [SerializeField] protected CharacterChooserScrollViewController _friendChooser;
        /// <summary>
        /// Shown only for HeroEventBattle missions that list required heroes, where it takes the
        /// place of the leader panel.
        /// </summary>
        public GameObject requiredHeroesPanel;
        /// <summary>
        /// Team slots in display order. Only the first _missionXML.TeamSize entries are shown and
        /// used; Initialize hides the rest and the toggle loops never reach them.
        /// </summary>
        public List<CharacterPortraitContainer_Clickable_MissionLaunch> playerContainers = new List<CharacterPortraitContainer_Clickable_MissionLaunch>();
        /// <summary>
        /// Read-only portraits of the heroes a HeroEventBattle requires, filled in the order of
        /// _requiredHeroKeys, one key per container.
        /// </summary>
        public List<CharacterPortraitContainer> requiredHeroContainers = new List<CharacterPortraitContainer>();
        /// <summary>
        /// The portraits that show the attack order, indexed by team slot like lastStageAttackOrder.
        /// </summary>
        public List<CharacterPortraitContainer> portraitContainers = new List<CharacterPortraitContainer>();
        /// <summary>
        /// The enemy stats panel, shown for the mission types whose enemy data is loaded.
        /// </summary>
        public GameObject statsPanel;
        /// <summary>
        /// Base names of heroes of which the party must hold at least one; null when the mission
        /// has no requirement, as with the short Initialize overload.
        /// </summary>
        protected List<string> _requiredHeroKeys;
        /// <summary>
        /// Rift region and node index handed to the full Initialize; the short overload stores null
        /// and 0.
        /// </summary>
        protected BaseRiftRegion _regionContext;
        protected int _nodeIndexContext;
        /// <summary>
        /// When false, CheckRequirements skips the airship search and passes a default RxGukey to
        /// its callback.
        /// </summary>
        protected bool _needsAirship = true;
        /// <summary>
        /// Maps each required hero's base name to whether a slot currently holds a hero with that
        /// name. It is rebuilt on each full Initialize with every key set to false; toggleCharacter
        /// updates it and CheckRequiredHeroes reads it.
        /// </summary>
        protected Dictionary<string, bool> _hasRequiredHeroInParty = new Dictionary<string, bool>();
        /// <summary>
        /// Health fraction per hero uniqueID for the slot portraits. A hero with no entry is drawn
        /// at 1, full health. Each Initialize replaces the whole dictionary rather than merging.
        /// </summary>
        protected Dictionary<RxGukey, float> _characterHealthFractions = new Dictionary<RxGukey, float>();

        /// <summary>
        /// Cost text on the confirm button. It is shown, with the icon that matches the mission's
        /// currency, only when _currencyCost is above 0.
        /// </summary>
        [RequiredForScreen] public TextMeshProUGUI confirmButtonCurrencyText;
        [RequiredForScreen] public Image confirmButtonTempleKeyIcon;
        [RequiredForScreen] public Image confirmButtonEnergyIcon;
        [RequiredForScreen] public Image confirmButtonGWEnergyIcon;
        [RequiredForScreen] public Image confirmButtonHeroEventEnergyIcon;
        [RequiredForScreen] public Image confirmButtonDungeonEventKeyIcon;
        /// <summary>
        /// Visible only when Initialize gets isRaidable true. Its click runs CheckRequirements
        /// first and then CheckRaidRequirements.
        /// </summary>
        [RequiredForScreen] public Button raidAllButton;
        [RequiredForScreen] public TextMeshProUGUI raidAllButtonCurrencyText;
        [RequiredForScreen] public Image raidAllButtonEnergyIcon;
        [RequiredForScreen][SerializeField] private Button _saveTeamsButton;
        /// <summary>
        /// Switches between the hero and saved-team choosers; when it is not assigned,
        /// setActiveChooser toggles the two choosers itself.
        /// </summary>
        public TabButtonGroup chooserTabButtonGroup;
        public TabButton friendsTab;
        /// <summary>
        /// Filled once the friends list arrives with the friend heroes used against the maximum;
        /// friendsUsedResetText shows the next reset time as HH:mm.
        /// </summary>
        public TextMeshProUGUI friendsUsedText;
        public TextMeshProUGUI friendsUsedResetText;

        //arena stuffs
        public PlayerInfoPanel opponentPlayerInfoPanel;
        /// <summary>
        /// Launch button that Arena uses in place of confirmButton; only InitializeFromArenaTeam
        /// shows it.
        /// </summary>
        public Button arenaLaunchButton;
        public Button arenaRefreshButton;
        public TextMeshProUGUI arenaRefreshButtonLabel;
        /// <summary>
        /// Soft currency price of an arena refresh. onAccountCurrencyUpdated compares it with the
        /// player's soft_currency on every currency update.
        /// </summary>
        public int arenaRefreshCost;
        /// <summary>
        /// Holds the name of the saved team that matches the slots, or is empty once the player
        /// hand-picks a hero.
        /// </summary>
        [RequiredForScreen][SerializeField] protected TextMeshProUGUI _selectedTeamLabel;
        /// <summary>
        /// Currency displays. ConfigureViewForMissionType hides both first; toggle 1 then shows the
        /// mission's currency, and toggle 2 is used only for Arena's soft currency.
        /// </summary>
        public CurrencyTimerToggle currencyToggle1;
        public CurrencyTimerToggle currencyToggle2;

        //MineNode
        protected int _teamPowerScore;
        /// <summary>
        /// Power score the defence is rated against; it stays 0 until SetTargetPowerScore is
        /// called.
        /// </summary>
        protected int _targetPowerScore;
        /// <summary>
        /// Defence rating widgets, shown and updated only for MineDefense.
        /// </summary>
        public GameObject defenseRatingContainer;
        public TextMeshProUGUI defenseRatingTitle;
        public TextMeshProUGUI defenseRatingText;
        public TextMeshProUGUI defenseRatingInfo;
        public Slider defenseRatingSlider;

        /// <summary>
        /// Opens PickAttackOrderDialog. It is wired only when assigned in the scene.
        /// </summary>
        public Button changeAttackOrderButton;
        public GameObject attackOrderPanel;

        /// <summary>
        /// Mission type from the last Initialize. ConfigureViewForMissionType, CheckRequirements
        /// and CheckRaidRequirements each branch on it.
        /// </summary>
        protected MissionType _type;
        /// <summary>
        /// Preset IDs after the TeamSize trim, airships included. In defence missions
        /// CheckRequirements searches them for an airship.
        /// </summary>
        protected List<RxGukey> _initialIDs;
        /// <summary>
        /// Cost shown on the confirm or raid-all button and checked by CheckRequirements; the Arena
        /// and guild war checks require 1 instead.
        /// </summary>
        protected int _currencyCost;
        protected bool _characterHealthBarsEnabled;
        /// <summary>
        /// Which chooser setActiveChooser last picked: true for heroes, false for saved teams.
        /// </summary>
        private bool characterChooserActive = false;

        private void Awake()
        {
            // Hides the attack order panel as soon as the object loads, before any Initialize
            // decides whether the perk allows it.
            attackOrderPanel.NullSafeSetActive(false);
        }

        public override void BeginScreen()
        {
            base.BeginScreen();

            _selectedTeamLabel.text = string.Empty;
            // Keeps the arena refresh button's interactable state current while the screen is
            // open; EndScreen removes the same handler.
            EventManager.addListener<AccountCurrencyData.Updated>(onAccountCurrencyUpdated);

            // Confirm and arena launch share the full checks; raid-all runs them first and then
            // adds the raid-only checks.
            confirmButton.onClick.AddListener(() => {
                // LaunchMission receives the airship ID that CheckRequirements settled on, and
                // runs only if every check passed.
                CheckRequirements(LaunchMission);
            });
            raidAllButton.onClick.AddListener(() =>
            {
                CheckRequirements(CheckRaidRequirements);
            });
            // The label states a price of 1, matching the single arena_energy that
            // CheckRequirements requires for Arena.
            arenaLaunchButton.GetComponentInChildren<TextMeshProUGUI>().text = GameDataManager.getLocalizedString("raid_currency_cost_button_label", "<sprite name=arenaCoin>", 1);
            arenaLaunchButton.onClick.AddListener(() =>
            {
                CheckRequirements(LaunchMission);
            });
            arenaRefreshButton.onClick.AddListener(() =>
            {
                // The screen only fires the request; the refresh itself is left to whatever
                // listens for RefreshArenaOpponentRequestEvent.
                EventManager.fire(new RefreshArenaOpponentRequestEvent());
            });
            // Stays hidden until InitializeFromArenaTeam turns it on.
            arenaRefreshButton.NullSafeSetActive(false);
        
            if (changeAttackOrderButton != null)
            {
                changeAttackOrderButton.onClick.AddListener(() =>
                {
                    // The dialog is given only the slots that are filled; the chosen order is
                    // stored and immediately drawn onto the portraits.
                    ScreenDirector.Director.PushDialogWithKey("PickAttackOrderDialog", (ScreenDialogController controller) => {

                        // Empty slots are skipped, so the dialog's list can be shorter than
                        // portraitContainers.
                        List<Character> characters = new List<Character>();
                        foreach (CharacterPortraitContainer c in portraitContainers)
                        {
                            if (c.character != null)
                                characters.Add(c.character);
                        }

                        (controller as PickAttackOrderDialogController).onDialogConfirmed.AddListener((ScreenDialogController sdc) =>
                        {
                            // The dialog's order replaces the previous order completely, and
                            // syncAttackOrder renumbers every portrait from it.
                            this.lastStageAttackOrder = (sdc as PickAttackOrderDialogController).order;
                            this.syncAttackOrder();
                        });
                        (controller as PickAttackOrderDialogController).Initialize(characters, this.lastStageAttackOrder);
                    });
                });
            }

            // Registers the click callbacks on the slot portraits through the base class.
            ConfigureCharacterPortraitContainerCallbacks(playerContainers);

            opponentPlayerInfoPanel.NullSafeSetActive(false);

            attackOrderPanel.NullSafeSetActive(false);

            statsPanel.NullSafeSetActive(false);

            // The slider starts at zero with the unsafe text; only a MineDefense pick in
            // toggleCharacter moves them.
            defenseRatingSlider.value = 0;
            defenseRatingText.text = GameDataManager.getLocalizedString("missionlaunch_defense_unsafe");
        }

        /// <summary>
        /// Teams marked deleted are removed on the server only when the screen ends. The local copy
        /// is dropped once the server agrees; a failure is only logged. Iteration runs over a copy
        /// because removeTeam changes the dictionary while requests are still out.
        /// </summary>
        public override void EndScreen()
        {
            // When logged out, no removal request is sent and the marked teams are left in the
            // dictionary.
            if (LoginManager.Instance.IsLoggedIn)
            {
                List<Team> toDelete = new List<Team>(ClientAccountData.LocalPlayer.teams.Values);

                foreach (Team team in toDelete)
                {
                    if (team.deleted)
                    {
                        // Copied into a local so that each response callback removes the team its
                        // own request named.
                        RxGukey teamToDeleteId = team.teamID;

                        Messages.team.RxTeam_RemoveTeamRequest request = new Messages.team.RxTeam_RemoveTeamRequest();
                        request.teamID = teamToDeleteId;

                        // Each request is answered asynchronously, possibly after the screen has
                        // ended. If no response arrives at all, nothing is logged and the team
                        // stays in the dictionary, still marked.
                        CommsManager.Instance.RequestServerResponse<Messages.team.RxTeam_RemoveTeamResponse>(request, (receivedResponse, response) => {
                            if (receivedResponse)
                            {
                                if (response.success)
                                {
                                    ClientAccountData.LocalPlayer.removeTeam(teamToDeleteId);
                                }
                                else
                                {
                                    RxLog.Error("Failed to remove team with ID: " + teamToDeleteId + "  name: " + team.getName());
                                }
                            }
                        });
                    }
                }
            }

            // Pairs with the addListener in BeginScreen.
            EventManager.removeListener<AccountCurrencyData.Updated>(onAccountCurrencyUpdated);
        }

        /// <summary>
        /// Clicking a filled slot deselects its hero in the chooser that owns it, local or friend.
        /// </summary>
        protected override void clickedPlayerPortrait(CharacterPortraitContainer_Clickable_MissionLaunch ppc)
        {
            // Clicking an empty slot does nothing.
            if (ppc.character != null)
            {
                if (ppc.character.teamType == Team.TeamType.Player)
                {
                    // Player heroes come from _characterChooser, so the hero is cleared there and
                    // the slot is emptied through toggleCharacter.
                    _characterChooser.DeselectCharacter(ppc.character);
                    toggleCharacter(ppc.character, false);
                }
                else if (ppc.character.teamType == Team.TeamType.Ally)
                {
                    _friendChooser.DeselectCharacter(ppc.character);
                    toggleFriendCharacter(ppc.character, false);
                }
                
            }
        }

        /// <summary>
        /// Fallback tournament: no opponent, no PVP team and the default mission file, so stage 0
        /// keeps its file enemies.
        /// </summary>
        public void InitializeForFallbackTournament(
            ArenaLaunchScreenResultDelegate result,
            List<RxGukey> initalHeroIDs = null)
        {
            // A null opponent key takes the offline branch of GetMissionXMLFromPVPTeam, and a null
            // team leaves the mission file's stage 0 enemies in place with fakeEnemies empty. Node
            // level 1 and a refresh cost of 0 are passed, and no airship is required.
            InitializeFromTournamentTeam(null,
                ClientAccountData.BusyContext.None,
                false,
                1,
                null,
                0,
                result,
                initalHeroIDs,
                true);
        }

        /// <summary>
        /// Builds a tournament battle from an opponent's PVP team. The result callback wraps the
        /// launch response in an ArenaLaunchScreenResult whose mission info carries the faked enemy
        /// team.
        /// </summary>
        public void InitializeFromTournamentTeam(
            string opponentGukey,
            ClientAccountData.BusyContext context,
            bool requireAirship,
            int nodeLevel,
            RxPVP_FullTeam team,
            int refreshCost,
            ArenaLaunchScreenResultDelegate result,
            List<RxGukey> initalHeroIDs = null,
            bool isDefault = false)
        {
            // Tournament starts with every launch button hidden. ConfigureViewForMissionType later
            // shows confirmButton when the mission has stages, while the arena buttons stay off.
            confirmButton.NullSafeSetActive(false);
            arenaLaunchButton.NullSafeSetActive(false);
            arenaRefreshButton.NullSafeSetActive(false);

            // Sets the refresh button's interactable state right away instead of waiting for a
            // currency event.
            onAccountCurrencyUpdated(null);
            // isDefault selects which tournament mission file is loaded; the same name is reused
            // for the MissionInfo in the callback.
            string missionFilename = ClientAccountData.LocalPlayer.tournamentManager.GetMissionXMLName(isDefault);
            // GetMissionXMLFromPVPTeam fills this with the opponent's heroes; the callback adds
            // these same objects to stage 0's opposing team.
            List<Character> fakeEnemies = new List<Character>();
            MissionXML xml = GetMissionXMLFromPVPTeam(opponentGukey, 
                missionFilename,
                MissionType.Tournament,
                team,
                fakeEnemies);
            
            // The positional arguments are: no drop or help key, no currency cost, no health
            // fractions, health bars off, and not raidable. The attack order request keeps its
            // default.
            Initialize(
                MissionType.Tournament,
                context,
                xml,
                string.Empty,
                null,
                nodeLevel,
                requireAirship,
                0,
                initalHeroIDs,
                null,
                false,
                (missionLaunchSuccess, missionLaunchResponse) => {
                    // Each selected ID is looked up on the local player, so the allies keep the
                    // order the response lists them in.
                    List<Character> allyCharacters = new List<Character>();

                    foreach (RxGukey hid in missionLaunchResponse.selectedHeroIDs)
                    {
                        allyCharacters.Add(ClientAccountData.LocalPlayer.getHeroByID(hid));
                    }

                    // The MissionInfo is built from the mission file by name, so stage 0's
                    // opposing team starts as whatever that file defines.
                    MissionInfo compileMissionInfo = new MissionInfo(allyCharacters, missionFilename, MissionType.Tournament);

                    MissionStage stage0 = compileMissionInfo.stages[0];
                    // The default tournament keeps the opposing team from the mission file;
                    // otherwise it is replaced by a fresh team.
                    if (!isDefault)
                    {
                        stage0.opposingTeam = new Team(new RxGukey(), string.Empty);
                    }
                    bool first = true;
                    // Each faked enemy gets a new random ID, so it cannot collide with real
                    // heroes; the first one leads.
                    foreach (Character c in fakeEnemies)
                    {
                        // The uniqueID is replaced after the XML was written, so the XML entries
                        // keep the original hero keys while the battle characters carry new IDs.
                        c.uniqueID = RxGukey.NewRandom();

                        if (first)
                        {
                            first = false;
                            c.leader = true;
                        }
                        
                        stage0.opposingTeam.addCharacter(c);
                    }
                    
                    // The XML with stage 0 rewritten is attached, so the mission info carries the
                    // same enemy list as the battle.
                    compileMissionInfo.missionXML = xml;

                    // The launch response's fields are copied one by one into an
                    // ArenaLaunchScreenResult, so the caller also gets fakeMissionInfo.
                    ArenaLaunchScreenResult fakedResult = new ArenaLaunchScreenResult();
                    fakedResult.confirmed = missionLaunchResponse.confirmed;
                    fakedResult.confirmFailReasonStr = missionLaunchResponse.confirmFailReasonStr;
                    fakedResult.selectedAirshipID = missionLaunchResponse.selectedAirshipID;
                    fakedResult.selectedHeroIDs = missionLaunchResponse.selectedHeroIDs;
                    fakedResult.fakeMissionInfo = compileMissionInfo;
                    // Read when the callback runs, so an order chosen after Initialize is
                    // included.
                    fakedResult.lastStageAttackOrder = this.lastStageAttackOrder;

                    // missionLaunchSuccess is passed through unchanged, and the MissionInfo above
                    // is built whether or not the launch succeeded.
                    result(missionLaunchSuccess, fakedResult);
                },
                false);
        }

        /// <summary>
        /// Same flow as the tournament path for arena. The refresh button is shown, and its cost is
        /// stored for the affordability check.
        /// </summary>
        public void InitializeFromArenaTeam(
            string opponentGukey,
            ClientAccountData.BusyContext context,
            bool requireAirship,
            int nodeLevel,
            RxPVP_FullTeam team,
            MissionType missionType,
            int refreshCost,
            ArenaLaunchScreenResultDelegate result,
            List<RxGukey> initalHeroIDs = null)
        {
            confirmButton.NullSafeSetActive(false);
            arenaLaunchButton.NullSafeSetActive(true);
            // Arena shows its own launch and refresh buttons and hides confirm.
            arenaRefreshButton.NullSafeSetActive(true);

            // refreshCost is placed in the localized label as the amount shown.
            arenaRefreshButtonLabel.text = GameDataManager.getLocalizedString("pvp_refresh_cost_button_label", "gold", refreshCost);
            this.arenaRefreshCost = refreshCost;
            // Called with null, because the handler ignores its argument; this sets the refresh
            // button's state for the new cost at once.
            onAccountCurrencyUpdated(null);
            List<Character> fakeEnemies = new List<Character>();
            // The arena mission file is fixed here. missionType only steers the screen, while the
            // MissionInfo below is always built as Arena.
            MissionXML xml = GetMissionXMLFromPVPTeam(opponentGukey, "arena", MissionType.Arena, team, fakeEnemies);

            // Passes a currency cost of 1, no health data and health bars off; not raidable.
            Initialize(missionType, context, xml, string.Empty, null, nodeLevel, requireAirship, 1, initalHeroIDs, null, false, (missionLaunchSuccess, missionLaunchResponse) => {
                List<Character> allyCharacters = new List<Character>();

                foreach (RxGukey hid in missionLaunchResponse.selectedHeroIDs)
                {
                    allyCharacters.Add(ClientAccountData.LocalPlayer.getHeroByID(hid));
                }

                // Unlike the tournament path, the opponent's key is given to the MissionInfo, and
                // stage 0's opposing team is replaced even when fakeEnemies is empty.
                MissionInfo compileMissionInfo = new MissionInfo(allyCharacters, "arena", MissionType.Arena, new RxGukey(opponentGukey));

                MissionStage stage0 = compileMissionInfo.stages[0];
                stage0.opposingTeam = new Team(new RxGukey(), string.Empty);
                bool first = true;
                foreach (Character c in fakeEnemies)
                {
                    c.uniqueID = RxGukey.NewRandom();
                    if (first)
                    {
                        first = false;
                        c.leader = true;
                    }

                    stage0.opposingTeam.addCharacter(c);
                }

                compileMissionInfo.missionXML = xml;

                ArenaLaunchScreenResult fakedResult = new ArenaLaunchScreenResult();
                fakedResult.confirmed = missionLaunchResponse.confirmed;
                fakedResult.confirmFailReasonStr = missionLaunchResponse.confirmFailReasonStr;
                fakedResult.selectedAirshipID = missionLaunchResponse.selectedAirshipID;
                fakedResult.selectedHeroIDs = missionLaunchResponse.selectedHeroIDs;
                fakedResult.fakeMissionInfo = compileMissionInfo;
                fakedResult.lastStageAttackOrder = this.lastStageAttackOrder;

                result(missionLaunchSuccess, fakedResult);

            }, false);
        }

        /// <summary>
        /// The refresh button is usable only while soft currency covers arenaRefreshCost.
        /// </summary>
        void onAccountCurrencyUpdated(AccountCurrencyData.Updated eventobj)
        {
            // Example: a cost of 50 with 49 soft currency disables the button, while 50 enables
            // it.
            arenaRefreshButton.interactable = (this.arenaRefreshCost <= ClientAccountData.LocalPlayer.currency.getCurrency("soft_currency"));
        }

        /// <summary>
        /// Loads the mission file and, when a PVP team is given, replaces stage 0's enemies with
        /// that team's heroes at full HP. Those heroes are also appended to fakeEnemies for the
        /// caller. A null or all-default opponent key counts as offline, so the opponent panel is
        /// hidden.
        /// </summary>
        MissionXML GetMissionXMLFromPVPTeam(string opponentGukey, string missionFilename, MissionType missionType, RxPVP_FullTeam team, List<Character> fakeEnemies)
        {
            // The key is compared as text with the string form of a default RxGukey.
            if (opponentGukey == new RxGukey().ToString() || opponentGukey == null)
            {
                opponentPlayerInfoPanel.NullSafeSetActive(false);
                // offline pvp - show if possible
                attackOrderPanel.NullSafeSetActive(canShowAttackOrderPanel());
            }
            else
            {
                opponentPlayerInfoPanel.NullSafeSetActive(true);
                // setPlayer receives the opponent key; the two true flags are passed on as they
                // stand.
                opponentPlayerInfoPanel.setPlayer(opponentGukey, true, true);

                attackOrderPanel.NullSafeSetActive(false);
            }
            // The file is read by name and then parsed as MissionXML, with the name passed to the
            // deserializer alongside the text.
            string xmlString = GameDataManager.LoadString(missionFilename);
            MissionXML xml = GameDataManager.genericXmlDeserializer.Load<MissionXML>(missionFilename, xmlString);

            // A null team keeps the file's stage 0 enemies and leaves fakeEnemies empty.
            if (team != null)
            {
                List<string> heroGukeys = new List<string>();
                foreach (RxItem_PlatformHeroItem phi in team.heroes)
                {
                    Character c = GlobalDataCache.characterFromPlatformItem(phi);
                    if (c != null)
                    {
                        // heroGukeys is filled in step with fakeEnemies, so index i matches in the
                        // loop below. Items that produce no character are skipped in both.
                        heroGukeys.Add(c.uniqueID.ToString());
                        fakeEnemies.Add(c);
                        // Current HP is set to the HP stat value, so each opponent hero enters the
                        // battle at full health.
                        c.setCurrentHP(c.getStatValue(Character.StatType.HP, false, false));
                    }
                }

                // Stage 0's enemy list is replaced outright and sized to the heroes that
                // converted, so the file must define at least one stage. Example: three platform
                // items, one of which yields null, give two entries.
                xml.Stages[0].Enemies = new StageXML.EnemyEntry[fakeEnemies.Count];
                for (int i = 0; i < fakeEnemies.Count; i++)
                {
                    StageXML.EnemyEntry enemy = new StageXML.EnemyEntry();
                    enemy.Ascended = fakeEnemies[i].isAscended;
                    enemy.Stars = fakeEnemies[i].stars;
                    enemy.Level = fakeEnemies[i].level;
                    enemy.Rank = fakeEnemies[i].rank;
                    enemy.Character = fakeEnemies[i].archetype;
                    enemy.Factor = fakeEnemies[i].element;
                    // The key is taken before the callbacks assign new random uniqueIDs, so the
                    // XML keeps each hero's original key.
                    enemy.HeroGukey = heroGukeys[i];
                    // In the offline case this is null or the default key text.
                    enemy.OwnerGukey = opponentGukey;
                    enemy.ArtifactEquippedOnBackingCharacter = fakeEnemies[i].artifactEquipped;

                    xml.Stages[0].Enemies[i] = enemy;
                }
            }

            return xml;
        }

        /// <summary>
        /// Friendly duel. The combat starts directly from here, but only when the launch succeeded,
        /// and the screen is popped when it finishes.
        /// </summary>
        public void InitializeFromFriendlyPVPTeam(string opponentGukey, MissionType missionType, RxPVP_FullTeam team)
        {
            List<Character> fakeEnemies = new List<Character>();
            // The friendly duel uses the pvp_default mission file with no busy context, level 1,
            // no airship and no cost.
            MissionXML xml = GetMissionXMLFromPVPTeam(opponentGukey, "pvp_default", missionType, team, fakeEnemies);
            Initialize(missionType, ClientAccountData.BusyContext.None, xml, string.Empty, null, 1, false, 0, null, null, false, (missionLaunchSuccess, missionLaunchResponse) => {
                // On a failed launch nothing is built and the screen is left as it is.
                if (missionLaunchSuccess)
                {
                    List<Character> allyCharacters = new List<Character>();

                    foreach (RxGukey hid in missionLaunchResponse.selectedHeroIDs)
                    {
                        Character c = ClientAccountData.LocalPlayer.getHeroByID(hid);
                        allyCharacters.Add(c);
                    }

                    MissionInfo compileMissionInfo = new MissionInfo(allyCharacters, "pvp_default", MissionType.FriendlyBattle, new RxGukey(opponentGukey));

                    MissionStage stage0 = compileMissionInfo.stages[0];
                    stage0.opposingTeam = new Team(new RxGukey(), string.Empty);
                    bool first = true;
                    foreach (Character c in fakeEnemies)
                    {
                        c.uniqueID = RxGukey.NewRandom();
                        if (first)
                        {
                            first = false;
                            c.leader = true;
                        }

                        stage0.opposingTeam.addCharacter(c);
                    }

                    compileMissionInfo.missionXML = xml;
                    // The mission name joins both account names; the opponent's comes from
                    // GlobalDataCache.
                    string missionName = "Duel: " + ClientAccountData.LocalPlayer.AccountName + " vs " + GlobalDataCache.getPlayerData(opponentGukey).accountName;
                    // Combat starts with the response's visualize flag and attack order, and the
                    // screen is popped when the completion callback runs.
                    ClientAccountData.LocalPlayer.MissionManager.BeginCombat(compileMissionInfo, missionName, missionLaunchResponse.visualize, missionLaunchResponse.lastStageAttackOrder, MissionType.FriendlyBattle, () => ScreenDirector.Director.PopScreen());
                }
            }, false);
        }

        /// <summary>
        /// Overload without required heroes or rift context: no requirements, region null, node
        /// index 0. Without requestAttackOrder the attack order panel stays hidden.
        /// </summary>
        public void Initialize(MissionType type, ClientAccountData.BusyContext context, MissionXML missionXML,
            string itemDropsKey, string missionHelpKey, int nodeLevel, bool needsAirship, int currencyCost,
            List<RxGukey> initialIDs, Dictionary<RxGukey, float> characterHealthFractions, bool characterHealthBarsEnabled, 
            MissionLaunchScreenResultDelegate result, bool isRaidable = false, bool requestAttackOrder = true)
        {

            // No required heroes, no rift region and node index 0 are passed on.
            Initialize(type, context, missionXML, itemDropsKey, missionHelpKey, nodeLevel, needsAirship, currencyCost, initialIDs, null, null, 0, characterHealthFractions, characterHealthBarsEnabled, result, isRaidable);
            if (!requestAttackOrder)
            {
                // Applied after the full Initialize, which may have turned the panel on in
                // ConfigureViewForMissionType.
                attackOrderPanel.NullSafeSetActive(false);
            }
        }

        /// <summary>
        /// Order matters: the base Initialize sets _missionXML, which the chooser sizes and slot
        /// loops below read.
        /// </summary>
        public void Initialize(MissionType type, ClientAccountData.BusyContext context, MissionXML missionXML,
            string itemDropsKey, string missionHelpKey, int nodeLevel, bool needsAirship, int currencyCost,
            List<RxGukey> initialIDs, List<string> requiredHeroKeys, BaseRiftRegion regionContext, int nodeIndex,
            Dictionary<RxGukey, float> characterHealthFractions, bool characterHealthBarsEnabled, MissionLaunchScreenResultDelegate result, bool isRaidable)
        {
            Initialize(type, context, missionXML, itemDropsKey, missionHelpKey, nodeLevel, initialIDs, result);
            // These fields are all set before anything below reads them; _type in particular has
            // to be in place before ConfigureViewForMissionType runs at the end.
            _needsAirship = needsAirship;
            _requiredHeroKeys = requiredHeroKeys;
            _regionContext = regionContext;
            _nodeIndexContext = nodeIndex;
            _type = type;
            _currencyCost = currencyCost;

            // The tutorial can force an empty starting team, discarding any prefilled IDs.
            if (TutorialManager.Instance.GetClearPrePopulatedHeroes())
            {
                initialIDs = null;
            }

            // Every required hero starts as absent; toggleCharacter flips them as picks change.
            _hasRequiredHeroInParty = new Dictionary<string, bool>();
            if (_requiredHeroKeys != null)
            {
                foreach (string key in _requiredHeroKeys)
                {
                    _hasRequiredHeroInParty[key] = false;
                }
            }

            List<RxGukey> occupiedHeroIDs = new List<RxGukey>();
            // IDs the account reports as occupied for this busy context. They are passed to both
            // the team chooser and the hero chooser.
            occupiedHeroIDs = ClientAccountData.LocalPlayer.getOccupiedItemIDsByContext(context);
            //We want to pull a busy airship out of the busy list so they show up selected in the chooser.
            if (type == MissionType.MineDefense || type == MissionType.SetFriendlyDefense)
            {
                if (initialIDs != null)
                {
                    // Except also drops duplicates. Example: occupied [a, b, c] with preset [b,
                    // ship] leaves [a, c], so b can be selected from the preset.
                    occupiedHeroIDs = occupiedHeroIDs.Except(initialIDs).ToList();
                }
            }
            
            // The team chooser gets the same occupied list as the hero chooser.
            _teamChooser.setBusyCharacterIDs(occupiedHeroIDs, true);
            _teamChooser.SetSelectedTeamLabel(_selectedTeamLabel);

            // Without health data, an empty dictionary is used, so the lookups in the toggles need
            // no null checks.
            if (characterHealthFractions.NonNull())
            {
                _characterHealthFractions = characterHealthFractions;
            }
            else
            {
                _characterHealthFractions = new Dictionary<RxGukey, float>();
            }
            _characterHealthBarsEnabled = characterHealthBarsEnabled;

            // Every list starts with the usable-in-combat filter.
            List<CharacterFilter> filters = new List<CharacterFilter>
            {
                new CharacterFilter_UsableInCombat()
            };
            // Mission filters are added after the usable-in-combat filter, so both apply.
            if (missionXML.Filters != null && missionXML.Filters.GetCount() > 0)
            {
                filters.AddRange(missionXML.Filters);
            }

            // Hand-picking a hero drops any saved-team selection, because the team no longer
            // matches.
            _characterChooser.Init(_missionXML.TeamSize, ScreenKey, (Character c, bool selected) =>
            {
                toggleCharacter(c, selected);
                _teamChooser.forceSelectTeam(null);
                _selectedTeamLabel.text = string.Empty;
            },
            () => {
                // The hero list is supplied as a function rather than as a list built now.
                return ClientAccountData.LocalPlayer.getAllHeroes();
            }, occupiedHeroIDs, filters, _characterHealthFractions, _characterHealthBarsEnabled);

            if (_friendChooser.NonNull())
            {
                // The friends tab appears only for mission types that allow friend heroes and when
                // the mission has ally slots. The friend chooser is filled asynchronously once the
                // friends list arrives.
                if (FriendsManager.CanUseFriendHeroes(type) && _missionXML.AllySize > 0)
                {
                    // The tab is shown here and hidden in the else branch, so it matches this
                    // mission each time Initialize runs.
                    friendsTab.NullSafeSetActive(true);
                    FriendsManager friendsManager = ClientAccountData.LocalPlayer.GetFriendsManager();
                    friendsUsedText.text = string.Empty;
                    friendsUsedResetText.text = GameDataManager.getLocalizedString("friends_used_reset_text",
                        friendsManager.GetNextReset().ToString("HH:mm"));
                    // Everything in this callback runs only after the friends list request
                    // completes, so the friend chooser stays empty until then.
                    friendsManager.RequestListFriends(() => {
                        _friendChooser.Init(_missionXML.AllySize, ScreenKey, (Character c, bool selected) =>
                        {
                            toggleFriendCharacter(c, selected);
                            _teamChooser.forceSelectTeam(null);
                            _selectedTeamLabel.text = string.Empty;
                        }, () => {
                            return friendsManager.GetFriendsRepresentativeHeroes();
                        }, friendsManager.GetFriendsUsedRepresentativeHeroes(), filters);
                        // Friend heroes are optional, so the minimum selection is zero.
                        _friendChooser.SetMinSelectedCharacters(0);
                        // Shows heroes used so far against the usage limit, both read from the
                        // friends manager.
                        friendsUsedText.text = GameDataManager.getLocalizedString("friends_used_text",
                            friendsManager.GetHeroesUsed(), friendsManager.GetMaxHeroUsage());
                    });
                }
                else
                {
                    friendsTab.NullSafeSetActive(false);
                }
            }

            // Choosing a saved team empties every slot and zeroes the power score first, then adds
            // the team's heroes one by one, so leftover picks never mix in.
            _teamChooser.init((team, selected) =>
            {
                // The chooser's selection and currentTeam are emptied before the slots, so nothing
                // from the previous picks survives the team switch.
                _characterChooser.ClearSelectedCharacters();
                currentTeam.Clear();

                for (int i = 0; i < playerContainers.Count && i < _missionXML.TeamSize; i++)
                {
                    CharacterPortraitContainer_Clickable_MissionLaunch ppc = playerContainers[i];
                    if (ppc.NonNull())
                    {
                        ppc.setCharacter(null);
                    }
                }
                // Reset because toggleCharacter only ever adds to the score; without this the old
                // team's power would stay counted.
                _teamPowerScore = 0;

                List<RxGukey> selectedCharacterIDs = new List<RxGukey>();

                foreach (Character c in team.getCharacters())
                {
                    // toggleCharacter places each hero in the next free slot; if the saved team
                    // holds more heroes than TeamSize, the extras find no slot and are deselected
                    // there.
                    toggleCharacter(c, true);
                    selectedCharacterIDs.Add(c.uniqueID);
                }

                _characterChooser.SetSelectedCharacterIDs(selectedCharacterIDs);

                // The label shows the saved team's name until a hand-pick clears it.
                _selectedTeamLabel.text = team.getName();
            }, false);

            // Empties every slot and shows exactly the first TeamSize. Example: five containers
            // and TeamSize 3 leave containers 3 and 4 hidden.
            for (int i = 0; i < playerContainers.Count; i++)
            {
                CharacterPortraitContainer_Clickable_MissionLaunch ppc = playerContainers[i];
                if (ppc.NonNull())
                {
                    ppc.setCharacter(null);
                    if (i < _missionXML.TeamSize)
                        ppc.gameObject.SetActive(true);
                    else
                        ppc.gameObject.SetActive(false);
                }
            }

            // Airship IDs always pass the filter and do not use a slot; hero IDs are capped at
            // TeamSize. Example: TeamSize 3 with IDs [h1, airship, h2, h3, h4] keeps the airship
            // and h1 to h3. The count drops only for non-airships.
            if (initialIDs != null)
            {
                var lp = ClientAccountData.LocalPlayer;
                int charsLeft = missionXML.TeamSize;
                initialIDs = initialIDs.FindAll((RxGukey iid) =>
                {
                    // For each ID the player's airships are scanned in full.
                    if (lp.getAllAirships().Any(airship => airship.uniqueID == iid)) return true;
                    // Postfix decrement: with charsLeft 3 the first three non-airship IDs see 3, 2
                    // and 1 and pass; the fourth sees 0 and is dropped, and the counter keeps
                    // falling below zero.
                    return charsLeft-- > 0;
                });
                List<RxGukey> selectedCharacterIDs = new List<RxGukey>();

                foreach (RxGukey id in initialIDs)
                {
                    // Busy IDs and IDs the player no longer owns are skipped silently. Airship IDs
                    // are checked as heroes here and so are normally left out of the selection.
                    bool isOccupied = occupiedHeroIDs.Contains(id);
                    if (!isOccupied)
                    {
                        if (ClientAccountData.LocalPlayer.checkHeroIDExists(id))
                        {
                            Character c = ClientAccountData.LocalPlayer.getHeroByID(id);
                            selectedCharacterIDs.Add(id);

                            // The hero is placed in a slot as soon as it is found; the chooser
                            // receives the full selection after the loop.
                            toggleCharacter(c, true);
                        }
                    }
                }

                _characterChooser.SetSelectedCharacterIDs(selectedCharacterIDs);
            }

            // Stored after filtering, so CheckRequirements finds the preset airship in the trimmed
            // list.
            _initialIDs = initialIDs;

            // Numbers the portraits from lastStageAttackOrder as it stands once the slots are
            // filled.
            syncAttackOrder();

            // Runs last, because it reads _type, _currencyCost, _requiredHeroKeys and _missionXML,
            // all set above.
            ConfigureViewForMissionType(nodeLevel, isRaidable);
        }

        /// <summary>
        /// Hides every base portrait, then shows the currency toggles, buttons and panels that fit
        /// _type. The checks are independent ifs followed by an else-if chain, so a type can match
        /// one toggle block and one layout block.
        /// </summary>
        private void ConfigureViewForMissionType(int nodeLevel, bool isRaidable)
        {
            // Every portrait in portraitContainers is hidden before the type-specific setup.
            for (int i = 0; i < portraitContainers.Count; i++)
            {
                portraitContainers[i].gameObject.SetActive(false);
            }

            // The leader panel is shown by default; only the HeroEventBattle branch with required
            // heroes hides it.
            _leaderPanel.NullSafeSetActive(true);
            currencyToggle1.NullSafeSetActive(false);
            currencyToggle2.NullSafeSetActive(false);
            // The raid-all button depends only on isRaidable, whatever the mission type.
            raidAllButton.NullSafeSetActive(isRaidable);

            // Example: StoryBattle shows energy here and then also takes the first layout branch
            // below.
            if (_type == MissionType.RegionRaid || _type == MissionType.Undefined || _type == MissionType.StoryBattleOrRaid || _type == MissionType.PathOfTheAncients || _type == MissionType.StoryBattle)
            {
                currencyToggle1.NullSafeSetActive(true);
                currencyToggle1.SetCurrencyType(CurrencyTextControl.CurrencyTextControlType.energy);
            }
            if (_type == MissionType.Arena)
            {
                currencyToggle1.NullSafeSetActive(true);
                currencyToggle1.SetCurrencyType(CurrencyTextControl.CurrencyTextControlType.arena_energy);
                currencyToggle2.NullSafeSetActive(true);
                currencyToggle2.SetCurrencyType(CurrencyTextControl.CurrencyTextControlType.soft_currency);
            }
            if (_type == MissionType.DungeonEventBattle)
            {
                currencyToggle1.NullSafeSetActive(true);
                currencyToggle1.SetCurrencyType(CurrencyTextControl.CurrencyTextControlType.dungeon_event_key);
            }
            if (_type == MissionType.GuildWarPvE || _type == MissionType.GuildWarPvP)
            {
                currencyToggle1.NullSafeSetActive(true);
                currencyToggle1.SetCurrencyType(CurrencyTextControl.CurrencyTextControlType.guild_war_energy);
            }
            if (_type == MissionType.TempleBattle) {
                currencyToggle1.NullSafeSetActive(true);
                currencyToggle1.SetCurrencyType(CurrencyTextControl.CurrencyTextControlType.temple_key);
            }

            // This runs after GetMissionXMLFromPVPTeam, so for Arena, FriendlyBattle and
            // Tournament the panel ends hidden even where the offline branch showed it.
            if (_type == MissionType.PathOfTheAncients || _type == MissionType.Arena || _type == MissionType.FriendlyBattle
                || _type == MissionType.SetFriendlyDefense || _type == MissionType.GuildWarPvP
                || _type == MissionType.GuildWarPvE || _type == MissionType.Tournament)
            {
                attackOrderPanel.NullSafeSetActive(false);
            }
            else {
                attackOrderPanel.NullSafeSetActive(canShowAttackOrderPanel());
            }

            if (_type == MissionType.Undefined || _type == MissionType.StoryBattle || _type == MissionType.FriendlyBattle || _type == MissionType.Arena || _type == MissionType.Tournament ||
                _type == MissionType.PathOfTheAncients)
            {
                // Enemy stats are loaded and the confirm button shown only when the mission has
                // stages. Tournament loads stats but keeps the panel hidden.
                if (_missionXML.Stages != null && _missionXML.Stages.Length > 0)
                {
                    statsPanel.NullSafeSetActive(_type != MissionType.Tournament);

                    // Stage rank is 1 except for PathOfTheAncients, which uses the player's
                    // current rank.
                    int stageRank = 1;
                    if (_type == MissionType.PathOfTheAncients)
                    {
                        stageRank = ClientAccountData.LocalPlayer.pathOfTheAncientsData.GetCurrentRank();
                    }
                    // LoadEnemyData is started as a coroutine, so enemy stats fill in over later
                    // frames.
                    StartCoroutine(LoadEnemyData(nodeLevel, stageRank));

                    // Arena launches through arenaLaunchButton instead of confirmButton.
                    if (_type != MissionType.Arena)
                    {
                        confirmButton.NullUnsafeSetActive(true);
                    }

                    // Cost text and energy icon appear only for a positive cost; a cost of 0
                    // leaves them as the scene set them.
                    if (_currencyCost > 0)
                    {
                        confirmButtonEnergyIcon.gameObject.SetActive(true);
                        confirmButtonCurrencyText.gameObject.SetActive(true);
                        confirmButtonCurrencyText.text = _currencyCost.ToString();
                    }
                }
            }
            else if (_type == MissionType.GuildWarPvE || _type == MissionType.GuildWarPvP)
            {
                // Guild war forces the arena buttons off and shows the guild war energy icon,
                // though CheckRequirements asks for one guild_war_energy whatever _currencyCost
                // is.
                if (_missionXML.Stages != null && _missionXML.Stages.Length > 0)
                {
                    statsPanel.NullSafeSetActive(true);
                    StartCoroutine(LoadEnemyData(nodeLevel, 1));
                    confirmButton.NullUnsafeSetActive(true);
                    arenaLaunchButton.NullSafeSetActive(false);
                    arenaRefreshButton.NullSafeSetActive(false);
                    if (_currencyCost > 0)
                    {
                        confirmButtonGWEnergyIcon.gameObject.SetActive(true);
                        confirmButtonCurrencyText.gameObject.SetActive(true);
                        confirmButtonCurrencyText.text = _currencyCost.ToString();
                    }
                }
            }
            else if (_type == MissionType.HeroEventBattle)
            {
                // HeroEventBattle shows its energy toggle and loads enemy data here without a
                // stage check, unlike the branches above.
                currencyToggle1.NullSafeSetActive(true);
                currencyToggle1.SetCurrencyType(CurrencyTextControl.CurrencyTextControlType.hero_event_energy);
                statsPanel.NullSafeSetActive(true);
                StartCoroutine(LoadEnemyData(nodeLevel, 1));
                confirmButton.NullUnsafeSetActive(true);
                if (_currencyCost > 0)
                {
                    confirmButtonHeroEventEnergyIcon.gameObject.SetActive(true);
                    confirmButtonCurrencyText.gameObject.SetActive(true);
                    confirmButtonCurrencyText.text = _currencyCost.ToString();
                }

                if (requiredHeroesPanel != null)
                {
                    if (_requiredHeroKeys != null)
                    {
                        requiredHeroesPanel.SetActive(true);
                        _leaderPanel.NullSafeSetActive(false);

                        // Fills one portrait per required hero as long as containers remain; extra
                        // keys are not shown, and unused containers are hidden.
                        int container = 0;
                        foreach (string key in _requiredHeroKeys)
                        {
                            if (container < requiredHeroContainers.Count)
                            {
                                requiredHeroContainers[container].gameObject.SetActive(true);
                                // Each portrait is a base character built from hero data, with
                                // natStars falling back to 1 when missing; the remaining arguments
                                // are fixed.
                                Character c = Character.factoryBaseCharacter(key, GameDataManager.heroData[key].GetIntWithDefault("natStars", 1), 0, false, 1, false);

                                requiredHeroContainers[container].setCharacter(c);
                                container++;
                            }
                        }

                        // Continues from the first unused container and hides the rest. Example:
                        // four containers and two keys hide containers 2 and 3.
                        for (; container < requiredHeroContainers.Count; container++)
                        {
                            requiredHeroContainers[container].gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        requiredHeroesPanel.SetActive(false);
                        _leaderPanel.NullSafeSetActive(true);
                    }
                }
            }
            else if (_type == MissionType.TempleBattle || _type == MissionType.StoryBattleOrRaid)
            {
                if (_missionXML.Stages != null && _missionXML.Stages.Length > 0)
                {
                    statsPanel.NullSafeSetActive(true);
                    StartCoroutine(LoadEnemyData(nodeLevel, 1));
                    confirmButton.NullUnsafeSetActive(true);

                    if (_currencyCost > 0)
                    {
                        if (_type == MissionType.TempleBattle)
                        {
                            confirmButtonTempleKeyIcon.gameObject.SetActive(true);
                        }
                        else
                        {
                            confirmButtonEnergyIcon.gameObject.SetActive(true);
                        }
                        
                        confirmButtonCurrencyText.gameObject.SetActive(true);
                        confirmButtonCurrencyText.text = _currencyCost.ToString();
                    }
                }
            }
            else if (_type == MissionType.Explore)
            {
                // Explore hides both currency toggles, retitles the screen and relabels the
                // confirm button.
                currencyToggle1.NullSafeSetActive(false);
                currencyToggle2.NullSafeSetActive(false);
                titleText.text = GameDataManager.getLocalizedString("missionlaunch_title_explore");
                confirmButton.NullUnsafeSetActive(true);
                confirmButton.GetComponentInChildren<TextMeshProUGUI>().text = GameDataManager.getLocalizedString("missionlaunch_button_explore");
            }
            else if (_type == MissionType.RegionRaid)
            {
                titleText.text = GameDataManager.getLocalizedString("missionlaunch_title_raid");
                // Region raids have no single battle, so only the raid-all button can start one.
                confirmButton.NullUnsafeSetActive(false);
                // The cost goes on the raid-all button, the only way to start a region raid.
                if (_currencyCost > 0)
                {
                    raidAllButtonEnergyIcon.gameObject.SetActive(true);
                    raidAllButtonCurrencyText.gameObject.SetActive(true);
                    raidAllButtonCurrencyText.text = _currencyCost.ToString();
                }
            }
            else if (_type == MissionType.MineDefense || _type == MissionType.SetFriendlyDefense)
            {
                titleText.text = GameDataManager.getLocalizedString("missionlaunch_title_defend");
                confirmButton.NullUnsafeSetActive(true);
                confirmButton.GetComponentInChildren<TextMeshProUGUI>().text = GameDataManager.getLocalizedString("missionlaunch_button_defend");
                // Only MineDefense shows the defence rating; SetFriendlyDefense shares the title
                // and button text.
                if (_type == MissionType.MineDefense)
                {
                    defenseRatingContainer.NullSafeSetActive(true);
                    defenseRatingTitle.text = GameDataManager.getLocalizedString("missionlaunch_defense_title");
                    defenseRatingInfo.text = GameDataManager.getLocalizedString("missionlaunch_defense_info");
                }
            }
            else if (_type == MissionType.DungeonEventBattle)
            {
                // DungeonEventBattle loads enemy data without a stage check and prices the confirm
                // button in dungeon event keys.
                statsPanel.NullSafeSetActive(true);
                StartCoroutine(LoadEnemyData(nodeLevel, 1));
                confirmButton.NullUnsafeSetActive(true);

                if (_currencyCost > 0)
                {
                    confirmButtonDungeonEventKeyIcon.gameObject.SetActive(true);
                    confirmButtonCurrencyText.gameObject.SetActive(true);
                    confirmButtonCurrencyText.text = _currencyCost.ToString();
                }
            }
        }

        /// <summary>
        /// Sets the score that MineDefense ratings compare against. The rating text and slider are
        /// not refreshed here; they change on the next hero toggle.
        /// </summary>
        public void SetTargetPowerScore(int ps)
        {
            this._targetPowerScore = ps;
        }

        /// <summary>
        /// Places or removes a local hero in the first free visible slot, keeps _teamPowerScore in
        /// step, then rebuilds currentTeam from the slots. When the team is full the hero is
        /// deselected in the chooser and nothing else changes.
        /// </summary>
        protected override void toggleCharacter(Character c, bool selected)
        {
            if (!selected)
            {
                // Only the first TeamSize containers count; containers beyond that are hidden by
                // Initialize.
                for (int i = 0; i < playerContainers.Count && i < _missionXML.TeamSize; i++)
                {
                    if (playerContainers[i].NonNull() && playerContainers[i].character == c)
                    {
                        // The hero's current power score is taken off, mirroring the addition made
                        // when it was placed.
                        _teamPowerScore -= c.getPowerScore();

                        playerContainers[i].setCharacter(null);
                        break;
                    }
                }
            }
            else
            {
                bool added = false;

                // Slots are scanned left to right, so a new hero fills the lowest-index empty
                // slot.
                for (int i = 0; i < playerContainers.Count && i < _missionXML.TeamSize; i++)
                {
                    if (playerContainers[i].NonNull() && playerContainers[i].character == null)
                    {
                        _teamPowerScore += c.getPowerScore();

                        playerContainers[i].setCharacter(c);
                        // Health comes from _characterHealthFractions by uniqueID, or 1 when the
                        // hero has no entry.
                        if (_characterHealthFractions.ContainsKey(c.uniqueID))
                        {
                            playerContainers[i].SetCharacterHealthFraction(
                                _characterHealthFractions[c.uniqueID], _characterHealthBarsEnabled);
                        }
                        else
                        {
                            playerContainers[i].SetCharacterHealthFraction(1, _characterHealthBarsEnabled);
                        }

                        added = true;
                        break;
                    }
                }

                // No free slot was found, so the chooser's selection is undone to match the slots.
                // The early return skips the currentTeam rebuild and the leader update.
                if (!added)
                {
                    _characterChooser.DeselectCharacter(c);
                    return;
                }
            }

            // currentTeam keeps one entry per visible slot, nulls included, so its indices line up
            // with slot positions.
            currentTeam.Clear();
            for (int i = 0; i < playerContainers.Count && i < _missionXML.TeamSize; i++)
            {
                if (playerContainers[i].NonNull())
                {
                    currentTeam.Add(playerContainers[i].character);
                }
            }

            // Only a hero listed as required updates its flag. The flag is recomputed from the
            // whole team, so removing one of two copies of the same hero leaves it true.
            if (_hasRequiredHeroInParty.ContainsKey(c.baseXMLName))
            {
                bool hasRequiredHero = false;
                foreach (Character enemy in currentTeam)
                {
                    if (enemy != null && enemy.baseXMLName == c.baseXMLName)
                    {
                        hasRequiredHero = true;
                        break;
                    }
                }

                _hasRequiredHeroInParty[c.baseXMLName] = hasRequiredHero;
            }


            if (_type == MissionType.MineDefense)
            {
                // Only a rating of exactly 1.0 counts as safe; every other value shows the unsafe
                // text.
                float defenseRating = MineNode.DefenseRatingForPowerScore(this._teamPowerScore, this._targetPowerScore);
                if (defenseRating == 1.0f)
                {
                    defenseRatingText.text = GameDataManager.getLocalizedString("missionlaunch_defense_safe");
                }
                else
                {
                    defenseRatingText.text = GameDataManager.getLocalizedString("missionlaunch_defense_unsafe");
                }
                // Animates only when the rating changed, so reselecting without a change does not
                // restart the slider.
                if (defenseRating != this.defenseRatingSlider.value)
                {
                    // Stops any slider animation still running, so two animations never fight over
                    // the value. This also stops every other coroutine on this behaviour,
                    // including enemy-data loads started in ConfigureViewForMissionType.
                    StopAllCoroutines();
                    StartCoroutine(AnimateDefenseSliderOverTime(defenseRating, 0.5f));
                }
            }

            // Refreshes the leader panel from the rebuilt currentTeam.
            updateLeaderPanel();

            //still need the check because tutorial progression is not guaranteed to have a live tutorial manager
            if (TutorialManager.Instance != null)
            {
                TutorialManager.Instance.SetSelectedCharacters(_characterChooser.SelectedCharacterIDs.Count());
            }

        }

        /// <summary>
        /// Like toggleCharacter but for friend heroes. A friend may replace a slot that already
        /// holds an Ally, so a newly picked friend takes the place of the first existing friend
        /// instead of needing an empty slot.
        /// </summary>
        protected void toggleFriendCharacter(Character c, bool selected)
        {
            if (!selected)
            {
                // Removal looks for the slot holding this exact character.
                for (int i = 0; i < playerContainers.Count && i < _missionXML.TeamSize; i++)
                {
                    if (playerContainers[i].NonNull() && playerContainers[i].character == c)
                    {
                        _teamPowerScore -= c.getPowerScore();

                        playerContainers[i].setCharacter(null);
                        break;
                    }
                }
            }
            else
            {
                bool added = false;

                for (int i = 0; i < playerContainers.Count && i < _missionXML.TeamSize; i++)
                {
                    // An occupied Ally slot counts as free here. Its old friend's power is not
                    // subtracted before the new one is added.
                    if (playerContainers[i].NonNull()
                        && (playerContainers[i].character == null 
                           || playerContainers[i].character.teamType == Team.TeamType.Ally))
                    {
                        _teamPowerScore += c.getPowerScore();

                        playerContainers[i].setCharacter(c);
                        if (_characterHealthFractions.ContainsKey(c.uniqueID))
                        {
                            playerContainers[i].SetCharacterHealthFraction(_characterHealthFractions[c.uniqueID], _characterHealthBarsEnabled);
                        }
                        else
                        {
                            playerContainers[i].SetCharacterHealthFraction(1, _characterHealthBarsEnabled);
                        }

                        added = true;
                        break;
                    }
                }

                if (!added)
                {
                    // No slot was empty or held a friend, so the friend chooser's selection is
                    // undone and nothing else changes.
                    _friendChooser.DeselectCharacter(c);
                    return;
                }
            }

            // currentTeam is rebuilt the same way as in toggleCharacter, one entry per visible
            // slot.
            currentTeam.Clear();
            for (int i = 0; i < playerContainers.Count && i < _missionXML.TeamSize; i++)
            {
                if (playerContainers[i].NonNull())
                {
                    currentTeam.Add(playerContainers[i].character);
                }
            }

            // Unlike toggleCharacter, the required-hero flags, the defence rating and the tutorial
            // count are not updated here.
            updateLeaderPanel();
        }

        /// <summary>
        /// Eases the defence slider toward newValue over the given seconds. Each frame lerps from
        /// the slider's current value rather than a fixed start, so the slider closes in quickly;
        /// once elapsed time reaches the duration the fraction is at least 1 and the slider lands
        /// on newValue.
        /// </summary>
        IEnumerator AnimateDefenseSliderOverTime(float newValue, float seconds)
        {
            float animationTime = 0.0f;
            while (animationTime < seconds)
            {
                animationTime += Time.deltaTime;
                // Example: 0.5 seconds with 0.1 second frames gives fractions 0.2, 0.4, 0.6, 0.8
                // and about 1.0 on the fifth frame; Mathf.Lerp clamps the fraction, so the slider
                // then equals newValue.
                float lerpValue = animationTime / seconds;
                defenseRatingSlider.value = Mathf.Lerp(defenseRatingSlider.value, newValue, lerpValue);

                yield return null;
            }
        }

        /// <summary>
        /// With a tab group, the tab is picked by its data string and the chooser switch is left to
        /// the group; without one, both choosers are toggled directly.
        /// </summary>
        public void setActiveChooser(bool isCharacterChooser)
        {
            characterChooserActive = isCharacterChooser;
            if (chooserTabButtonGroup != null)
            {
                chooserTabButtonGroup.setSelectedByData(isCharacterChooser ? "heroes" : "teams");
            }
            else
            {
                _characterChooser.gameObject.SetActive(characterChooserActive);
                _teamChooser.gameObject.SetActive(!characterChooserActive);
            }
        }

        /// <summary>
        /// Runs the pre-launch checks in order: at least one hero, required heroes, an airship,
        /// then the mission's currency. The callback gets the chosen airship only when every check
        /// passes; otherwise a dialog is shown and nothing is launched. For the refill paths the
        /// callback runs later, after a successful purchase on the server.
        /// </summary>
        protected override void CheckRequirements(CheckRequirementsResultDelegate callback)
        {
            // Counts filled slots only, since currentTeam holds null for each empty slot.
            int pickedCharacters = 0;
            for (int i = 0; i < currentTeam.Count; i++)
            {
                if (currentTeam[i] != null)
                {
                    pickedCharacters++;
                }
            }

            // Defence setups may be confirmed with an empty team; every other mission needs at
            // least one pick.
            if (pickedCharacters == 0 && _type != MissionType.MineDefense && _type != MissionType.SetFriendlyDefense)
            {
                BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString("missionlaunch_title_no_characters"),
                    GameDataManager.getLocalizedString("missionlaunch_text_no_characters"));
                return;
            }

            // CheckRequiredHeroes passes if any one required hero is present, not all of them. The
            // dialog still lists every required hero's localized name, comma separated.
            if (!CheckRequiredHeroes())
            {
                string heroNames = string.Empty;
                string[] requiredHeroes = _hasRequiredHeroInParty.Keys.ToArray();

                for (int i = 0; i < _hasRequiredHeroInParty.Count; i++)
                {
                    string key = requiredHeroes[i];
                    string displayName = key;

                    // A key with no hero data is localized as it stands.
                    if (GameDataManager.heroData.ContainsKey(key))
                    {
                        displayName = GameDataManager.heroData[key].GetStringWithDefault("heroName");
                    }

                    heroNames += GameDataManager.getLocalizedString(displayName);

                    // No separator follows the last name. Example: three keys give "A, B, C".
                    if (i < requiredHeroes.Length - 1)
                    {
                        heroNames += ", ";
                    }
                }

                BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString("hero_event_missing_heroes_title"),
                    GameDataManager.getLocalizedString("hero_event_missing_heroes", heroNames));
                return;
            }

            // An all-default key means no airship. It stays that way when no airship is needed or
            // nobody was picked, and that value is passed to the callback.
            RxGukey airshipID = new RxGukey();
            if (_needsAirship && pickedCharacters > 0)
            {
                //for busy airship case dont go in here.
                if (_type == MissionType.MineDefense || _type == MissionType.SetFriendlyDefense)
                {
                    if (_initialIDs != null)
                    {
                        foreach (RxGukey id in _initialIDs)
                        {
                            // The first preset ID that resolves to an airship is used.
                            if (ClientAccountData.LocalPlayer.getAirshipByID(id) != null)
                            {
                                airshipID = id;
                                break;
                            }
                        }
                    }
                }

                //if the user didnt pick an available airship to go with busy characters - or our user wasnt busy just go find first available airship user has.
                if (airshipID == new RxGukey())
                    airshipID = ClientAccountData.LocalPlayer.firstAvailableAirshipID(_busyContext);

                // Still no airship: the player is told none is available and the callback never
                // runs.
                if (airshipID == new RxGukey())
                {
                    BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString("no_available_airships_title"),
                        GameDataManager.getLocalizedString("no_available_airships_text"));
                    return;
                }
            }

            // Each currency branch below calls the callback at once when enough is held, otherwise
            // offers a gem refill or the store; with both turned off in game definitions, nothing
            // happens.
            if (_type == MissionType.TempleBattle)
            {
                if (ClientAccountData.LocalPlayer.currency.getCurrency("temple_key") < _currencyCost)
                {
                    // The refill prices the gap up to the maximum. Example: max 10, held 3, cost
                    // per key 2.5 gives 7 needed and RoundToInt(17.5) = 18 gems. The unsafe
                    // default cost of 0 per unit makes the quoted price 0 when the setting is
                    // missing.
                    if(GameDataManager.gameDefs.GetBool("mission_launch_temple_key_refill_enabled", true))
                    {
                        // The cast truncates the held amount before subtracting, so a fractional
                        // balance rounds the need up.
                        int neededKeysToFillUp = (ClientAccountData.LocalPlayer.GetMaxForCurrency("temple_key") -
                                                  (int)ClientAccountData.LocalPlayer.currency.getCurrency("temple_key"));
                        int refillCost = Mathf.RoundToInt(GameDataManager.gameDefs.GetFloat("temple_key_gem_cost_per_currency", 0f) * neededKeysToFillUp);
                        string title = GameDataManager.getLocalizedString("worldmap_purchase_temple_key_title");
                        string hardString = GameDataManager.currencyData["hard_currency"].GetStringWithDefault("titlePlural");
                        string hardLoc = GameDataManager.getLocalizedString(hardString);
                        string message = GameDataManager.getLocalizedString("worldmap_purchase_temple_key_message", refillCost, hardLoc);
                        // The refill request is sent only when the dialog is confirmed. On success
                        // the mission goes on with the airship chosen above.
                        BasicDialogPresenter.PresentDefaultBasicDialog(title, message, confirmationDialog => {
                            confirmationDialog.onDialogConfirmed.AddListener(a =>
                            {
                                RxCurrency_RefillTempleKeyRequest request = new RxCurrency_RefillTempleKeyRequest();
                                CommsManager.Instance.RequestServerResponse<RxCurrency_RefillTempleKeyResponse>(request, (success, response) =>
                                {
                                    if (success)
                                    {
                                        if (response.success)
                                        {
                                            callback(airshipID);
                                        }
                                        else
                                        {
                                            BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString("worldmap_purchase_temple_key_error"),
                                                GameDataManager.getLocalizedString(response.failReasonStr));
                                        }
                                    }
                                    else
                                    {
                                        BasicDialogPresenter.PresentBasicConnectionErrorDialog("Something went wrong trying to purchase Temple Key");
                                    }
                                });
                            });
                        }, true);
                    }
                    else if (GameDataManager.gameDefs.GetBool("mission_launch_temple_key_contextual_store_enabled", false))
                    {
                        // The callback is not called on this path, so nothing launches from here.
                        StorePresenter.PresentStoreContextualDialogForCurrencyID("StoreContextual", "temple_key");
                    }
                }
                else
                {
                    callback(airshipID);
                }
            }
            else if (_type == MissionType.DungeonEventBattle)
            {
                if (ClientAccountData.LocalPlayer.currency.getCurrency("dungeon_event_key") < _currencyCost)
                {
                    // Dungeon event keys have no gem refill here; only the contextual store can be
                    // offered.
                    if (GameDataManager.gameDefs.GetBool("mission_launch_dungeon_event_key_contextual_store_enabled", false))
                    {
                        StorePresenter.PresentStoreContextualDialogForCurrencyID("StoreContextual", "dungeon_event_key");
                    }
                }
                else
                {
                    callback(airshipID);
                }
            }
            else if (_type == MissionType.Undefined || _type == MissionType.StoryBattleOrRaid || _type == MissionType.RegionRaid || _type == MissionType.PathOfTheAncients || _type == MissionType.StoryBattle)
            {
                // When the cost exceeds the MaxEnergy perk the player can never hold enough, so
                // refilling is not offered.
                if (ClientAccountData.LocalPlayer.perkManager.getPerkData(Messages.account.RxAccount_PerkType.MaxEnergy) < _currencyCost)
                {
                    BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString("currency_not_enough_energy_title"),
                        GameDataManager.getLocalizedString("currency_not_enough_raid_energy_message"));
                    return;
                }

                if (ClientAccountData.LocalPlayer.currency.getCurrency("energy") < _currencyCost)
                {
                    if (GameDataManager.gameDefs.GetBool("mission_launch_energy_refill_enabled", true))
                    {
                        int neededEnergyToFillUp = (ClientAccountData.LocalPlayer.GetMaxForCurrency("energy") -
                                                    (int)ClientAccountData.LocalPlayer.currency.getCurrency("energy"));
                        // Example: max 100 and 37.6 held gives 100 - 37 = 63 needed; at 0.4 gems
                        // each the quote is RoundToInt(25.2) = 25.
                        int refillCost = Mathf.RoundToInt(GameDataManager.gameDefs.GetFloat("energy_gem_cost_per_currency", 0f) * neededEnergyToFillUp);
                        string title = GameDataManager.getLocalizedString("worldmap_purchase_energy_title");
                        string hardString = GameDataManager.currencyData["hard_currency"].GetStringWithDefault("titlePlural");
                        string hardLoc = GameDataManager.getLocalizedString(hardString);
                        string message = GameDataManager.getLocalizedString("worldmap_purchase_energy_message", refillCost, hardLoc);
                        BasicDialogPresenter.PresentDefaultBasicDialog(title, message, confirmationDialog => {
                            confirmationDialog.onDialogConfirmed.AddListener(a =>
                            {
                                RxCurrency_RefillEnergyRequest request = new RxCurrency_RefillEnergyRequest();
                                CommsManager.Instance.RequestServerResponse<RxCurrency_RefillEnergyResponse>(request, (success, response) =>
                                {
                                    if (success)
                                    {
                                        if (response.success)
                                        {
                                            callback(airshipID);
                                        }
                                        else
                                        {
                                            BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString("worldmap_purchase_energy_error"),
                                                GameDataManager.getLocalizedString(response.failReasonStr));
                                        }
                                    }
                                    else
                                    {
                                        BasicDialogPresenter.PresentBasicConnectionErrorDialog("Something went wrong trying to purchase Energy");
                                    }
                                });
                            });
                        }, true);
                    }
                    else if (GameDataManager.gameDefs.GetBool("mission_launch_energy_contextual_store_enabled", false))
                    {
                        StorePresenter.PresentStoreContextualDialogForCurrencyID("StoreContextual", "energy");
                    }
                }
                else
                {
                    callback(airshipID);
                }
            }
            else if (_type == MissionType.HeroEventBattle)
            {
                // Hero event energy follows the same refill pattern with its own game-definition
                // keys and request type.
                if (ClientAccountData.LocalPlayer.currency.getCurrency("hero_event_energy") < _currencyCost)
                {
                    if (GameDataManager.gameDefs.GetBool("mission_launch_hero_event_energy_refill_enabled", true))
                    {
                        int neededEnergyToFillUp = (ClientAccountData.LocalPlayer.GetMaxForCurrency("hero_event_energy") -
                                                    (int)ClientAccountData.LocalPlayer.currency.getCurrency("hero_event_energy"));
                        int refillCost = Mathf.RoundToInt(GameDataManager.gameDefs.GetFloat("hero_event_energy_gem_cost_per_currency", 0f) * neededEnergyToFillUp);
                        string title = GameDataManager.getLocalizedString("worldmap_purchase_hero_event_energy_title");
                        string hardString = GameDataManager.currencyData["hard_currency"].GetStringWithDefault("titlePlural");
                        string hardLoc = GameDataManager.getLocalizedString(hardString);
                        string message = GameDataManager.getLocalizedString("worldmap_purchase_hero_event_energy_message", refillCost, hardLoc);
                        BasicDialogPresenter.PresentDefaultBasicDialog(title, message, confirmationDialog => {
                            confirmationDialog.onDialogConfirmed.AddListener(a =>
                            {
                                RxCurrency_RefillHeroEventEnergyRequest request = new RxCurrency_RefillHeroEventEnergyRequest();
                                CommsManager.Instance.RequestServerResponse<RxCurrency_RefillHeroEventEnergyResponse>(request, (success, response) =>
                                {
                                    if (success)
                                    {
                                        if (response.success)
                                        {
                                            callback(airshipID);
                                        }
                                        else
                                        {
                                            BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString("worldmap_purchase_hero_event_energy_error"),
                                                GameDataManager.getLocalizedString(response.failReasonStr));
                                        }
                                    }
                                    else
                                    {
                                        BasicDialogPresenter.PresentBasicConnectionErrorDialog("Something went wrong trying to purchase Energy");
                                    }
                                });
                            });
                        }, true);
                    }
                    else if (GameDataManager.gameDefs.GetBool("mission_launch_hero_event_energy_contextual_store_enabled", false))
                    {
                        StorePresenter.PresentStoreContextualDialogForCurrencyID("StoreContextual", "hero_event_energy");
                    }
                }
                else
                {
                    callback(airshipID);
                }
            }
            else if (_type == MissionType.Tournament)
            {
                // Tournament has no currency check; only the hero and airship checks above apply.
                callback(airshipID);
            }
            else if (_type == MissionType.Arena)
            {
                // Arena and guild war always require 1 unit and ignore _currencyCost.
                if (ClientAccountData.LocalPlayer.currency.getCurrency("arena_energy") < 1)
                {
                    if (GameDataManager.gameDefs.GetBool("mission_launch_arena_energy_refill_enabled", true))
                    {
                        // The gap to the maximum is priced the same way as energy, though the
                        // check itself only needs one unit.
                        int neededEnergyToFillUp = (ClientAccountData.LocalPlayer.GetMaxForCurrency("arena_energy") -
                                                    (int)ClientAccountData.LocalPlayer.currency.getCurrency("arena_energy"));
                        int refillCost = Mathf.RoundToInt(GameDataManager.gameDefs.GetFloat("arena_energy_gem_cost_per_currency", 0f) * neededEnergyToFillUp);
                        string title = GameDataManager.getLocalizedString("worldmap_purchase_arena_energy_title");
                        string hardString = GameDataManager.currencyData["hard_currency"].GetStringWithDefault("titlePlural");
                        string hardLoc = GameDataManager.getLocalizedString(hardString);
                        string message = GameDataManager.getLocalizedString("worldmap_purchase_arena_energy_message", refillCost, hardLoc);
                        BasicDialogPresenter.PresentDefaultBasicDialog(title, message, confirmationDialog => {
                            confirmationDialog.onDialogConfirmed.AddListener(a =>
                            {
                                RxCurrency_RefillArenaEnergyRequest request = new RxCurrency_RefillArenaEnergyRequest();
                                CommsManager.Instance.RequestServerResponse<RxCurrency_RefillArenaEnergyResponse>(request, (success, response) =>
                                {
                                    if (success)
                                    {
                                        if (response.success)
                                        {
                                            callback(airshipID);
                                        }
                                        else
                                        {
                                            BasicDialogPresenter.PresentDefaultBasicDialog("worldmap_purchase_arena_energy_error",
                                                GameDataManager.getLocalizedString(response.failReasonStr));
                                        }
                                    }
                                    else
                                    {
                                        BasicDialogPresenter.PresentBasicConnectionErrorDialog("Something went wrong trying to purchase Arena Energy");
                                    }
                                });
                            });
                        }, true);
                    }
                    else if (GameDataManager.gameDefs.GetBool("mission_launch_arena_energy_contextual_store_enabled", false))
                    {
                        StorePresenter.PresentStoreContextualDialogForCurrencyID("StoreContextual", "arena_energy");
                    }
                }
                else
                {
                    callback(airshipID);
                }
            }
            else if (_type == MissionType.GuildWarPvE || _type == MissionType.GuildWarPvP)
            {
                if (ClientAccountData.LocalPlayer.currency.getCurrency("guild_war_energy") < 1)
                {
                    if (GameDataManager.gameDefs.GetBool("mission_launch_guild_war_energy_refill_enabled", true))
                    {
                        int neededEnergyToFillUp = (ClientAccountData.LocalPlayer.GetMaxForCurrency("guild_war_energy") -
                                                    (int)ClientAccountData.LocalPlayer.currency.getCurrency("guild_war_energy"));
                        // Unlike the other refills, this cost rate defaults to 1 per unit instead
                        // of 0.
                        int refillCost = Mathf.RoundToInt(GameDataManager.gameDefs.GetFloat("guildwar_energy_gem_cost_per_currency", 1f) * neededEnergyToFillUp);
                        string title = GameDataManager.getLocalizedString("worldmap_purchase_guildwar_energy_title");
                        string hardString = GameDataManager.currencyData["hard_currency"].GetStringWithDefault("titlePlural");
                        string hardLoc = GameDataManager.getLocalizedString(hardString);
                        string message = GameDataManager.getLocalizedString("worldmap_purchase_guildwar_energy_message", refillCost, hardLoc);
                        BasicDialogPresenter.PresentDefaultBasicDialog(title, message, confirmationDialog => {
                            confirmationDialog.onDialogConfirmed.AddListener(a =>
                            {
                                RxCurrency_RefillGuildWarEnergyRequest request = new RxCurrency_RefillGuildWarEnergyRequest();
                                CommsManager.Instance.RequestServerResponse<RxCurrency_RefillGuildWarEnergyResponse>(request, (success, response) =>
                                {
                                    if (success)
                                    {
                                        if (response.success)
                                        {
                                            callback(airshipID);
                                        }
                                        else
                                        {
                                            BasicDialogPresenter.PresentDefaultBasicDialog("worldmap_purchase_guildwar_energy_error",
                                                GameDataManager.getLocalizedString(response.failReasonStr));
                                        }
                                    }
                                    else
                                    {
                                        BasicDialogPresenter.PresentBasicConnectionErrorDialog("Something went wrong trying to purchase GW Energy");
                                    }
                                });
                            });
                        }, true);
                    }
                    else if (GameDataManager.gameDefs.GetBool("mission_launch_guild_war_energy_contextual_store_enabled", false))
                    {
                        StorePresenter.PresentStoreContextualDialogForCurrencyID("StoreContextual", "guild_war_energy");
                    }
                }
                else
                {
                    callback(airshipID);
                }

            }
            else
            {
                // Types with no branch above, such as Explore, MineDefense, SetFriendlyDefense and
                // FriendlyBattle, go straight to the callback.
                callback(airshipID);
            }
        }

        /// <summary>
        /// True when nothing is required, or when at least one required hero is in the party.
        /// </summary>
        private bool CheckRequiredHeroes()
        {
            // With no required heroes the check passes.
            bool hasRequiredHeroes = true;
            if (_hasRequiredHeroInParty.Count > 0)
            {
                hasRequiredHeroes = false;
                foreach (string key in _hasRequiredHeroInParty.Keys)
                {
                    if (_hasRequiredHeroInParty[key])
                    {
                        hasRequiredHeroes = true;
                        break;
                    }
                }
            }

            return hasRequiredHeroes;
        }
        
        /// <summary>
        /// Raids never accept friend heroes. Each raidable type asks how many runs to do in a
        /// dialog priced in its own currency, except RegionRaid, which raids everything at once.
        /// Any other type does nothing.
        /// </summary>
        public void CheckRaidRequirements(RxGukey airshipID)
        {
            // Any Ally hero in a slot stops the raid before a dialog opens.
            for (int i = 0; i < currentTeam.Count; i++)
            {
                if (currentTeam[i] != null && currentTeam[i].teamType == Team.TeamType.Ally)
                {
                    BasicDialogPresenter.PresentDefaultBasicDialog("friends_cant_raid_title", GameDataManager.getLocalizedString("friends_cant_raid_msg"));
                    return;
                }
            }

            if (_type == MissionType.TempleBattle)
            {
                // The RaidAmount dialog gets the per-run cost and the currency ID; StartRaid runs
                // only when the dialog reports success, using the chosen amount.
                ScreenDirector.Director.PushDialogWithKey("RaidAmount", (controller) => {
                    (controller as RaidAmountDialogController).Init(_currencyCost,
                        "temple_key", (success, amount) => {
                            if (success)
                            {
                                StartRaid(RxWorldMap_RaidType.NTimes, airshipID, amount);
                            }
                        });
                });
            }
            else if (_type == MissionType.DungeonEventBattle)
            {
                ScreenDirector.Director.PushDialogWithKey("RaidAmount", (controller) => {
                    (controller as RaidAmountDialogController).Init(_currencyCost,
                        "dungeon_event_key", (success, amount) => {
                            if (success)
                            {
                                StartRaid(RxWorldMap_RaidType.NTimes, airshipID, amount);
                            }
                        });
                });
            }
            else if (_type == MissionType.StoryBattleOrRaid)
            {
                ScreenDirector.Director.PushDialogWithKey("RaidAmount", (controller) => {
                    (controller as RaidAmountDialogController).Init(_currencyCost,
                        "energy", (success, amount) => {
                            if (success)
                            {
                                StartRaid(RxWorldMap_RaidType.NTimes, airshipID, amount);
                            }
                        });
                });
            }
            else if (_type == MissionType.RegionRaid)
            {
                // RegionRaid skips the amount dialog; amount keeps its default of 0 and is not set
                // for All.
                StartRaid(RxWorldMap_RaidType.All, airshipID);
            }
            else if (_type == MissionType.HeroEventBattle)
            {
                ScreenDirector.Director.PushDialogWithKey("RaidAmount", (controller) => {
                    (controller as RaidAmountDialogController).Init(_currencyCost,
                        "hero_event_energy", (success, amount) => {
                            if (success)
                            {
                                StartRaid(RxWorldMap_RaidType.NTimes, airshipID, amount);
                            }
                        });
                });
            }
        }

        /// <summary>
        /// Builds the raid result. Heroes are split into local and ally lists, only when the result
        /// counts as confirmed; raidAmount is set only for NTimes. The result is never visualized.
        /// </summary>
        private void StartRaid(RxWorldMap_RaidType raidType, RxGukey airshipID, int amount = 0)
        {
            MissionLaunchScreenResult result = new MissionLaunchScreenResult();
            result.raidType = raidType;
            // The attack order is carried into the raid result as it stands.
            result.lastStageAttackOrder = lastStageAttackOrder;

            if (raidType == RxWorldMap_RaidType.NTimes)
            {
                result.raidAmount = amount;
            }

            // The airship ID is the one CheckRequirements passed in, possibly the default key when
            // no airship was needed.
            result.selectedAirshipID = airshipID;

            if (result.confirmed)
            {
                foreach (Character c in currentTeam)
                {
                    if (c != null)
                    {
                        if (c.teamType == Team.TeamType.Player)
                        {
                            result.selectedHeroIDs.Add(c.uniqueID);
                        } 
                        else if (c.teamType == Team.TeamType.Ally)
                        {
                            result.allyHeroIDs.Add(c.uniqueID);
                        }
                    }
                }
            }

            // Saves the local heroes as the last team used, even when the result was not confirmed
            // and the list stays as constructed.
            ClientAccountData.LocalPlayer.lastTeamUsed = result.selectedHeroIDs;

            result.visualize = false;

            // The confirmed flag doubles as the success argument of the stored result delegate.
            _result(result.confirmed, result);
        }

        /// <summary>
        /// Saved teams hold only local heroes. Friend heroes are dropped, and a team with no local
        /// heroes is refused. The count limit comes from game definitions.
        /// </summary>
        public void saveTeam()
        {
            // The count includes teams marked deleted, since they remain in the dictionary until
            // EndScreen removes them.
            if (ClientAccountData.LocalPlayer.teams.Count >= GameDataManager.gameDefs.GetInt("player_max_team_count"))
            {
                BasicDialogPresenter.PresentDefaultBasicDialog("save_team_max_team_title", 
                    GameDataManager.getLocalizedString("save_team_max_team_limit_reached"));
            }
            else
            {
                List<RxGukey> characterIDs = new List<RxGukey>();
                foreach (Character c in currentTeam)
                {
                    if (c != null && c.teamType == Team.TeamType.Player)
                    {
                        characterIDs.Add(c.uniqueID);
                    }
                }

                if (characterIDs.Count < 1)
                {
                    BasicDialogPresenter.PresentDefaultBasicDialog("Error", GameDataManager.getLocalizedString("save_team_empty_hero"));
                }
                else
                {
                    ScreenDirector.Director.PushDialogWithKey("CreateTeam",
                        (controller) =>
                        {
                            CreateTeamDialogController dialog = controller as CreateTeamDialogController;
                            // The selected saved team is passed along with the hero IDs, and the
                            // callback reports whether a team was saved.
                            dialog.Init(characterIDs, _teamChooser.SelectedTeam, (success, team) =>
                            {
                                if (success)
                                {
                                    _selectedTeamLabel.text = team.getName();
                                    // After saving, switches to the team tab and reselects the
                                    // saved team, so the label and chooser stay consistent.
                                    setActiveChooser(false);
                                    _teamChooser.refresh();
                                    _teamChooser.forceSelectTeam(team);
                                }
                            });
                        });
                }
            }
        }

        /// <summary>
        /// Returns false when there is no character chooser, otherwise whatever the chooser
        /// reports.
        /// </summary>
        public bool FocusOnCharacter(string characterID)
        {
            bool found = false;
            if (_characterChooser != null)
            {
                found = _characterChooser.FocusOnCharacter(characterID);
            }

            return found;
        }

        /// <summary>
        /// The attack order panel depends only on the AttackOrderSelectorUnlocked perk.
        /// </summary>
        private bool canShowAttackOrderPanel()
        {
            if (ClientAccountData.LocalPlayer.perkManager.hasPerk(Messages.account.RxAccount_PerkType.AttackOrderSelectorUnlocked))
                return true;
            return false;
        }

        /// <summary>
        /// Marks each portrait with its 1-based attack position from lastStageAttackOrder, whose
        /// entries index portraitContainers; every container not listed gets -1. Example: order [2,
        /// 0] gives container 2 the number 1, container 0 the number 2, and all others -1.
        /// </summary>
        private void syncAttackOrder()
        {
            // With no order, every portrait shows -1.
            if(this.lastStageAttackOrder == null)
            {
                foreach (CharacterPortraitContainer c in portraitContainers)
                {
                    (c as CharacterPortraitContainer_Clickable_MissionLaunch).setAttackOrder(-1);
                }
            } else
            {
                // The copy lets listed containers be removed as they are numbered, so only the
                // unlisted ones remain to be reset to -1.
                List<CharacterPortraitContainer> containerCopy = new List<CharacterPortraitContainer>();
                containerCopy.AddRange(portraitContainers);
                // Each entry is used directly as an index into portraitContainers, so an entry
                // outside the list throws.
                for(int i=0;i<this.lastStageAttackOrder.Count;i++)
                {
                    (portraitContainers[this.lastStageAttackOrder[i]] as CharacterPortraitContainer_Clickable_MissionLaunch).setAttackOrder(i+1);
                    containerCopy.Remove(portraitContainers[this.lastStageAttackOrder[i]]);
                }
                foreach(CharacterPortraitContainer c in containerCopy)
                {
                    (c as CharacterPortraitContainer_Clickable_MissionLaunch).setAttackOrder(-1);
                }
            }
        }


    }
}
