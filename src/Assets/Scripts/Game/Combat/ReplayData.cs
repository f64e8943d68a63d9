/*
 * Holds a recorded mission replay: the mission info and the animation groups as JSON, plus IDs,
 * recording date, name and outcome. The recording constructor assigns an ID, random when the given
 * one is the default, and stamps the local player and the current time. It snapshots the mission
 * info as JSON, and addGroup appends each group as JSON. The loading constructor rebuilds the data
 * from saved JSON, parsing the mission info and, unless groups are streamed, every group into
 * allGroups. ToJson writes the keys the loading constructor reads, and it saves the JSON arrays
 * rather than allGroups.
 */
using Engine.Network;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Game.Combat
{
    public class ReplayData : BaseMissionData
    {
        /// <summary>
        /// Parsed groups used for playback; only the loading constructor fills this list, while
        /// recording grows groupObjects.
        /// </summary>
        public List<AnimationSequenceGroup> allGroups = new List<AnimationSequenceGroup>();

        /// <summary>
        /// Counts from zero; CoopReplayVisualizer adds one when it logs the index.
        /// </summary>
        public int currentReplayGroupIndex;

        public string name = string.Empty;

        public RxGukey uniqueID { get; private set; }


        protected JsonObject missionInfoObject;
        /// <summary>
        /// Serialized groups; ToJson saves this array, not allGroups, and ReplayDataStreamed parses
        /// from it.
        /// </summary>
        protected JsonArray groupObjects = new JsonArray();

        public RxGukey recordingPlayerID;
        public RxGukey opponentPlayerID = new RxGukey();

        public DateTime recordingDate = DateTime.UtcNow;

        public bool playerWon;

        public bool forceSave;

        #region saving and loading
        public ReplayData(RxGukey uniqueIDArg, MissionInfo info, string name, bool forceSaveReplay = false, bool launchImmediately = true) : base(info)
        {
            // A default key means no ID was given, so a new random one is created.
            if (uniqueIDArg == default(RxGukey))
            {
                uniqueIDArg = RxGukey.NewRandom();
            }

            uniqueID = uniqueIDArg;
            visualizerAttached = true;
            recordingDate = DateTime.UtcNow;
            recordingPlayerID = ClientAccountData.LocalPlayer.RumplayerGukey;
            this.name = name;

            // A default opponent key is skipped, which leaves the new RxGukey() from the field
            // initializer.
            if(info.opponentGukey != default(RxGukey))
            {
                opponentPlayerID = info.opponentGukey;
            }

            // The mission info is serialized once here, and ToJson saves this snapshot instead of
            // serializing missionInfo again.
            missionInfoObject = info.ToJson();
            forceSave = forceSaveReplay;
            // With launchImmediately false, preStageBegin is not called here and is left to the
            // caller.
            if (launchImmediately)
                preStageBegin();
        }

        /// <summary>
        /// Stage begin does nothing for replay data.
        /// </summary>
        public override void beginStage() {}
        public void addGroup(AnimationSequenceGroup group)
        {
            JsonObject groupObject = group.ToJson();
            groupObjects.AddJsonObject(groupObject);
        }


        /// <summary>
        /// plays replay straight from saved storage
        /// </summary>
        public ReplayData(JsonObject obj, bool groupsStreamed = false) : base(null)
        {
            allGroups = new List<AnimationSequenceGroup>();

            name = string.Empty;
            opponentPlayerID = new RxGukey();
            recordingDate = DateTime.UtcNow;
            groupObjects = new JsonArray();
            missionInfoObject = obj.GetJsonObject("missionInfo");
            missionInfo = MissionInfo.FactoryFromJson(missionInfoObject);
            groupObjects = obj.GetJsonArray("groups");
            if (!groupsStreamed)
            {
                for (int i = 0; i < groupObjects.Count; i++)
                {
                    JsonObject groupObject = groupObjects.GetJsonObject(i);
                    allGroups.Add(AnimationSequenceGroup.FactoryFromJson(groupObject));
                }
            }
            recordingPlayerID = new RxGukey(obj.GetString("recordingPlayerID", string.Empty));
            opponentPlayerID = new RxGukey(obj.GetString("opponentPlayerID", string.Empty));
            // A missing date is read as 0.0 and passed to FromDouble.
            recordingDate = recordingDate.FromDouble(obj.GetDouble("recordingDate", 0.0));
			name = obj.GetString("name", string.Empty);
			// Without a saved uniqueID, each load creates a new random ID, so loading the same
			// data twice gives different IDs.
			uniqueID = new RxGukey(obj.GetStringWithDefault("uniqueID", RxGukey.NewRandom().ToString()));
            playerWon = obj.GetBool("playerWon");
            // A loaded replay always starts with autoplay off.
            autoPlayState = AutoplayState.Off;

            preStageBegin();
        }

        public void toggleAutoplay()
        {
			if (autoPlayState == AutoplayState.Active)
			{
				autoPlayState = AutoplayState.Off;
			}
			else
			{
				autoPlayState = AutoplayState.Active;
			}
		}


		public JsonObject ToJson()
        {
            JsonObject obj = new JsonObject();

			obj.PutJsonObject("missionInfo", missionInfoObject);
            obj.PutJsonArray("groups", groupObjects);
            obj.PutString("recordingPlayerID", recordingPlayerID.ToString());
            obj.PutString("opponentPlayerID", opponentPlayerID.ToString());
            obj.PutDouble("recordingDate", recordingDate.ToDouble());
            // savedDate gets the same value as recordingDate; the loading constructor does not
            // read it back.
            obj.PutDouble("savedDate", recordingDate.ToDouble());
            obj.PutString("name", name);
            obj.PutString("uniqueID", uniqueID.ToString());
            obj.PutBool("playerWon", playerWon);

            return obj;
        }

        public static ReplayData FactoryFromJson(JsonObject obj)
        {
            return new ReplayData(obj);
        }

        #endregion
    }
}
