/// <summary>
/// Sent whenever the player's inventory sizes or counts have changed
/// </summary>
public class InventoryDataChangeMessage : EventManagerEvent { public InventoryDataChangeMessage() { } }
