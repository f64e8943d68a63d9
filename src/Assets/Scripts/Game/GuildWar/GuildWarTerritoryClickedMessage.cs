using Messages.guildwar;

/// <summary>
/// Sent when a guild war territory has been clicked
/// </summary>
public class GuildWarTerritoryClickedMessage : EventManagerEvent {
	public RxGuildWar_Territory territory;

	public GuildWarTerritoryClickedMessage(RxGuildWar_Territory territory) {
		this.territory = territory;
	}
}
