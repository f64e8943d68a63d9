/*
 * Lays out the guild war map under this object. Start gathers the child territory and guild
 * markers, and go() fills them from the local player's current war. Lines are drawn between
 * adjacent active territories and tinted by which guild controls each end. Two events must both
 * happen before drawing: Start marks the scene objects ready, and Configure's guild-data callback
 * marks the data ready, so whichever comes second calls go(). The first go() draws the lines on a
 * coroutine, and later calls only recolor them. Queued node-attack messages are replayed once the
 * war and the lines exist.
 */
using System.Collections;
using System.Collections.Generic;
using Messages.guildwar;
using UnityEngine;

namespace Assets.Scripts.Game.GuildWar {
    public class GuildWarBoard : MonoBehaviour {
        public GameObject airshipContainer;
        public GameObject airshipPrefabObject;
        public GameObject lineLayerObject;
        public GameObject linePrefabObject;

        public Vector3 lineOffset = new Vector3(0, -12, 0);
        public float lineHeight = 30f;
        public Color defaultLineColor;
        
        /// <summary>
        /// _objectsInit is set by Start and _needsInit by Configure's callback; go() runs only when
        /// both are true, so the order of the two does not matter.
        /// </summary>
        private bool _objectsInit;
        private bool _linesInit;
        private bool _needsInit;
        /// <summary>
        /// Set when the board is enabled before the war or its lines are ready; go() clears it and
        /// replays the queued attack messages instead.
        /// </summary>
        private bool _needsAirshipInit;
        /// <summary>
        /// Keyed by each child's territoryDisplayID, but looked up with the war data's territoryID,
        /// so the two must match or the indexers throw.
        /// </summary>
        private Dictionary<string, GuildWarTerritoryObject> _guildWarTerritoryObjects = new Dictionary<string, GuildWarTerritoryObject>();
        /// <summary>
        /// Keyed by each child's guildID, which go() expects in the form "guild" plus a slot number
        /// from 1 to 10.
        /// </summary>
        private Dictionary<string, GuildWarGuildObject> _guildWarGuildObjects = new Dictionary<string, GuildWarGuildObject>();
        /// <summary>
        /// Key is "firstID*secondID" in the order the pair was first drawn; HasLine checks both
        /// orders so each pair gets a single line.
        /// </summary>
        private Dictionary<string, GuildWarLineScript> _lineObjects = new Dictionary<string, GuildWarLineScript>();
        /// <summary>
        /// OnDisable destroys the queued airships but keeps each guild's queue object and key.
        /// </summary>
        private Dictionary<RxGukey, Queue<GuildWarBoardAirship>> _guildWarBoardAirships = new Dictionary<RxGukey, Queue<GuildWarBoardAirship>>();

        public List<Color> colors = new List<Color>();

        /// <summary>
        /// Snapshot of the war's territories by ID, refilled by go(); the center entry is read back
        /// from here.
        /// </summary>
        private Dictionary<string, RxGuildWar_Territory> guildWarTerritories = new Dictionary<string, RxGuildWar_Territory>();

        private GuildWarData war {
            get { return ClientAccountData.LocalPlayer.guildWarManager.guildWar; }
        }

        private void Awake() {
            _guildWarTerritoryObjects.Clear();
            _guildWarGuildObjects.Clear();
        }

        private void OnEnable() {
            // If the war and its lines already exist, queued attacks are replayed at once;
            // otherwise go() does it later through _needsAirshipInit.
            if (war != null && _linesInit) {
                CheckQueueAirshipActions();
            }
            else {
                _needsAirshipInit = true;
            }
            EventManager.addListener<GuildWarNodeAttackedMessage>(OnNodeAttacked);
        }

        private void OnDisable() {
            EventManager.removeListener<GuildWarNodeAttackedMessage>(OnNodeAttacked);
            
            foreach (RxGukey guild in _guildWarBoardAirships.Keys) {
                foreach (GuildWarBoardAirship ship in _guildWarBoardAirships[guild]) {
                    Destroy(ship.gameObject);
                }
                _guildWarBoardAirships[guild].Clear();
            }
        }

        private void Start() {
            Vector3 cameraPosition = transform.position;
            foreach (GuildWarTerritoryObject tobj in gameObject.GetComponentsInChildren<GuildWarTerritoryObject>()) {
                // Dictionary.Add throws on a repeated display ID, so each territory child needs a
                // unique one.
                _guildWarTerritoryObjects.Add(tobj.territoryDisplayID, tobj);
            }
            foreach (GuildWarGuildObject gobj in gameObject.GetComponentsInChildren<GuildWarGuildObject>()) {
                _guildWarGuildObjects.Add(gobj.guildID, gobj);
                // Centers the camera on the marker for the local guild's slot; without a war, it
                // stays on this object's own position.
                if (war != null && gobj.guildID == "guild" + war.guildToSlot[ClientAccountData.LocalPlayer.guildData.guildID]) {
                    cameraPosition = gobj.transform.position;
                }
            }
            _objectsInit = true;
            // Second half of the readiness handshake: if Configure's data arrived first, drawing
            // starts here.
            if (_needsInit && _objectsInit) {
                go();
                _needsInit = false;
            }

            // Center camera on map
            EventManager.fire(new CameraMoveToMessage(cameraPosition, 2f * WorldMapNotificationsHandler.MAP_UNLOCK_MOVE_SPEED));
        }

        /// <summary>
        /// The argument only supplies guild IDs to prefetch; go() reads the war through the
        /// property, from the local player's manager.
        /// </summary>
        public void Configure(GuildWarData war) {
            guildWarTerritories.Clear();

            List<string> guildIDs = new List<string>();
            foreach (var guildInfo in war.getGuilds()) {
                guildIDs.Add(guildInfo.guildID.ToString());
            }

            // The callback ignores its success flag and results; it only marks the data ready,
            // relying on the cache being warmed for go()'s per-slot lookups.
            GlobalDataCache.getGuildData(guildIDs, (guildDataSuccess, guildDataResults) => {
                _needsInit = true;

                if (_needsInit && _objectsInit) {
                    go();
                    _needsInit = false;
                }
            });
        }

        public void UpdateSingleTerritory(RxGuildWar_Territory territory) {
            // Throws KeyNotFoundException if no child territory has this ID.
            _guildWarTerritoryObjects[territory.territoryID].SetTerritoryInfo(war, territory);
        }

        private IEnumerator doLines() {
            // Drawing waits until the end of the frame in which go() started this coroutine;
            // doLinesActual then reads territory positions.
            yield return new WaitForEndOfFrame();
            doLinesActual();
        }

        private GuildWarLineScript drawLineBetween(GuildWarTerritoryObject terr1, GuildWarTerritoryObject terr2) {
            Vector3 pos1 = terr1.transform.position + lineOffset;
            Vector3 pos2 = terr2.transform.position + lineOffset;
            
            // First, duplicate the line object
            var line = Instantiate(linePrefabObject);
            line.NullSafeSetActive(true);
            line.transform.SetParent(lineLayerObject.transform);
            // The sprite sits at the midpoint and its width is set to the full distance, so it
            // spans both ends.
            line.transform.position = (pos1 + pos2) / 2;
            line.transform.localScale = new Vector3(1, 1, 1);

            //now update the logic. sizeDelta is width/height. the width should be the length of line we want.
            var trans = line.transform as RectTransform;
            var dist = Vector3.Distance(pos1, pos2);
            trans.sizeDelta = new Vector2(dist, lineHeight);

            Vector3 horizontal = new Vector3(1, 0, 0);
            Vector3 diff = pos2 - pos1;
            float angle = Vector3.Angle(horizontal, diff);
            // Vector3.Angle is unsigned (0 to 180); the z of the cross product is -diff.y, so
            // lines pointing downward are mirrored. For example, diff (0,-10) gives 90, which
            // becomes 270.
            if (Vector3.Cross(diff, horizontal).z > 0)
                angle = 360 - angle;
            line.transform.rotation = Quaternion.Euler(0, 0, angle);

            // Finally return the line for further customization
            var ret = line.GetComponent<GuildWarLineScript>();
            var noGuildColor = ClientAccountData.LocalPlayer.guildWarManager.getColorForNoGuild();
            // Starts with the no-guild color everywhere; recolorLines sets the real colors.
            ret.SetColors(noGuildColor, noGuildColor, noGuildColor);
            return ret;
        }

        private void doLinesActual() {
            _lineObjects.Clear();
            foreach (var terrID in _guildWarTerritoryObjects.Keys) {
                if (!_guildWarTerritoryObjects[terrID].gameObject.activeSelf) {
                    continue;
                }
                // Every adjacent ID must also exist as a child territory, or the indexer below
                // throws.
                var adjList = war.getAdjacencyListForTerritory(terrID);
                foreach (var adjTerrID in adjList) {
                    
                    if (!_guildWarTerritoryObjects[adjTerrID].gameObject.activeSelf) {
                        continue;
                    }
                    // Adjacency usually lists both directions, so without this check each pair
                    // would get two overlapping lines.
                    if (!HasLine(terrID, adjTerrID)) {

                        var line = drawLineBetween(_guildWarTerritoryObjects[terrID], _guildWarTerritoryObjects[adjTerrID]);
                        _lineObjects.Add(terrID + "*" + adjTerrID, line);
                    }
                }
            }

            recolorLines();
        }

        private bool HasLine(string key1, string key2) {
            return _lineObjects.ContainsKey(key1 + "*" + key2) || _lineObjects.ContainsKey(key2 + "*" + key1);
        }

        private void go() {
            if (!_objectsInit || war == null) {
                return;
            }

            // Every territory in the war is shown and filled; territories not in the war keep
            // their scene state and so get no lines.
            foreach (RxGuildWar_Territory territory in war.territories.Values) {
                guildWarTerritories[territory.territoryID] = territory;

                _guildWarTerritoryObjects[territory.territoryID].NullSafeSetActive(true);
                _guildWarTerritoryObjects[territory.territoryID].SetTerritoryInfo(war, territory);
            }

            for (int i = 1; i <= 10; i++) {
                var guildKey = "guild" + i;
                // Empty slots hide their marker; filled slots are shown only after their guild
                // data loads successfully.
                if (!war.slotToGuild.ContainsKey(i)) {
                    if (_guildWarGuildObjects.ContainsKey(guildKey)) {
                        _guildWarGuildObjects[guildKey].NullSafeSetActive(false);
                    }
                }
                else {
                    // guildKey is declared inside the loop body, so each callback sees its own
                    // slot's key. The guild ID is read before the call, not inside the callback.
                    GlobalDataCache.getGuildDataSingle(war.slotToGuild[i].ToString(), (guildDataSuccess, guildDataResults) => {
                        if (guildDataSuccess && guildDataResults.Count > 0 && guildDataResults[0] != null) {
                            _guildWarGuildObjects[guildKey].NullSafeSetActive(true);
                            _guildWarGuildObjects[guildKey].SetGuild(war, guildDataResults[0]);
                        }
                    });
                }
            }

            // Requires a territory with the ID "center" in both the scene and the war data.
            _guildWarTerritoryObjects["center"].SetTerritoryInfo(war, guildWarTerritories["center"]);

            // Only the first successful go() creates lines; later calls recolor the existing ones.
            if (!_linesInit) {
                _linesInit = true;
                StartCoroutine(doLines());
            }
            else {
                recolorLines();
            }

            if (_needsAirshipInit) {
                _needsAirshipInit = false;
                CheckQueueAirshipActions();
            }
        }

        private void recolorLines() {
            GuildWarManager gwm = ClientAccountData.LocalPlayer.guildWarManager;
            RxGukey myGuild = ClientAccountData.LocalPlayer.guildData.guildID;
            Color controlledColor = gwm.getColorForGuild(myGuild);

            // Each line is colored once, from the territory whose ID comes first in its key. src
            // is that territory's owner color, or the local guild's color if the local guild
            // controls it.
            foreach (var terrID in war.territories.Values) {
                Color src = controlledColor;
                if (!war.guildControlsTerritory(myGuild, terrID.territoryID)) {
                    src = gwm.getColorForGuild(terrID.controllingGuildID);
                }

                var adjList = war.getAdjacencyListForTerritory(terrID.territoryID);
                foreach (var adjTerrID in adjList) {
                    if (_lineObjects.ContainsKey(terrID.territoryID + "*" + adjTerrID)) {
                        Color dst = defaultLineColor;

                        if (!war.guildControlsTerritory(myGuild, adjTerrID)) {
                            RxGukey adjControlledBy = war.ControllingGuildForTerritory(adjTerrID);
                            dst = gwm.getColorForGuild(adjControlledBy);
                        }
                        else {
                            dst = controlledColor;
                        }
                        // The third color passed is always the no-guild color.
                        _lineObjects[terrID.territoryID + "*" + adjTerrID].SetColors(src, dst, gwm.getColorForNoGuild());
                    }
                }
            }
        }

        /// <summary>
        /// Each queued message goes through the same handler as live events, then the queue is
        /// emptied so nothing replays twice.
        /// </summary>
        private void CheckQueueAirshipActions() {
            foreach (var attackMessage in war.queuedNodeAttackedMessages) {
                OnNodeAttacked(attackMessage);
            }
            war.queuedNodeAttackedMessages.Clear();
        }

        private void OnNodeAttacked(GuildWarNodeAttackedMessage msg) {
        }
    }
}
