using System.Collections.Generic;
using Engine.Network;
using Messages.multiplayer;

/// <summary>
/// Result of a co-op launch: the local player's airship and heroes, the other players' teams, the
/// session's leader and the room's metadata.
/// </summary>
public class CoopLaunchScreenResult
{
	public string confirmFailReasonStr = string.Empty;

	public RxGukey selectedAirshipID;
	public List<RxGukey> selectedHeroIDs = new List<RxGukey>();
	public List<RxMultiplayer_Team> allyTeams = new List<RxMultiplayer_Team>();
	public RxGukey leaderKey;

	/// <summary>
	/// Null when the room had none.
	/// </summary>
	public JsonObject metaData;
}
