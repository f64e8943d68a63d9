/// <summary>
/// Sent when the co-op dungeon game has officially started for every member of the room
/// </summary>
public class CoopDungeonGameOfficiallyStarted : EventManagerEvent { public CoopDungeonGameOfficiallyStarted() { } }
