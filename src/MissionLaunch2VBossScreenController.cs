/*
 * Runs the lobby before a cooperative boss mission. Each player picks heroes from their own
 * barracks, can browse the partner's barracks and readies up, and a shared countdown then launches
 * the mission. Server state messages go through UpdateForMultiplayerState, which maps each
 * reported team onto the Leader or Follower PlayerInformation entry and redraws portraits,
 * leader-skill panels and connection alerts. Local picks go the other way, through toggleCharacter
 * and SendUpdatedTeamToServer. RefreshClock polls the ready flags and start time every half
 * second, locks the screen near zero and calls StartBattle once. Initialize must run first,
 * because it seeds _lastState, the node values and the player keys that localInfo relies on.
 */
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.Barracks;
using Assets.Scripts.Game.MissionLaunch;
using Assets.Scripts.Game.Shared;
using DebugOverlayX;
using Messages.account;
using Messages.equipment;
using Messages.hero;
using Messages.multiplayer;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// All per-player UI and data live in playerInformations, which is looked up by alias ("Leader",
/// "Follower", "Enemy") or by key. GetPlayerInformationByAlias uses Single, so each alias must
/// appear exactly once in the list.
/// </summary>
public class MissionLaunch2VBossScreenController : MissionLaunchBaseScreenController
{
    /// <summary>
    /// Holds the newest server state. _playersConnected, RefreshPlayerInformation,
    /// IsLocalPlayerLeader, SetUpChatRoom and the launch result callback all read it.
    /// </summary>
    private RxMultiplayer_State _lastState;
    [SerializeField]
    private Button cancelButton;
    [SerializeField]
    private ChatCoopDialogController ChatController;
    [SerializeField]
    private TabButtonGroup TabButtonGroup;
    [SerializeField]
    private TextMeshProUGUI CountDownTimer;
    [SerializeField]
    private GameObject AttackOrder;
    [SerializeField]
    private System.Collections.Generic.List<Character> myBarracks;

    /// <summary>
    /// Filled by SetUpNodeLevel from the metadata passed to Initialize. _nodeLevel falls back to 1
    /// when the region or node cannot be resolved.
    /// </summary>
    protected int _currentDifficulty, _nodeLevel;
    protected string _nodeKey;

    /// <summary>
    /// Key of the barracks the character chooser is showing. Selection callbacks and the chooser's
    /// checkFunc only act while this equals the local player's key, so heroes from the partner's
    /// barracks can be browsed but not picked.
    /// </summary>
    private RxGukey _currentBarracksGukey = default(RxGukey);
    [Serializable]
    public class PlayerInformation
    {
        [Header("Assigned In Code")]
        public string alias;
        /// <summary>
        /// A default key means that no player currently occupies this slot.
        /// UpdateLocalPlayerConnectedStates treats that as disconnected.
        /// </summary>
        public RxGukey key;
        public RxMultiplayer_Team team;
        public string crownAbilityKey;
        /// <summary>
        /// Levels of extra crowns on the team whose ability key matches crownAbilityKey.
        /// RefreshPlayerInformation rebuilds this list, and UpdateAbilityButton feeds it into
        /// ability descriptions.
        /// </summary>
        public List<int> crownAbilityAdditionalLevels;

        [Header("Assigned In Editor")]
        public PlayerInfoPanel InfoPanel;
        public System.Collections.Generic.List<CharacterPortraitContainer_Clickable_MissionLaunch> CharacterContainers;
        public CustomCheckmarkToggle ReadyCheckMark;
        public TextMeshProUGUI AlertLost;
        public TextMeshProUGUI AlertInvite;
        public Button InviteButton;
        public GameObject LeaderSkillPanel, LeaderSkillDescription;

        /// <summary>
        /// Selects which ability's title and text the shared description panel shows. Clicking that
        /// ability's button again toggles the panel instead of switching it.
        /// </summary>
        internal AbilityType currentAbilityType = AbilityType.Crown;

        /// <summary>
        /// Resolves to the parent object of the first portrait container, so that all portraits can
        /// be shown or hidden together. Returns null when no containers are assigned.
        /// </summary>
        public GameObject CharacterContainerParent
        {
            get
            {
                GameObject result = null;
                if (CharacterContainers.NonNull() && CharacterContainers.Count > 0)
                {
                    result = CharacterContainers[0].transform.parent.GetComponent<RectTransform>().gameObject;
                }

                return result;
            }
        }

        public GameObject InviteButtonParent
        {
            get
            {
                GameObject result = null;
                if (InviteButton.NonNull())
                {
                    result = InviteButton.transform.parent.GetComponent<RectTransform>().gameObject;
                }

                return result;
            }
        }

        /// <summary>
        /// Looks for a child named "Title" under LeaderSkillDescription. Returns null if the panel
        /// or that child is missing.
        /// </summary>
        public TextMeshProUGUI LeaderSkillDescriptionTitle
        {
            get
            {
                TextMeshProUGUI result = null;
                if (LeaderSkillDescription.NonNull())
                {
                    Transform titleObject = LeaderSkillDescription.transform.Find("Title");
                    if (titleObject.NonNull())
                    {
                        result = titleObject.GetComponent<TextMeshProUGUI>();
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Same lookup as the title, but for the child named "Text".
        /// </summary>
        public TextMeshProUGUI LeaderSkillDescriptionText
        {
            get
            {
                TextMeshProUGUI result = null;
                if (LeaderSkillDescription.NonNull())
                {
                    Transform txtObject = LeaderSkillDescription.transform.Find("Text");
                    if (txtObject.NonNull())
                    {
                        result = txtObject.GetComponent<TextMeshProUGUI>();
                    }
                }

                return result;
            }
        }

        private bool ready_;
        /// <summary>
        /// The flag only mirrors server state: UpdateForMultiplayerState sets it from readyPlayers.
        /// The setter also pushes the value onto the checkmark widget when one is assigned.
        /// </summary>
        public bool ready
        {
            get { return ready_; }
            set
            {
                ready_ = value;
                if (ReadyCheckMark.NonNull())
                {
                    ReadyCheckMark.SetState(ready);
                }
            }
        }

        /// <summary>
        /// True only when a server team is attached and holds at least one hero.
        /// </summary>
        public bool teamExists()
        {
            return team.NonNull() && team.heroes.Count > 0;
        }

        /// <summary>
        /// Requires at least one hero and more than one connected team. For example, a leader alone
        /// in the room has one team, so _playersConnected is 1 and this returns false even with a
        /// full team.
        /// </summary>
        public bool canBeReady(int playersConnected)
        {
            if (team.NonNull() && team.heroes.NonNull())
            {
                return team.heroes.Count > 0 && playersConnected > 1;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// The order matters: _leader reads the first element, _follower the second and _enemy the
        /// last. RefreshPlayerInformation walks this array in the same order.
        /// </summary>
        public static string[] _playerTypeKeys = { "Leader", "Follower", "Enemy" };

        public static string _leader { get { return _playerTypeKeys.First(); } }
        public static string _follower { get { return _playerTypeKeys[1]; } }
        public static string _enemy { get { return _playerTypeKeys.Last(); } }

        /// <summary>
        /// An entry counts as a player whenever its alias is not the enemy alias.
        /// </summary>
        public bool IsAPlayer()
        {
            return alias != _enemy;
        }

        /// <summary>
        /// Holds the latest pending portrait refresh for the partner. Each new state message
        /// overwrites it, so only the most recent team is drawn.
        /// </summary>
        public System.Action delayedTeamAction { private get; set; }
        /// <summary>
        /// Runs the pending refresh immediately without clearing it. StartBattle uses this so the
        /// partner's portraits are current at launch.
        /// </summary>
        public void ForceUpdateDelayedTeam()
        {
            if (delayedTeamAction.NonNull())
            {
                delayedTeamAction();
            }
        }
        /// <summary>
        /// Endless loop, started once per non-local player entry. At most once per
        /// MINIMUM_UPDATE_DELAY seconds it runs and clears the pending action, so a burst of state
        /// messages leads to a single redraw.
        /// </summary>
        public IEnumerator StartDelayedTeamUpdateIE()
        {
            var delay = new WaitForSeconds(MINIMUM_UPDATE_DELAY);
            while (true)
            {
                if (delayedTeamAction.NonNull())
                {
                    delayedTeamAction();
                    delayedTeamAction = null;
                }

                yield return delay;
            }
        }
        public const float MINIMUM_UPDATE_DELAY = 1.0f;
    }
    /// <summary>
    /// Hero lists per player key, seeded with the local barracks. Partner barracks are added when
    /// first viewed and reused after that.
    /// </summary>
    private Dictionary<RxGukey, List<Character>> _barracks = new Dictionary<RxGukey, List<Character>>();
    private List<CharacterFilter> filters = new List<CharacterFilter>();

    /// <summary>
    /// Last known connection state per entry. A missing entry means the player has never been seen,
    /// and false means they were seen and then lost.
    /// </summary>
    private Dictionary<PlayerInformation, bool> _playerStates = new Dictionary<PlayerInformation, bool>();
    private List<Coroutine> playerInformationDelayedTeamCoroutines = new List<Coroutine>();

    /// <summary>
    /// Character objects built from platform hero items, keyed by the hero's unique ID, so each
    /// hero is converted only once.
    /// </summary>
    private Dictionary<RxGukey, Character> platformHeroItemCache = new Dictionary<RxGukey, Character>();
    /// <summary>
    /// Remembers, per player key, the hero list last drawn into that player's portraits.
    /// SetCharactersOnPortraitContainers skips a redraw when it receives the same list instance
    /// again.
    /// </summary>
    private Dictionary<RxGukey, List<RxItem_PlatformHeroItem>> heroCache = new Dictionary<RxGukey, List<RxItem_PlatformHeroItem>>();

    public List<PlayerInformation> playerInformations = new List<PlayerInformation>();
    #region Screen base overrides

    /// <summary>
    /// Subscribes to server state updates and to the official-start event. EndScreen removes both
    /// subscriptions.
    /// </summary>
    public override void BeginScreen()
    {
        base.BeginScreen();

        CommsManager.Instance.AddServerMessageListener<RxMultiplayer_StateMessage>(OnMultiplayerStateMessage);
        EventManager.addListener<CoopDungeonGameOfficiallyStarted>(OnOfficialStartEvent);
    }

    public override void OnBackButtonClicked()
    {
        Director.PopScreen();
    }

    /// <summary>
    /// Reports zero players in the room, drops any waiting shield that is not tied to the
    /// connection, unsubscribes, and then tells the server the local player is leaving the session.
    /// </summary>
    public override void EndScreen()
    {
        SendGameRoomStatusChange(0);
        if (Director.IsNonConnectionBasedWaitingShield) { Director.ReleaseWaitingShield(); }

        #region Network Listener Cleanup
        CommsManager.Instance.RemoveServerMessageListener<RxMultiplayer_StateMessage>(OnMultiplayerStateMessage);
        EventManager.removeListener<CoopDungeonGameOfficiallyStarted>(OnOfficialStartEvent);
        #endregion

        Messages.multiplayer.RxMultiplayer_LeaveCurrentMultiplayerSessionRequest lgr = new Messages.multiplayer.RxMultiplayer_LeaveCurrentMultiplayerSessionRequest();
        CommsManager.Instance.SendServerMessage(lgr);

        base.EndScreen();
    }
    #endregion

    #region OnScreen Net listeners
    /// <summary>
    /// Stores the state before processing it, because the helpers called from
    /// UpdateForMultiplayerState read _lastState rather than the argument.
    /// </summary>
    protected void OnMultiplayerStateMessage(RxMultiplayer_StateMessage msg)
    {
        _lastState = msg.state;
        UpdateForMultiplayerState(_lastState);
    }
    #endregion

    /// <summary>
    /// If a battle start was already attempted while the screen was disabled, re-enabling it closes
    /// the screen.
    /// </summary>
    public void OnEnable()
    {
        //If a state has happend came through the Coop region map while the screen was disabled, let the screen know to kick itself out when it opens again.
        if (_gameAttemptedToStart)
        {
            CleanUpPostGame();
        }
    }

    public void CleanUpPostGame()
    {
        Director.PopScreen();
    }


    #region Initialize
    /// <summary>
    /// Entry point that must run before the screen is shown. It parses the node metadata, hands the
    /// mission to the base launcher together with a result callback, then builds every panel, the
    /// clock and the chat, and finally applies the initial state with a forced refresh.
    /// </summary>
    public void Initialize(RxMultiplayer_State multiplayerState, string missionXMLName, CoopLaunchScreenResultDelegate result, string metaData, string itemDropsKey = "")
    {
        // Binds the Space key in the debug overlay to TimeoutKick, so the timeout exit path can be
        // triggered manually.
        DebugOverlayX.DOXManager.InitNewPersistentKeyCodeObject(DOXType.test, KeyCode.Space, () => { TimeoutKick(); });

        _lastState = multiplayerState;

        string missionXMLString = GameDataManager.LoadString(missionXMLName);
        MissionXML missionXML = GameDataManager.genericXmlDeserializer.Load<MissionXML>(missionXMLName, missionXMLString);

        // Must come before the base Initialize call, which takes _nodeKey and _currentDifficulty
        // as arguments.
        SetUpNodeLevel(metaData);
        CountDownTimer.text = string.Empty;

        // The callback turns the base launch response into a CoopLaunchScreenResult. It resolves
        // the selected hero IDs against the local player, collects the teams of other non-enemy
        // players that have one, and copies the metadata from the newest state.
        Initialize(MissionType.Coop2VBoss, ClientAccountData.BusyContext.Any, missionXML, _nodeKey + "_lootDisplay", missionXMLName, _currentDifficulty, null, (missionLaunchSuccess, missionLaunchResponse) =>
        {
            List<Character> enemyHeroes = new List<Character>();
            foreach (RxGukey rxk in missionLaunchResponse.selectedHeroIDs)
            {
                enemyHeroes.Add(ClientAccountData.LocalPlayer.getHeroByID(rxk));
            }
            List<RxMultiplayer_Team> enemyTeams = new List<RxMultiplayer_Team>();

            // Skips the local player, the enemy entry and any entry without a team, so only the
            // partner's team is passed on as an ally team.
            foreach (PlayerInformation pi in playerInformations)
            {
                if (pi.key == ClientAccountData.LocalPlayer.RumplayerGukey || pi.alias == PlayerInformation._enemy || pi.team.IsNull())
                {
                    continue;
                }
                enemyTeams.Add(pi.team);
            }

            CoopLaunchScreenResult cRes;

            cRes = new CoopLaunchScreenResult();
            cRes.confirmFailReasonStr = missionLaunchResponse.confirmFailReasonStr;
            cRes.selectedAirshipID = missionLaunchResponse.selectedAirshipID;
            cRes.selectedHeroIDs = missionLaunchResponse.selectedHeroIDs;

            cRes.allyTeams = enemyTeams;

            // Uses the leader from the state given to Initialize, captured by the closure, not
            // from _lastState.
            cRes.leaderKey = multiplayerState.leaderGukey;

            if (_lastState.metaData != null)
            {
                cRes.metaData = new Engine.Network.JsonObject(_lastState.metaData);
            }

            result(missionLaunchSuccess, cRes);
        });

        // The order is important. SetUpPlayerInformation assigns player keys, and
        // SetUpLocalBarracks and everything after it need localInfo, which is found by key.
        SetUpCharacterChooser();
        SetUpCharacterFilters();
        SetUpPlayerInformation();
        SetUpLocalBarracks();

        SetUpButtonListeners();
        SetUpBottomButtons();
        SetUpChatRoom();

        InitClockRunningState();

        RefreshBarracksView(ClientAccountData.LocalPlayer.RumplayerGukey);

        // A forced refresh initialises every player's info panel and portraits even when the state
        // has no report for them.
        UpdateForMultiplayerState(multiplayerState, true);

        ConfigureCharacterPortraitContainerCallbacks(localInfo.CharacterContainers);

        StartCoroutine(LoadEnemyData(_nodeLevel));

        UpdateLocalPlayerConnectedStates(true);

        // Runs after the state has been applied so localInfo and the slot list exist. Each
        // restored hero goes through toggleCharacter, which also reports the team to the server.
        SetTeamFromLastUsedTeamManager();

        StartCoroutine(ChatTabControl());
        StartCoroutine(ChatController.WaitToEnter());
    }
    #region Set Up

    protected string _regionKey
    {
        get;
        set;
    }

    /// <summary>
    /// Reads "regionKey" and then "nodeKey" from the JSON metadata and resolves them against the
    /// local world map. It returns true only when both resolve to a node, and in that case it also
    /// sets the screen title.
    /// </summary>
    protected bool SetUpNodeLevel(string metaData)
    {
        Engine.Network.JsonObject metaDataJson = new Engine.Network.JsonObject(metaData);
        string tempVal = string.Empty;

        bool result = false;

        _nodeLevel = 1;
        if (metaDataJson.TryGetStringValue("regionKey", out tempVal))
        {
            _regionKey = tempVal;
            CoopRegion region = ClientAccountData.LocalPlayer.worldMap.GetCoopRegionForKey(tempVal);
            if (region.NonNull())
            {
                if (metaDataJson.TryGetStringValue("nodeKey", out _nodeKey))
                {
                    CoopNode node = region.GetNodeForKey(_nodeKey) as CoopNode;
                    if (node.NonNull())
                    {

                        _nodeLevel = node.nodeLevel;
                        // Difficulty is the node's 1-based position in its region: the third node
                        // returned by GetNodes gives difficulty 3.
                        _currentDifficulty = region.GetNodes().IndexOf(node) + 1;
                        setTitle(node.NodeTitle());
                        result = true;
                    }
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Allows picking in the chooser only while the local barracks is showing.
    /// GetReadyToStartBattle later replaces this check with one that always refuses.
    /// </summary>
    protected void SetUpCharacterChooser()
    {
        CharacterChooserCoopScrollViewController characterChooser = _characterChooser as CharacterChooserCoopScrollViewController;
        characterChooser.checkFunc = delegate
        {
            return _currentBarracksGukey == localInfo.key;
        };
    }

    /// <summary>
    /// These filters are handed to the chooser on each RefreshBarracksView call.
    /// </summary>
    protected void SetUpCharacterFilters()
    {
        filters.Add(new CharacterFilter_EquipmentOff());
        filters.Add(new CharacterFilter_UsableInCombat());

    }

    /// <summary>
    /// Restores the heroes last used in this region, skipping any the local player does not own.
    /// Slots fill in saved order because toggleCharacter takes the first empty slot.
    /// </summary>
    protected void SetTeamFromLastUsedTeamManager()
    {
        LastUsedTeamData lastTeam = LastUsedTeamManager.GetLastUsedTeam(_regionKey);
        if (lastTeam.NonNull())
        {
            lastTeam.heroIDs.ForEach(hID =>
            {
                var charID = GlobalDataCache.getCharacterForKey(hID);
                if (charID.NonNull() && charID.NotOwnedByLocalPlayer == false) { toggleCharacter(charID); }
            });
        }
    }

    /// <summary>
    /// Also sets the current barracks to the local key. The tab group then selects its default tab
    /// and locks the other tabs until a partner connects.
    /// </summary>
    protected void SetUpLocalBarracks()
    {
        _barracks.Add(_currentBarracksGukey = localInfo.key, ClientAccountData.LocalPlayer.getAllHeroes().ToList());

        TabButtonGroup.ClickDefaultAndMakeAllOthersUninteractable();
    }

    /// <summary>
    /// Sets up ready and cancel, the three leader-skill buttons and the invite button of every
    /// entry, and the barracks tab switch. The ready label shows the energy cost taken from
    /// CoopCurrency.
    /// </summary>
    protected void SetUpButtonListeners()
    {
        confirmButton.GetComponentInChildren<TextMeshProUGUI>().NullSafeSetText(GameDataManager.getLocalizedString("coop_dungeon_ready_button", CoopCurrency.GetCurrencyCost()));
        confirmButton.onClick.AddListener(ConfirmClick);
        cancelButton.onClick.AddListener(UnconfirmClick);

        AbilityType[] skillPanelButtonKeys = { AbilityType.Leader, AbilityType.Crown, AbilityType.CrownJewel };

        foreach (PlayerInformation pi in playerInformations)
        {
            foreach (AbilityType k in skillPanelButtonKeys)
            {
                // Per-iteration copies, so each button's closure keeps its own player and ability
                // type.
                PlayerInformation pi_temp = GetPlayerInformationByAlias(pi.alias);
                AbilityType k_temp = k;

                Button saveButton;
                GetLeaderSkillPanelButtonFromKey(pi.LeaderSkillPanel, k, out saveButton);

                if (saveButton.NonNull())
                {
                    saveButton.onClick.AddListener(() =>
                    {
                        LeaderSkillButtonClick(pi_temp, k_temp);
                    });
                }
            }

            Button invite = pi.InviteButton;
            if (invite.NonNull())
            {
                invite.onClick.AddListener(() =>
                {
                    SendGameInvite();
                });
            }
        }

        // The default tab shows the local barracks. Any other tab shows the first non-enemy entry
        // whose key is not the local player's, which is the partner.
        TabButtonGroup.onSelected.AddListener((button) =>
        {
            TabButton tabButton = button as TabButton;

            if (TabButtonGroup.defaultTab == tabButton)
            {
                _currentBarracksGukey = ClientAccountData.LocalPlayer.RumplayerGukey;
            }
            else
            {
                _currentBarracksGukey = playerInformations.First(x => x.alias != PlayerInformation._enemy && x.key != ClientAccountData.LocalPlayer.RumplayerGukey).key;
            }

            RefreshBarracksView(_currentBarracksGukey);
        });

    }

    /// <summary>
    /// Posts a multiplayer invite into guild chat, carrying the local account name, the local key
    /// as a string and the current difficulty.
    /// </summary>
    protected void SendGameInvite()
    {
        ClientAccountData.LocalPlayer.ChatManager.SendSpecialEventToGuildChat(ChatSpecialEvent.FactorySpecialEventForMultiplayerInvite(ClientAccountData.LocalPlayer.AccountName, ClientAccountData.LocalPlayer.RumplayerGukey.ToString(), _currentDifficulty));
    }

    /// <summary>
    /// Reports how many players are in the room: two when a partner joins while the local player
    /// leads, zero from EndScreen.
    /// </summary>
    protected void SendGameRoomStatusChange(int nPlayers)
    {
        CoopRegion.SendMultiplayerRoomStatusChange(nPlayers);
    }

    #region Load Enemy data 
    /// <summary>
    /// Builds enemy characters from the last stage of the mission and shows them in the enemy
    /// portraits, under a waiting shield. The counter i only advances for enemies that were
    /// created, so skipped entries leave no gaps. For example, if the second of three enemies fails
    /// to build, the third fills slot 1.
    /// </summary>
    protected override IEnumerator LoadEnemyData(int nodeLevel, int enemyRankModifier = 1)
    {
        ScreenDirector.Director.RequestWaitingShield(false);

        int poolStars = 1;
        int poolLevel = 1;
        int poolRank = 1;
        int i = 0;

        foreach (CharacterPortraitContainer container in enemyContainers)
        {
            container.NullSafeSetActive(false);
        }

        // Only the final stage's enemy list is shown.
        StageXML.EnemyEntry[] enemyList = _missionXML.Stages[_missionXML.Stages.Length - 1].Enemies;
        foreach (var enemy in enemyList)
        {
            int stars = poolStars;
            int level = poolLevel;
            int rank = poolRank;
            string tag = string.Empty;

            if (!enemy.Tag.IsNullOrEmpty())
            {
                tag = enemy.Tag;
            }

            RxGukey characterKey = default(RxGukey);
            if (!enemy.HeroGukey.IsNullOrEmpty())
            {
                characterKey = new RxGukey(enemy.HeroGukey);
            }

            stars = enemy.Stars;
            level = enemy.Level;
            rank = enemy.Rank;

            // When a tag is present, stars and level are replaced by values derived from the node
            // level, overriding the ones in the XML entry.
            if (tag != string.Empty)
            {
                MissionInfo.getAvgStarsLevelFromTag(nodeLevel, tag, out stars, out level);
            }
            // The character key joins the enemy's character name and its factor, lower-cased, with
            // an underscore. The rank is multiplied by enemyRankModifier, which defaults to 1.
            Character enemyC = Character.factoryBaseCharacterWithLevel(enemy.Character + "_" + enemy.Factor.ToString().ToLower(), stars, level, enemy.Ascended, rank * enemyRankModifier, false, characterKey, false);

            if (enemyC == null)
            {
                continue;
            }

            enemyC.artifactEquipped = enemy.ArtifactEquippedOnBackingCharacter;
            enemyC.SetNodeLevel(nodeLevel);
            enemyC.applyNPCStatMods();

            enemyC.OwnerGukey = enemy.OwnerGukey;
            // The first enemy that is built successfully is marked as leader.
            if (i == 0)
                enemyC.leader = true;

            PlayerInformation enemyInfo = GetPlayerInformationByAlias(PlayerInformation._enemy);
            enemyInfo.CharacterContainers[i].gameObject.SetActive(true);
            enemyContainers[i].NullSafeSetActive(true);
            enemyContainers[i].setCharacter(enemyC);

            i++;
        }

        // The attack-order hint only appears when more than one enemy was placed.
        AttackOrder.NullSafeSetActive(i > 1);
        ScreenDirector.Director.ReleaseWaitingShield();
        yield return null;
    }
    #endregion
    #endregion

    #region BarracksView
    /// <summary>
    /// Shows a player's barracks, loading it on first use. A default key produces an empty chooser.
    /// For other keys it fetches the player summary and then the heroes, and redraws once the
    /// heroes arrive. Nothing is drawn if the summary request fails or returns no rows.
    /// </summary>
    protected void RefreshBarracksView(RxGukey gukey)
    {
        //Get A copy of the gukey to close on in the callbacks
        RxGukey gukeyTemp = gukey;

        //If the barracks doesn't already exist, pull it from the database.
        if (!_barracks.ContainsKey(gukey))
        {
            //The default is used for enemy barracks, but they are seeded beforehand, so any value must be defaulted.
            //This is a quick clean up if things go horribly wrong and the call tries to be made for the enemy team.
            if (gukey == default(RxGukey))
            {
                RefreshBarracksView(new List<Character>());

                return;
            }

            // The list from BarrackManager is stored right away, and its load callback redraws the
            // chooser from the cached list once the heroes are available.
            GlobalDataCache.getPlayerDataSingle(gukeyTemp.ToString(), delegate (bool success, List<RxAccount_PlayerSummary> results)
            {
                if (success && results.Count > 0)
                {
                    //This will return an empty list if the player set their privacy to hide their barracks.
                    _barracks.Add(gukey, BarrackManager.Instance.GetAllHeroesFromUserGukey(gukeyTemp, false, () =>
                    {
                        RefreshBarracksView(_barracks[gukeyTemp]);
                    }));
                }
            }, true);
        }
        else
        {
            //Standard refresh to give a valid list to the CharacterChooser
            RefreshBarracksView(_barracks[gukeyTemp]);
        }
    }

    /// <summary>
    /// Reinitialises the chooser with the mission team size and the stored filters. The supplier
    /// returns the given collection, and selections only reach toggleCharacter while the local
    /// barracks is showing.
    /// </summary>
    protected void RefreshBarracksView(ICollection<Character> characters)
    {
        _characterChooser.Init(_missionXML.TeamSize, "MissionLaunch", delegate (Character c, bool selected)
        {
            if (_currentBarracksGukey == localInfo.key)
                toggleCharacter(c, selected);
        }, delegate { return characters; },
        null, this.filters);

        _characterChooser.ForceRefresh();
    }
    #endregion

    #region OnScreen methods
    /// <summary>
    /// Applies a server state to the screen. It remaps teams onto entries, syncs ready checkmarks
    /// and the start time, toggles leader-skill panels, redraws portraits for the reporting player
    /// (or for everyone when forced), and clears the keys of players who have no team. It stops
    /// doing anything once a battle start has been attempted.
    /// </summary>
    protected void UpdateForMultiplayerState(RxMultiplayer_State state, bool forceRefreshAll = false)
    {
        if (_gameAttemptedToStart) { return; }

        RefreshPlayerInformation();

        // The server still lists the local player as ready but the team no longer qualifies, for
        // example after the partner left. Setting _playerIsReady to false sends an unready
        // message, and the method stops before touching anything else.
        if (state.readyPlayers.Contains(localInfo.key) && !localInfo.canBeReady(_playersConnected))
        {
            // This is an edge state, (player kickings etc) until the future timer is expired and false.readyPlayers is no longer populated
            _playerIsReady = false;
            return;
        }
        else if (confirmButton.NonNull()) //this is to clean out "ready up" plugs during this edge state.
        {
            confirmButton.interactable = localInfo.canBeReady(_playersConnected);
        }


        foreach (PlayerInformation pi in playerInformations) //only mark this as ready if there's a human player
        {
            if (pi.IsAPlayer())
            {
                pi.ready = state.readyPlayers.Contains(pi.key);
            }
        }

        // Any ready player means the server has a start time. With nobody ready, the clearing of
        // _battleStart hides the countdown text in RefreshClock.
        if (state.readyPlayers.Count > 0)
        {
            this._battleStart = state.gameStartTime;
        }
        else
        {
            this._battleStart = null;
        }

        // A panel is shown only when at least one of its leader, crown or jewel buttons has an
        // ability to display.
        foreach (PlayerInformation pi in playerInformations)
        {
            RxMultiplayer_Team pointerToteam = state.teams.SingleOrDefault(t => t.ownerGukey == pi.key);
            GameObject lSkillPanel = pi.LeaderSkillPanel;
            int activeLSP_Buttons = (GetWorkingPanelButtonsForTeam(pointerToteam, pi));

            lSkillPanel.SetActive(activeLSP_Buttons != 0);
        }

        // SingleOrDefault matches a team by owner key. A player entry without a matching team,
        // outside a forced refresh, loses its key below.
        foreach (PlayerInformation pi in playerInformations)
        {
            RxMultiplayer_Team pointerToteam = state.teams.SingleOrDefault(t => t.ownerGukey == pi.key);
            bool teamExists = pointerToteam.NonNull();

            if (pi.IsAPlayer()) //ignore checking for teams on enemies
            {
                if (forceRefreshAll || teamExists)
                {
                    //This value doesn't matter, we just want to init the panel to get default values, when the call was made by the node++ call.
                    //Otherwise, the forceRefreshAll isn't set, and this will cause the panel to lose static values that are assigned within it.
                    pi.InfoPanel.setPlayer(pi.key + "", false);

                    //update Character slots
                    if (forceRefreshAll || state.reportID.reporter == pi.key)
                    {
                        if (pi == localInfo)
                        {
                            // When the report came from the local player and its id matches
                            // reportID, the server team is checked against the local slot list
                            // instead of being redrawn blindly.
                            if (pointerToteam.NonNull() && state.reportID.id == reportID)
                            {
                                //this call is from your own action, so compare the requests rather than the server response
                                bool correctTeam = true;
                                HashSet<RxGukey> checkHash = new HashSet<RxGukey>();
                                //copy server data into the hash
                                pointerToteam.heroes.ForEach(x => { checkHash.Add(x.uniqueID); });
                                // Each local hero must be removable from the server set, and the
                                // set must end up empty. For server {A,B}: local slots [A,null,B]
                                // pass, local [A,C] fail on C, and local [A] fails because B
                                // remains in the set.
                                correctTeam &= _charactersInPosition.Where(RxExtensions.NonNull).All(y => checkHash.Remove(y.uniqueID));
                                correctTeam &= checkHash.Count == 0;

                                //The heroes from the server don't match the pointer, resend the pointer values with an index list
                                // to keep order, however since this is a local addition, it doesn't need a delayed team event to wait for the resulting call.
                                if (!correctTeam)
                                {
                                    SetCharactersOnPortraitContainers(pointerToteam.heroes, pointerToteam.indices, pi.CharacterContainers, pi.key);
                                    RxLog.Log("Team from server does not sync with local list", RxLog.ReportingMethod.LocalOnly);
                                }
                            }
                        }
                        else
                        {
                            if (forceRefreshAll || state.reportID.reporter == pi.key)
                            {
                                if (pointerToteam.NonNull())
                                {
                                    List<RxItem_PlatformHeroItem> pointerToteamHeroes = pointerToteam.heroes;
                                    List<int> pointerToteamIndices = pointerToteam.indices;
                                    List<CharacterPortraitContainer_Clickable_MissionLaunch> copyPIPointer = pi.CharacterContainers;
                                    RxGukey copyPointerKeyInstance = pi.key;

                                    // Copies are captured so the closure draws this state's team
                                    // even if the entry changes later. The entry's delayed
                                    // coroutine runs it within about a second.
                                    pi.delayedTeamAction = () =>
                                    {
                                        SetCharactersOnPortraitContainers(pointerToteamHeroes, pointerToteamIndices, copyPIPointer, copyPointerKeyInstance);
                                    };
                                }
                            }
                        }

                        // Passing true shows the info panel and portraits for a player whose team
                        // has just been reported.
                        RefreshPlayerInfoUI(pi, true);
                    }
                }
                else
                {
                    // Clearing the key marks the slot as empty. UpdateLocalPlayerConnectedStates,
                    // which runs next, turns that into a disconnect.
                    if (pi.key != default(RxGukey))
                    {
                        pi.key = default(RxGukey);
                    }
                }
            }
        }
        // Called last so connection alerts reflect the keys assigned or cleared above.
        UpdateLocalPlayerConnectedStates();
    }

    /// <summary>
    /// Compares each non-enemy entry's key with _playerStates to detect joins and drops. A drop
    /// shows the lost alert: a leader drop kicks the local player out and stops the loop, and a
    /// follower drop empties the portraits, posts an exit message, re-sends the invite and locks
    /// the barracks tabs. A join hides the alert and unlocks the tabs, and if the local player
    /// leads it also reports two players.
    /// </summary>
    private void UpdateLocalPlayerConnectedStates(bool forceRefresh = false)
    {
        if (_gameAttemptedToStart) { return; }

        foreach (PlayerInformation pi in playerInformations)
        {
            bool setToConnected = false;
            bool requestUpdate = forceRefresh;
            if (pi.alias == PlayerInformation._enemy)
            {
                continue;
            }
            // A non-default key counts as connected. UpdateForMultiplayerState clears keys for
            // players who have no team.
            bool teamExists = pi.key != default(RxGukey);

            if (!teamExists)
            {
                if (_playerStates.ContainsKey(pi) && _playerStates[pi])
                {
                    pi.AlertLost.NullSafeSetActive(true);
                    setToConnected = false;
                    _playerStates[pi] = setToConnected;
                    requestUpdate = true;
                    // Losing the leader ends the lobby: a kick message carrying the leader-left
                    // dialog is fired, the screen closes, and no further entries are processed.
                    if (pi.alias == PlayerInformation._leader)
                    {
                        EventManager.fire(new CoopRegionKickedMessage(LeaderLeftKickDialog));
                        OnBackButtonClicked();
                        break;
                    }
                    else if (pi.alias == PlayerInformation._follower)
                    {
                        // The follower's slot is reset so that a new player can join: portraits
                        // are emptied and the invite is posted again.
                        pi.CharacterContainers.ForEach(x => { x.setCharacter(null); });
                        ChatController.SendExitedMessage(pi.InfoPanel.GetAccountName(), pi.InfoPanel.GetAccountID());
                        SendGameInvite();
                        TabButtonGroup.ClickDefaultAndMakeAllOthersUninteractable();
                    }
                    pi.key = default(RxGukey);
                }
            }
            else//If the team exists, this person is "connected"
            {
                bool requestUpperSectionSwap = false;
                // A never-seen player and a returning player are treated the same: the alert is
                // hidden and the UI is refreshed.
                if (!_playerStates.ContainsKey(pi))
                {
                    pi.AlertLost.NullSafeSetActive(false);
                    setToConnected = true;
                    _playerStates.Add(pi, setToConnected);
                    requestUpdate = true;
                    requestUpperSectionSwap = true;
                }
                else if (!_playerStates[pi])
                {
                    pi.AlertLost.NullSafeSetActive(false);
                    setToConnected = true;
                    _playerStates[pi] = setToConnected;
                    requestUpdate = true;
                    requestUpperSectionSwap = true;
                }

                // Only another player's arrival unlocks the partner's barracks tab. Of the two
                // clients, only the leader's sends the two-player room status.
                if (requestUpperSectionSwap && pi != localInfo)
                {
                    TabButtonGroup.ClickDefaultAndMakeAllOthersInteractable();
                    if (localInfo.alias == PlayerInformation._leader)
                    {
                        SendGameRoomStatusChange(2);
                    }
                }
            }

            if (requestUpdate)
            {
                RefreshPlayerInfoUI(pi, teamExists);
            }
        }
    }

    /// <summary>
    /// Shows or hides a player's info panel and portraits according to teamExists. The "waiting"
    /// alert appears only on a follower slot with no team, and the invite button's parent is always
    /// hidden. The leader-skill widgets stay visible only if they already were.
    /// </summary>
    protected void RefreshPlayerInfoUI(PlayerInformation pi, bool teamExists)
    {
        pi.InviteButtonParent.NullSafeSetActive(false);
        pi.AlertInvite.NullSafeSetActive(!teamExists && pi.alias == PlayerInformation._follower);
        pi.InfoPanel.NullUnsafeSetActive(teamExists);
        pi.CharacterContainerParent.NullUnsafeSetActive(teamExists);

        pi.LeaderSkillDescription.NullSafeSetActive(teamExists && pi.LeaderSkillDescription.activeInHierarchy && pi.LeaderSkillPanel.activeInHierarchy);
        pi.LeaderSkillPanel.NullSafeSetActive(teamExists && pi.LeaderSkillPanel.activeInHierarchy && pi.LeaderSkillPanel.activeInHierarchy);
    }

    /// <summary>
    /// Assigns player keys from the current state first. The leader then sees a waiting message on
    /// the follower slot, the enemy panel is shown for good, and a delayed-refresh coroutine starts
    /// for each non-local player entry.
    /// </summary>
    protected void SetUpPlayerInformation()
    {
        RefreshPlayerInformation();

        if (IsLocalPlayerLeader())
        {
            GetPlayerInformationByAlias(PlayerInformation._follower).AlertInvite.text = GameDataManager.getLocalizedString("waiting_for_player_to_join");
        }

        PlayerInformation enemyInfo = GetPlayerInformationByAlias(PlayerInformation._enemy);
        enemyInfo.InviteButtonParent.NullSafeSetActive(false);
        enemyInfo.AlertInvite.NullSafeSetActive(false);
        enemyInfo.InfoPanel.NullUnsafeSetActive(true);
        enemyInfo.CharacterContainerParent.NullUnsafeSetActive(true);

        foreach (PlayerInformation pi in playerInformations)
        {
            //Set up information pointers for team members
            if (pi != localInfo && pi.alias != PlayerInformation._enemy)
            {
                playerInformationDelayedTeamCoroutines.Add(StartCoroutine(pi.StartDelayedTeamUpdateIE()));
            }
        }
    }

    /// <summary>
    /// Maps each server team onto the Leader or Follower entry by comparing its owner with the
    /// state's leader key, then fills in keys still missing. It also derives crown data: the first
    /// hero of each team is the crown wearer, and other heroes wearing crowns are collected so that
    /// matching crowns can add levels.
    /// </summary>
    protected void RefreshPlayerInformation()
    {
        List<Character> remainderChars = new List<Character>();
        for (int i = 0; i < _lastState.teams.Count; i++)
        {
            RxMultiplayer_Team team = _lastState.teams[i];

            if (_lastState.leaderGukey == default(RxGukey))
            {
                continue;
            }

            // The owner of the leader's team goes to the Leader entry. Any other team's owner goes
            // to the Follower entry.
            PlayerInformation pi = GetPlayerInformationByAlias(team.ownerGukey == _lastState.leaderGukey ? PlayerInformation._leader : PlayerInformation._follower);
            pi.key = team.ownerGukey;

            pi.team = team;

            // Levels are rebuilt on every refresh, so stale crown levels from an earlier team do
            // not carry over.
            if (pi.crownAbilityAdditionalLevels == null)
            {
                pi.crownAbilityAdditionalLevels = new List<int>();
            }
            else
            {
                pi.crownAbilityAdditionalLevels.Clear();
            }

            if (!pi.IsAPlayer()) { continue; }
            // The crown ability key comes from the crown slot of the team's first hero, and is
            // null if that hero has no crown.
            RxItem_PlatformHeroItem crownWearer = team.heroes.Count > 0 ? team.heroes[0] : null;
            if (crownWearer != null)
            {
                Character cw = getCachedCharacter(crownWearer);
                Equipment e = cw != null ? cw.getEquipmentInSlot(RxEquipment_SlotType.crown) : null;
                pi.crownAbilityKey = e != null ? e.abilityKey : null;

                // Starts at 1 to skip the crown wearer. Only heroes that actually wear a crown are
                // collected, so crownCheck below always has a crown.
                for (int j = 1; j < team.heroes.Count; j++)
                {
                    RxItem_PlatformHeroItem remainderPerson = team.heroes[j];
                    Character rp = remainderPerson != null ? getCachedCharacter(remainderPerson) : null;

                    if (rp != null)
                    {
                        Equipment crownForAdditionalLeveling = rp.getEquipmentInSlot(RxEquipment_SlotType.crown);
                        if (crownForAdditionalLeveling != null)
                        {
                            remainderChars.Add(rp);
                        }
                    }
                }
            }
        }

        // Walks Leader and then Follower. This order decides who claims a matching extra crown
        // first, because remainderChars is pooled across both teams.
        foreach (string playerKey in PlayerInformation._playerTypeKeys)
        {
            if (playerKey == PlayerInformation._enemy) { continue; } //Don't touch the enemy info.

            PlayerInformation pi = GetPlayerInformationByAlias(playerKey);

            //Try to make a leader if the server could not report one.
            if (pi.key == default(RxGukey))
            {
                // A leader key missing from the server falls back to the state's leader. If there
                // is none and no teams exist, the local player becomes leader in _lastState as
                // well.
                if (playerKey == PlayerInformation._leader)
                {
                    pi.key = _lastState.leaderGukey;
                    if (pi.key == default(RxGukey) && _lastState.teams.Count == 0)
                    {
                        pi.key = ClientAccountData.LocalPlayer.RumplayerGukey;
                        _lastState.leaderGukey = pi.key;
                    }
                }
                else if (IsLocalPlayerLeader() == false && playerKey == PlayerInformation._follower)
                {
                    pi.key = ClientAccountData.LocalPlayer.RumplayerGukey;
                }
            }

            //check a remainder character for crown levels
            foreach (Character r in remainderChars.ToArray())
            {
                Equipment crownCheck = r.getEquipmentInSlot(RxEquipment_SlotType.crown);
                // A crown whose ability key matches the entry's crown key adds its level and is
                // removed, so it counts only once. For example, a leader crown key K plus a
                // teammate's level-3 crown with key K gives [3].
                if (crownCheck.abilityKey == pi.crownAbilityKey)
                {
                    pi.crownAbilityAdditionalLevels.Add(crownCheck.level);
                    remainderChars.Remove(r);
                }
            }
        }
    }

    /// <summary>
    /// Reading returns the server-confirmed ready flag of localInfo. Writing only sends a ready or
    /// unready request to the server, and the flag itself changes when the next state arrives.
    /// </summary>
    private bool _playerIsReady
    {
        get
        {
            return localInfo.ready;
        }
        set
        {
            // Repeated writes of the same value send nothing. A ready request the team cannot meet
            // returns before the buttons are swapped.
            if (value == _playerIsReady) { return; }

            if (value)
            {
                if (localInfo.canBeReady(_playersConnected))
                {
                    RxMultiplayer_ReadyMessage request = new RxMultiplayer_ReadyMessage();
                    request.gukey = localInfo.key;
                    CommsManager.Instance.SendServerMessage(request);
                }
                else
                {
                    return;
                }
            }
            else
            {
                RxMultiplayer_UnreadyMessage request = new RxMultiplayer_UnreadyMessage();
                request.gukey = localInfo.key;
                CommsManager.Instance.SendServerMessage(request);
            }

            // Ready and cancel swap visibility, so only the action that changes the current state
            // can be clicked.
            confirmButton.NullSafeSetActive(!value);
            cancelButton.NullSafeSetActive(value);
        }

    }

    /// <summary>
    /// Waits a second, opens the guild chat, and from then on checks once per second whether a
    /// follower is present. It switches to the coop dungeon channel when one arrives and back to
    /// guild chat when they leave.
    /// </summary>
    protected IEnumerator ChatTabControl()
    {
        bool followerWasHere = false;
        bool first = true;

        var delay = new WaitForSeconds(1.0f);
        yield return delay;

        while (true)
        {
            if (first) //fire the first chat in the guild chatroom
            {
                // The continue skips the delay, so the follower check runs straight after the
                // guild channel is selected.
                ChatController.ForceChatRoomToID(ChatManager.ChatChannel.Guild);
                first = false;
                continue;
            }

            // Follower presence is read from the Follower entry's key being non-default.
            bool followerHere = GetPlayerInformationByAlias(PlayerInformation._follower).key != default(RxGukey);
            if (followerHere != followerWasHere)
            {
                ChatController.ForceChatRoomToID(followerHere ? ChatManager.ChatChannel.CoopDungeon : ChatManager.ChatChannel.Guild);
            }

            yield return delay;
            followerWasHere = followerHere;
        }
    }

    /// <summary>
    /// Tries to ready up only when the team and the player count allow it. The server's reply then
    /// updates the checkmark.
    /// </summary>
    protected void ConfirmClick()
    {
        // if localInfo selected hero unit # is greater than 0
        if (localInfo.canBeReady(_playersConnected))
        {
            _playerIsReady = true;
        }
    }

    protected void UnconfirmClick()
    {
        _playerIsReady = false;
    }

    /// <summary>
    /// Clicking the ability type already shown toggles the description panel, and clicking another
    /// type opens it. Re-running GetWorkingPanelButtonsForTeam then fills in the title and text for
    /// the newly selected type.
    /// </summary>
    protected void LeaderSkillButtonClick(PlayerInformation pi, AbilityType key)
    {
        GameObject go = pi.LeaderSkillDescription;
        if (go)
        {
            if (key == pi.currentAbilityType)
            {
                go.SetActive(!go.activeInHierarchy);
            }
            else
            {
                go.SetActive(true);
            }
            pi.currentAbilityType = key;

            GetWorkingPanelButtonsForTeam(pi.team, pi);
        }
    }

    /// <summary>
    /// Starts in the not-ready layout: the ready button visible and the cancel button hidden.
    /// </summary>
    protected void SetUpBottomButtons()
    {
        confirmButton.NullUnsafeSetActive(true);
        cancelButton.NullSafeSetActive(false);
    }

    /// <summary>
    /// Joins the coop chat room named by "chatRoomKey" in the state metadata when present, then
    /// refreshes the chat view either way.
    /// </summary>
    protected void SetUpChatRoom()
    {
        Engine.Network.JsonObject metaDataJson = new Engine.Network.JsonObject(_lastState.metaData);
        RxGukey gukey = default(RxGukey);
        if (metaDataJson.NonNull() && metaDataJson.ContainsKey("chatRoomKey"))
        {
            gukey = new RxGukey(metaDataJson["chatRoomKey"].ToString());

            ClientAccountData.LocalPlayer.ChatManager.JoinCoopDungeonChat(gukey);
        }

        ChatController.Refresh();
    }
    #endregion
    #region Clock
    /// <summary>
    /// Full countdown length in seconds, read from game definitions with a default of 180. It also
    /// caps the displayed value.
    /// </summary>
    int COUNTDOWN_TIME
    {
        get
        {
            return GameDataManager.gameDefs.GetIntWithDefault("coop_dungeon_countdown_time", 180);
        }
    }
    /// <summary>
    /// Once the countdown reaches this many seconds or fewer (default 5), the screen locks for
    /// launch.
    /// </summary>
    int COUNTDOWN_TIME_ALL_READY
    {
        get
        {
            return GameDataManager.gameDefs.GetIntWithDefault("coop_dungeon_countdown_time_all_ready", 5);
        }
    }

    /// <summary>
    /// True once any entry is flagged ready, which starts the countdown display in RefreshClock.
    /// </summary>
    bool _clockRunState
    {
        get
        {
            return playerInformations.Any(pi => pi.ready);
        }
    }
    protected Coroutine _clockCoroutine;
    /// <summary>
    /// Server start time, set while anyone is ready and null otherwise. RefreshClock computes the
    /// remaining seconds from it.
    /// </summary>
    DateTime? _battleStart;
    /// <summary>
    /// Guards against starting a second clock coroutine.
    /// </summary>
    protected void InitClockRunningState()
    {
        if (_clockCoroutine == null)
        {
            _clockCoroutine = StartCoroutine(RefreshClock());
        }
    }

    /// <summary>
    /// Polls every half second until the official-start event arrives. Near zero it locks the
    /// screen, at zero it starts the battle once, and well past zero it logs a timeout and kicks
    /// the local player. If readiness drops, a raised waiting shield is released.
    /// </summary>
    protected IEnumerator RefreshClock()
    {
        // Starts at the full countdown so nothing triggers until a start time is known.
        int timeCounter = COUNTDOWN_TIME;

        WaitForSeconds delay = new WaitForSeconds(.5f);

        //Flag for waiting shield, so that is can be unwound on early exits.
        bool waitingShieldUp = false;

        while (_coopGameOfficiallyStarted == false)
        {
            if (_clockRunState)
            {
                DateTime currentTime = ClientTime.CurrentTime();

                CountDownTimer.NullSafeSetActive(_battleStart.NonNull());

                if (_battleStart.NonNull())
                {
                    // Example: a start time 4.7 seconds ahead truncates to 4. That is within the
                    // all-ready threshold of 5, so the screen locks, and the text shows "4s".
                    timeCounter = (int)(_battleStart.Value - currentTime).TotalSeconds;
                    CountDownTimer.text = "<sprite name=clock> " + GameDataManager.getLocalizedString("battle_starts_in_x_seconds").Trim() + " " + Mathf.Clamp(timeCounter, 0, COUNTDOWN_TIME) + "s";
                }

                // Locking is retried on every tick until GetReadyToStartBattle succeeds, because a
                // failed team check returns false.
                if (timeCounter <= COUNTDOWN_TIME_ALL_READY)
                {
                    if (waitingShieldUp == false)
                    {
                        waitingShieldUp = GetReadyToStartBattle();
                    }

                    if (timeCounter <= 0)
                    {
                        // With the default timeout of 10, a counter of -11 means the start time
                        // passed more than ten seconds ago without the official start. The timing
                        // details are logged remotely before kicking the player.
                        if (timeCounter < -GameDataManager.gameDefs.GetInt("coop_dungeon_game_timeout", 10))
                        {
                            //if this is logged on both sides,? clock error, if logged on the follower side, system server latency, if the leader side, overtime server latency
                            var metaData = new System.Collections.Generic.Dictionary<string, string>();

                            if (_battleStart.NonNull())
                            {
                                metaData.Add("battleStart", _battleStart.Value.Ticks + "");
                            }

                            metaData.Add("clientTime", ClientTime.CurrentTime().Ticks + "");
                            metaData.Add("timer", timeCounter + "");
                            metaData.Add("coopGameOfficiallyStarted", _coopGameOfficiallyStarted + "");
                            metaData.Add("difficulty", _currentDifficulty + "");

                            //game TIMEDOUT
                            RxLog.Log("COOP_TIMEOUT", RxLog.ReportingMethod.LocalAndRemote, metaData);
                            TimeoutKick();
                            break;
                        }
                        // The flag stops repeated launches on later ticks and also blocks team
                        // edits and state handling.
                        if (_gameAttemptedToStart == false)
                        {
                            _gameAttemptedToStart = true;
                            StartBattle();
                        }
                    }
                }
                else if (waitingShieldUp)
                {
                    //game start was cancelled in current loop structure, unwind shield
                    Assets.Scripts.Core_Library.Screen_Management.ScreenDirector.Director.ReleaseWaitingShield();
                    waitingShieldUp = false;
                }
            }
            else
            {
                CountDownTimer.text = string.Empty;

                if (waitingShieldUp)
                {
                    //game start was cancelled in current loop structure, unwind shield
                    Assets.Scripts.Core_Library.Screen_Management.ScreenDirector.Director.ReleaseWaitingShield();
                    waitingShieldUp = false;
                }
            }

            yield return delay;


        }

    }

    /// <summary>
    /// Ends the RefreshClock loop on its next check.
    /// </summary>
    protected void OnOfficialStartEvent(CoopDungeonGameOfficiallyStarted msg)
    {
        _coopGameOfficiallyStarted = true;
    }

    protected bool _coopGameOfficiallyStarted;
    #endregion

    #region Start Battle
    /// <summary>
    /// Set once the countdown has hit zero. From then on team edits, state updates and connection
    /// checks are ignored, and OnEnable closes the screen.
    /// </summary>
    private bool _gameAttemptedToStart;

    /// <summary>
    /// Runs the team check, then disables ready and cancel, raises a blocking waiting shield and
    /// makes the chooser refuse all picks. Returns false without locking anything if the check
    /// fails.
    /// </summary>
    private bool GetReadyToStartBattle()
    {
        if (!PreGameReadyTeamValidednessCheck()) { return false; }
        confirmButton.interactable = false;

        cancelButton.NullUnsafeSetActive(false);
        cancelButton.interactable = false;

        Assets.Scripts.Core_Library.Screen_Management.ScreenDirector.Director.RequestWaitingShield(true);

        CharacterChooserCoopScrollViewController characterChooser = _characterChooser as CharacterChooserCoopScrollViewController;
        characterChooser.checkFunc = delegate
        {
            return false;
        };
        return true;
    }

    /// <summary>
    /// Looks for a player entry without a team. If the local player has none, a leader is shown a
    /// dialog that closes the screen when dismissed, and a follower leaves at once with the dialog
    /// queued as a notification. If the partner has none, the dialog is shown and the local player
    /// un-readies. In each of these cases it returns false.
    /// </summary>
    private bool PreGameReadyTeamValidednessCheck()
    {
        PlayerInformation unteamedUnit = playerInformations.SingleOrDefault(p => p.IsAPlayer() && !p.teamExists());
        if (unteamedUnit.NonNull())
        {
            string unreadyAccName = unteamedUnit.InfoPanel.GetAccountName();

            if (unteamedUnit == localInfo)
            {
                if (localInfo.alias == PlayerInformation._leader)
                {
                    KickPlayerDialog(unreadyAccName, OnBackButtonClicked);
                }
                else
                {
                    ClientAccountData.LocalPlayer.clientNotifsManager.AddNotif(new CoopRegionKickedMessage(() =>
                    {
                        KickPlayerDialog(unreadyAccName);
                    }));

                    OnBackButtonClicked();
                }
            }
            else
            {
                KickPlayerDialog(unreadyAccName);
                UnconfirmClick();
            }

            return false;
        }

        return true;
    }

    /// <summary>
    /// The optional callback runs on both confirm and cancel, so dismissing the dialog either way
    /// continues the exit path.
    /// </summary>
    private void KickPlayerDialog(string name, System.Action callback = null)
    {
        BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString("coop_dungeon_must_have_team_title"), GameDataManager.getLocalizedString("coop_dungeon_must_have_team_msg", name), delegate (Assets.Scripts.Core_Library.Screen_Management.BasicDialogController basicDialog)
        {
            if (callback.NonNull())
            {
                basicDialog.onDialogConfirmed.AddListener(delegate (Assets.Scripts.Core_Library.Screen_Management.ScreenDialogController dialog)
                {
                    callback();
                });

                basicDialog.onDialogCancelled.AddListener(delegate (Assets.Scripts.Core_Library.Screen_Management.ScreenDialogController dialog)
                {
                    callback();
                });
            }
        });
    }

    private void LeaderLeftKickDialog()
    {
        BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString("coop_dungeon_err_leader_has_left_title"), GameDataManager.getLocalizedString("coop_dungeon_err_leader_has_left_desc"));
    }


    /// <summary>
    /// Flushes pending partner portrait updates, saves the local team for this region, and then
    /// runs the requirement and currency check before launching.
    /// </summary>
    private void StartBattle()
    {
        playerInformations.FindAll(x => x.alias != PlayerInformation._enemy && x != localInfo).ForEach(pi =>
        {
            pi.ForceUpdateDelayedTeam();
        });

        // The saved hero IDs come from the server's copy of the local team, in its order.
        LastUsedTeamManager.SetLastUsedTeam(_regionKey, localInfo.team.heroes.Select(h => h.hero.uniqueID).ToList(), true);
        CheckRequirements(LaunchMission);
    }

    /// <summary>
    /// Fires a kick message that carries the timeout dialog, then closes the screen.
    /// </summary>
    private void TimeoutKick()
    {
        EventManager.fire(new CoopRegionKickedMessage(TimeoutKickRoomDialog));
        OnBackButtonClicked();
    }

    private void TimeoutKickRoomDialog()
    {
        BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString("coop_dungeon_timeout_title"), GameDataManager.getLocalizedString("coop_dungeon_timeout_msg"));
    }

    /// <summary>
    /// Counts teams in the latest state, so a player only counts once the server has a team for
    /// them.
    /// </summary>
    protected int _playersConnected
    {
        get
        {
            return _lastState.teams.Count;
        }
    }
    #endregion
    #endregion

    #region Character RXItem_PlatformhHeroItem Cache
    /// <summary>
    /// Copies the hero's unique ID onto the platform item before using it as the cache key, then
    /// builds the Character only on the first request.
    /// </summary>
    protected Character getCachedCharacter(RxItem_PlatformHeroItem platformHero)
    {
        platformHero.uniqueID = platformHero.hero.uniqueID;

        if (!platformHeroItemCache.ContainsKey(platformHero.uniqueID))
        {
            platformHeroItemCache.Add(platformHero.uniqueID, GlobalDataCache.characterFromPlatformItem(platformHero));
        }

        return platformHeroItemCache[platformHero.uniqueID];
    }
    #endregion

    #region Leader Skill Panel
    /// <summary>
    /// Fills the three leader-skill buttons of a player's panel and returns how many are active.
    /// Abilities are shown only when the team's first hero sits in slot 0. Otherwise, or when there
    /// is no team, all three buttons are hidden and 0 is returned.
    /// </summary>
    protected int GetWorkingPanelButtonsForTeam(RxMultiplayer_Team team, PlayerInformation pi)
    {
        int totalActiveButtons = 0;
        bool teamExists = team.NonNull() && team.heroes.Count > 0;
        if (teamExists)
        {
            // The first entry of indices gives the crown wearer's slot. Anything other than 0
            // means that hero is not in the lead position.
            bool noSwappedOutTeammates = team.indices.NonNull() && team.indices.Count > 0 && team.indices[0] == 0;
            if (noSwappedOutTeammates)
            {
                RxItem_PlatformHeroItem crown = team.heroes[0];
                crown.uniqueID = crown.hero.uniqueID;

                Character crownWearer = getCachedCharacter(crown);
                //Exclusive abilities, turn the leader, crown, or jewel skills off if the ability has that bit turned on. 
                Ability leaderOnlyAbility = crownWearer.getLeaderAbility();
                // Only equipment and jewel abilities flagged leader-only or crown-only are listed,
                // and the first match of each kind is used.
                Ability crownOnlyAbility = crownWearer.getEquipmentAbilities().FirstOrDefault(x => x.leaderOnly || x.crownOnly);
                Ability crownJewelOnlyAbility = crownWearer.getJewelAbilities().FirstOrDefault(x => x.leaderOnly || x.crownOnly);

                totalActiveButtons += UpdateAbilityButton(pi, leaderOnlyAbility, AbilityType.Leader) ? 1 : 0;
                totalActiveButtons += UpdateAbilityButton(pi, crownOnlyAbility, AbilityType.Crown) ? 1 : 0;
                totalActiveButtons += UpdateAbilityButton(pi, crownJewelOnlyAbility, AbilityType.CrownJewel) ? 1 : 0;

                return totalActiveButtons;
            }
        }

        // Passing null abilities hides each button and clears the description when it shows that
        // type.
        UpdateAbilityButton(pi, null, AbilityType.Leader);

        UpdateAbilityButton(pi, null, AbilityType.Crown);

        UpdateAbilityButton(pi, null, AbilityType.CrownJewel);

        return totalActiveButtons;
    }

    /// <summary>
    /// Builds the name and description, including the extra crown levels, when an ability exists,
    /// and reports whether its button ends up visible.
    /// </summary>
    protected bool UpdateAbilityButton(PlayerInformation pi, Ability ability, AbilityType abilityType)
    {
        string title = string.Empty, text = string.Empty;
        if (ability != null)
        {
            title = ability.name;
            text = ability.GetDescription(true, true, false, pi.crownAbilityAdditionalLevels);
        }

        return setLeaderSkillPanelButton(pi, abilityType, ability != null, title, text);
    }

    /// <summary>
    /// A button is shown only if the ability exists and the button was found. For the type
    /// currently selected, the description is updated, and it stays open only if it was already
    /// open and both title and text are non-empty.
    /// </summary>
    private bool setLeaderSkillPanelButton(PlayerInformation pi, AbilityType abilityType, bool condition, string title = "", string text = "")
    {
        Button button = GetLeaderSkillPanelButtonFromKey(pi.LeaderSkillPanel, abilityType);

        bool result = true;
        result &= condition;
        result &= button.NonNull();

        if (pi.currentAbilityType == abilityType)
        {
            pi.LeaderSkillDescription.NullSafeSetActive(pi.LeaderSkillDescription.NullSafeIsActive() && !title.IsNullOrEmpty() && !text.IsNullOrEmpty());
            pi.LeaderSkillDescriptionTitle.text = title;
            pi.LeaderSkillDescriptionText.text = text;
        }

        if (button)
        {
            button.gameObject.SetActive(result);
        }

        return result;
    }

    /// <summary>
    /// Buttons are found by child name: the enum name followed by "Button", for example
    /// "CrownJewelButton" for CrownJewel.
    /// </summary>
    protected bool GetLeaderSkillPanelButtonFromKey(GameObject leaderSkillPanel, AbilityType key, out Button button)
    {
        button = null;
        Transform t = leaderSkillPanel.transform.Find(key.ToString() + "Button");
        if (t.NonNull())
        {
            button = t.GetComponent<Button>();
        }
        return (button != null);
    }

    protected Button GetLeaderSkillPanelButtonFromKey(GameObject leaderSkillPanel, AbilityType key)
    {
        Button button = null;
        Transform t = leaderSkillPanel.transform.Find(key.ToString() + "Button");

        if (t.NonNull())
        {
            button = t.GetComponent<Button>();
        }

        return button;
    }
    #endregion

    #region Player CharacterContainer
    /// <summary>
    /// Redraws a player's portraits from a server team. Each hero goes to the slot given by the
    /// matching element of indices. Example: heroes [X,Y] with indices [0,2] fill slot 0 with X,
    /// leave slot 1 empty and put Y in slot 2.
    /// </summary>
    protected void SetCharactersOnPortraitContainers(List<RxItem_PlatformHeroItem> heroItems, List<int> indices,
                                                 List<CharacterPortraitContainer_Clickable_MissionLaunch> containers, RxGukey gukey)
    {
        // The check compares references, so only the exact list already drawn for this key is
        // skipped.
        if (heroCache.ContainsKey(gukey) && heroCache[gukey] == heroItems)
            return;
        heroCache[gukey] = heroItems;

        // All slots are cleared first so heroes removed from the team disappear.
        for (int i = 0; i < containers.Count; i++)
            containers[i].setCharacter(null);

        for (int i = 0; i < heroItems.Count; i++)
        {
            // Falls back to the hero's own ID when the item carries a default unique ID.
            RxGukey newTeamHeroUGK = heroItems[i].uniqueID;
            if (newTeamHeroUGK == default(RxGukey))
            {
                newTeamHeroUGK = heroItems[i].hero.uniqueID;
            }

            if (!platformHeroItemCache.ContainsKey(newTeamHeroUGK))
                platformHeroItemCache.Add(newTeamHeroUGK, GlobalDataCache.characterFromPlatformItem(heroItems[i]));

            containers[indices[i]].setCharacter(platformHeroItemCache[newTeamHeroUGK]);
        }
    }

    /// <summary>
    /// Each portrait click toggles the character in that slot. The loop variable and index are
    /// copied so every closure keeps its own container, and the index still advances past null
    /// containers.
    /// </summary>
    protected override void ConfigureCharacterPortraitContainerCallbacks(List<CharacterPortraitContainer_Clickable_MissionLaunch> containers)
    {
        int objI = 0;

        //mark all local containers interactable
        foreach (var container in containers)
        {
            if (container.NonNull())
            {
                CharacterPortraitContainer_Clickable_MissionLaunch closureBuster = container;
                int index = objI;
                container.button.onClick.AddListener(delegate { clickedPlayerPortrait(closureBuster, index); });
            }
            objI++;
        }
    }

    /// <summary>
    /// Clicking a filled slot removes that hero from the team. Empty slots do nothing.
    /// </summary>
    protected void clickedPlayerPortrait(CharacterPortraitContainer_Clickable_MissionLaunch ppc, int index)
    {
        if (ppc.character != null)
            toggleCharacter(ppc.character);
    }
    #endregion

    #region Team Editting
    /// <summary>
    /// Fixed-size slot list of TeamSize entries, where null marks an empty slot. It is created
    /// lazily on first access and keeps gaps when heroes are removed, so the other heroes stay in
    /// their slots.
    /// </summary>
    protected List<Character> _charactersInPosition
    {
        get
        {
            if (_charactersInPosition_.IsNull())
            {
                _charactersInPosition_ = new List<Character>(_missionXML.TeamSize);
                for (int i = 0; i < _missionXML.TeamSize; i++)
                {
                    _charactersInPosition.Add(null);
                }
            }

            return _charactersInPosition_;
        }
    }
    protected List<Character> _charactersInPosition_;
    protected override void toggleCharacter(Character c, bool selected)
    {
        toggleCharacter(c);
    }

    /// <summary>
    /// Adds or removes one hero, then rebuilds the compact currentTeam from the slots, redraws the
    /// local portraits, syncs the chooser's selection and reports the team to the server. Example
    /// with TeamSize 3: removing B from [A,B,C] gives [A,null,C], and adding D next gives [A,D,C].
    /// </summary>
    protected void toggleCharacter(Character c)
    {
        if (_gameAttemptedToStart) { return; }

        // A hero counts as selected when any non-null team member has the same unique ID.
        bool characterNotSelected = !this.currentTeam.Any(e => e.NonNull() && e.uniqueID == c.uniqueID);
        this.currentTeam.RemoveAll(e => !e.NonNull());

        if (characterNotSelected && currentTeam.Count > _missionXML.TeamSize) { return; }

        if (!characterNotSelected)
        {
            //remove character logic
            int index = _charactersInPosition.FindIndex(x => x.NonNull() && x.uniqueID == c.uniqueID);
            // A hero that is in the team but not in any slot is left unchanged.
            if (index == -1) { return; }
            _charactersInPosition[index] = null;
        }
        else
        {
            //add character from list and find empty slot
            int i = _charactersInPosition.FindIndex(RxExtensions.IsNull);
            // No empty slot means the team is full, so the pick is ignored.
            if (i == -1) { return; }

            _charactersInPosition[i] = c;
        }

        //_charactersInPosition is a list with "gaps", and currentTeam needs to be a list with just the characters, which should be sorted into the right order if they exist.
        currentTeam = _charactersInPosition.Where(RxExtensions.NonNull).Distinct().ToList();
        // Slot order is kept and the team is capped at TeamSize, so with slots [A,null,C]
        // currentTeam becomes [A,C].
        currentTeam = currentTeam.GetRange(0, Mathf.Min(currentTeam.Count, _missionXML.TeamSize));

        {  //blank local player team and fill in the rest to refresh the team view with the new team
            int i = 0;
            // Each local portrait shows the hero in the same slot, so gaps appear as empty
            // portraits.
            localInfo.CharacterContainers.ForEach(cc => { cc.setCharacter(_charactersInPosition[i++]); });
        }
        //end result is that this App and the Server have slightly different ideas about the indices of the charactes are on the team for when changes are accepted.

        currentTeam = currentTeam.Distinct().Where(RxExtensions.NonNull).ToList();

        _characterChooser.ClearSelectedCharacters();
        _characterChooser.SetSelectedCharacterIDs(currentTeam.Select(x => x.uniqueID).ToList());
        _characterChooser.SetLockDuplicates(currentTeam);
        // The report goes out before the local UI refresh. UpdateForMultiplayerState later
        // compares the server's answer against these slots.
        SendUpdatedTeamToServer();

        RefreshPlayerInfoUI(localInfo, true);
    }


    /// <summary>
    /// Id attached to each team report. UpdateForMultiplayerState compares the id in a report with
    /// this value.
    /// </summary>
    protected int reportID { get; private set; }
    /// <summary>
    /// Returns the current value and then increments it: the first report carries 0 and leaves
    /// reportID at 1.
    /// </summary>
    protected int nextID
    {
        get
        {
            return reportID++;
        }
    }

    /// <summary>
    /// Sends the hero IDs in slot order together with the indices of occupied slots, the same shape
    /// SetCharactersOnPortraitContainers reads. Slots [A,null,C] are sent as heroes [A,C] with
    /// indices [0,2].
    /// </summary>
    protected void SendUpdatedTeamToServer()
    {
        if (_gameAttemptedToStart) { return; }

        RxMultiplayer_ReportTeamGukeysMessage request = new RxMultiplayer_ReportTeamGukeysMessage();

        request.heroGukeys.AddRange(this.currentTeam.Where(RxExtensions.NonNull).Select(y => y.uniqueID));

        List<int> indicies = new List<int>();
        for (int i = 0; i < this._charactersInPosition.Count; i++)
        {

            if (_charactersInPosition[i].NonNull())
            {
                indicies.Add(i);
            }
        }

        request.indices.AddRange(indicies);
        request.reportID = new RxMultiplayer_ReportID() { reporter = localInfo.key, id = nextID };

        CommsManager.Instance.SendServerMessage(request);
    }
    #endregion

    #region Enemy Properties
    protected GameObject enemyContainer
    {
        get
        {
            return null;
        }
    }

    /// <summary>
    /// The enemy portraits are the Enemy entry's character containers.
    /// </summary>
    protected List<CharacterPortraitContainer_Clickable_MissionLaunch> enemyContainers
    {
        get
        {
            return GetPlayerInformationByAlias("Enemy").CharacterContainers;
        }
    }
    #endregion

    #region Currency
    /// <summary>
    /// A new bundle of game-definition keys and localisation keys for coop dungeon energy is built
    /// on every access. It is used for the ready button's cost and for the currency checks.
    /// </summary>
    public static CurrencyCheckVariables CoopCurrency
    {
        get
        {
            return new CurrencyCheckVariables
            {
                currencyKey = "coop_dungeon_energy",
                currencyCostGD = "coop_dungeon_energy_cost",
                refillEnabledGD = "mission_launch_coop_dungeon_energy_refill_enabled",
                gemCostPerCurrencyGD = "coop_dungeon_energy_gem_cost_per_currency",
                titleLoc = "worldmap_purchase_coop_dungeon_energy_title",
                messageLoc = "worldmap_purchase_coop_dungeon_energy_message",
                purchaseErrorLoc = "worldmap_purchase_coop_dungeon_energy_error",
                errMessage = "Something went wrong trying to purchase coop dungeon energy",
                contextualStoreEnabledGD = "mission_launch_coop_dungeon_energy_contextual_store_enabled",
            };
        }
    }

    /// <summary>
    /// Static form of the energy check, usable without a screen instance. It runs callback through
    /// CheckCurrencyAndGo with a refill request.
    /// </summary>
    public static void CheckCurrency(Action callback)
    {
        CurrencyCheckVariables currencyCheckVars = CoopCurrency;

        CheckCurrencyAndGo(callback, new Messages.currency.RxCurrency_RefillCoopDungeonEnergyRequest(), currencyCheckVars);
    }
    #endregion

    #region Launch checks
    /// <summary>
    /// Stops with a dialog when no heroes are selected, and in that case callback is never called.
    /// Otherwise it runs the energy check and passes a default airship ID to callback.
    /// </summary>
    protected override void CheckRequirements(CheckRequirementsResultDelegate callback)
    {
        if (_characterChooser.SelectedCharacterIDs.Count <= 0)
        {
            BasicDialogPresenter.PresentDefaultBasicDialog(
                GameDataManager.getLocalizedString("missionlaunch_title_no_characters"),
                GameDataManager.getLocalizedString("missionlaunch_text_no_characters"),
                null,
                false,
                "default_dialog_confirm_button_title",
                "default_dialog_cancel_button_title",
                true,
                false,
                false);
            return;
        }

        RxGukey selectedAirshipID = default(RxGukey);
        CheckCurrencyAndGo(() => { callback(selectedAirshipID); }, new Messages.currency.RxCurrency_RefillCoopDungeonEnergyRequest(), CoopCurrency);
    }
    #endregion

    #region Player Information Helpers
    protected PlayerInformation GetPlayerInformationByRxKey(RxGukey key)
    {
        return playerInformations.SingleOrDefault(x => x.key == key);
    }

    /// <summary>
    /// Comparison ignores case through ToLower. Single throws when no entry, or more than one, has
    /// the alias.
    /// </summary>
    protected PlayerInformation GetPlayerInformationByAlias(string alias)
    {
        return playerInformations.Single(x => x.alias.ToLower() == alias.ToLower());
    }

    /// <summary>
    /// Found by matching the local player's key. It returns null until RefreshPlayerInformation has
    /// assigned that key to an entry.
    /// </summary>
    protected PlayerInformation localInfo
    {
        get
        {
            return GetPlayerInformationByRxKey(ClientAccountData.LocalPlayer.RumplayerGukey);
        }
    }

    /// <summary>
    /// Compares against the leader recorded in the latest state, which RefreshPlayerInformation may
    /// set to the local player when the room has no teams.
    /// </summary>
    public bool IsLocalPlayerLeader()
    {
        return _lastState.leaderGukey.Equals(ClientAccountData.LocalPlayer.RumplayerGukey);
    }
    #endregion
}
