/// <summary>
/// Sent when a guild war node has been attacked
/// </summary>
public class GuildWarNodeAttackedMessage : EventManagerEvent { public GuildWarNodeAttackedMessage() { } }
