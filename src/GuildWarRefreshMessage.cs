/// <summary>
/// Sent whenever the guild war state has been refreshed, or has failed to refresh
/// </summary>
public class GuildWarRefreshMessage : EventManagerEvent { public GuildWarRefreshMessage() { } }
