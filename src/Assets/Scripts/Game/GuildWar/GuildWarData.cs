using System;
using System.Collections.Generic;
using System.Linq;
using Messages.guildwar;

namespace Assets.Scripts.Game.GuildWar {
    /// <summary>
    /// The running war as the server last sent it: the guilds taking part, the territories with
    /// their nodes, the items held by the war, and its timeline. The timeline runs from startTime
    /// through a prep phase of prepTimeInMins, then the fight, then a post phase of the last
    /// postTimeInMins before endTime. Territory names and adjacency come from the guildwar_territory
    /// table rows of the war's map (columns territoryID, territoryNameID, adjacentTerritoryIDs).
    /// </summary>
    public class GuildWarData {
        /// <summary>
        /// One guild's place on the war leaderboard; rank starts at 1.
        /// </summary>
        public class GuildScore {
            public RxGukey guildID;
            public int rank;
            public int score;
        }

        public DateTime startTime;
        public DateTime endTime;
        public int prepTimeInMins;
        public int doubleBannerTimeInMins;
        private int postTimeInMins;

        private RxGuildWar_War _war;

        /// <summary>
        /// Keyed by territoryID.
        /// </summary>
        public Dictionary<string, RxGuildWar_Territory> territories = new Dictionary<string, RxGuildWar_Territory>();

        /// <summary>
        /// Highest score first.
        /// </summary>
        public List<GuildScore> scoresByRank = new List<GuildScore>();

        /// <summary>
        /// Guild slots on the board run from 1, in the order the server lists the guilds.
        /// </summary>
        public Dictionary<int, RxGukey> slotToGuild = new Dictionary<int, RxGukey>();
        public Dictionary<RxGukey, int> guildToSlot = new Dictionary<RxGukey, int>();

        /// <summary>
        /// Heroes and airships busy in the war; the server replaces the whole list.
        /// </summary>
        public List<RxGukey> occupiedIDs = new List<RxGukey>();

        public List<GuildWarNodeAttackedMessage> queuedNodeAttackedMessages = new List<GuildWarNodeAttackedMessage>();

        private Dictionary<string, CSVDataRow> _territoryRows = new Dictionary<string, CSVDataRow>();

        public void setWar(RxGuildWar_War war, DateTime startTime, DateTime endTime, int doubleBannerTimeInMins, int postTimeInMins, int prepTimeInMins) {
            _war = war;
            this.startTime = startTime;
            this.endTime = endTime;
            this.doubleBannerTimeInMins = doubleBannerTimeInMins;
            this.postTimeInMins = postTimeInMins;
            this.prepTimeInMins = prepTimeInMins;

            territories.Clear();
            foreach (RxGuildWar_Territory territory in war.territories) {
                territories[territory.territoryID] = territory;
            }

            slotToGuild.Clear();
            guildToSlot.Clear();
            for (int i = 0; i < war.guilds.Count; i++) {
                slotToGuild[i + 1] = war.guilds[i].guildID;
                guildToSlot[war.guilds[i].guildID] = i + 1;
            }

            // OrderByDescending is stable, so guilds with equal scores keep the server's order.
            scoresByRank.Clear();
            foreach (RxGuildWar_GuildInfo guild in war.guilds.OrderByDescending(g => g.score)) {
                scoresByRank.Add(new GuildScore() { guildID = guild.guildID, rank = scoresByRank.Count + 1, score = guild.score });
            }

            _territoryRows.Clear();
            if (war.warMapID != null && GameDataManager.guildWarTerritoryData.ContainsKey(war.warMapID)) {
                foreach (CSVDataRow row in GameDataManager.guildWarTerritoryData[war.warMapID]) {
                    _territoryRows[row.GetStringWithDefault("territoryID", string.Empty)] = row;
                }
            }
        }

        public void updateTerritory(RxGuildWar_RefreshTerritoryMessage msg) {
            territories[msg.territory.territoryID] = msg.territory;
        }

        /// <summary>
        /// Replaces the node with the same nodeID in its territory; a node of a territory that is
        /// not in the war is dropped.
        /// </summary>
        public void updateNode(RxGuildWar_RefreshNodeMessage msg) {
            RxGuildWar_Territory territory = getTerritoryByID(msg.node.territoryID);
            if (territory == null) {
                return;
            }
            for (int i = 0; i < territory.nodes.Count; i++) {
                if (territory.nodes[i].nodeID == msg.node.nodeID) {
                    territory.nodes[i] = msg.node;
                    return;
                }
            }
            territory.nodes.Add(msg.node);
        }

        public RxGukey GetActivityID() {
            return _war.activityID;
        }

        public string GetWarTierID() {
            return _war.warTierID;
        }

        public List<RxGuildWar_GuildInfo> getGuilds() {
            return _war.guilds;
        }

        public RxGuildWar_GuildInfo getGuildInfo(RxGukey guildID) {
            foreach (RxGuildWar_GuildInfo guild in _war.guilds) {
                if (guild.guildID == guildID) {
                    return guild;
                }
            }
            return null;
        }

        /// <summary>
        /// The guild's position in the server's guild list, or -1 for a guild not in the war.
        /// </summary>
        public int getIndexForGuild(RxGukey guildID) {
            for (int i = 0; i < _war.guilds.Count; i++) {
                if (_war.guilds[i].guildID == guildID) {
                    return i;
                }
            }
            return -1;
        }

        public RxGuildWar_Territory getTerritoryByID(string territoryID) {
            RxGuildWar_Territory territory = null;
            if (territoryID != null) {
                territories.TryGetValue(territoryID, out territory);
            }
            return territory;
        }

        public RxGuildWar_Node getNodeByID(string nodeID) {
            foreach (RxGuildWar_Territory territory in territories.Values) {
                foreach (RxGuildWar_Node node in territory.nodes) {
                    if (node.nodeID == nodeID) {
                        return node;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The territory's name key; the territoryID itself when the map has no row for it.
        /// </summary>
        public string getUnlocalizedNameForTerritory(string territoryID) {
            CSVDataRow row;
            if (territoryID != null && _territoryRows.TryGetValue(territoryID, out row)) {
                return row.GetStringWithDefault("territoryNameID", territoryID);
            }
            return territoryID;
        }

        public string getNameForTerritory(string territoryID) {
            return GameDataManager.getLocalizedString(getUnlocalizedNameForTerritory(territoryID));
        }

        /// <summary>
        /// IDs of the territories next to this one, from the comma-separated adjacentTerritoryIDs
        /// column; empty when the map has no row for it.
        /// </summary>
        public List<string> getAdjacencyListForTerritory(string territoryID) {
            List<string> adjacent = new List<string>();
            CSVDataRow row;
            if (territoryID != null && _territoryRows.TryGetValue(territoryID, out row)) {
                foreach (string adjacentID in row.GetStringWithDefault("adjacentTerritoryIDs", string.Empty).Split(',')) {
                    string trimmed = adjacentID.Trim();
                    if (trimmed.Length > 0) {
                        adjacent.Add(trimmed);
                    }
                }
            }
            return adjacent;
        }

        /// <summary>
        /// The default key when nobody controls the territory or it is not in the war.
        /// </summary>
        public RxGukey ControllingGuildForTerritory(string territoryID) {
            RxGuildWar_Territory territory = getTerritoryByID(territoryID);
            return territory != null ? territory.controllingGuildID : default(RxGukey);
        }

        public bool guildControlsTerritory(RxGukey guildID, string territoryID) {
            RxGuildWar_Territory territory = getTerritoryByID(territoryID);
            return territory != null && territory.controllingGuildID == guildID;
        }

        /// <summary>
        /// A guild can attack its home territory, any territory it holds, and any territory next
        /// to one it holds.
        /// </summary>
        public bool guildCanAttackTerritory(RxGukey guildID, string territoryID) {
            RxGuildWar_Territory territory = getTerritoryByID(territoryID);
            if (territory == null) {
                return false;
            }
            if (territory.homeGuildID == guildID || territory.controllingGuildID == guildID) {
                return true;
            }
            foreach (string adjacentID in getAdjacencyListForTerritory(territoryID)) {
                if (guildControlsTerritory(guildID, adjacentID)) {
                    return true;
                }
            }
            return false;
        }

        public bool IsItemOccupied(RxGukey itemID) {
            return occupiedIDs.Contains(itemID);
        }

        public List<RxGukey> GetOccupiedItemIDs() {
            return new List<RxGukey>(occupiedIDs);
        }

        public DateTime GetPrepPhaseEnd() {
            return startTime.AddMinutes(prepTimeInMins);
        }

        public DateTime GetPostPhaseStart() {
            return endTime.AddMinutes(-postTimeInMins);
        }

        /// <summary>
        /// True from startTime until endTime, the prep and post phases included.
        /// </summary>
        public bool inProgress() {
            DateTime now = ClientTime.CurrentTime();
            return now >= startTime && now < endTime;
        }

        public bool inPrepPhase() {
            return ClientTime.CurrentTime() < GetPrepPhaseEnd();
        }

        /// <summary>
        /// Stays true after endTime, so an ended war still reads as over.
        /// </summary>
        public bool inPostPhase() {
            return ClientTime.CurrentTime() >= GetPostPhaseStart();
        }

        public bool hasEnded() {
            return ClientTime.CurrentTime() >= endTime;
        }
    }
}
