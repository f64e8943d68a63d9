/*
 * Puts a localized title on the aerodrome marker at start. A click builds a mission from the local
 * player's battleships and starts combat with it through the mission manager.
 */
using Assets.Scripts.Game.Battleships;
using Messages.mission;
using TMPro;
using UnityEngine;

public class AerodromeController : MonoBehaviour {
	public TextMeshProUGUI title;

	private void Start() {
		this.title.NullSafeSetText(GameDataManager.getLocalizedString("title_region_aerodrome_enabled_True"));
	}

	public void OnAerodromeClicked() {
		var allBats = ClientAccountData.LocalPlayer.getAllBattleships().ToArray();
		var allBatIds = new System.Collections.Generic.List<RxGukey>();
		// Takes up to the first three battleships.
		for (var char_num = 0; char_num < 3 && char_num < allBats.Length; char_num++) {
			allBatIds.Add(allBats[char_num].uniqueID);
		}
		// The mission carries the chosen battleship IDs, new empty region and node IDs, an empty
		// node key and the current UTC time. It is handed to BeginCombat with the aerodrome battle
		// mission type.
		RxMission_MissionInfo mission = new RxMission_MissionInfo();
		mission.ticket = new RxMission_Ticket();
		mission.ticket.characterIDs = allBatIds;
		mission.ticket.regionID = new RxGukey();
		mission.ticket.nodeID = new RxGukey();
		mission.ticket.nodeKey = string.Empty;
		mission.ticket.dateTime = System.DateTime.UtcNow;
		mission.missionName = "aerodrome_fake_mission_name";
		mission.missionXMLString = "<xmlData>some aerodrome xml here</xmlData>";
		
		ClientAccountData.LocalPlayer.MissionManager.BeginCombat(mission, "It's a prototype aerodrome battle", true, null, null, -1, MissionType.AerodromBattle);
	}
}
