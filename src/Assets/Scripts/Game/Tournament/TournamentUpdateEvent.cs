/// <summary>
/// Sent whenever the tournament status has been updated
/// </summary>
public class TournamentUpdateEvent : EventManagerEvent { public TournamentUpdateEvent() { } }
