using Messages.guildwar;

/// <summary>
/// Sent when a guild war node's battle or defense button has been clicked; carries the node
/// and the mission its battle launches
/// </summary>
public class GuildWarNodeClickedMessage : EventManagerEvent {
	public RxGuildWar_Node node;
	public MissionXML nodeMissionXML;

	public GuildWarNodeClickedMessage(RxGuildWar_Node node, MissionXML nodeMissionXML) {
		this.node = node;
		this.nodeMissionXML = nodeMissionXML;
	}
}
