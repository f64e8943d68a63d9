using Messages.guildwar;

/// <summary>
/// Asks the guild war screen to claim the points of a territory
/// </summary>
public class GuildWarClaimPointsMessage : EventManagerEvent {
	public RxGuildWar_Territory territory;

	public GuildWarClaimPointsMessage(RxGuildWar_Territory territory) {
		this.territory = territory;
	}
}
