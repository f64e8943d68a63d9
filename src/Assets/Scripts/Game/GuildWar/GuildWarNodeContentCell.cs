/*
 * Shows one guild war map node as a scroll-view cell, with its number, battle energy cost, banner
 * income and the controlling guild's background, info, defending player and team portraits, or the
 * enemies from its mission file when no guild holds it. configure fills the cell from a node but
 * keeps only the node's ID. The node property fetches the current node data from the local
 * player's guild war on every access, so the button handlers and the timer update always see fresh
 * data. UpdateTimeSensitiveContent runs at Start and is also exposed through
 * IScrollViewCellTimeSensitiveContent to switch buttons and the countdown text. Team portraits may
 * wait on a server request for uncached characters before refresh fills them, while neutral nodes
 * load mission XML asynchronously and LoadEnemyData builds their enemy portraits.
 */
using Assets.Scripts.Core_Library.UI_Elements;
using Assets.Scripts.Game.MissionLaunch;
using Messages.guildwar;
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Assets.Scripts.Game.GuildWar {
    public class GuildWarNodeContentCell : ScrollViewContentCell, IScrollViewCellTimeSensitiveContent {

        /// <summary>
        /// Set only for neutral nodes once their mission XML has loaded; otherwise it stays null
        /// and is sent as null with the click message.
        /// </summary>
        MissionXML _missionXML;

        public List<CharacterPortraitContainer> characterPortraits = new List<CharacterPortraitContainer>();
        public List<Image> guildBackgroundImages = new List<Image>();
        public TextMeshProUGUI nodeNumberText;
        public TextMeshProUGUI battleButtonText;
        public Button battleButton;
        public TextMeshProUGUI defenseButtonText;
        public Button defenseButton;
        public PlayerInfoPanel playerInfoPanel;
        public Image neutralBackgroundImage;
        public GuildInfoVis guildInfoVis;
        public GameObject bannerDefenseObj;
        public TextMeshProUGUI bannerDefenseText;
        public TextMeshProUGUI attackedInText;
        public TextMeshProUGUI bannersText;

        /// <summary>
        /// Stops the listeners from being added a second time if Awake runs again on the same cell.
        /// </summary>
        bool handlersCreated;
        string nodeID;

        /// <summary>
        /// Looks the node up by ID on each access instead of caching it; before configure has run,
        /// nodeID is null.
        /// </summary>
        private RxGuildWar_Node node {
            get {
                return ClientAccountData.LocalPlayer.guildWarManager.guildWar.getNodeByID(nodeID);
            }
        }

        protected override void Awake() {
            base.Awake();

            if (!handlersCreated) {
                handlersCreated = true;
                // Both buttons fire the same message. configure decides which one is visible,
                // depending on whether the local guild controls the node.
                battleButton.onClick.AddListener(() => {
                    EventManager.fire(new GuildWarNodeClickedMessage(node, _missionXML));
                });
                defenseButton.onClick.AddListener(() => {
                    EventManager.fire(new GuildWarNodeClickedMessage(node, _missionXML));
                });
            }

            bannersText.text = string.Empty;
            defenseButtonText.text = GameDataManager.getLocalizedString("duelingHallDefense_button");
        }

        void Start() {
            UpdateTimeSensitiveContent();
        }

        public void UpdateTimeSensitiveContent() {
            // In the post phase both buttons are disabled and the countdown is hidden, whoever
            // controls the node.
            if (ClientAccountData.LocalPlayer.guildWarManager.guildWar.inPostPhase()) {
                attackedInText.gameObject.NullSafeSetActive(false);
                battleButton.interactable = false;
                defenseButton.interactable = false;
                return;
            }

            TimeSpan timeElapsed = DateTime.UtcNow - node.takenTimestamp;
            if (node.controllingGuildID != ClientAccountData.LocalPlayer.guildData.guildID) {
                // The node is shielded for a set time after it is taken. For example, with a 300
                // second shield and a node taken 120 seconds ago, 180 is shown and battle stays
                // disabled until the value reaches zero or less.
                int secondsUntilAttackable = GameDataManager.gameDefs.GetInt("guild_war_seconds_after_attack_shield") - (int)timeElapsed.TotalSeconds;
                defenseButton.interactable = false;
                if (secondsUntilAttackable > 0) {
                    attackedInText.NullSafeSetActive(true);
                    battleButton.interactable = false;
                    attackedInText.text = GameDataManager.getLocalizedString("guildwar_secondsUntilAttack", secondsUntilAttackable);
                } else {
                    attackedInText.gameObject.NullSafeSetActive(false);
                    battleButton.interactable = true;
                }
            } else {
                battleButton.interactable = false;
                // For the player's own guild, defense only becomes possible after the set-defense
                // window has passed, and the countdown uses the same localized key as the attack
                // shield.
                int secondsUntilUnderAttack = GameDataManager.gameDefs.GetInt("guild_war_seconds_after_set_defense") - (int)timeElapsed.TotalSeconds;
                if (secondsUntilUnderAttack > 0) {
                    attackedInText.NullSafeSetActive(true);
                    defenseButton.interactable = false;
                    attackedInText.text = GameDataManager.getLocalizedString("guildwar_secondsUntilAttack", secondsUntilUnderAttack);
                } else {
                    attackedInText.gameObject.NullSafeSetActive(false);
                    defenseButton.interactable = true;
                }
            }
        }

        /// <summary>
        /// Resets the portraits, the banner texts and the button visibility before it applies the
        /// node's state, so values left from an earlier configure do not stay on screen.
        /// </summary>
        public void configure(RxGuildWar_Node node, int nodeNumber) {

            nodeID = node.nodeID;

            battleButton.NullSafeSetActive(true);
            defenseButton.NullSafeSetActive(false);

            GuildWarManager gwManager = ClientAccountData.LocalPlayer.guildWarManager;

            for (int i = 0; i < characterPortraits.Count; i++) {
                characterPortraits[i].gameObject.SetActive(false);
            }

            if (nodeNumberText.NonNull()) {
                nodeNumberText.text = GameDataManager.getLocalizedString("guildwar_territory_node_title", nodeNumber);
            }
            
            battleButton.NullSafeSetActive(true);
            battleButtonText.text = GameDataManager.getLocalizedString("guildwar_battle_button", node.energyCost);

            bannersText.text = string.Empty;
            bannerDefenseObj.NullSafeSetActive(false);

            // A default RxGukey means that no guild controls the node, so the else branch shows it
            // as neutral.
            if (node.controllingGuildID != new RxGukey()) {
                neutralBackgroundImage.NullSafeSetActive(false);

                // Only the background whose index matches the guild's index is shown. If the index
                // is outside the list, no guild background is shown.
                int guildNameIndex = gwManager.guildWar.getIndexForGuild(node.controllingGuildID);
                for (int i = 0; i < guildBackgroundImages.Count; i++) {
                    guildBackgroundImages[i].NullSafeSetActive(i == guildNameIndex);
                }

                guildInfoVis.LoadAndSetInfoForGukey(node.controllingGuildID);

                // On the player's own node the defense button replaces the battle button. The
                // banner text then depends on whether a player is defending: a defended node shows
                // its income inline, and an undefended one shows the separate banner-defense
                // object instead.
                if (node.controllingGuildID == ClientAccountData.LocalPlayer.guildData.guildID) {
                    battleButton.NullSafeSetActive(false);
                    defenseButton.NullSafeSetActive(true);
                    if (node.controllingPlayerID != new RxGukey()) {
                        bannersText.text = GameDataManager.getLocalizedString("guildwar_node_banner_defended", node.bannersPerTick);
                    } else {
                        bannersText.text = string.Empty;
                        bannerDefenseObj.NullSafeSetActive(true);
                        bannerDefenseText.text = GameDataManager.getLocalizedString("guildwar_node_banner_undefended", node.bannersPerTick);
                    }
                }

                if (node.controllingPlayerID != new RxGukey()) {
                    playerInfoPanel.gameObject.NullSafeSetActive(true);
                    playerInfoPanel.setPlayer(node.controllingPlayerID.ToString(), false, false);
                }

                // Collects the team members that are not yet in GlobalDataCache, so that only
                // those are requested from the server.
                if (node.controllingTeamIDs.Count > 0) {
                    List<RxGukey> missingCharacterIDs = new List<RxGukey>();
                    foreach (RxGukey charID in node.controllingTeamIDs) {
                        Character character = GlobalDataCache.getCharacterForKey(charID);
                        if (character == null) {
                            missingCharacterIDs.Add(charID);
                        }
                    }

                    if (missingCharacterIDs.Count > 0) {
                        RxGuildWar_GetTeamRequest request = new RxGuildWar_GetTeamRequest();
                        request.characterIDs = missingCharacterIDs;
                        // The reply can arrive after the cell is gone. The this != null checks use
                        // Unity's overloaded null test for destroyed objects, so refresh is
                        // skipped in that case.
                        CommsManager.Instance.RequestServerResponse<RxGuildWar_GetTeamResponse>(request, (receivedResponse, response) => {
                            if (receivedResponse && response.success) {
                                foreach (var hero in response.team.heroes) {
                                    Character c = GlobalDataCache.characterFromPlatformItem(hero, false);
                                    if (c != null) {
                                        GlobalDataCache.addCharacterData(c);
                                    }
                                }
                                if (this != null) {
                                    refresh();
                                }
                            }
                        });
                    } else if (this != null) {
                        refresh();
                    }
                } else {
                    playerInfoPanel.gameObject.NullSafeSetActive(false);
                }
            } else {
                neutralBackgroundImage.NullSafeSetActive(true);
                for (int i = 0; i < guildBackgroundImages.Count; i++) {
                    guildBackgroundImages[i].NullSafeSetActive(false);
                }
                guildInfoVis.HideAllElements();
                playerInfoPanel.gameObject.NullSafeSetActive(false);

                // Neutral node: the mission XML loads asynchronously, and OnLoadedMissionXML then
                // builds the enemy portraits.
                GameDataManager.LoadMissionXMLs(new List<string> { node.missionXML }, OnLoadedMissionXML);
            }
        }

        /// <summary>
        /// Maps the i-th team ID to the i-th portrait, reading each character from the cache. It
        /// relies on characterPortraits having at least as many entries as the team.
        /// </summary>
        private void refresh() {
            int i = 0;
            foreach (var id in node.controllingTeamIDs) {
                characterPortraits[i].gameObject.SetActive(true);
                characterPortraits[i].setCharacter(GlobalDataCache.getCharacterForKey(id), 1);
                i++;
            }
        }

        /// <summary>
        /// Keeps the parsed mission for the click message, then builds enemies at the node's level.
        /// </summary>
        private void OnLoadedMissionXML(string fileName, string xmlString) {
            _missionXML = GameDataManager.genericXmlDeserializer.Load<MissionXML>(fileName, xmlString);

            LoadEnemyData(_missionXML, node.nodeLevel);
        }

        /// <summary>
        /// Expands the weighted pools into flat lists, then hands pool enemies out from them in
        /// order. For example, enemies A with weight 2 and B with weight 1 give [A, A, B], and
        /// factors fire and water with weight 1 each give [fire, water]. Three pool slots then
        /// build A_fire, A_water and B_fire, because each index wraps to 0 on its own.
        /// </summary>
        void LoadEnemyData(MissionXML missionXML, int nodeLevel) {

            int i = 0;
            List<string> baseCharacterNames = new List<string>();
            List<string> factorNames = new List<string>();
            if (missionXML.Pool.Enemies != null) {
                foreach (MissionXML.EnemyWeight ew in missionXML.Pool.Enemies) {
                    for (i = 0; i < ew.Weight; i++) {
                        baseCharacterNames.Add(ew.BaseCharacter);
                    }
                }
                foreach (MissionXML.FactorWeight ew in missionXML.Pool.Factors) {
                    for (i = 0; i < ew.Weight; i++) {
                        string factorStr = ew.Factor + "";
                        factorNames.Add(factorStr.ToLower());
                    }
                }
            }
            
            i = 0;
            Character character = null;
            int poolEnemyIndex = 0;
            int rawEnemyIndex = 0;
            string tag = string.Empty;
            int stars = 1;
            int level = 1;
            int rank = 1;
            // Without a pool, stars, level and rank all stay at 1. Otherwise rank is clamped to at
            // least 1.
            if (!missionXML.Pool.IsNull()) {
                tag = missionXML.Pool.Tag;
                stars = missionXML.Pool.Stars;
                level = missionXML.Pool.Level;
                rank = missionXML.Pool.Rank;
                if (rank < 1) {
                    rank = 1;
                }
            }
            // Only the enemies of the final stage are shown.
            foreach (var raw in missionXML.Stages[missionXML.Stages.Length - 1].Enemies) {
                int rRank = rank;
                int rLevel = level;
                int rStars = stars;
                string rawTag = string.Empty;
                if (!raw.Tag.IsNullOrEmpty()) {
                    rawTag = raw.Tag;
                }
                // A pool enemy uses its own tag if it has one, and otherwise falls back to the
                // pool's tag.
                if (raw.Pool == 1) {// enemy is a pool element
                    if (rawTag == string.Empty) {
                        rawTag = tag;
                    }
                    if (rawTag != string.Empty) {
                        // A tag replaces the pool's stars, level and rank with values scaled to
                        // the node's level.
                        MissionInfo.getStarsLevelFromTag(nodeLevel, rawTag, out rStars, out rLevel, out rRank);
                    }
                    character = Character.factoryBaseCharacterWithLevel(baseCharacterNames[poolEnemyIndex++] + "_" + factorNames[rawEnemyIndex++], rStars, rLevel, raw.Ascended, rRank);
                    if (poolEnemyIndex >= baseCharacterNames.Count) {
                        poolEnemyIndex = 0;
                    }
                    if (rawEnemyIndex >= factorNames.Count) {
                        rawEnemyIndex = 0;
                    }
                    if (character == null) {
                        continue;// safegaurd to prevent game crash
                    }
                } else {//Enemy is a manually entered enemy
                    // A manually entered enemy uses its own values. A tag replaces only its stars
                    // and level, through the averaged lookup, and keeps its rank.
                    rStars = raw.Stars;
                    rLevel = raw.Level;
                    rRank = raw.Rank;
                    if (rawTag != string.Empty) {
                        MissionInfo.getAvgStarsLevelFromTag(nodeLevel, rawTag, out rStars, out rLevel);
                    }
                    character = Character.factoryBaseCharacterWithLevel(raw.Character + "_" + raw.Factor.ToString().ToLower(), rStars, rLevel, raw.Ascended, rRank);
                    if (character == null) {
                        continue;// safegaurd to prevent game crash
                    }
                }
                // The first character that builds successfully is marked as leader. Entries that
                // fail to build are skipped and take no portrait.
                if (i == 0) {
                    character.leader = true;
                }
                characterPortraits[i].gameObject.SetActive(true);
                characterPortraits[i].setCharacter(character, 1);
                i++;
                // Stops once every portrait is filled.
                if (i >= characterPortraits.Count) {
                    break;// to prevent too many enemies on a node from flowing into the scene and leading to crashes.
                }
            }
        }
    }
}
