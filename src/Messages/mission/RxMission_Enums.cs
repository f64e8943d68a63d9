/*
 * Byte-backed codes for why a mission request failed and how a mission ended.
 */
namespace Messages.mission
{
	/// <summary>
	/// Values 0 to 18 are written out, so reordering the members keeps their numbers. NoError is 0,
	/// so an unset code reads as no error.
	/// </summary>
	public enum RxMission_FailReasonCode : byte
	{
		NoError = 0,
		WorldMapRegionNotFound = 1,
		WorldMapNodeNotFound = 2,
		CouldntCreateMissionInfo = 3,
		InvalidTicketData = 4,
		InvalidTicketNumber = 5,
		BadRegionID = 6,
		BadNodeID = 7,
		InventoryVerifyHeroIDsFailure = 8,
		InventoryVerifyAirshipIDFailure = 9,
		WorldMapBeginNodeTaskFailure = 10,
		TicketProcessing = 11,
		InventoryCapacityFailure = 12,
		NotEnoughEnergy = 13,
		MissingRequiredHeroesInTeam = 14,
		NotHeroEventRegion = 15,
		EmptyCharacterList = 16,
		MissionDefeatedByAnotherPlayer = 17,
		LeaderboardError = 18
	}

	/// <summary>
	/// None at 0 lets an unset result stay distinct from Victory, Defeat, Error and Timeout.
	/// </summary>
	public enum RxMission_MissionResult : byte
	{
		None = 0,
		Victory = 1,
		Defeat = 2,
		Error = 3,
		Timeout = 4
	}
}
