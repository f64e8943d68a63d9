/// <summary>
/// Sent once the local player has logged in and its managers have been told
/// </summary>
public class PlayerDidLoginMessage : EventManagerEvent { public PlayerDidLoginMessage() { } }
